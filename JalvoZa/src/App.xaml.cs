using System;
using System.Diagnostics;
using System.Resources;
using System.Linq;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using JalvoZa.Resources;
using Microsoft.Phone.InteropServices;


namespace JalvoZa
{
	public partial class App : Application
	{
		// access to app data constants 
		internal enum PDFZoomMode { FIT_WIDTH = 1, FIXED_ZOOM = 2 };

		// file path selected by launcher
		internal static string sFileNameToRestore = null;

		// App resume information
		internal static JalvoZa sJalvoZa = null;  // reference to PDFSurface host object

		/// <summary>
		/// Restore state for the page view: scale in sMatrixA, offsets in sMatrixE and sMatrixF;
		/// defaults are scale 1 with no offset.
		/// </summary>
		internal static double sMatrixA = 1;
		internal static double sMatrixE = 0;
		internal static double sMatrixF = 0;
		/// <summary>
		/// Holds a PDFZoomMode value as an int, so a value read back from state is not checked
		/// against the enum.
		/// </summary>
		internal static int sZoomMode = (Int32)PDFZoomMode.FIXED_ZOOM;  // 1--fit width, 2--fixed zoom

		// return to internal AR page: could be from a resume or from AR UI's back button , in which case we need to redraw
		internal static bool sBackFromAnInternalPage = false;

		// error string
		internal static string sErrorString = null;

		/// <summary>
		/// Provides easy access to the root frame of the Phone Application.
		/// </summary>
		/// <returns>The root frame of the Phone Application.</returns>
		public PhoneApplicationFrame RootFrame { get; private set; }

		/// <summary>
		/// Constructor for the Application object.
		/// </summary>
		public App()
		{
			// Global handler for uncaught exceptions. 
			UnhandledException += Application_UnhandledException;

			// Registration must succeed before any UI is built; on a nonzero result no frame or
			// root visual is ever created.
			uint res = RegisterComDll();

			if (res != 0)
			{
				// FATAL ERROR
			}
			else
			{
				// Standard Silverlight initialization
				InitializeComponent();

				// Phone-specific initialization
				InitializePhoneApplication();

				RootFrame.Navigating += RootFrame_Navigating;
			}
		}

		private UInt32 RegisterComDll()
		{
			// Runs before the COM registration, so this order is kept when changing startup.
			FileViewer.Initialize();

			// Register JalvoZa ActiveX
			return ComBridge.RegisterComDll(ARConstants.ComAssemblyName,
				new Guid(ARConstants.ComGuid));
		}

		/// <summary>
		/// Called by the viewer so deactivation can read its document path, error and zoom state.
		/// </summary>
		internal static void setJalvoZaReference(JalvoZa reference)
		{
			sJalvoZa = reference;
		}

		// Code to execute when the application is launching (eg, from Start)
		// This code will not execute when the application is reactivated
		private void Application_Launching(object sender, LaunchingEventArgs e)
		{
		}

		// Code to execute when the application is activated (brought to foreground)
		// This code will not execute when the application is first launched
		private void Application_Activated(object sender, ActivatedEventArgs e)
		{
			string stateText = null;
			object stateValue = null;

			// Initialize the restore values to default
			sErrorString = null;
			// Defaults are reset first so a missing or unreadable key leaves a known value rather
			// than one from an earlier session.
			sFileNameToRestore = null;
			sMatrixA = 1;
			sMatrixE = 0;
			sMatrixF = 0;
			sZoomMode = (Int32)PDFZoomMode.FIXED_ZOOM;

			// With no service or state there is nothing to restore, and the defaults above stay in
			// effect.
			if ((PhoneApplicationService.Current == null) ||
				(PhoneApplicationService.Current.State == null))
			{
				return;
			}

			//  Get the error string that has been set during app tombstoning
			try
			{
				// Each key is read in its own try so a failure on one key does not discard the
				// others.
				stateValue = PhoneApplicationService.Current.State["sErrorString"];
				if (stateValue != null)
				{
					sErrorString = stateValue as string;
				}
			}
			catch (Exception)
			{
				sErrorString = null;
			}


			try
			{
				stateValue = PhoneApplicationService.Current.State["sFileNameToRestore"];
				if (stateValue != null)
				{
					sFileNameToRestore = stateValue as string;
				}
			}
			catch (Exception)
			{
				sFileNameToRestore = null;
			}

			// The three matrix values are restored together: if any parse fails, all three go back
			// to defaults so a mixed set is never used.
			try
			{
				// AFCore
				stateValue = PhoneApplicationService.Current.State["sMatrixA"];
				if (stateValue != null)
				{
					stateText = stateValue as string;
					if (stateText != null)
					{
						// Values are stored as strings from ToString and parsed with the current
						// culture; a culture change between save and restore can make Parse throw,
						// which the catch turns into defaults.
						sMatrixA = Double.Parse(stateText);
					}
				}

				stateValue = PhoneApplicationService.Current.State["sMatrixE"];
				if (stateValue != null)
				{
					stateText = stateValue as string;
					if (stateText != null)
					{
						sMatrixE = Double.Parse(stateText);
					}
				}

				stateValue = PhoneApplicationService.Current.State["sMatrixF"];
				if (stateValue != null)
				{
					stateText = stateValue as string;
					if (stateText != null)
					{
						sMatrixF = Double.Parse(stateText);
					}
				}
			}
			catch (Exception)
			{
				sMatrixA = 1;
				sMatrixE = 0;
				sMatrixF = 0;
			}

			try
			{
				// The zoom mode is stored as a string too, which is why it goes through a string
				// cast and Int32.Parse.
				stateValue = PhoneApplicationService.Current.State["sZoomMode"];
				if (stateValue != null)
				{
					stateText = stateValue as string;
					if (stateText != null)
					{
						sZoomMode = Int32.Parse(stateText);
					}
				}
			}
			catch (Exception)
			{
				sZoomMode = (Int32)PDFZoomMode.FIXED_ZOOM;
			}
		}

