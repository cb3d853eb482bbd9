/*
 * Exercises the database paths through the real forms. Answer shows the form and starts a timer
 * that, every 100 ms, sets a DialogResult on every other open form. This way, dialogs raised by
 * button clicks close with an answer chosen by the callback. The first test drives FormTest's
 * commit and update buttons through a missing file, a cancelled selection and an accepted one,
 * then checks ids and the written file. The second checks that FormConnection stores only a string
 * that opens.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TimeTableLinking.Globals;
using TimeTableLinking.Gui;
using TimeTableLinking.Process;
using TimeTableLinking.Utility;
using Xunit;

namespace TimeTableLinking.Tests
{
    [Collection("Forms")]
    public class DatabaseTests
    {
        static Timer Answer(Form form, Func<Form, DialogResult> answer)
        {
            Timer timer = new Timer { Interval = 100, Enabled = true };
            timer.Tick += delegate
            {
                // Every open form except the one under test gets the answer, so the selection form
                // and the message boxes are handled alike.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    box.DialogResult = answer(box);
            };
            form.Show();
            return timer;
        }

        [Fact]
        public void CommitThenUpdateWritesTheTimetableBack_AndACancelChangesNothing()
        {
            DialogResult selection = DialogResult.OK, reply = DialogResult.Cancel;
            String strFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), DEFINE.Path_Folder_Xml_Default, DEFINE.Path_File_Xml_Default);
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            File.Delete(strFile);
            AbstractServer server = new ServerCommitFromXML();
            // Takes a free id so the test's rows stay apart from existing timetables.
            int nTimetableID = GMETHOD.g_nTimetableID = server.GetNextEmptyTimetableID(GMETHOD.g_nTimetableID);
            using (FormTest form = new FormTest())
            using (Answer(form, box => box is TimetableSelectionForm ? selection : reply))
            {
                // The buttons are picked by position in form.Controls, so the test depends on the
                // order in which FormTest adds its controls.
                Button button_Commit = (Button)form.Controls[3], button_Update = (Button)form.Controls[0];
                // This first commit runs while the file is absent, since it was deleted above.
                button_Commit.PerformClick();
                File.Copy(FileTests.Sample, strFile);
                button_Commit.PerformClick();
                selection = DialogResult.Cancel;
                reply = DialogResult.Yes;
                button_Commit.PerformClick();
                button_Update.PerformClick();
                // The search starts at g_nTimetableID itself. So the assert holds when that id is
                // still nTimetableID and no Timetable_List row has taken it after the cancelled
                // selection.
                Assert.Equal(nTimetableID, server.GetNextEmptyTimetableID(GMETHOD.g_nTimetableID - 1));

                selection = DialogResult.OK;
                reply = DialogResult.No;
                button_Commit.PerformClick();
                button_Commit.PerformClick();
                button_Update.PerformClick();
                // After a selection with prompts declined, the file written by update must equal
                // the sample read and reserialized directly. This compares the trip through the
                // database with the direct one.
                Assert.Equal(new XMLReadFile(FileTests.Sample).m_ttScheduler.GenerateXML(), File.ReadAllText(strFile));
                reply = DialogResult.Yes;
                GMETHOD.g_nTimetableID = nTimetableID - 1;
                button_Commit.PerformClick();
                // Starting one below the reserved id and accepting the prompts, a commit must
                // leave g_nTimetableID beyond nTimetableID.
                Assert.True(GMETHOD.g_nTimetableID > nTimetableID);
            }
        }

        [Fact]
        public void ConnectKeepsOnlyAConnectionThatOpens()
        {
            String strConnection = GMETHOD.g_strConnection;
            using (FormConnection form = new FormConnection())
            using (Answer(form, box => DialogResult.OK))
            {
                // Controls[0] is the text box and Controls[1] the button, in the order the
                // constructor adds them.
                form.Controls[0].Text = strConnection.Replace("Password=cyrafen", "Password=wrong");
                ((Button)form.Controls[1]).PerformClick();
                Assert.Equal(strConnection, GMETHOD.g_strConnection);
                // Adding a timeout option keeps the string valid but different, so the assert can
                // tell that the new text was stored.
                form.Controls[0].Text = strConnection + ";Connection Timeout=5";
                ((Button)form.Controls[1]).PerformClick();
                Assert.Equal(form.Controls[0].Text, GMETHOD.g_strConnection);
            }
            GMETHOD.g_strConnection = strConnection;
        }
    }
}
