/*
 * Lets the user edit the connection string and test it. Connect opens the typed string and
 * disposes the connection at once. Only if that succeeds is the text stored in
 * GMETHOD.g_strConnection, and a message box reports the outcome either way.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TimeTableLinking.Globals;
using MessageBoxStyle;

namespace TimeTableLinking.Gui
{
    public class FormConnection : Form
    {
        private TextBox textBox_Connection = new TextBox { Dock = DockStyle.Top, Text = GMETHOD.g_strConnection };

        public FormConnection()
        {
            Text = "Kết nối CSDL CYRAFEN_Timetable";
            ClientSize = new Size(500, 55);
            Button button_Connect = new Button { Text = "Kết nối", Dock = DockStyle.Bottom };
            button_Connect.Click += button_Connect_Click;
            Controls.Add(textBox_Connection);
            Controls.Add(button_Connect);
        }

        private void button_Connect_Click(object sender, EventArgs e)
        {
            try
            {
                // Open throws on a bad string or an unreachable server. The catch then returns
                // before the global is touched, so a failed attempt keeps the previous string.
                GMETHOD.Open(textBox_Connection.Text).Dispose();
            }
            catch (Exception ex)
            {
                new MessageBoxStyle_Ok("Thông báo", "Kết nối thất bại", ex.Message).ShowDialog();
                return;
            }
            GMETHOD.g_strConnection = textBox_Connection.Text;
            new MessageBoxStyle_Ok("Thông báo", "Kết nối thành công", "Chuỗi kết nối đã được lưu.").ShowDialog();
        }
    }
}
