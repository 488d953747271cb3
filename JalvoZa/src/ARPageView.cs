using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Phone;
using Microsoft.Phone.Controls;
using Microsoft.Phone.InteropServices;
using GCHandleType = System.Runtime.InteropServices.GCHandleType;
using GCHandle = System.Runtime.InteropServices.GCHandle;
using JalvoZa;
using Microsoft.Phone.Shell;
using System.Linq;

namespace JalvoZa
{
    public partial class ARPageView : UserControl
    {
        /// <summary>
        /// Owning page. destroyPageView sets it to null, which is why the event handlers check it
        /// before using it.
        /// </summary>
        private JalvoZa mJalvoZa;
        private int mScreenWidth;
        private int mScreenHeight;
        /// <summary>
        /// Set through setVerticalGutter and read by getPageOffsetForUniformPages, which divides it
        /// by the zoom level to get page units.
        /// </summary>
        private int mVerticalGutter;

        internal Canvas mCanvas;
        internal ScrollViewer mScrollViewer;
        /// <summary>
        /// Restarted on every offset change, so its Tick fires only once both offsets have stayed
        /// unchanged for SCROLL_WAIT_TIME milliseconds.
        /// </summary>
        internal DispatcherTimer mScrollStopTimer;
        /// <summary>
        /// Set at the start of openDocument. Until then onScrollChangedXY ignores offset changes.
        /// </summary>
        internal bool mAlreadyLoaded;
        /// <summary>
        /// Scroll position the renderer was last brought to; scrollAndDrawAtNewLocation sends the
        /// difference from it.
        /// </summary>
        internal double mLastScrollPosX;
        internal double mLastScrollPosY;
        internal IARComInterface mARComInterface;
        internal SLSurface mSurface;

        /// <summary>
        /// Pinch-out growth is damped: a cumulative scale of 2.0 previews as 1 + (1 × 0.6) = 1.6.
        /// The bounce factors let the preview go 20% past the maximum scale, or down to 80% of the
        /// minimum scale, before it is clamped.
        /// </summary>
        private static double PINCH_OUT_ADJUSTMENT_FACTOR = 0.6;
        private static double ZOOM_IN_BOUNCE_FACTOR = 1.2;
        private static double ZOOM_OUT_BOUNCE_FACTOR = 0.8;

        /// <summary>
        /// Offscreen bitmap shown through mImage. Its pixel arrays are pinned so the native
        /// renderer can read and write them through raw pointers.
        /// </summary>
        internal class SLSurface
        {
            private int mSurfaceWidth;
            private int mSurfaceHeight;
            private WriteableBitmap mWBitmap;
            /// <summary>
            /// Created on the first pullPixels call and pinned for the life of the surface.
            /// </summary>
            private int[] mPixels;

            internal Image mImage;
            /// <summary>
            /// Unallocated until pullPixels runs, so destroySurface tests IsAllocated before
            /// freeing.
            /// </summary>
            private GCHandle mGchPixels;
            private GCHandle mGchBitmapPixels;
            
            internal SLSurface(int width, int height)
            {
                mSurfaceWidth = width;
                mSurfaceHeight = height;

                // The bitmap's Pixels array holds width × height Int32 values, one per pixel.
                mWBitmap = new WriteableBitmap(width, height);

                // Write an arbitrary color to the bitmap
                Random r = new Random();
                // OR-ing in 0xFF000000 sets the alpha byte, so the random 24-bit color is fully
                // opaque.
                Int32 randomColor = unchecked((Int32)0xFF000000) | r.Next(0, 0x00FFFFFF);
                for (int i = 0; i < mSurfaceWidth * mSurfaceHeight; i++)
                {
					 mWBitmap.Pixels[i] = randomColor;
                }

                // The image is sized to match the surface; ResizePageView adds it to the canvas.
                mImage = new Image();
                mImage.Width = width;
                mImage.Height = height;
                mImage.Source = mWBitmap;
            }

            /// <summary>
            /// The finalizer only frees the pinned handles; destroySurface frees only allocated
            /// ones, so a later call skips the Free.
            /// </summary>
            ~SLSurface()
            {
                destroySurface();
            }

            /// <summary>
            /// Called from the finalizer, destroyPageView and orientationChanged. It frees only the
            /// two pinned handles.
            /// </summary>
            internal void destroySurface()
            {
                if (mGchPixels.IsAllocated)
                  {
                   mGchPixels.Free();
                  }
                if (mGchBitmapPixels.IsAllocated)
                 {
                   mGchBitmapPixels.Free();
                 }
            }

            /// <summary>
            /// On the first call this allocates a pixel copy and pins both it and the array
            /// mWBitmap.Pixels returns; later calls reuse those handles. Each call refreshes the
            /// copy from the bitmap and returns both addresses, along with a pixel size of 4 bytes
            /// per Int32 pixel.
            /// </summary>
            internal void pullPixels(out IntPtr pixels, out IntPtr ptrToBitmapPixels, out int pixelSize)
            {
					if (mPixels == null)
					{
                   mPixels = new int[mSurfaceWidth * mSurfaceHeight];
                   mGchPixels = GCHandle.Alloc(mPixels, GCHandleType.Pinned);
                   mGchBitmapPixels = GCHandle.Alloc(mWBitmap.Pixels, GCHandleType.Pinned);
               		}

					pixels = mGchPixels.AddrOfPinnedObject();
					ptrToBitmapPixels = mGchBitmapPixels.AddrOfPinnedObject();
					pixelSize = 4;
					mWBitmap.Pixels.CopyTo(mPixels,0);
             }

            /// <summary>
            /// Only the low 24 bits of rgb are used and alpha is forced to 255. For example,
            /// 0x336699 gives red 0x33, green 0x66 and blue 0x99.
            /// </summary>
            internal void fill(int xMin, int yMin, int xMax, int yMax, int rgb)
            {
                byte red = (byte)((rgb & 0xFF0000) >> 16);
                byte green = (byte)((rgb & 0x00FF00) >> 8);
                byte blue = (byte)(rgb & 0x0000FF);
                Color filledColor = Color.FromArgb(255, red, green, blue);
                Path visibleAreaRect = new Path()
                {
                    Fill = new SolidColorBrush(filledColor),
                    Data = new RectangleGeometry()
                    {
                        Rect = new Rect(new Point(xMin, yMin), new Point(xMax, yMax))
                    }
                };

                // The path is not part of the visual tree, so it gets its own measure and arrange
                // pass here before WriteableBitmap.Render draws it into the bitmap.
                visibleAreaRect.Measure(new Size(xMax - xMin, yMax - yMin));
                visibleAreaRect.Arrange(new Rect(new Point(), visibleAreaRect.DesiredSize));
                this.mWBitmap.Render(visibleAreaRect, null);
                // Render only queues the drawing; Invalidate makes it show in the bitmap.
                this.mWBitmap.Invalidate();
            }

