/*
 * Sets up the application shell. The constructor registers a handler for uncaught exceptions and
 * creates a root PhoneApplicationFrame. That frame becomes RootVisual only after its first
 * navigation has finished. Uncaught exceptions and navigation failures both go to
 * LittleWatson.ReportException, and either one breaks into an attached debugger. The four
 * lifecycle handlers are empty.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Helpers;

namespace BatteryStatus
{
    public partial class App : Application
    {
        /// <summary>
        /// Set once the frame exists, so a second call to InitializePhoneApplication returns early
        /// instead of creating another frame.
        /// </summary>
        private bool phoneApplicationInitialized = false;

        // Root frame of the application
        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            // Global handler for uncaught exceptions
            UnhandledException += new EventHandler<ApplicationUnhandledExceptionEventArgs>(Application_UnhandledException);

            InitializeComponent();

            // Runs after InitializeComponent, so the XAML-defined application resources are loaded
            // before the frame is created.
            InitializePhoneApplication();

            // Debugging aids
            if (Debugger.IsAttached)
            {
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                // While debugging, idle detection is disabled so the screen does not lock during a
                // session.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // Navigation failure
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            LittleWatson.ReportException(e.Exception, "Unhandled Exception Error");

            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        // Unhandled exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            LittleWatson.ReportException(e.ExceptionObject, "Unhandled Exception Error");

            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        // Create the frame; the first page comes from the manifest's DefaultTask
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // RootVisual is set only after the first navigation, in CompleteInitializePhoneApplication.
            RootFrame = new PhoneApplicationFrame();
            // The first Navigated event is used to attach the frame as RootVisual, which keeps the
            // frame off screen until a page has loaded.
            RootFrame.Navigated += new NavigatedEventHandler(CompleteInitializePhoneApplication);

            // Handle navigation failures
            RootFrame.NavigationFailed += new NavigationFailedEventHandler(RootFrame_NavigationFailed);

            phoneApplicationInitialized = true;
        }

        // Set the root visual once the first page has been shown
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // The check skips a redundant assignment if the frame is already the root visual.
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Unsubscribed after the first navigation, so later navigations do not reassign the
            // root visual.
            RootFrame.Navigated -= new NavigatedEventHandler(CompleteInitializePhoneApplication);
        }
    }
}
