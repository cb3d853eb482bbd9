/*
 * In-memory model of a fet timetable and its conversion back to XML. Named items are matched by
 * name, and rooms and activities hold references to building, teacher and subject objects.
 * Constraints are kept as a raw element name plus inner XML. GenerateXML builds the fet root in a
 * fixed section order, derives most section names from the item type name plus "s_List", and
 * prefixes an XML declaration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace TimeTableLinking.Objects
{
    public class Named
    {
        public String Name;

        /// <summary>
        /// Returns the first item whose Name equals strName (ordinal, case-sensitive comparison),
        /// or null when none matches. A null strName matches an item whose Name is null.
        /// </summary>
        public static T Find<T>(List<T> list, String strName) where T : Named
        {
            return list.Find(o => o.Name == strName);
        }
    }

    public class Hour : Named { }
    public class Day : Named { }
    public class Teacher : Named { }
    public class Subject : Named { }
    public class Building : Named { }
    public class Activity_Tag : Named { }

    public class Group : Named
    {
        public int Number_of_Students;
    }

    /// <summary>
    /// Year extends Group, so it reuses Name and Number_of_Students and is written by the same
    /// Students helper as its groups.
    /// </summary>
    public class Year : Group
    {
        public List<Group> Groups_List;
    }

    public class Room : Named
    {
        public Building Building;
        public int Capacity;
    }

    public class Activity
    {
        public List<Teacher> Teachers_List;
        public Subject Subject;
        public String Students;
        public int Duration, Total_Duration, Id, Activity_Group_Id;
        public bool Active;
    }

    /// <summary>A constraint kept as its element's name and inner XML, written back unchanged.</summary>
    public class Constraint
    {
        public String Element, InnerXml;

        public override String ToString()
        {
            return Element;
        }

        public XElement ToXElement()
        {
            // Wraps the stored text in start and end tags and parses it. For example, Element "X"
            // with InnerXml "<A>1</A>" gives <X><A>1</A></X>, and a null InnerXml gives an empty
            // element. Parse throws if the text is not well-formed or Element is not a valid XML
            // name.
            return XElement.Parse("<" + Element + ">" + InnerXml + "</" + Element + ">");
        }
    }

    public class Time_Constraint : Constraint { }
    public class Space_Constraint : Constraint { }

    /// <summary>One timetable, as XMLReadFile.Read makes it; the list of Hour is "Hours_List" in the file.</summary>
    public class TimeTabling
    {
        public String Institution_Name, Comments;
        public List<Hour> Hours_List;
        public List<Day> Days_List;
        public List<Year> Students_List;
        public List<Teacher> Teachers_List;
        public List<Subject> Subjects_List;
        public List<Building> Buildings_List;
        public List<Room> Rooms_List;
        public List<Activity_Tag> Activity_Tags_List;
        public List<Activity> Activities_List;
        public List<Time_Constraint> Time_Constraints_List;
        public List<Space_Constraint> Space_Constraints_List;

        public String GenerateXML()
        {
            // Every list is enumerated directly, so a null list throws here. XMLReadFile.Read sets
            // each list to a real list, empty when its section is absent.
            XElement fet = new XElement("fet",
                new XElement("Institution_Name", Institution_Name),
                new XElement("Comments", Comments),
                Names(Hours_List, true),
                Names(Days_List, true),
                new XElement("Students_List", Students_List.Select(y => new XElement("Year", Students(y), y.Groups_List.Select(g => new XElement("Group", Students(g)))))),
                Names(Teachers_List, false),
                Names(Subjects_List, false),
                Names(Activity_Tags_List, false),
                new XElement("Activities_List", Activities_List.Select(a => new XElement("Activity",
                    a.Teachers_List.Select(t => new XElement("Teacher", t?.Name)),
                    new XElement("Subject", a.Subject?.Name),
                    new XElement("Students", a.Students),
                    new XElement("Duration", a.Duration),
                    new XElement("Total_Duration", a.Total_Duration),
                    new XElement("Id", a.Id),
                    new XElement("Activity_Group_Id", a.Activity_Group_Id),
                    new XElement("Active", a.Active)))),
                Names(Buildings_List, false),
                new XElement("Rooms_List", Rooms_List.Select(r => new XElement("Room",
                    new XElement("Name", r.Name),
                    new XElement("Building", r.Building?.Name),
                    new XElement("Capacity", r.Capacity)))),
                Constraints(Time_Constraints_List),
                Constraints(Space_Constraints_List));
            // ToString of an XElement leaves out any declaration, so one is prepended by hand
            // ahead of the indented text.
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" + fet;
        }

        /// <summary>
        /// The section name comes from the type name: Hour gives Hours_List with Hour children, and
        /// Activity_Tag gives Activity_Tags_List. bNumber adds a leading Number child holding the
        /// count, as for hours and days. Otherwise the null argument adds nothing.
        /// </summary>
        static XElement Names<T>(List<T> list, bool bNumber) where T : Named
        {
            String strItem = typeof(T).Name;
            return new XElement(strItem + "s_List", bNumber ? new XElement("Number", list.Count) : null,
                list.Select(o => new XElement(strItem, new XElement("Name", o.Name))));
        }

        /// <summary>
        /// Shared by years and groups because both carry the same Name and Number_of_Students
        /// children.
        /// </summary>
        static XElement[] Students(Group g)
        {
            return new[] { new XElement("Name", g.Name), new XElement("Number_of_Students", g.Number_of_Students) };
        }

        /// <summary>
        /// Time_Constraint gives Time_Constraints_List. Each constraint is rebuilt from its stored
        /// text by ToXElement.
        /// </summary>
        static XElement Constraints<T>(List<T> list) where T : Constraint
        {
            return new XElement(typeof(T).Name + "s_List",
                list.Select(c => c.ToXElement()));
        }
    }
}
