using System;

namespace TimeTableLinking.Utility
{
    public static class DEFINE
    {
        public const String Patch_Folder_Xml_Default = "Xml";
        public const String Patch_File_Xml_Default = "Timetable.fet";
    }
}
