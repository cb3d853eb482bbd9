/*
 * Small dialog forms with a bold caption, a message and a row of buttons, each of which closes the
 * form with its own DialogResult. The protected constructor takes the buttons as alternating text
 * and DialogResult pairs. The OK box fills it with one pair and the Yes/No box with two.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MessageBoxStyle
{
    public class MessageBoxStyle_Ok : Form
    {
        public MessageBoxStyle_Ok(String strTitle, String strCaption, String strMessage)
            : this(strTitle, strCaption, strMessage, "Đồng ý", DialogResult.OK) { }

        protected MessageBoxStyle_Ok(String strTitle, String strCaption, String strMessage, params object[] buttons)
        {
            Text = strTitle;
            ClientSize = new Size(420, 150);
            // buttons must hold an even number of entries in String, DialogResult order, or the
            // casts or buttons[i + 1] throw.
            for (int i = 0; i < buttons.Length; i += 2)
                Controls.Add(new Button { Text = (String)buttons[i], DialogResult = (DialogResult)buttons[i + 1], Location = new Point(250 + (i + 2 - buttons.Length) * 40, 115) });
            Controls.Add(new Label { Text = strMessage, Location = new Point(10, 45), Size = new Size(400, 60) });
            Controls.Add(new Label { Text = strCaption, Location = new Point(10, 10), Size = new Size(400, 35), Font = new Font(Font, FontStyle.Bold) });
        }
    }

    public class MessageBoxStyle_YesNo : MessageBoxStyle_Ok
    {
        public MessageBoxStyle_YesNo(String strTitle, String strCaption, String strMessage)
            : base(strTitle, strCaption, strMessage, "Chấp nhận", DialogResult.Yes, "Từ chối", DialogResult.No) { }
    }
}
