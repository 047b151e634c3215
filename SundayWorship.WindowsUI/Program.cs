/*
 * Starts the SundayWorship desktop app: it stops if another copy is found by process name, sends
 * WinForms thread exceptions and AppDomain unhandled exceptions to one shared handler, then builds
 * a splash screen and passes it with its view model to MainForm before running the message loop.
 * The static splash reference is shared by startup, the exception handler and the startup catch
 * block, and CloseSplashScreen guards it with a lock.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using SundayWorship.WindowsUI.Properties;

namespace SundayWorship.WindowsUI
{
    /// <summary>
    /// Application entry point class
    /// </summary>
    internal sealed class Program
    {
        /// <summary>
        /// Application entry point
        /// </summary>
        /// <param name="args">command line arguments</param>
        [STAThread]
        private static void Main(string[] args)
        {
            // Any exception thrown during this setup is reported in an error dialog instead of
            // ending the process unreported.
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // smart check for for previously running process
                List<Process> processes = new List<Process>();
                // The current process is counted too when its executable has one of these names,
                // so a count above one means another copy is running; one earlier instance plus
                // this one gives 2, and startup stops. Disposing only releases the handles, and
                // the list keeps its entries for the count.
                processes.AddRange(Process.GetProcessesByName(nameof(SundayWorship)));
                processes.AddRange(Process.GetProcessesByName("SundayWorshipUI"));
                processes.ForEach(process => process.Dispose());

                if (processes.Count > 1)
                {
                    MessageBox.Show(Properties.Resources.AlreadyRunning, Properties.Resources.SundayWorshipName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return;
                }

                // Register handler for unhandled exceptions
                Application.ThreadException += new ThreadExceptionEventHandler(OnWinFormsThreadExceptionThrown);
                // CatchException routes UI-thread exceptions to the ThreadException handler;
                // WinForms only accepts this mode change before the first window is created.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

                /* Register Domain AppDomain-level exception handler */ 
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnWinFormsThreadExceptionThrown);

                /* create splashscreen */ 
                SplashScreenViewModel splashScreenVM = new SplashScreenViewModel();
                // The splash is created even when it is not shown, because MainForm receives it
                // and its view model either way.
                s_splashScreen = new SplashScreen(splashScreenVM);

                /* Show splashscreen if configured */ 
                if (ConfigurationManager.AppSettings.Get("ShowSplashScreen").Equals("true", StringComparison.InvariantCultureIgnoreCase))
                {
                    // The ShowSplashScreen setting is compared case-insensitively, so "True" or
                    // "TRUE" also shows it.
                    s_splashScreen.Show();
                }

                splashScreenVM.ProgressMessage = "Initializing SundayWorship...";

                // Refresh repaints the splash so the new progress message appears before the main
                // form starts loading.
                s_splashScreen.Refresh();

                Application.Run(new MainForm(s_splashScreen, splashScreenVM));
            }
            catch (Exception e)
            {
                // The splash is closed first so it does not stay over the error dialog.
                CloseSplashScreen();

                Trace.WriteLine("SundayWorship failed to start");
                Trace.WriteLine(e.Message);

                MessageBox.Show($"SundayWorship failed to start.\r\n{e.Message}", "SundayWorship", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handler for unhandled exceptions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void OnWinFormsThreadExceptionThrown(object sender, EventArgs args)
        {
            try
            {
                CloseSplashScreen();

                MessageBoxButtons exitButtons = MessageBoxButtons.AbortRetryIgnore;
                bool exitApp = false;
                string exception = string.Empty;
                string detailedException = string.Empty;

                // Both events share this handler, so the args type identifies the source.
                // ThreadExceptionEventArgs carries an Exception, but UnhandledExceptionEventArgs
                // only carries an object, so a fixed label plus its ToString is used instead.
                if (args is ThreadExceptionEventArgs)
                {
                    exception = (args as ThreadExceptionEventArgs).Exception.Message;
                    detailedException = (args as ThreadExceptionEventArgs).Exception.ToString();
                }
                else if (args is UnhandledExceptionEventArgs)
                {
                    exception = "UnhandledException";
                    detailedException = (args as UnhandledExceptionEventArgs).ExceptionObject.ToString();

                    // check to see if application must terminate
                    if ((args as UnhandledExceptionEventArgs).IsTerminating)
                    {
                        // When the runtime reports that it is terminating, only an OK button is
                        // offered and exit is forced.
                        exitButtons = MessageBoxButtons.OK;
                        exitApp = true;
                    }
                }

                bool logged = false;
                // logged is true if either write reports success. A logger exception keeps
                // whatever value was already set and is swallowed, so the dialog still appears.
                try
                {
                    // Log the exception
                    logged = Logger.Log(String.Format(Resources.UnhandledExceptionText, exception));
                    logged |= Logger.Log(detailedException);
                }
                catch (Exception)
                {
                }

                // message may be multiline
                string message = String.Format(Resources.UnhandledExceptionText, exception);
                if (!logged)
                {
                    message += Resources.UnhandledExceptionTextLogFail;
                }

                // Show dialog
                if (MessageBox.Show(message, Resources.UnhandledExceptionCaption, exitButtons, MessageBoxIcon.Error) == DialogResult.Abort)
                {
                    exitApp = true;
                }

                if (exitApp)
                {
                    Application.Exit();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Close the application Splash Screen
        /// </summary>
        private static void CloseSplashScreen()
        {
            // The lock is needed because the AppDomain event can be raised on a thread other than
            // the UI thread. Only a visible splash is closed and cleared. A splash that was never
            // shown stays referenced, so this call does nothing for it.
            lock (s_splashLock)
            {
                if (s_splashScreen?.Visible == true)
                {
                    s_splashScreen.Close();
                    s_splashScreen.Visible = false;
                    s_splashScreen = null;
                }
            }
        }

         //Application splashscreen
        private static object s_splashLock = new object();
        /// <summary>
        /// Set to null once CloseSplashScreen has closed it. Read and written under s_splashLock.
        /// </summary>
        private static SplashScreen s_splashScreen = null;
    }
}
