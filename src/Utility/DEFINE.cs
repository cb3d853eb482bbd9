/*
 * Default folder and file name for the timetable XML. The tests combine them under the
 * executable's folder.
 */
using System;

namespace TimeTableLinking.Utility
{
    public static class DEFINE
    {
        public const String Path_Folder_Xml_Default = "Xml";
        public const String Path_File_Xml_Default = "Timetable.fet";
    }
}
