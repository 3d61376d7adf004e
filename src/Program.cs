/*
 * Runs the HermesView form as the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace HermesView
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new HermesView());
        }
    }
}
