/*
 * Starts the Silverlight application. It picks a culture from the host's init parameters, applies
 * it to the resource strings and the UI thread, and then shows MainPage. Unhandled exceptions
 * outside a debugger are marked handled and passed back to the hosting page as a script error.
 */
#region Using Directives
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using System.Threading;
using System.Windows.Threading;
using IEEE8021xUploader.Resources;
using System.Globalization;
#endregion


namespace IEEE8021xUploader
{
    public partial class App : Application
    {

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            CultureInfo culture;
            if (Application.Current.Host.InitParams.ContainsKey("culture"))
            {
                // CultureInfo throws on a name it rejects, so a bad value falls back to en-US, the
                // same as when no culture parameter is given.
                try
                {
                    culture = new CultureInfo(e.InitParams["culture"]);
                }
                catch
                {
                    culture = new CultureInfo("en-US");
                }
            }
            else
            {
                culture = new CultureInfo("en-US");
            }

            // This is set before MainPage is built, because its constructor reads every label
            // through Strings.
            Strings.Culture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;

            this.RootVisual = new MainPage();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (!Debugger.IsAttached)
            {
                // Marking the exception handled keeps the plug-in running. With a debugger
                // attached, the exception is left unhandled.
                e.Handled = true;
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Quotes and CRLF pairs are rewritten so the text fits inside the double-quoted
                // script string below. For example, Bad "x" becomes Bad 'x'.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", "\\n");

                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
