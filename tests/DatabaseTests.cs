using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MessageBoxStyle;
using TimeTableLinking.Globals;
using TimeTableLinking.Gui;
using TimeTableLinking.Objects;
using TimeTableLinking.Process;
using Xunit;

namespace TimeTableLinking.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void CommitThenUpdateWritesTheTimetableBack_AndOverwriteKeepsOneCopy()
        {
            TimeTabling t = new XMLReadFile(FileTests.Sample).m_ttScheduler;
            AbstractServer commit = new ServerCommitFromXML { m_ttScheduler = t }, update = new ServerUpdateToXML();
            int nTimetableID = GMETHOD.g_nTimetableID = commit.GetNextEmptyTimetableID(GMETHOD.g_nTimetableID);
            String strFile = Path.GetTempFileName();
            for (int i = 0; i < 2; i++)
            {
                if (i > 0)
                    commit.DeleteTimetable(nTimetableID);
                commit.Execute();
                commit.InsertEntryInTimetableList(nTimetableID);
                update.Execute();
                new XMLWriteFile(update.m_ttScheduler, strFile);
                Assert.Equal(t.GenerateXML(), new XMLReadFile(strFile).m_ttScheduler.GenerateXML());
            }
            Assert.True(commit.GetNextEmptyTimetableID(nTimetableID - 1) > nTimetableID);
        }

        [Fact]
        public void ConnectKeepsOnlyAConnectionThatOpens()
        {
            String strConnection = GMETHOD.g_strConnection;
            using (Timer timer = new Timer { Interval = 100, Enabled = true })
            using (FormConnection form = new FormConnection())
            {
                timer.Tick += delegate
                {
                    foreach (Form box in Application.OpenForms.OfType<MessageBoxStyle_Ok>().ToList())
                        box.DialogResult = DialogResult.OK;
                };
                form.Show();
                form.Controls[0].Text = strConnection.Replace("Password=cyrafen", "Password=wrong");
                ((Button)form.Controls[1]).PerformClick();
                Assert.Equal(strConnection, GMETHOD.g_strConnection);
                form.Controls[0].Text = strConnection + ";Connection Timeout=5";
                ((Button)form.Controls[1]).PerformClick();
                Assert.Equal(form.Controls[0].Text, GMETHOD.g_strConnection);
            }
            GMETHOD.g_strConnection = strConnection;
        }
    }
}