            /// <summary>
            /// Used after the native side has written into the pinned pixels, so the bitmap redraws
            /// and the image is measured again.
            /// </summary>
            internal void Invalidate()
            {
                mWBitmap.Invalidate();
                this.mImage.InvalidateMeasure();
            }
      
		    internal int getOffscreenWidth()
		    {
					return mSurfaceWidth;
		    }

		    internal int getOffscreenHeight()
		    {
					return mSurfaceHeight;
		    }

        }

		  /// <summary>
		  /// Pin the page size arrays that the native getPageSizes call fills in openDocument.
		  /// destroyPageView frees them.
		  /// </summary>
		  private GCHandle mgchPageWidthArray;
        private GCHandle mgchPageHeightArray;


        /// <summary>
        /// Gap between pages in page units. paintEmptyPages multiplies it by mZoomLevel to get
        /// canvas pixels.
        /// </summary>
        public double mPageSeparatorWidth
        {
            get {return _mPageSeparatorWidth;}
            set {_mPageSeparatorWidth = value;}
        }

        /// <summary>
        /// Factor from page units to canvas pixels. This class only reads it; its setter is public.
        /// </summary>
        public double mZoomLevel
        {
            get { return _mZoomLevel; }
            set { _mZoomLevel = value; }
        }

        private double _mPageSeparatorWidth = ARConstants.INITIAL_PAGE_SEPARATOR_WIDTH;
        private double _mZoomLevel;

        /// <summary>
        /// Filled by resetAllZoomLevels when updateApplicationBarIconState is called with true.
        /// They start at zero until then.
        /// </summary>
        private double mMinZoomLevel;
        private double mDoubleTapZoomLevel;
        private double mMaxZoomLevel;
        private SolidColorBrush mPageBrush;
        /// <summary>
        /// True only when the document has exactly one page. In that case page sizes are read from
        /// index 0 and getPageByOffset uses the binary search.
        /// </summary>
        private bool mHasUniformPages;
        private int mNumPages;
        private double[] mPageWidthArray;
        private double[] mPageHeightArray;

        /// <summary>
        /// True only while the native openDocument call is running.
        /// </summary>
        internal bool mOpeningDocument = false;

        // Pinch-Zoom related variables. 
        private Point mPivotPoint;
        /// <summary>
        /// Pinch state for one gesture. mCurrentScale is the preview scale relative to the current
        /// zoom. The scale limits are set in manipulationStarted; for example, zoom 2 with a
        /// maximum of 4 gives mMaxScale 2.
        /// </summary>
        private bool mPinchZoomOccured = false;
        private double mCurrentScale = 1;
        private double mMaxScale;
        private double mMinScale;

        /// <summary>
        /// Native window handle returned by createARWindow. Zero means there is no window, and most
        /// methods then return early.
        /// </summary>
        internal IntPtr mARWin = IntPtr.Zero;

        /// <summary>
        /// Shared by every surface image the view creates. The pinch preview and the double-tap
        /// storyboard both animate it.
        /// </summary>
        private ScaleTransform mImageScaleTransform;
        private BitmapCache mBitmapCache;

        /// <summary>
        /// Defines the double-tap window. The first touch starts it; a second nearby touch while it
        /// runs counts as a double tap. If it fires first, the UI is shown. manipulationDelta stops
        /// it, so a drag counts as neither.
        /// </summary>
        private DispatcherTimer mPanDetectTimer;
        private Point mFirstTapPoint;

        /// <summary>
        /// Order matters. mJalvoZa is assigned first because ResizePageView reaches
        /// mJalvoZa.mDoubleTapStoryboard, and InitializePageView creates mCanvas and uses
        /// LayoutRoot before ResizePageView adds the image to the canvas.
        /// </summary>
        internal ARPageView(JalvoZa parent, IARComInterface arComInterface, double screenWidth, double screenHeight)
        {
            mJalvoZa = parent;
            InitializeComponent();
            InitializePageView(arComInterface);
            ResizePageView(screenWidth, screenHeight);
            setImagePosition(0.0, 0.0);
            mPageBrush = new System.Windows.Media.SolidColorBrush();
            mPageBrush.Color = Colors.White; /* In latest Silverlight version, White is Colors.White.*/
        }

        ~ARPageView()
        {
            destroyPageView();
        }

        internal int getScreenWidth()
        {
            return mScreenWidth;
        }

        internal int getScreenHeight()
        {
            return mScreenHeight;
        }

        internal int getVerticalGutter()
        {
            return mVerticalGutter;
        }

        internal void setVerticalGutter(int newVerticalGutter)
        {
            mVerticalGutter = newVerticalGutter;
        }

        /// <summary>
        /// Offscreen size is the screen size times OFFSCREEN_TO_SCREEN_FACTOR, rounded to the
        /// nearest pixel.
        /// </summary>
        int getOffscreenWidthFromScreenWidth(int screenWidth)
        {
            return (int)Math.Round(screenWidth * ARConstants.OFFSCREEN_TO_SCREEN_FACTOR);
        }

        int getOffscreenHeightFromScreenHeight(int screenHeight)
        {
            return (int)Math.Round(screenHeight * ARConstants.OFFSCREEN_TO_SCREEN_FACTOR);
        }

        /// <summary>
        /// Creates a new surface on each call and appends its image to the canvas. Any previous
        /// image has to be removed by the caller, as orientationChanged does.
        /// </summary>
        void ResizePageView(double screenWidth, double screenHeight)
        {
            mScreenWidth = (int)screenWidth;
            mScreenHeight = (int)screenHeight;
            int surfaceWidth = getOffscreenWidthFromScreenWidth(mScreenWidth);
            int surfaceHeight = getOffscreenHeightFromScreenHeight(mScreenHeight);

            mSurface = new SLSurface(surfaceWidth, surfaceHeight);
            mCanvas.Children.Add(mSurface.mImage);

            addManipulationSupport();
        }

