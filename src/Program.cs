/*
 * Launches the WPF app, showing the uninstall confirmation window built from an empty reason.
 */
using System;
using System.Windows;
using PelroTia.Models;

namespace PelroTia
{
    public static class Program
    {
        /// <summary>
        /// WPF requires its UI thread to be single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application app = new Application();
            app.Run(new UninstallConfirmWindow(new UninstallReason()));
        }
    }
}
