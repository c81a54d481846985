/*
 * Enables visual styles, then runs App as the main form until it closes.
 */
using System;
using System.Windows.Forms;

namespace TempSUp
{
    static class Program
    {
        // Point d'entrée principal de l'application
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new App());
        }
    }
}