        /// <summary>
        /// Builds the gutter-colored canvas inside a scroller, hooks offset tracking and both
        /// timers, and places the scroller in LayoutRoot.
        /// </summary>
        internal void InitializePageView(IARComInterface arComInterface)
        {
            mARComInterface = arComInterface;

            SolidColorBrush gutterBrush = new SolidColorBrush();
            gutterBrush.Color = ARConstants.GUTTER_COLOR;
            
            // Initialize canvas
            mCanvas = new Canvas();
            mCanvas.Background = gutterBrush;

            // Intialize scroller
            mScrollViewer = new ScrollViewer();
            mScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            mScrollViewer.Content = mCanvas;
            mScrollViewer.Background = gutterBrush;
            // Each binding feeds an attached property whose change callback is onScrollChangedXY,
            // so a change to either scroll offset calls that method.
            Binding xBinding = new System.Windows.Data.Binding("HorizontalOffset") { Source = mScrollViewer };

            Binding yBinding = new System.Windows.Data.Binding("VerticalOffset") { Source = mScrollViewer };
            

            DependencyProperty dpX = System.Windows.DependencyProperty.RegisterAttached("ListenerOffset", typeof(Object), typeof(System.Windows.Controls.UserControl), new System.Windows.PropertyMetadata(new PropertyChangedCallback(onScrollChangedXY)));

            DependencyProperty dpY = System.Windows.DependencyProperty.RegisterAttached("ListenerOffset", typeof(Object), typeof(System.Windows.Controls.UserControl), new System.Windows.PropertyMetadata(new PropertyChangedCallback(onScrollChangedXY)));

            mScrollViewer.SetBinding(dpX, xBinding);
            mScrollViewer.SetBinding(dpY, yBinding);

            // Created stopped; onScrollChangedXY starts and restarts it.
            mScrollStopTimer = new DispatcherTimer();
            mScrollStopTimer.Interval = TimeSpan.FromMilliseconds(ARConstants.SCROLL_WAIT_TIME);
            mScrollStopTimer.Tick += new EventHandler(scrollStopEvent);
            mScrollStopTimer.Stop();

            //We use the mScrollViewer_Loaded function to wait till the UI is
            //done loading and then apply a LayoutUpdated listener to the
            //horizontalScrollbar and the VerticalScrollbar
            mScrollViewer.Loaded += new RoutedEventHandler(mScrollViewer_Loaded);

            //Initialising the timer used to show the Page Number Overlay and the
            //Title And Bottom Bar
            mPanDetectTimer = new DispatcherTimer();
            mPanDetectTimer.Interval = TimeSpan.FromMilliseconds(ARConstants.PAN_DETECT_WAIT_TIME);
            mPanDetectTimer.Tick += new EventHandler(showUIElems);
            mPanDetectTimer.Stop();

            // The scroller, with the canvas and the surface in it, is shown in this control.
            LayoutRoot.Children.Add(mScrollViewer);
        }

        //Called when the mScrollViewer has completed loading
        void mScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {           
            //Safety check to ensure that the user hasn't pressed back while the
            //Timeline Animation is progress. In this case, the JalvoZa object 
            //would been destroyed.
            if ((null == mJalvoZa) || (mJalvoZa.mExitApplication))
            {
                return;
            }

            // The template root is the ScrollViewer's first visual child. The scrollbars are
            // looked up by template part name so that each one can be given a LayoutUpdated
            // handler.
            FrameworkElement element = (VisualTreeHelper.GetChild(mScrollViewer, 0) as FrameworkElement);

            ScrollBar vScrollbar = element.FindName("VerticalScrollBar") as ScrollBar;

            vScrollbar.LayoutUpdated += new EventHandler(yScrollBar_LayoutUpdated);

            ScrollBar hScrollbar = element.FindName("HorizontalScrollBar") as ScrollBar;
            hScrollbar.LayoutUpdated += new EventHandler(xScrollBar_LayoutUpdated);
        }

        //Called when the vScrollbar's layout has been updated
        private void yScrollBar_LayoutUpdated(object sender, EventArgs e)
        {
            //Safety check to ensure that the user doesn't press back while a 
            //Scroll is progress in the app. In this case, 
            //the JalvoZa object would be destroyed already.
            if ((null == mJalvoZa) || (mJalvoZa.mExitApplication))
            {
                return;
            }

            //Getting references to  the Scroll Viewers and the Thumbs
            FrameworkElement element = (VisualTreeHelper.GetChild(mScrollViewer, 0) as FrameworkElement);
            ScrollBar vScrollbar = element.FindName("VerticalScrollBar") as ScrollBar;
            // No children means the scrollbar's template has not been applied yet. The handler
            // stays subscribed and tries again on the next layout pass.
            if (VisualTreeHelper.GetChildrenCount(vScrollbar) == 0)
            {
                return;
            }
            FrameworkElement vElementScrollBar = (VisualTreeHelper.GetChild(vScrollbar, 0) as FrameworkElement); 
            Thumb vThumb = vElementScrollBar.FindName("VerticalThumb") as Thumb;
            SolidColorBrush scrollBarColor = new SolidColorBrush();
            scrollBarColor.Color = ARConstants.SCROLLTHUMB_COLOR;
            vThumb.Background = scrollBarColor;
            // Removing a new delegate for the same method drops the earlier subscription, so the
            // thumb is colored only once.
            vScrollbar.LayoutUpdated -= new EventHandler(yScrollBar_LayoutUpdated);
        }

