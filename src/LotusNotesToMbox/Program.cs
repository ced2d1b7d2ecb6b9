/*
 * Entry point: sets up visual styles, then either reports an already running instance or runs the
 * main form's message loop.
 */
using System;
using System.Windows.Forms;
using PrinoVex.Gadgets;

namespace LotusNotesToMbox
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);  
            // When checkPrevInstance returns true, an alert is shown and Main returns without
            // creating FrmMain.
            if (Util.checkPrevInstance())
            {
                Util.ShowAlert("Application", "Error");
            }
            else
                Application.Run(new FrmMain());
        }
    }
}
