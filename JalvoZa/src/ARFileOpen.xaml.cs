using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Text.RegularExpressions;
using System.Windows.Resources;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using JalvoZa.Resources;
using Microsoft.Phone.Applications.Common.Controls;
	

namespace JalvoZa
{
	public partial class ARFileOpen : PhoneApplicationPage
	{
		/// <summary>
		/// Static so other pages can reach the list, but each constructor replaces it with a new
		/// empty collection.
		/// </summary>
		public static ObservableCollection<PDFInfo> sPDFFiles { get; private set; }

		private static IsolatedStorageFile sIsoStore;

		public ARFileOpen()
		{
			InitializeComponent();
			TitleGrid.Background = new SolidColorBrush(ARConstants.BRANDING_STRIP_END_COLOR);
			// The store is shared by static helpers, which create it themselves if this page was
			// never built.
			sPDFFiles = new ObservableCollection<PDFInfo>();
			sIsoStore = IsolatedStorageFile.GetUserStoreForApplication();

			LayoutRoot.Visibility = Visibility.Collapsed;
		}

		protected override void OnNavigatedTo(NavigationEventArgs e)
		{
			// Make the content grid visible so that it is not totally blank until the page is loaded.
			LayoutRoot.Visibility = Visibility.Visible;

			textBlockListTitle.Text = strings.IDS_DOCUMENTS;

			// The list is the app's root: a viewer left below it is not returned to with Back.
			while (NavigationService.CanGoBack)
				NavigationService.RemoveBackEntry();

			// Get the list of files
			displayFileList();
		}

