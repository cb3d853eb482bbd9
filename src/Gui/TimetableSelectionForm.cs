/*
 * Lists every Timetable_List row as "id - institution" in id order. When OK is clicked it copies
 * the selected id into GMETHOD.g_nTimetableID. bUpdate only changes the title.
 */
using System.Windows.Forms;

using TimeTableLinking.Globals;

namespace TimeTableLinking.Gui
{
    public class TimetableSelectionForm : Form
    {
        private ListBox listBox = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Name", ValueMember = "Timetable_Id" };

        public TimetableSelectionForm(bool bUpdate)
        {
            Text = bUpdate ? "Chọn TKB cần lấy về" : "Chọn TKB hiện hành";
            listBox.DataSource = GMETHOD.Run("SELECT Timetable_Id, CONCAT(Timetable_Id, ' - ', IFNULL(Institution_Name, '')) AS Name FROM Timetable_List ORDER BY 1");
            Button button_OK = new Button { Text = "Đồng ý", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            // With nothing selected, SelectedValue is null and the current id is kept. The
            // button's DialogResult closes the dialog in both cases.
            button_OK.Click += delegate { GMETHOD.g_nTimetableID = (int?)listBox.SelectedValue ?? GMETHOD.g_nTimetableID; };
            Controls.Add(listBox);
            Controls.Add(button_OK);
        }
    }
}
