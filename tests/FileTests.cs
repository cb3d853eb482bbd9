/*
 * Checks reading of the sample timetable file and its display. The first test confirms that names
 * resolve to the very objects in the lists, and that a file with only a room gives empty lists and
 * a null building. The second sets FormTest's private reader field and calls its Display method by
 * reflection, then inspects the list box.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TimeTableLinking.Gui;
using TimeTableLinking.Objects;
using TimeTableLinking.Process;
using Xunit;

namespace TimeTableLinking.Tests
{
    [Collection("Forms")]
    public class FileTests
    {
        /// <summary>
        /// The sample is expected in the test assembly's base directory.
        /// </summary>
        public static readonly String Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Timetable.fet");

        [Fact]
        public void OpenResolvesNamesToTheListedObjects_AndMissingSectionsAreEmpty()
        {
            TimeTabling t = new XMLReadFile(Sample).m_ttScheduler;
            Assert.Equal(new[] { "10A1", "10A2" }, t.Students_List.Single().Groups_List.Select(g => g.Name));
            // Assert.Same checks reference identity, which holds because Read looks up each room's
            // building in Buildings_List.
            Assert.Same(t.Buildings_List[0], t.Rooms_List[1].Building);
            Assert.Equal(t.Teachers_List, t.Activities_List[0].Teachers_List);
            Assert.False(t.Activities_List[1].Active);

            String strFile = Path.GetTempFileName();
            // Building X is not declared in any Buildings_List, so the room's building resolves to
            // null.
            File.WriteAllText(strFile, "<fet><Rooms_List><Room><Name>R</Name><Building>X</Building><Capacity>1</Capacity></Room></Rooms_List></fet>");
            t = new XMLReadFile(strFile).m_ttScheduler;
            Assert.Empty(t.Activities_List);
            Assert.Empty(t.Time_Constraints_List);
            Assert.Null(t.Rooms_List.Single().Building);
        }

        [Fact]
        public void MainWindowDisplaysAnOpenedFile()
        {
            using (FormTest form = new FormTest())
            {
                AbstractXML xml = new XMLReadFile(Sample);
                // The field and method are private instance members, hence NonPublic | Instance. A
                // rename in FormTest makes GetField or GetMethod return null and the test fail at
                // run time.
                BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
                typeof(FormTest).GetField("m_abstractXML", flags).SetValue(form, xml);
                typeof(FormTest).GetMethod("Display", flags).Invoke(form, new object[] { xml.m_ttScheduler });
                ListBox listBox = form.Controls.OfType<ListBox>().Single();
                Assert.Contains("A102 Nhà A 45", listBox.Items.Cast<String>());
                Assert.Equal("Space constraint: ConstraintActivityPreferredRoom", listBox.Items[listBox.Items.Count - 1]);
            }
        }
    }
}