		private void displayFileList()
		{
			// Clear the previous contents of the list
			sPDFFiles.Clear();

			// Get the list of files from isolated storage
			string[] fileNames = sIsoStore.GetFileNames(@"*.pdf");
			// The wildcard match is checked again below with an ignore-case suffix test before a
			// name is listed.
			if (fileNames != null)
			{
				// Sorted so the list order does not depend on the order storage returns names in.
				Array.Sort(fileNames);
				// Populate the dynamic list with the names.
				foreach (string filename in fileNames)
				{
					if (filename.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
						sPDFFiles.Add(new PDFInfo() { FileName = filename });
				}
			}

			// The the list is empty display some help text.
			if (sPDFFiles.Count == 0)
			{
				// Show help text telling the user how to add files.
				NoPDFFilesErrorString.Visibility = Visibility.Visible;
			}
			else
			{
				// Bind the list to its datasource.
				PDFFilesList.ItemsSource = sPDFFiles;
			}
		}

		// Returns the path of files in isolated storage
		public static string copyToStorageAndGetPath(string originalFilePath)
		{
			// Decoded again and again until stable, so a name like "a%2520b.pdf" ends up as "a
			// b.pdf".
			string fileName = System.IO.Path.GetFileName(originalFilePath);
			string lastfileName = System.Net.HttpUtility.UrlDecode(fileName);
			while (fileName != lastfileName)
			{
				fileName = lastfileName;
				lastfileName = System.Net.HttpUtility.UrlDecode(fileName);
			};
			// Characters not allowed in storage file names are stripped, not replaced.
			char[] charsToReplace = new[] { '\"', '>', '\\', '|', '/', ':', '<', '?', '*' };
			var clean = Regex.Escape(new string(charsToReplace));
			fileName = Regex.Replace(fileName, "[" + clean + "]", "");
			
			// The stored name always ends in ".pdf" so the file list can find it.
			if (!fileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
				fileName += ".pdf";

			if (sIsoStore == null)
				sIsoStore = IsolatedStorageFile.GetUserStoreForApplication();

			string[] fileNames = sIsoStore.GetFileNames(@"*.pdf");
			// An existing file of the same name is deleted and copied again, so the newest source
			// always wins.
			if (!fileNames.Contains(fileName))
				return addToIsolatedStorage(originalFilePath, fileName);
			else
			{
				// If we are trying to open the help pdf, and if it is already 
				// present in isolated storage, then there is no need 
				// to delete & re add - it is a waste of time. Also, if 
				// we do not do this, then it is possible that 
				// the help pdf was already open when user hit the help button, 
				// in which case, during re-add JalvoZa's internal File::open() would return 0;
				// But, this is a very rare occurance, hence ignoring that possibility.
				if (originalFilePath.Contains(ARConstants.ApplicationGUID))
					return originalFilePath;

				// Runs only when the name already exists and the source is not already under the
				// app's storage path.
				sIsoStore.DeleteFile(fileName); // delete invalid files from iso-store
				return addToIsolatedStorage(originalFilePath, fileName);
			}

		}

		private static string addToIsolatedStorage(string originalFilePath, string newFileName)
		{
			// Each '%' is escaped before the resource lookup; if the lookup or size check fails,
			// the escaped path is returned, not the original.
			originalFilePath = originalFilePath.Replace("%", "%2525");
			StreamResourceInfo src = Application.GetResourceStream(new Uri(originalFilePath, UriKind.Relative));
			if (null == src || null == src.Stream)
				return originalFilePath;
			int len = (int)src.Stream.Length;
			// Too large a file is not copied, and the caller gets back the source path.
			if (len > sIsoStore.AvailableFreeSpace)
			{
				src.Stream.Close();
				return originalFilePath;
			}
			// One byte more than needed is allocated; only len bytes are written.
			byte[] byteArray = new byte[len + 1];
			src.Stream.Read(byteArray, 0, len);
			src.Stream.Close();
			using (IsolatedStorageFileStream isoFileStream = sIsoStore.CreateFile(newFileName))
				isoFileStream.Write(byteArray, 0, len);
			return getIsolatedStoragePathForFileName(newFileName);

		}

		private void PdfFileSelected(object sender, MouseButtonEventArgs e)
		{
			// Start PDFSurface by passing in the selected
			// filename via the query strings.
			PDFInfo pdfInfo = (sender as ListBox).SelectedItem as PDFInfo;
			if (pdfInfo != null)
			{
				// The viewer receives the full storage path, not the bare file name.
				string filePath = getIsolatedStoragePathForFileName(pdfInfo.FileName);

				// We need to escape any '#' symbol in the file path, else JalvoZa will treat it as 
				// an anchor (page 1) in the doc and will not open the doc.

				string encodedPath = System.Net.HttpUtility.UrlEncode(filePath);

				// Opens the viewer with the encoded path in the query string, which the Navigating
				// redirect in App does not match.
				NavigationService.Navigate(new Uri("/JalvoZa.xaml?file=" + encodedPath, UriKind.RelativeOrAbsolute));
			}
		}


		private void DeleteSelectedFile(object sender, MouseButtonEventArgs e)
		{
			// The index comes from the context menu, so it is bounds-checked against the list
			// before use.
			int position = contextMenuPanel.LastSelectedIndex;

			if (position < 0 || position >= PDFFilesList.Items.Count)
				return;

			PDFInfo pdfInfo = PDFFilesList.Items[position] as PDFInfo;

			if (pdfInfo != null)
			{
				// Delete the file.
				sIsoStore.DeleteFile(pdfInfo.FileName);

				// Remove it from the list.
				sPDFFiles.Remove(pdfInfo);

				// If the list is empty, display some help text.
				if (sPDFFiles.Count == 0)
				{
					// Show help text telling the user how to add files.
					NoPDFFilesErrorString.Visibility = Visibility.Visible;
				}
			}
		}

		internal static void deleteFileDueToError(string filePathNameToDelete)
		{
			// delete file from storage in case of error (eg invalid pdf file)

			if (sIsoStore == null)
				sIsoStore = IsolatedStorageFile.GetUserStoreForApplication();

			// A file is deleted only when the path is exactly this app's storage path for that
			// name, so paths from elsewhere are never removed.
			string fileName = System.IO.Path.GetFileName(filePathNameToDelete);

			if (filePathNameToDelete == ARFileOpen.getIsolatedStoragePathForFileName(fileName) &&
				sIsoStore.FileExists(fileName))
			{
				sIsoStore.DeleteFile(fileName);
			}

		}

		private static string getIsolatedStoragePathForFileName(string fileName)
		{
			// The fixed storage root for this app; any change to it must also change the help-file
			// check in copyToStorageAndGetPath and the delete check in deleteFileDueToError.
			return @"\Applications\Data\BC4F319A-9A9A-DF11-A490-00237DE2DB9E\Data\IsolatedStore\" + fileName;
		}

		protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
		{
			// An open context menu takes the back key: it is closed and navigation is cancelled.
			if (contextMenuPanel.Popup.IsOpen == true)
			{
				contextMenuPanel.Popup.IsOpen = false;
				contextMenuPanel.ChangeOwnerVisual(false);
				contextMenuPanel.ChangeVisualState(false);
				e.Cancel = true;
			}

			base.OnBackKeyPress(e);
		}

	}
}
