/*
 * Reads a fet XML tree into a TimeTabling object and writes one back out. Read first builds the
 * plain named lists. It then resolves each room's building and each activity's teachers and
 * subject by name against those lists, so the objects share references. Sections are found by
 * element name, not position, and an absent section gives an empty list. XMLReadFile parses in its
 * constructor, and XMLWriteFile writes in its constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using TimeTableLinking.Objects;

namespace TimeTableLinking.Process
{
    public abstract class AbstractXML
    {
        public TimeTabling m_ttScheduler;
    }

    public class XMLReadFile : AbstractXML
    {
        public String FileName;

        public XMLReadFile(String strFileName)
        {
            FileName = strFileName;
            // Load throws for a missing file or malformed XML, so a reader that was constructed
            // always holds a parsed timetable.
            m_ttScheduler = Read(XElement.Load(strFileName));
        }

        public static TimeTabling Read(XElement root)
        {
            TimeTabling t = new TimeTabling();
            // The String casts give null for an absent element instead of throwing.
            t.Institution_Name = (String)root.Element("Institution_Name");
            t.Comments = (String)root.Element("Comments");
            t.Hours_List = Names<Hour>(root);
            t.Days_List = Names<Day>(root);
            t.Teachers_List = Names<Teacher>(root);
            t.Subjects_List = Names<Subject>(root);
            // Buildings, teachers and subjects must be read before rooms and activities, because
            // their lookups search these lists.
            t.Buildings_List = Names<Building>(root);
            t.Activity_Tags_List = Names<Activity_Tag>(root);
            t.Students_List = root.Elements("Students_List").Elements("Year").Select(e => new Year
            {
                Name = (String)e.Element("Name"),
                Number_of_Students = (int)e.Element("Number_of_Students"),
                Groups_List = e.Elements("Group").Select(g => new Group { Name = (String)g.Element("Name"), Number_of_Students = (int)g.Element("Number_of_Students") }).ToList()
            }).ToList();
            t.Rooms_List = root.Elements("Rooms_List").Elements("Room").Select(e => new Room
            {
                Name = (String)e.Element("Name"),
                Building = Named.Find(t.Buildings_List, (String)e.Element("Building")),
                Capacity = (int)e.Element("Capacity")
            }).ToList();
            t.Activities_List = root.Elements("Activities_List").Elements("Activity").Select(e => new Activity
            {
                Teachers_List = e.Elements("Teacher").Select(x => Named.Find(t.Teachers_List, x.Value)).ToList(),
                Subject = Named.Find(t.Subjects_List, (String)e.Element("Subject")),
                Students = (String)e.Element("Students"),
                Duration = (int)e.Element("Duration"),
                Total_Duration = (int)e.Element("Total_Duration"),
                Id = (int)e.Element("Id"),
                Activity_Group_Id = (int)e.Element("Activity_Group_Id"),
                Active = (bool)e.Element("Active")
            }).ToList();
            t.Time_Constraints_List = Constraints<Time_Constraint>(root);
            t.Space_Constraints_List = Constraints<Space_Constraint>(root);
            return t;
        }

        static List<T> Names<T>(XElement root) where T : Named, new()
        {
            String strItem = typeof(T).Name;
            // For example, Hour reads Hours_List/Hour. Several Hours_List sections are merged in
            // order.
            return root.Elements(strItem + "s_List").Elements(strItem).Select(e => new T { Name = (String)e.Element("Name") }).ToList();
        }

        static List<T> Constraints<T>(XElement root) where T : Constraint, new()
        {
            // Every child of the section counts as a constraint, whatever its name. Its child
            // nodes are written without formatting and joined, so ToXElement can rebuild it. For
            // example, <ConstraintX><Weight>100</Weight></ConstraintX> stores Element ConstraintX
            // and InnerXml <Weight>100</Weight>.
            return root.Elements(typeof(T).Name + "s_List").Elements().Select(e => new T
            {
                Element = e.Name.LocalName,
                InnerXml = String.Concat(e.Nodes().Select(n => n.ToString(SaveOptions.DisableFormatting)))
            }).ToList();
        }
    }

    public class XMLWriteFile : AbstractXML
    {
        public XMLWriteFile(TimeTabling ttScheduler, String strFileName)
        {
            // WriteAllText writes UTF-8 without a byte order mark and replaces any existing file.
            File.WriteAllText(strFileName, ttScheduler.GenerateXML());
        }
    }
}
