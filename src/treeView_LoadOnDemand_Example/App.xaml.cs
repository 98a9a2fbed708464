using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using TestColorPicker.Tests;
using Telerik.Windows.Controls;
using System.Diagnostics;

namespace treeView_LoadOnDemand_Example
{
    public partial class App : Application
    {
        public App()
        {
            // Handlers are attached before InitializeComponent so they are in place before startup
            // is raised.
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The tree page becomes the whole visual root; it is only settable once, during
            // startup.
            this.RootVisual = new TreeviewBinding();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!System.Diagnostics.Debugger.IsAttached)
            {

                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                // For production applications this error handling should be replaced with something that will 
                // report the error to the website and stop the application.
                e.Handled = true;
                // The report is posted to the dispatcher rather than run inline, so it happens
                // after the exception handling has finished.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes and line breaks become a literal \n so the
                // text fits inside the double-quoted script string built below.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", "\\n").Replace("\n", "\\n");

                // A failure to reach the browser is swallowed on purpose, so reporting an error
                // can never raise a second one.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight 2 Application " + errorMsg + "\");");
            }
            catch (System.Exception)
            {
            }
        }
    }
}
