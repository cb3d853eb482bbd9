/*
 * Runs the Windows Forms message loop on an STA thread with FormTest as the main window.
 */
using System;
using System.Windows.Forms;

namespace TimeTableLinking.Gui
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FormTest());
        }
    }
}
