/*
 * Entry point: sets visual styles and GDI+ text rendering off, builds MainForm, and returns
 * without starting a message loop when the new form reports IsAppExit; otherwise it runs that
 * form.
 */
using System;
using System.Windows.Forms;

namespace HBClient
{
    static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var mainForm = new MainForm();
            if (mainForm.IsAppExit)
                return;
            Application.Run(mainForm);
        }
    }
}