        //Called when the hScrollbar's layout has been updated
        private void xScrollBar_LayoutUpdated(object sender, EventArgs e)
        {
            //Getting references to  the Scroll Viewers and the Thumbs
            FrameworkElement element = (VisualTreeHelper.GetChild(mScrollViewer, 0) as FrameworkElement);
            ScrollBar hScrollbar = element.FindName("HorizontalScrollBar") as ScrollBar;
            // Same template check as the vertical scrollbar: wait for a later layout pass until
            // the thumb exists.
            if (VisualTreeHelper.GetChildrenCount(hScrollbar) == 0)
            {
                return;
            }
            FrameworkElement hElementScrollBar = (VisualTreeHelper.GetChild(hScrollbar, 0) as FrameworkElement);
            Thumb hThumb = hElementScrollBar.FindName("HorizontalThumb") as Thumb;
            SolidColorBrush scrollBarColor = new SolidColorBrush();
            scrollBarColor.Color = ARConstants.SCROLLTHUMB_COLOR;
            hThumb.Background = scrollBarColor;
            hScrollbar.LayoutUpdated -= new EventHandler(xScrollBar_LayoutUpdated);
        }

        /// <summary>
        /// Creates the native window sized to the screen and the offscreen surface, opens the
        /// current path if there is one, paints the whole surface, reads the page sizes, builds the
        /// page rectangles and then updates the bars and labels.
        /// </summary>
        internal void openDocument()
        {
            mAlreadyLoaded = true;
            if (mARComInterface != null)
            {
                mARComInterface.createARWindow(ARConstants.SCREEN_DPI, mScreenWidth, mScreenHeight,
                    mSurface.getOffscreenWidth(), mSurface.getOffscreenHeight(), out mARWin);

                // With no path set, the window is created but no document is opened, and mNumPages
                // keeps its previous value.
                if (mJalvoZa.mCurrentDocPath != null)
                {
                    mOpeningDocument = true;
                    mJalvoZa.hideTitleAndBottomBar();
                    mJalvoZa.hidePageNumberOverlay();
                    mJalvoZa.ApplicationBar.IsVisible = true;

                    //documentPath var accessed to check if opening a file.
                    mJalvoZa.mCurrentDocPath = ARFileOpen.copyToStorageAndGetPath(mJalvoZa.mCurrentDocPath);
                    // The path passed here is the storage copy returned just above; the same path
                    // is shown later by displayFileName.
                    mARComInterface.openDocument(mARWin, "<SERIAL_NUMBER>",
                                                         mJalvoZa.mCurrentDocPath, out mNumPages);
                    mOpeningDocument = false;
                }

                // mExitApplication may have been set during the open; in that case nothing is
                // painted or laid out.
                if (false == mJalvoZa.mExitApplication)
                {
                    mARComInterface.paintRect(mARWin, 0, 0, 
                        mSurface.getOffscreenWidth(), mSurface.getOffscreenHeight());

                    if (1 == mNumPages)
                    {
                        mHasUniformPages = true;
                    }
                    else
                    {
                        mHasUniformPages = false;
                    }

                    // One slot per page. The arrays are pinned so the native getPageSizes can
                    // write into them through the raw pointers.
                    mPageWidthArray = new double[mNumPages];
                    mPageHeightArray = new double[mNumPages];
                    mgchPageWidthArray = 
                        GCHandle.Alloc(mPageWidthArray, GCHandleType.Pinned);
                    IntPtr ptrPageWidthArray = mgchPageWidthArray.AddrOfPinnedObject();

                    mgchPageHeightArray = 
                        GCHandle.Alloc(mPageHeightArray, GCHandleType.Pinned);
                    IntPtr ptrPageHeightArray = mgchPageHeightArray.AddrOfPinnedObject();

                    mARComInterface.getPageSizes(mNumPages,
                                                         ptrPageWidthArray,
                                                         ptrPageHeightArray);

                    mARComInterface.getNumPages(mARWin, out mNumPages);
                    // Stored in page units so that multiplying by the zoom gives
                    // INITIAL_PAGE_SEPARATOR_WIDTH pixels. For example, an initial width of 10 at
                    // zoom 2 stores 5.
                    mPageSeparatorWidth = ARConstants.INITIAL_PAGE_SEPARATOR_WIDTH / mZoomLevel;
                    paintEmptyPages(true);
                    // When a file is being restored, the zoom limits are not reset here.
                    if (null == App.sFileNameToRestore)
                    {
                        updateApplicationBarIconState(true);
                    }
                    mJalvoZa.displayFileName(mJalvoZa.mCurrentDocPath);
                    mJalvoZa.displayPageNumber(1, mNumPages);
                    mJalvoZa.showUIElems();
                }
            }
        }

		  /// <summary>
		  /// Each resource is checked before release and then cleared, so a second call does
		  /// nothing more. Clearing mJalvoZa and mARComInterface makes the handlers return early
		  /// afterwards.
		  /// </summary>
		  internal void destroyPageView()
		  {
				if(IntPtr.Zero != mARWin)
				{
            	mARComInterface.destroyARWindow(mARWin);
            	mARWin = IntPtr.Zero;
				}

            if (mSurface != null)
            {
                mSurface.destroySurface();
                mSurface = null;
            }

            if (mgchPageWidthArray.IsAllocated)
            {
                mgchPageWidthArray.Free();
            }

            if (mgchPageHeightArray.IsAllocated)
            {
                mgchPageHeightArray.Free();
            }

            mARComInterface = null;
            mJalvoZa = null;
        }

