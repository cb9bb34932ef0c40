using System;
using System.Windows.Forms;
using MiviLor.Gui;
using MiviLor.Tools;
using MiviLor.Framework;
using MiviLor.Globalization;
using System.IO;

namespace MiviLor
{
    internal class MiviLorLauncher
    {
        /// <summary>
        /// Punto de entrada principal de la aplicación.
        /// </summary>
        [MTAThread]
        static void Main(string[] args)
        {
            // Subscribed before anything else, so a language change closes the app even during
            // startup.
            SettingsTab.OnChangeLanguage += new EventHandler(CloseApp);

            // Returns before the database or any component is loaded when settings cannot be
            // created.
            if (!TCSettings.Create())
                return;

            SQLHelper.Start(TCSettings.V.DatabasePath);
            try
            {
                TCComponentLoader componentLoader = new TCComponentLoader();
                componentLoader.Load(TCSettings.V.ExecutablePath);
                // One argument switches FormContent into its other start mode; zero or two or more
                // arguments do not.
                Application.Run(new FormContent(args.Length == 1));
            }
            catch (Exception ex)
            {
                // The failure is shown to the user; cleanup in finally still runs.
                MessageBox.Show(ex.Message, L.e("Error"));
            }
            try////el motiu del exit es propagar un event que tanca l'aplicacio.
            {
                Application.Exit();
            }
            catch (Exception)
            { }
            finally
            {
                SQLHelper.Stop();
                System.Threading.ThreadManager.StopThreads();
            }
        }

        /// <summary>
        /// Same shutdown as the end of Main; SQLHelper.Stop and StopThreads can therefore run twice
        /// and should tolerate being called again.
        /// </summary>
        public static void CloseApp(object sender, EventArgs e)
        {

            try
            {
                Application.Exit();
            }
            catch (Exception)
            { }
            finally
            {
                SQLHelper.Stop();
                System.Threading.ThreadManager.StopThreads();
            }
            // The windows cancel their Closing, which stops Application.Exit here, so the
            // process ends itself once everything is closed.
            Environment.Exit(0);
        }
    }
}
