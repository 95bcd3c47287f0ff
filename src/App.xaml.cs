/*
 * Sets up the application: the constructor subscribes to the startup, exit and unhandled-exception
 * events before loading the XAML. On startup the root visual becomes a MainPage built with a new
 * view model. An unhandled exception is left alone when a debugger is attached; otherwise it is
 * marked handled and reported to the hosting page as a script error.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace TestTreeView1
{
    public partial class App : Application
    {
	
        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            this.InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The view model passed here becomes the page's DataContext in the MainPage
            // constructor.
            this.RootVisual = new MainPage(new MainPageViewModel());
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // With a debugger attached, the exception stays unhandled so the debugger sees it.
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                e.Handled = true;
                // BeginInvoke queues the report on the dispatcher, so it runs after this handler
                // returns.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes and line breaks, CRLF or LF, are replaced so the message fits inside the
                // double-quoted script string below.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n").Replace("\n", @"\n");

                // Eval raises a script Error in the browser that carries the message; any failure
                // while reporting is caught and ignored.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
