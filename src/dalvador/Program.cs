/*
 * Runs the bblZZDown form as the application's main window.
 */
using System;
using System.Windows.Forms;

namespace dalvador
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new bllForm.kelong.bblZZDown());
        }
    }
}