		// Code to execute when the application is deactivated (sent to background)
		// This code will not execute when the application is closing
		private void Application_Deactivated(object sender, DeactivatedEventArgs e)
		{
			// Without a registered viewer there is no state to save, and existing entries in State
			// are left unchanged.
			if ((sJalvoZa == null) ||
				(PhoneApplicationService.Current == null) ||
				(PhoneApplicationService.Current.State == null))
			{
				return;
			}

			// On an exit caused by an error only the message is kept; the document and zoom keys
			// are nulled so the failing file is not reopened on activation.
			if (sJalvoZa.mExitApplication == true)
			{
				if (sJalvoZa.mErrorString != null)
				{
					// If JalvoZa exits due to some error, we will display the error string (stored in sErrorString):
					PhoneApplicationService.Current.State["sErrorString"] = sJalvoZa.mErrorString;

					// At the same time, we discard the currently open file
					PhoneApplicationService.Current.State["sFileNameToRestore"] = null;
					// And the zoom status
					PhoneApplicationService.Current.State["sMatrixA"] = null;
					PhoneApplicationService.Current.State["sMatrixE"] = null;
					PhoneApplicationService.Current.State["sMatrixF"] = null;
					PhoneApplicationService.Current.State["sZoomMode"] = null;
				}
			}
			else
			{
				// Saved even when the page view is missing, in which case the previously stored
				// zoom keys stay as they are.
				PhoneApplicationService.Current.State["sFileNameToRestore"] = sJalvoZa.mCurrentDocPath;

				if (sJalvoZa.mPageView != null)
				{
					// AFCore has been initialized
					// Save restore status
					sJalvoZa.mPageView.getRestoreState(out sZoomMode, out sMatrixA, out sMatrixE, out sMatrixF);

					PhoneApplicationService.Current.State["sMatrixA"] = sMatrixA.ToString();
					PhoneApplicationService.Current.State["sMatrixE"] = sMatrixE.ToString();
					PhoneApplicationService.Current.State["sMatrixF"] = sMatrixF.ToString();
					PhoneApplicationService.Current.State["sZoomMode"] = sZoomMode.ToString();
				}

				// No error
				PhoneApplicationService.Current.State["sErrorString"] = null;
			}
		}

		// Code to execute when the application is closing (eg, user hit Back)
		// This code will not execute when the application is deactivated
		private void Application_Closing(object sender, ClosingEventArgs e)
		{
		}

		/// <summary>
		/// Nulls every restore key so the next activation starts from defaults, with no file and no
		/// error.
		/// </summary>
		internal static void resetRestoreState()
		{
			if ((PhoneApplicationService.Current == null) ||
				(PhoneApplicationService.Current.State == null))
			{
				return;
			}

			PhoneApplicationService.Current.State["sErrorString"] = null;
			PhoneApplicationService.Current.State["sFileNameToRestore"] = null;
			PhoneApplicationService.Current.State["sMatrixA"] = null;
			PhoneApplicationService.Current.State["sMatrixE"] = null;
			PhoneApplicationService.Current.State["sMatrixF"] = null;
			PhoneApplicationService.Current.State["sZoomMode"] = null;
		}

		// Code to execute when a navigation starts
		private void RootFrame_Navigating(object sender, NavigatingCancelEventArgs e)
		{
			// Every navigation to the viewer page by this exact URI is redirected to the file
			// list; the URI with a query string does not match, so opens from the list still go
			// through.
			if (e.Uri.ToString() == "/JalvoZa.xaml")
			{
				// If there is no file to open, navigate to the file open page

				e.Cancel = true;
				// Deferred through the dispatcher because a new navigation cannot start while this
				// one is being cancelled.
				RootFrame.Dispatcher.BeginInvoke(() => RootFrame.Navigate(new Uri("/ARFileOpen.xaml", UriKind.Relative)));
			}
		}

		// Code to execute if a navigation fails
		private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
		{
			if (Debugger.IsAttached)
			{
				// A navigation has failed; break into the debugger
				Debugger.Break();
			}
		}

		// Code to execute on Unhandled Exceptions
		private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
		{
			if (Debugger.IsAttached)
			{
				// An unhandled exception has occurred; break into the debugger
				Debugger.Break();
			}
		}

		#region Phone application initialization

		// Avoid double-initialization
		private bool phoneApplicationInitialized = false;

		// Do not add any additional code to this method
		private void InitializePhoneApplication()
		{
			if (phoneApplicationInitialized)
				return;

			// Create the frame but don't set it as RootVisual yet; this allows the splash
			// screen to remain active until the application is ready to render.
			RootFrame = new PhoneApplicationFrame();
			RootFrame.Navigated += CompleteInitializePhoneApplication;

			// Handle navigation failures
			RootFrame.NavigationFailed += RootFrame_NavigationFailed;

			// Ensure we don't initialize again
			phoneApplicationInitialized = true;
		}

		// Do not add any additional code to this method
		private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
		{
			// Set the root visual to allow the application to render
			if (RootVisual != RootFrame)
				RootVisual = RootFrame;

			// Remove this handler since it is no longer needed
			RootFrame.Navigated -= CompleteInitializePhoneApplication;
		}

		#endregion
	}
}
