using JalvoZa.Resources;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace JalvoZa
{
    /// <summary>
    /// The viewer: shows the document given as ?file= (or restored after tombstoning) through an
    /// ARPageView over the native engine, with a title bar, a page number and the app bar.
    /// </summary>
    public partial class JalvoZa : PhoneApplicationPage
    {
        internal ARPageView mPageView = null;
        internal string mCurrentDocPath = null;
        internal bool mExitApplication = false;
        internal string mErrorString = null;

        internal ApplicationBarIconButton mZoomOutButton;
        internal ApplicationBarIconButton mZoomInButton;
        internal ApplicationBarIconButton mPrevPageButton;
        internal ApplicationBarIconButton mNextPageButton;

        // Each zoom button changes the zoom by this factor, around the centre of the screen.
        private const double ZOOM_BUTTON_FACTOR = 1.5;

        public JalvoZa()
        {
            InitializeComponent();
            TitleGrid.Background = new SolidColorBrush(ARConstants.BRANDING_STRIP_END_COLOR);
            TitleGrid.Opacity = ARConstants.TOPBAR_OPACITY;
            mDoubleTapStoryboard.Completed += mDoubleTapStoryboard_Completed;

            // App-bar buttons are made in code: x:Name on them would give null fields.
            ApplicationBar = new ApplicationBar();
            ApplicationBar.Opacity = ARConstants.TOPBAR_OPACITY;
            mZoomOutButton = addButton("/Images/appbar.zoomout.png", strings.IDS_ZOOMOUT_STR, mZoomOutButton_Click);
            mZoomInButton = addButton("/Images/appbar.zoomin.png", strings.IDS_ZOOMIN_STR, mZoomInButton_Click);
            mPrevPageButton = addButton("/Images/appbar.previous.png", strings.IDS_PREVIOUS_STR, mPrevPageButton_Click);
            mNextPageButton = addButton("/Images/appbar.next.png", strings.IDS_NEXT_STR, mNextPageButton_Click);

            ApplicationBarMenuItem openItem = new ApplicationBarMenuItem(strings.IDS_OPEN_STR);
            openItem.Click += openItem_Click;
            ApplicationBar.MenuItems.Add(openItem);
            ApplicationBarMenuItem aboutItem = new ApplicationBarMenuItem(strings.IDS_ABOUT_STR);
            aboutItem.Click += aboutItem_Click;
            ApplicationBar.MenuItems.Add(aboutItem);

            Loaded += JalvoZa_Loaded;
        }

        private ApplicationBarIconButton addButton(string iconPath, string text, EventHandler click)
        {
            ApplicationBarIconButton button = new ApplicationBarIconButton(new Uri(iconPath, UriKind.Relative));
            button.Text = text;
            button.IsEnabled = false;
            button.Click += click;
            ApplicationBar.Buttons.Add(button);
            return button;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // What activation restored is only for a viewer made anew, not for one that is open
            // already (resumed in memory) or done.
            if (mExitApplication || mPageView != null)
            {
                App.sFileNameToRestore = null;
                App.sErrorString = null;
            }

            // Left already (error, or the file list opened on top): nothing more is shown here.
            if (mExitApplication)
                return;

            App.setJalvoZaReference(this);

            // Back from the about page: the document is still open and is only redrawn.
            if (App.sBackFromAnInternalPage)
            {
                App.sBackFromAnInternalPage = false;
                if (mPageView != null && mPageView.mARWin != IntPtr.Zero)
                {
                    mPageView.mARComInterface.paintRect(mPageView.mARWin, 0, 0,
                        mPageView.mSurface.getOffscreenWidth(), mPageView.mSurface.getOffscreenHeight());
                }
            }
            if (mPageView != null)
                return;

            // After tombstoning the saved path wins over the one in the URI.
            if (App.sFileNameToRestore != null)
                mCurrentDocPath = App.sFileNameToRestore;
            else if (NavigationContext.QueryString.ContainsKey("file"))
                mCurrentDocPath = System.Net.HttpUtility.UrlDecode(NavigationContext.QueryString["file"]);

            // An error kept over deactivation is shown, and its file is not opened again.
            if (App.sErrorString != null)
            {
                mErrorString = App.sErrorString;
                App.sErrorString = null;
                Dispatcher.BeginInvoke(() => showErrorString());
                return;
            }

            IARComInterface arComInterface = (IARComInterface)new ARComClass();
            arComInterface.setCallback(new ARComCallback(this));

            if ((Orientation & PageOrientation.Landscape) == PageOrientation.Landscape)
                mPageView = new ARPageView(this, arComInterface, ARConstants.LANDSCAPE_WIDTH, ARConstants.LANDSCAPE_HEIGHT);
            else
                mPageView = new ARPageView(this, arComInterface, ARConstants.PORTRAIT_WIDTH, ARConstants.PORTRAIT_HEIGHT);
            ContentGrid.Children.Add(mPageView);
        }

        // The document is opened once the page has its layout; later Loaded events find it open.
        private void JalvoZa_Loaded(object sender, RoutedEventArgs e)
        {
            if (mPageView == null || mPageView.mAlreadyLoaded)
                return;

            mPageView.openDocument();

            if (App.sFileNameToRestore != null)
            {
                if (!mExitApplication)
                {
                    mPageView.setRestoreState(App.sZoomMode, App.sMatrixA, App.sMatrixE, App.sMatrixF);
                    mPageView.updateApplicationBarIconState(true);
                }
                // Cleared so that later opens reset the zoom limits again.
                App.sFileNameToRestore = null;
            }
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            leaveViewer();
            base.OnBackKeyPress(e);
        }

        /// <summary>
        /// Ends the viewer: late callbacks and timers see mExitApplication, the engine window is
        /// destroyed, App no longer saves this viewer's state, and the next activation starts from
        /// defaults.
        /// </summary>
        private void leaveViewer()
        {
            mExitApplication = true;
            App.setJalvoZaReference(null);
            if (mPageView != null)
            {
                mPageView.destroyPageView();
                mPageView = null;
            }
            App.resetRestoreState();
            App.sFileNameToRestore = null;
            App.sErrorString = null;
        }

        // Back to the file list below, or to a new one when the viewer was the first page.
        private void goToFileList()
        {
            leaveViewer();
            if (NavigationService.CanGoBack)
                NavigationService.GoBack();
            else
                NavigationService.Navigate(new Uri("/ARFileOpen.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Shows the engine's error (mErrorString), deletes the file that failed and goes back to
        /// the list. mExitApplication is set first, so a deactivation meanwhile keeps only the
        /// message. The engine may still be in its open call, so the view is ended afterwards.
        /// </summary>
        internal void showErrorString()
        {
            mExitApplication = true;
            MessageBox.Show(mErrorString, strings.IDS_ERROR_TITLE_STR, MessageBoxButton.OK);
            ARFileOpen.deleteFileDueToError(mCurrentDocPath);
            Dispatcher.BeginInvoke(() => goToFileList());
        }

        internal void hideTitleAndBottomBar()
        {
            TitleGrid.Visibility = Visibility.Collapsed;
            ApplicationBar.IsVisible = false;
        }

        internal void hidePageNumberOverlay()
        {
            PageNumberBorder.Visibility = Visibility.Collapsed;
        }

        internal void showUIElems()
        {
            TitleGrid.Visibility = Visibility.Visible;
            PageNumberBorder.Visibility = Visibility.Visible;
            ApplicationBar.IsVisible = true;
        }

        internal void displayFileName(string filePath)
        {
            FileNameText.Text = System.IO.Path.GetFileName(filePath);
        }

        internal void displayPageNumber(int pageNumber, int numPages)
        {
            PageNumberText.Text = pageNumber + " / " + numPages;
        }

        internal void StartDoubleTapAnimation(Point zoomPoint, double targetZoomLevel)
        {
            ((DoubleAnimation)mDoubleTapStoryboard.Children[0]).To = targetZoomLevel;
            ((DoubleAnimation)mDoubleTapStoryboard.Children[1]).To = targetZoomLevel;
            ((DoubleAnimation)mDoubleTapStoryboard.Children[2]).To = zoomPoint.X;
            ((DoubleAnimation)mDoubleTapStoryboard.Children[3]).To = zoomPoint.Y;
            mDoubleTapStoryboard.Begin();
        }

        private void mDoubleTapStoryboard_Completed(object sender, EventArgs e)
        {
            if (mPageView != null)
                mPageView.OnDoubleTapAnimationCompleted();
        }

        protected override void OnOrientationChanged(OrientationChangedEventArgs e)
        {
            base.OnOrientationChanged(e);

            if (mPageView == null || !mPageView.isReadyForOrientationChange())
                return;

            if ((e.Orientation & PageOrientation.Landscape) == PageOrientation.Landscape)
                mPageView.orientationChanged(ARConstants.LANDSCAPE_WIDTH, ARConstants.LANDSCAPE_HEIGHT);
            else
                mPageView.orientationChanged(ARConstants.PORTRAIT_WIDTH, ARConstants.PORTRAIT_HEIGHT);
        }

        private void zoomBy(double factor)
        {
            if (mPageView == null || mPageView.mARWin == IntPtr.Zero)
                return;

            mPageView.mARComInterface.setCurrentZoomLevel(mPageView.mARWin, mPageView.mZoomLevel * factor,
                mPageView.getScreenWidth() / 2, mPageView.getScreenHeight() / 2);
            mPageView.updateApplicationBarIconState(false);
        }

        // The scroll feeds the page view's own scroll handling, which has the engine redraw.
        private void scrollBy(double delta)
        {
            if (mPageView == null)
                return;

            mPageView.mScrollViewer.ScrollToVerticalOffset(mPageView.mScrollViewer.VerticalOffset + delta);
        }

        private void mZoomOutButton_Click(object sender, EventArgs e)
        {
            zoomBy(1 / ZOOM_BUTTON_FACTOR);
        }

        private void mZoomInButton_Click(object sender, EventArgs e)
        {
            zoomBy(ZOOM_BUTTON_FACTOR);
        }

        private void mPrevPageButton_Click(object sender, EventArgs e)
        {
            if (mPageView != null)
                scrollBy(-mPageView.getScreenHeight());
        }

        private void mNextPageButton_Click(object sender, EventArgs e)
        {
            if (mPageView != null)
                scrollBy(mPageView.getScreenHeight());
        }

        private void openItem_Click(object sender, EventArgs e)
        {
            goToFileList();
        }

        private void aboutItem_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/ARAboutReader.xaml", UriKind.Relative));
        }
    }
}