        // Called when orientation needs to be changed.
        internal bool isReadyForOrientationChange()
        {
            // True only between createARWindow in openDocument and destroyPageView.
            if ((null == mARComInterface) || (IntPtr.Zero == mARWin))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces the surface with one sized for the new screen, then tells the renderer the new
        /// screen and offscreen sizes. Those sizes use the same rounding as ResizePageView, so they
        /// match the new bitmap. The zoom limits are then reset.
        /// </summary>
        internal void orientationChanged(double newWidth, double newHeight)
        {
            if ((null == mJalvoZa) || (null == mARComInterface) || (IntPtr.Zero == mARWin))
            {
                return;
            }
            mCanvas.Children.Remove(mSurface.mImage);
            mSurface.destroySurface();
            ResizePageView(newWidth, newHeight);
            int offScreenWidth = getOffscreenWidthFromScreenWidth(mScreenWidth);
            int offScreenHeight = getOffscreenHeightFromScreenHeight(mScreenHeight);
            mARComInterface.windowSizeChanged(mARWin,
                                                      mScreenWidth,
                                                      mScreenHeight,
                                                      offScreenWidth,
                                                      offScreenHeight);
            updateApplicationBarIconState(true);
        }

        /// <summary>
        /// The canvas is kept at least one screen tall: a screen height of 800 with newHeight 500
        /// gives 800. The width is used as given.
        /// </summary>
        internal void setCanvasDimensions(int newWidth, int newHeight)
        {
            if (newHeight > getScreenHeight())
            {
                mCanvas.Height = newHeight;
            }
            else
            {
                mCanvas.Height = getScreenHeight();
            }
            mCanvas.Width = newWidth;
        }

        /// <summary>
        /// Enables or disables the zoom and page buttons from the current zoom and scroll position.
        /// Passing true first asks the renderer for fresh minimum, double-tap and maximum zoom
        /// levels.
        /// </summary>
        internal void updateApplicationBarIconState(bool resetZoomLevels)
        {
            if ((null == mJalvoZa) || (null == mARComInterface) || (IntPtr.Zero == mARWin))
            {
                return;
            }

            if (resetZoomLevels)
            {
               mARComInterface.resetAllZoomLevels(mARWin,
                                                 out mMinZoomLevel,
                                                 out mDoubleTapZoomLevel,
                                                 out mMaxZoomLevel);
            }

            //These code rows are used to avoid rounding off errors when Zoom Levels  
            //are multiplied.
            double tempCurZoomLevel = (int)(mZoomLevel * ARConstants.ZOOM_ROUNDING_OFF) / ARConstants.ZOOM_ROUNDING_OFF;
            // Truncating all three values to multiples of 1/ZOOM_ROUNDING_OFF keeps tiny
            // multiplication leftovers from making an at-limit zoom look just inside the limit.
            double tempMaxZoomLevel = (int)(mMaxZoomLevel * ARConstants.ZOOM_ROUNDING_OFF) / ARConstants.ZOOM_ROUNDING_OFF;
            double tempMinZoomLevel = (int)(mMinZoomLevel * ARConstants.ZOOM_ROUNDING_OFF) / ARConstants.ZOOM_ROUNDING_OFF;

            // Zoom out stays enabled only while the zoom is strictly above the minimum, and zoom
            // in only while it is strictly below the maximum.
            if (tempCurZoomLevel > tempMinZoomLevel)
            {
                mJalvoZa.mZoomOutButton.IsEnabled = true;
            }
            else
            {
                mJalvoZa.mZoomOutButton.IsEnabled = false;
            }

            if (tempCurZoomLevel < tempMaxZoomLevel)
            {
                mJalvoZa.mZoomInButton.IsEnabled = true;
            }
            else
            {
                mJalvoZa.mZoomInButton.IsEnabled = false;
            }

            if (canScrollDown())
            {
                mJalvoZa.mNextPageButton.IsEnabled = true;
            }
            else
            {
                mJalvoZa.mNextPageButton.IsEnabled = false;
            }

            if (canScrollUp())
            {
                mJalvoZa.mPrevPageButton.IsEnabled = true;
            }
            else
            {
                mJalvoZa.mPrevPageButton.IsEnabled = false;
            }
        }

        internal Boolean canScrollDown()
        {
            // True when the space below the viewport exceeds the tolerance. For example, a canvas
            // height of 2000 with offset 1200 and screen height 800 leaves 0, so the result is
            // false.
            return (ARConstants.ROUNDING_OFF_ERROR_LIMIT < (mCanvas.Height - (mScrollViewer.VerticalOffset + getScreenHeight())));
        }

        internal Boolean canScrollUp()
        {
            // True once the view has moved past the tolerance from the top.
            return (mScrollViewer.VerticalOffset > ARConstants.ROUNDING_OFF_ERROR_LIMIT);
        }

        internal void setImagePosition(double xPos, double yPos)
        {
            // The image is placed at the scroll offsets so the surface covers the visible part of
            // the canvas.
            Canvas.SetLeft(mSurface.mImage, xPos);
            Canvas.SetTop(mSurface.mImage, yPos);
        }

        internal void setScrollPosition(int xPos, int yPos)
        {
            // The position is recorded as already drawn before scrolling, so the offset changes
            // that follow produce zero deltas in scrollAndDrawAtNewLocation and nothing is resent.
            mLastScrollPosY = yPos;
            mLastScrollPosX = xPos;
            // The layout pass lets the scroller pick up the current canvas size before the new
            // offsets are applied. An offset is applied only when it differs from the current one
            // in whole pixels.
            mScrollViewer.UpdateLayout();
            if (yPos != (int)mScrollViewer.VerticalOffset)
            {
                mScrollViewer.ScrollToVerticalOffset(yPos);
            }
            if (xPos != (int)mScrollViewer.HorizontalOffset)
            {
                mScrollViewer.ScrollToHorizontalOffset(xPos);
            }
        }

        internal void scrollAndDrawAtNewLocation(double xPos, double yPos)
        {
            if ((null == mJalvoZa) || (null == mARComInterface) || (IntPtr.Zero == mARWin))
            {
                return;
            }
            // The deltas are truncated to whole pixels. A move of 0.6 pixels counts as 0 and is
            // not sent; the stored position advances only by the sent deltas, so the fraction is
            // carried into the next move.
            double deltaY = (int)(yPos - mLastScrollPosY);
            double deltaX = (int)(xPos - mLastScrollPosX);
            
            Boolean showBothBars = false;
            if (0 != deltaY)
            {
                showBothBars = true;
                // The renderer gets the negated delta: moving the view down 10 pixels sends -10.
                mARComInterface.scrollVertical(mARWin, -1 * deltaY);
            }
            if (0 != deltaX)
            {
                showBothBars = true;
                mARComInterface.scrollHorizontal(mARWin, -1 * deltaX);
            }
            if (showBothBars)
            {
                // The image follows the viewport only when a delta was sent, so the bitmap and the
                // renderer's position stay in step.
                setImagePosition(xPos, yPos);
                mLastScrollPosY += deltaY;
                mLastScrollPosX += deltaX;

                // Same next/previous button rule as updateApplicationBarIconState, applied without
                // touching the zoom buttons.
                if (canScrollDown())
                {
                    mJalvoZa.mNextPageButton.IsEnabled = true;
                }
                else
                {
                    mJalvoZa.mNextPageButton.IsEnabled = false;
                }

                if (canScrollUp())
                {
                    mJalvoZa.mPrevPageButton.IsEnabled = true;
                }
                else
                {
                    mJalvoZa.mPrevPageButton.IsEnabled = false;
                }
            }
        }

        internal void scrollStopEvent(object sender, EventArgs e)
        {
            // Runs once scrolling has rested and draws at the final offsets; stopping the timer
            // keeps it from ticking again until the next offset change.
            scrollAndDrawAtNewLocation(mScrollViewer.HorizontalOffset, mScrollViewer.VerticalOffset);
            mScrollStopTimer.Stop();
        }

        private void onScrollChangedXY(DependencyObject sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Offset changes during construction or layout, before openDocument, or after
            // destroyPageView are ignored.
            if ((!mAlreadyLoaded) || (null == mARComInterface) || (null == mJalvoZa))
            {
                return;
            }

            // Stop followed by Start restarts the full interval, so drawing waits until the
            // offsets stop changing.
            if (mScrollStopTimer.IsEnabled)
            {
                mScrollStopTimer.Stop();
                mScrollStopTimer.Start();
            }
            else
            {
                mScrollStopTimer.Start();
            }

            // The page label and buttons are updated on every offset change, while the renderer is
            // updated only after the timer fires.
            mJalvoZa.displayPageNumber(getDisplayPageNumber(), mNumPages);
            updateApplicationBarIconState(false);
        }

        private double getPageHeight(int i)
        {
            // Indices outside 0 to mNumPages - 1 throw, even though a uniform document reads only
            // slot 0.
            if (i < 0 || i >= mNumPages)
                throw new ArgumentOutOfRangeException();

            return (mHasUniformPages) ? mPageHeightArray[0] : mPageHeightArray[i];
        }

        private double getPageWidth(int i)
        {
            if (i < 0 || i >= mNumPages)
                throw new ArgumentOutOfRangeException();

            return (mHasUniformPages) ? mPageWidthArray[0] : mPageWidthArray[i];
        }
        
        public void showEmptyPages(Boolean showPages)
        {
            // Visits every canvas child except the last one, which is the surface image once
            // paintEmptyPages has built the canvas.
            for (int i = 0; i < mCanvas.Children.Count() - 1; ++i)
            {
                Rectangle currElem = mCanvas.Children[i] as Rectangle;

                if (showPages)
                {
                    currElem.Visibility = Visibility.Visible;
                }
                else
                {
                    currElem.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Each page is a 1×1 rectangle scaled to the page size times the zoom, and the pages are
        /// stacked with gaps of separator × zoom. For example, a page height of 792 at zoom 0.5
        /// with separator 10 gives ScaleY 396, and the next page's top is 401.
        /// </summary>
        public void paintEmptyPages(Boolean newDocumentOpened)
        {
            int i = 0;
            double currentTop = 0;

            if (newDocumentOpened)
            {
                // Removing Image and Empty Pages
                mCanvas.Children.Remove(mSurface.mImage);

                // Removing from the end avoids shifting the indices of the children not yet
                // removed.
                for (i = mCanvas.Children.Count()-1; i >= 0; --i)
                {
                    mCanvas.Children.RemoveAt(i);
                }

                for (i = 0; i < mNumPages; ++i)
                {
                    Rectangle currMask = new Rectangle();
                    currMask.Fill = mPageBrush;
                    currMask.Height = 1;
                    currMask.Width = 1;
                    // The default ScaleTransform center is (0, 0), so each rectangle grows right
                    // and down from its canvas position.
                    ScaleTransform currTransform = new ScaleTransform();
                    currTransform.ScaleX = getPageWidth(i) * mZoomLevel;
                    currTransform.ScaleY = getPageHeight(i) * mZoomLevel;
                    currMask.RenderTransform = currTransform;
                    currMask.CacheMode = new BitmapCache();
                    Canvas.SetLeft(currMask, 0);
                    Canvas.SetTop(currMask, currentTop);
                    currentTop += (currTransform.ScaleY + (mPageSeparatorWidth * mZoomLevel));
                    mCanvas.Children.Add(currMask);
                }
                mCanvas.Children.Add(mSurface.mImage);
            }
            else
            {
                // Without a new document, the first mNumPages children are assumed to be the page
                // rectangles in order and are only resized and moved.
                for (i = 0; i < mNumPages; ++i)
                {
                    Rectangle currMask = mCanvas.Children[i] as Rectangle;
                    ScaleTransform currTransform = currMask.RenderTransform as ScaleTransform;
                    currTransform.ScaleX = getPageWidth(i) * mZoomLevel;
                    currTransform.ScaleY = getPageHeight(i) * mZoomLevel;
                    currMask.RenderTransform = currTransform;
                    Canvas.SetTop(currMask, currentTop);
                    Canvas.SetLeft(currMask, 0);
                    currentTop += (currTransform.ScaleY + (mPageSeparatorWidth * mZoomLevel));
                }
            }
        }

        /// <summary>
        /// Returns the gutter in page units for page 0, otherwise (gutter/zoom + first page height
        /// + separator) × page. For example, a gutter of 20 at zoom 2, height 800, separator 5 and
        /// page 3 gives (10 + 800 + 5) × 3 = 2445.
        /// </summary>
        double getPageOffsetForUniformPages(int page)
        {
            double offset = (mVerticalGutter / mZoomLevel);
            if (0 == page)
            {
                return offset;
            }

            return (offset + getPageHeight(0) + mPageSeparatorWidth) * page;
        }

        /// <summary>
        /// Returns the zero-based page containing an offset given in page units. The uniform case
        /// binary-searches over [low, high) with getPageOffsetForUniformPages until the range is
        /// one wide. The other case adds up page height plus separator, and an offset past every
        /// page returns 0. For example, heights 100 and 200 with separator 10 put offset 150 on
        /// page 1.
        /// </summary>
        int getPageByOffset(double pageOffset)
        {
            if (mHasUniformPages)
            {
                int low = 0;
                int high = mNumPages;
                int mid = 0;
                double tempPageOffset = 0;
                while (true)
                {
                    mid = (high + low) / 2;
                    if (mid == low)
                    {
                        break;
                    }

                    tempPageOffset = getPageOffsetForUniformPages(mid);
                    if (pageOffset < tempPageOffset)
                    {
                        high = mid;
                    }
                    else
                    {
                        low = mid;
                    }
                }
                return mid;
            }
            else
            {
                double pageCumulativeHeight = 0;
                for (int i = 0; i < mNumPages; i++)
                {
                    pageCumulativeHeight += (getPageHeight(i) + mPageSeparatorWidth);
                    if (pageOffset < pageCumulativeHeight)
                    {
                        return i;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns a one-based page number: 1 at the very top, the last page when the bottom of the
        /// canvas is within one screen, and otherwise the page under the middle of the screen. For
        /// example, offset 1000, screen height 800 and zoom 2 look up (1000 + 400) / 2 = 700.
        /// </summary>
        int getDisplayPageNumber()
        {
            double screenHeight = getScreenHeight();
            if (0 == mScrollViewer.VerticalOffset)
            {
                return 1;
            }
            else if (mCanvas.Height - mScrollViewer.VerticalOffset <= screenHeight)
            {
                return mNumPages;
            }
            return getPageByOffset(((mScrollViewer.VerticalOffset +
                                     (screenHeight / 2)) / mZoomLevel)) + 1;
        }

        internal void getRestoreState(out int zoomMode, out double zoomLevel, out double xPos, out double yPos)
        {
            // Without a native window, a fixed zoom of 1.0 at the origin is reported.
            if ((IntPtr.Zero == mARWin) || (null == mARComInterface))
            {
                zoomMode = (int)App.PDFZoomMode.FIXED_ZOOM;
                zoomLevel = 1.0;
                xPos = 0;
                yPos = 0;
                return;
            }
            mARComInterface.getRestoreState(mARWin, out zoomMode, out zoomLevel, out xPos, out yPos);
        }

        internal void setRestoreState(int zoomMode, double zoomLevel, double xPos, double yPos)
        {
            // Unlike getRestoreState, this passes mARWin through without checking it.
            mARComInterface.setRestoreState(mARWin, zoomMode, zoomLevel, xPos, yPos);
        }

        //Used to setup the render transform and cache mode objects.
        private void addManipulationSupport()
        {
            if (mImageScaleTransform == null)
            {
                mImageScaleTransform = new ScaleTransform();
            }
            if (mBitmapCache == null)
            {
                mBitmapCache = new BitmapCache();
            }

            mSurface.mImage.RenderTransform = mImageScaleTransform;
            mSurface.mImage.CacheMode = mBitmapCache;

            mSurface.mImage.ManipulationStarted +=
                            new EventHandler<System.Windows.Input.ManipulationStartedEventArgs>(manipulationStarted);

            mSurface.mImage.ManipulationDelta +=
                            new EventHandler<System.Windows.Input.ManipulationDeltaEventArgs>(manipulationDelta);

            mSurface.mImage.ManipulationCompleted +=
                            new EventHandler<System.Windows.Input.ManipulationCompletedEventArgs>(manipulationCompleted);

            Storyboard.SetTarget(mJalvoZa.mDoubleTapStoryboard.Children[0], mImageScaleTransform);
            Storyboard.SetTarget(mJalvoZa.mDoubleTapStoryboard.Children[1], mImageScaleTransform);

            Storyboard.SetTarget(mJalvoZa.mDoubleTapStoryboard.Children[2], mImageScaleTransform);
            Storyboard.SetTarget(mJalvoZa.mDoubleTapStoryboard.Children[3], mImageScaleTransform);
        }

        //Used to re-render the image after teh Animation is complete.
        internal void OnDoubleTapAnimationCompleted()
        {
            // Stops the storyboard, has the renderer zoom to mDoubleTapZoomLevel around the
            // transform center set when the tap was detected, then shows the page rectangles again
            // and re-enables the scroller.
            if ((mARWin == IntPtr.Zero) || (null == mARComInterface))
                return;

            mJalvoZa.mDoubleTapStoryboard.Stop();

            int error = 0;
            mARComInterface.doubleTapZoom(mARWin, mDoubleTapZoomLevel, mImageScaleTransform.CenterX, mImageScaleTransform.CenterY, out error);

            showEmptyPages(true);
            mScrollViewer.IsEnabled = true;
        }

        //The manipulationStarted event is raised when one of the following occurs:
        //        1. When a finger touches the image.If there are multiple fingers, one raises the ManipulationStarted event.
        //        2. All of the fingers are lifted and one or more fingers continue touching the element. This situation raises the ManipulationCompleted event and raises a new ManipulationStarted event.
        private void manipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            //Handling the page zoom level touching it using finger tips zoom

            if (mPanDetectTimer.IsEnabled)
            {
                // A second touch while the timer runs is a double tap only if it lands within
                // MAX_DISTANCE_BETWEEN_TAPS of the first touch.
                if (pointsAreNearby(mFirstTapPoint, e.ManipulationOrigin))
                {
                    mPanDetectTimer.Stop();
                    Point zoomPoint = new Point(e.ManipulationOrigin.X, e.ManipulationOrigin.Y);
                    double targetZoomLevel = 1.0;

                    // Above the minimum by more than the precision limit, the double tap zooms out
                    // to the minimum; otherwise it zooms to the double-tap level. The target is a
                    // scale relative to the current zoom, so zoom 1.5 with a minimum of 0.5 gives
                    // 0.333.
                    if ((mZoomLevel - mMinZoomLevel) > ARConstants.ZOOM_PRECISION_LIMIT)
                    {
                        targetZoomLevel = mMinZoomLevel / mZoomLevel;
                    }
                    else
                    {
                        targetZoomLevel = mDoubleTapZoomLevel / mZoomLevel;
                    }

                    mJalvoZa.hidePageNumberOverlay();
                    mJalvoZa.hideTitleAndBottomBar();

                    // The page rectangles are hidden and the scroller is disabled while the
                    // animation runs; OnDoubleTapAnimationCompleted restores both.
                    showEmptyPages(false);
                    mScrollViewer.IsEnabled = false;
                    mJalvoZa.mDoubleTapStoryboard.Stop();

                    // Centering the transform on the tap makes the animation scale around it.
                    mImageScaleTransform.CenterX = zoomPoint.X;
                    mImageScaleTransform.CenterY = zoomPoint.Y;
                    mJalvoZa.StartDoubleTapAnimation(zoomPoint, targetZoomLevel);

                }
            }
            else
            {
                // First touch: start the double-tap window and remember where the touch began.
                mPanDetectTimer.Start();
                mFirstTapPoint = e.ManipulationOrigin;
            }
            // Each touch resets the pinch state and derives the scale limits from the current
            // zoom.
            mCurrentScale = 1;
            mPinchZoomOccured = false;
            mMaxScale = mMaxZoomLevel / mZoomLevel;
            mMinScale = mMinZoomLevel / mZoomLevel;
        }

        private Boolean pointsAreNearby(Point firstPoint, Point secondPoint)
        {
            // Straight-line distance between the two touch origins.
            double distance = Math.Sqrt((secondPoint.X - firstPoint.X) * (secondPoint.X - firstPoint.X) + (secondPoint.Y - firstPoint.Y) * (secondPoint.Y - firstPoint.Y));
            return (distance <= ARConstants.MAX_DISTANCE_BETWEEN_TAPS);
        }

        //Manages Pinch in Pinch Out requests
        private void manipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            // Any movement ends the double-tap window, so a drag counts neither as a tap nor as a
            // pause that shows the UI.
            mPanDetectTimer.Stop();
            //Next few lines of code snippet refined the Manipulation Delta Scale.
            double workingScale = Math.Abs((e.CumulativeManipulation.Scale.X + e.CumulativeManipulation.Scale.Y) / 2);
            if (0 != workingScale)
            {
                // The page is locked to its current orientation during the pinch;
                // manipulationCompleted allows both orientations again.
                if ((PageOrientation.PortraitUp == mJalvoZa.Orientation) ||
                        (PageOrientation.PortraitDown == mJalvoZa.Orientation) ||
                        (PageOrientation.Portrait == mJalvoZa.Orientation))
                {
                    mJalvoZa.SupportedOrientations = SupportedPageOrientation.Portrait;
                }
                else
                {
                    mJalvoZa.SupportedOrientations = SupportedPageOrientation.Landscape;
                }
                if (mPinchZoomOccured == false)
                {
                    // The pivot is captured once per gesture at the first scaled delta, and the
                    // page rectangles are hidden while the preview shows.
                    mPivotPoint = new Point(e.ManipulationOrigin.X, e.ManipulationOrigin.Y);
                    mImageScaleTransform.CenterX = mPivotPoint.X;
                    mImageScaleTransform.CenterY = mPivotPoint.Y;
                    showEmptyPages(false);
                    mPinchZoomOccured = true;
                }
                double modifiedScale;
                if (workingScale > 1)
                {
                    modifiedScale = ((workingScale - 1) * (PINCH_OUT_ADJUSTMENT_FACTOR)) + 1; //Pinch Out
                }
                else
                {
                    // Pinch-in uses the raw scale, undamped.
                    modifiedScale = (workingScale - 1) + 1; //Pinch In gesture        
                }
                mCurrentScale = modifiedScale;

                // The preview is clamped past the limits: a maximum scale of 2 caps it at 2.4, and
                // a minimum scale of 0.5 floors it at 0.4.
                if ((workingScale > 1) && (mCurrentScale > (mMaxScale * (ZOOM_IN_BOUNCE_FACTOR)))) // Adding Bounce effect
                {
                    mCurrentScale = mMaxScale * (ZOOM_IN_BOUNCE_FACTOR);
                }
                else if ((workingScale < 1) && (mCurrentScale < (mMinScale * (ZOOM_OUT_BOUNCE_FACTOR))))  // Adding Bounce effect
                {
                    mCurrentScale = mMinScale * (ZOOM_OUT_BOUNCE_FACTOR);
                }

                mImageScaleTransform.ScaleX = mCurrentScale;
                mImageScaleTransform.ScaleY = mCurrentScale;
            }

        }

        /// <summary>
        /// On release after a pinch, the preview is dropped if the zoom was already at a limit and
        /// the gesture pushed further. Otherwise the renderer is asked to zoom to current × scale
        /// around the pivot; for example, zoom 1 with scale 1.6 asks for 1.6.
        /// </summary>
        private void manipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            if (mPinchZoomOccured == true)
            {
                //These code rows are used to avoid rounding off errors when Zoom Levels
                //are multiplied.
                double tempCurZoomLevel = (int)(mZoomLevel * ARConstants.ZOOM_ROUNDING_OFF) / ARConstants.ZOOM_ROUNDING_OFF;
                double tempMaxZoomLevel = (int)(mMaxZoomLevel * ARConstants.ZOOM_ROUNDING_OFF) / ARConstants.ZOOM_ROUNDING_OFF;
                double tempMinZoomLevel = (int)(mMinZoomLevel * ARConstants.ZOOM_ROUNDING_OFF) / ARConstants.ZOOM_ROUNDING_OFF;

                //Code Snippet to reset scale when user tries to zoom beyond ZoomLevel limits.
                if ((((tempCurZoomLevel >= tempMaxZoomLevel) && (mCurrentScale > 1))) ||
                    (((tempCurZoomLevel <= tempMinZoomLevel) && (mCurrentScale < 1))))
                {
                    mImageScaleTransform.ScaleX = 1;
                    mImageScaleTransform.ScaleY = 1;
                }
                else
                {
                    mARComInterface.setCurrentZoomLevel(mARWin, mZoomLevel * mCurrentScale, (int)mPivotPoint.X, (int)mPivotPoint.Y);
                }
                // The transform is reset to identity in both cases, so the image shows the
                // renderer's own redraw without extra scaling.
                mImageScaleTransform.CenterY = mImageScaleTransform.CenterX = 0;
                mImageScaleTransform.ScaleY = mImageScaleTransform.ScaleX = 1;

                showEmptyPages(true);
                updateApplicationBarIconState(false);
                mPinchZoomOccured = false;
                // Lifts the orientation lock taken in manipulationDelta.
                mJalvoZa.SupportedOrientations = SupportedPageOrientation.PortraitOrLandscape;
            }
        }

        //Used to show theTitle And Bottom Bar and the Page Number Overlay.
        internal void showUIElems(object sender, EventArgs e)
        {
            // Tick handler of mPanDetectTimer. It shows the UI when no second tap or drag arrived
            // in time, then stops the timer so it fires once.
            mJalvoZa.showUIElems();
            mPanDetectTimer.Stop();
        }
	 }
}
