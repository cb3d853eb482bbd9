/*
 * Holds the current timetable id and the connection string for the whole process, and runs SQL
 * with parameters. Each Run call opens a new connection from g_strConnection. It binds the values
 * in order as @p0, @p1 and so on, loads the whole result into a DataTable and disposes the
 * connection before returning.
 */
using System;
using System.Data;
using MySqlConnector;

namespace TimeTableLinking.Globals
{
    public static class GMETHOD
    {
        /// <summary>
        /// The server classes use this id to scope every row they insert or select. As a static int
        /// it starts at 0.
        /// </summary>
        public static int g_nTimetableID;
        public static String g_strConnection = "Server=localhost;Database=CYRAFEN_Timetable;User ID=cyrafen;Password=cyrafen";

        public static MySqlConnection Open(String strConnection)
        {
            MySqlConnection conn = new MySqlConnection(strConnection);
            conn.Open();
            return conn;
        }

        /// <summary>Runs strSql with values as @p0, @p1, ...</summary>
        public static DataTable Run(String strSql, params object[] values)
        {
            using (MySqlConnection conn = Open(g_strConnection))
            using (MySqlCommand cmd = new MySqlCommand(strSql, conn))
            {
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                DataTable table = new DataTable();
                // Load reads all rows while the connection is still open, so the returned table
                // stays usable after both using blocks close.
                table.Load(cmd.ExecuteReader());
                return table;
            }
        }
    }
}
