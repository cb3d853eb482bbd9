/*
 * Moves a timetable between the in-memory model and database tables keyed by Timetable_Id.
 * ServerCommitFromXML writes m_ttScheduler's items as rows tagged with GMETHOD.g_nTimetableID.
 * ServerUpdateToXML reads those rows back, builds a fet element shaped like the file and parses it
 * with XMLReadFile.Read. The base class finds free ids, deletes an id's rows from every table that
 * has a Timetable_Id column, and adds the Timetable_List entry. Both Execute methods work on
 * whatever id g_nTimetableID holds when they are called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;

using TimeTableLinking.Objects;
using TimeTableLinking.Globals;

namespace TimeTableLinking.Process
{
    public abstract class AbstractServer
    {
        public TimeTabling m_ttScheduler;

        public abstract void Execute();

        public int GetNextEmptyTimetableID(int nTimetableID)
        {
            // Starts at the id after the one given and steps up until no Timetable_List row has
            // it. For example, from 0 with ids 1 and 2 taken it returns 3. Only Timetable_List is
            // checked.
            do nTimetableID++;
            while (GMETHOD.Run("SELECT 1 FROM Timetable_List WHERE Timetable_Id=@p0", nTimetableID).Rows.Count > 0);
            return nTimetableID;
        }

        public void DeleteTimetable(int nTimetableID)
        {
            // Uses information_schema to find every table in the current schema with a
            // Timetable_Id column, Timetable_List included, and deletes the id's rows from each.
            foreach (DataRow row in GMETHOD.Run("SELECT TABLE_NAME FROM information_schema.COLUMNS WHERE TABLE_SCHEMA=DATABASE() AND COLUMN_NAME='Timetable_Id'").Rows)
                GMETHOD.Run("DELETE FROM " + row[0] + " WHERE Timetable_Id=@p0", nTimetableID);
        }

        public void InsertEntryInTimetableList(int nTimetableID)
        {
            // Expects Timetable_List to have exactly three columns in the order id, institution
            // name, comments.
            GMETHOD.Run("INSERT INTO Timetable_List VALUES (@p0, @p1, @p2)", nTimetableID, m_ttScheduler.Institution_Name, m_ttScheduler.Comments);
        }
    }

    public class ServerCommitFromXML : AbstractServer
    {
        public override void Execute()
        {
            // Execute only adds rows. It neither deletes earlier rows of the id nor calls
            // InsertEntryInTimetableList.
            TimeTabling t = m_ttScheduler;
            Insert(t.Hours_List);
            Insert(t.Days_List);
            Insert(t.Teachers_List);
            Insert(t.Subjects_List);
            Insert(t.Buildings_List);
            Insert(t.Activity_Tags_List);
            foreach (Year y in t.Students_List)
            {
                // Each group row repeats its year's name, which is how ServerUpdateToXML
                // reattaches groups to their year.
                Insert("Years", y.Name, y.Number_of_Students);
                foreach (Group g in y.Groups_List)
                    Insert("Year_Groups", y.Name, g.Name, g.Number_of_Students);
            }
            foreach (Room r in t.Rooms_List)
                Insert("Rooms", r.Name, r.Building?.Name, r.Capacity);
            foreach (Activity a in t.Activities_List)
            {
                // Subjects and teachers are stored by name, and one that did not resolve is stored
                // as NULL. Activity_Teachers rows link each teacher to the activity's Id.
                Insert("Activities", a.Id, a.Subject?.Name, a.Students, a.Duration, a.Total_Duration, a.Activity_Group_Id, a.Active);
                foreach (Teacher teacher in a.Teachers_List)
                    Insert("Activity_Teachers", a.Id, teacher?.Name);
            }
            foreach (Objects.Constraint c in t.Time_Constraints_List)
                Insert("Time_Constraints", c.Element, c.InnerXml);
            foreach (Objects.Constraint c in t.Space_Constraints_List)
                Insert("Space_Constraints", c.Element, c.InnerXml);
        }

        /// <summary>
        /// The table name is the type name plus "s": Hour rows go into Hours and Activity_Tag rows
        /// into Activity_Tags. Each row holds only the name.
        /// </summary>
        static void Insert<T>(List<T> list) where T : Named
        {
            foreach (T o in list)
                Insert(typeof(T).Name + "s", o.Name);
        }

        /// <summary>Adds a row of the current timetable; values fill the columns after Timetable_Id.</summary>
        static void Insert(String strTable, params object[] values)
        {
            // For example, Insert("Rooms", "R", "B", 30) runs INSERT INTO Rooms VALUES (NULL, @p0,
            // @p1, @p2, @p3) with @p0 bound to the current timetable id. Every target table must
            // therefore start with a column that takes NULL, then Timetable_Id, then the given
            // values in order.
            GMETHOD.Run("INSERT INTO " + strTable + " VALUES (NULL, @p0" + String.Concat(values.Select((v, i) => ", @p" + (i + 1))) + ")",
                new object[] { GMETHOD.g_nTimetableID }.Concat(values).ToArray());
        }
    }

    public class ServerUpdateToXML : AbstractServer
    {
        /// <summary>Reads the current timetable's rows as XMLReadFile reads the file.</summary>
        public override void Execute()
        {
            XElement fet = new XElement("fet");
            foreach (DataRow row in Rows("Timetable_List"))
                fet.Add(new XElement("Institution_Name", row["Institution_Name"]), new XElement("Comments", row["Comments"]));
            foreach (String strItem in new[] { "Hour", "Day", "Teacher", "Subject", "Activity_Tag", "Building", "Room" })
                fet.Add(new XElement(strItem + "s_List", Items(strItem + "s", strItem)));
            // Years and activities stay in lists so that groups and teachers can be added to them
            // before they join the root.
            List<XElement> years = Items("Years", "Year"), activities = Items("Activities", "Activity");
            foreach (DataRow row in Rows("Year_Groups"))
                years.Find(y => y.Element("Name").Value == row["Year"] as String).Add(Item(row, "Group"));
            foreach (DataRow row in Rows("Activity_Teachers"))
                activities.Find(a => (int)a.Element("Id") == (int)row["Activity_Id"]).Add(new XElement("Teacher", row["Teacher"]));
            fet.Add(new XElement("Students_List", years), new XElement("Activities_List", activities));
            foreach (String strList in new[] { "Time_Constraints", "Space_Constraints" })
                fet.Add(new XElement(strList + "_List", Rows(strList).Select(row => new Objects.Constraint { Element = row["Element"] as String, InnerXml = row["Inner_Xml"] as String }.ToXElement())));
            m_ttScheduler = XMLReadFile.Read(fet);
        }

        static IEnumerable<DataRow> Rows(String strTable)
        {
            // Rows are sorted by each table's first column, and the current id is bound as @p0.
            return GMETHOD.Run("SELECT * FROM " + strTable + " WHERE Timetable_Id=@p0 ORDER BY 1", GMETHOD.g_nTimetableID).Rows.Cast<DataRow>();
        }

        /// <summary>A row as the file's element: one child per column after Timetable_Id.</summary>
        static XElement Item(DataRow row, String strItem)
        {
            // Skip(2) drops the leading column and Timetable_Id, matching the layout Insert
            // writes. A NULL column becomes an element with empty text.
            return new XElement(strItem, row.Table.Columns.Cast<DataColumn>().Skip(2).Select(c => new XElement(c.ColumnName, row[c])));
        }

        static List<XElement> Items(String strTable, String strItem)
        {
            return Rows(strTable).Select(row => Item(row, strItem)).ToList();
        }
    }
}
