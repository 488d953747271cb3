using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using JalvoZa.Resources;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;


namespace JalvoZa
{
	public partial class ARAboutReader : PhoneApplicationPage
	{
		public ARAboutReader()
		{
			InitializeComponent();
			SupportedOrientations = SupportedPageOrientation.Portrait | SupportedPageOrientation.Landscape;
			thirdPartyNoticesText.Loaded += thirdPartyNoticesText_OnLoaded;
			thirdPartyNoticesText.LoadCompleted += OnLoadCompleted;
			TitleGrid.Background = new SolidColorBrush(ARConstants.BRANDING_STRIP_END_COLOR);
			// Tells the app that a later return comes from one of its internal pages.
			App.sBackFromAnInternalPage = true;
		}

		private void thirdPartyNoticesText_OnLoaded(object sender, RoutedEventArgs e)
		{
			// The script's window.external.Notify raises the control's ScriptNotify event, so
			// anything passed to SendDataToPhoneApp reaches thirdPartyNoticesText_ScriptNotify.
			string webPageHeader = "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\n" +
			"<html xmlns=\"http://www.w3.org/1999/xhtml\">\n" +
			"<head>\n" +
			"<script type=\"text/javascript\">\n" +
			"function SendDataToPhoneApp(input) {\n" +
			"window.external.Notify(input);\n" +
			"}\n" +
			"</script>\n" +
			"</head>\n" +
			"<body bgcolor=\"#000000\">\n";

			// With the ARVersion values this reads version 9.0.0 and build 34430.
			thirdPartyNoticesText.NavigateToString(webPageHeader + "<font size=7 color=white>" + strings.IDS_PRODUCT_NAME_IN_ABOUT +
				"<br />" + strings.IDS_VERSION_STRING + " " + ARVersion.JALVOZA_MAJOR_NUM + "." + ARVersion.JALVOZA_MINOR_NUM + "." + ARVersion.JALVOZA_MACRO_NUM + "<br />" +
				strings.IDS_BUILD_NUM_STR + " " + ARVersion.JALVOZA_CHANGELIST_NUM + "<br /><br />" + strings.IDS_COPYRIGHT_TEXT + "<br /><br />" + strings.IDS_TERMS_OF_USE_TEXT + "<br /><br />" + strings.IDS_MS_TERMS_OF_USE_TEXT + "</font></body></html>");
		}

		private void thirdPartyNoticesText_ScriptNotify(object sender, NotifyEventArgs e)
		{
			WebBrowserTask webBrowserTask = new WebBrowserTask();
			webBrowserTask.URL = e.Value;
			webBrowserTask.Show();

		}

		// When page is loaded, make it visible.
		private void OnLoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
		{
			thirdPartyNoticesText.Visibility = Visibility.Visible;
		}
	}
}
