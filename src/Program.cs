/*
 * Starts the main form only when no other process holds a machine-wide named mutex; a second
 * launch shows a message and exits.
 */
using System;
using System.Windows.Forms;

using System.Threading;

namespace LorriRel
{
    static class Program
    {
        //The Application is a single instance application
        static string appGuid = "609f1d00-3040-4c35-a2eb-6dd669297b15";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            using (Mutex mutex = new Mutex(false, "Global\\" + appGuid))
            {
                // A zero timeout tests ownership without waiting. The using block keeps the mutex
                // held until Run returns.
                if (!mutex.WaitOne(0, false))
                {
                    MessageBox.Show("One instance of SYTERIA Configurator is already running");
                    return;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new frmMain());
            }
        }
    }
}
