/*
 * Receives calls from the native engine through IARComCallbackInterface and passes each one to the
 * page view of the JalvoZa instance it holds. The calls cover repaints, pixel buffer access,
 * rectangle fills, canvas size, scroll position, zoom and error dialogs. The reference comes from
 * the constructor or setJalvoZaReference, and each method reads mAR and mPageView afresh, so a
 * reference set later takes effect on the next call. Error IDs become message text through
 * ARStrings.Strings.
 */
using JalvoZa.Resources;
using System;
using System.Windows;
using System.Windows.Resources;
using System.Diagnostics;

namespace JalvoZa
{
    /// <summary>
    /// Bridges callbacks from the native rendering engine to the page view; every callback returns
    /// quietly while no JalvoZa or page view is attached.
    /// </summary>
    public class ARComCallback : IARComCallbackInterface
    {

        /// <summary>
        /// Owning app object; null until set, and cleared again by the finalizer.
        /// </summary>
        private JalvoZa mAR;

        public ARComCallback(JalvoZa ar)
        {
            setJalvoZaReference(ar);
        }

        /// <summary>
        /// Leaves the bridge detached until setJalvoZaReference is called, so early engine
        /// callbacks become no-ops.
        /// </summary>
        public ARComCallback()
        {
            mAR = null;
        }

        internal void setJalvoZaReference(JalvoZa ar)
        {
            mAR = ar;
        }

        ~ARComCallback()
        {
            mAR = null;
        }

        #region IARComCallbackInterface Members

       public void invalidateAndUpdate()
        {

            if ((null == mAR) || (null == mAR.mPageView))
                return;
            
                
               
                // Repaints the surface, then has the scroll viewer recompute its scroll info and
                // measure, so a changed canvas size shows up in the scroll range.
                mAR.mPageView.mSurface.Invalidate();
                mAR.mPageView.mScrollViewer.InvalidateScrollInfo();
                mAR.mPageView.mScrollViewer.InvalidateMeasure();

        }

        public void pullPixels(out IntPtr pixels, out IntPtr ptrToBitmapPixels, out int pixelSize)
        {
            if ((null == mAR) || (null == mAR.mPageView))
            {
                // Out parameters must be assigned before returning, so with no view the caller
                // gets zero pointers and a pixel size of 4.
                pixels = ptrToBitmapPixels = System.IntPtr.Zero;
                pixelSize = 4;
                return;
            }

            mAR.mPageView.mSurface.pullPixels(out pixels, out ptrToBitmapPixels, out pixelSize);
        }

        public void fill(int xMin, int yMin, int xMax, int yMax, int rgb)
        {

            if ((null == mAR) || (null == mAR.mPageView))
                return;

            mAR.mPageView.mSurface.fill(xMin, yMin, xMax, yMax, rgb);
            
        }

        public void setGalleyDimensions(int width, int height)
        {

            if (ARConstants.SHOW_LOGS)
                Debug.WriteLine("COM Callback : set gallery dimensions " + width + "x" + height);

            if ((null == mAR) || (null == mAR.mPageView))
                return;

           mAR.mPageView.setCanvasDimensions(width, height);

        }

        public void adjustScrollBars(int xPos, int yPos)
        {

            if (ARConstants.SHOW_LOGS)
                Debug.WriteLine("COM Callback : adjust scroll bars " + xPos + "x" + yPos);

            if ((null == mAR) || (null == mAR.mPageView))
                return;
            
            
               // Negative x is clamped to 0, but negative y becomes a gutter of that height above
               // the image. For example, yPos -30 sets a gutter of 30 and scrolls to y 0, while
               // yPos 50 leaves the gutter at 0 and scrolls to 50.
               if (xPos < 0)
                    xPos = 0;

                // Reset first so that a gutter from an earlier negative y does not linger once y
                // is no longer negative.
                mAR.mPageView.setVerticalGutter(0);
                if (yPos < 0)
                {
                    mAR.mPageView.setVerticalGutter(-yPos);
                    yPos = 0;
                }

                // The image position and the scroll position always receive the same clamped pair.
                mAR.mPageView.setImagePosition(xPos, yPos);
                mAR.mPageView.setScrollPosition(xPos, yPos);
            
        }

        public void setZoomLevel(double level)
        {
            if (ARConstants.SHOW_LOGS)
                Debug.WriteLine("COM Callback : set zoom level " + level);

            if ((null == mAR) || (null == mAR.mPageView))
                return;

            mAR.mPageView.mZoomLevel = level;
            // While a document is still opening, only the zoom value is stored and paintEmptyPages
            // is skipped.
            if (!(mAR.mPageView.mOpeningDocument))
                mAR.mPageView.paintEmptyPages(false);
            
                
        }


        public void showErrorDlg(int errID, int errLevel)
        {
            if ((null == mAR) || (null == mAR.mPageView) || mAR.mExitApplication)
                return;


            // Error IDs are offsets from the index of IDS_SELECT_FILE in ARStrings.Strings, so
            // errID 0 maps to IDS_SELECT_FILE itself.
            int offset = Array.IndexOf(ARStrings.Strings, strings.IDS_SELECT_FILE);

            // Only the upper bound is checked; an ID that reaches past the end of the table shows
            // nothing.
            if (ARStrings.Strings.Length > (offset + errID))
            {
                    Boolean showError = false;
                // Only alert errors store mErrorString and show it; warnings and any other level
                // are dropped without a message.
                switch (errLevel)
                {
                    case (int)alChooser.RS_ALERT_ERROR:
                        showError = true;
                        break;
                    case (int)alChooser.RS_ALERT_WARNING:
                        showError = false;
                        break;
                            default:
                                showError = false;
                                break;
                }
                    if(showError)
                    {
                        mAR.mErrorString = ARStrings.Strings[offset + errID];
                         mAR.showErrorString();
                    }

            }
        }
        #endregion
    }
}
