using System;
using System.Runtime.InteropServices;

namespace JalvoZa
{
    /// <summary>
    /// The rendering engine of JalvoZaDLL.dll, as ARPageView calls it. The engine is outside this
    /// project; App registers it with ComBridge before any page is built. The two interface ids,
    /// the method order of both interfaces and the values of alChooser must be the ones the engine
    /// was built with.
    /// </summary>
    [ComImport, Guid("A7574A7C-CB3A-4C41-8A3E-8F189062D308"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IARComInterface
    {
        /// <summary>
        /// Hands the engine the object it calls back to paint, size and report errors.
        /// </summary>
        void setCallback(IARComCallbackInterface callback);
        void createARWindow(float dpi, int screenWidth, int screenHeight, int offscreenWidth, int offscreenHeight, out IntPtr arWin);
        void openDocument(IntPtr arWin, string serialNumber, string documentPath, out int numPages);
        void paintRect(IntPtr arWin, int x, int y, int width, int height);
        /// <summary>
        /// Writes numPages doubles into each of the two pinned arrays.
        /// </summary>
        void getPageSizes(int numPages, IntPtr pageWidths, IntPtr pageHeights);
        void getNumPages(IntPtr arWin, out int numPages);
        void destroyARWindow(IntPtr arWin);
        void windowSizeChanged(IntPtr arWin, int screenWidth, int screenHeight, int offscreenWidth, int offscreenHeight);
        void resetAllZoomLevels(IntPtr arWin, out double minZoomLevel, out double doubleTapZoomLevel, out double maxZoomLevel);
        void scrollVertical(IntPtr arWin, double delta);
        void scrollHorizontal(IntPtr arWin, double delta);
        void getRestoreState(IntPtr arWin, out int zoomMode, out double zoomLevel, out double xPos, out double yPos);
        void setRestoreState(IntPtr arWin, int zoomMode, double zoomLevel, double xPos, double yPos);
        void doubleTapZoom(IntPtr arWin, double zoomLevel, double centerX, double centerY, out int error);
        void setCurrentZoomLevel(IntPtr arWin, double zoomLevel, int pivotX, int pivotY);
    }

    /// <summary>
    /// What the engine calls back; ARComCallback implements it.
    /// </summary>
    [ComImport, Guid("3DC2758B-7572-4030-A774-BC0D53DF5A58"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IARComCallbackInterface
    {
        void invalidateAndUpdate();
        void pullPixels(out IntPtr pixels, out IntPtr ptrToBitmapPixels, out int pixelSize);
        void fill(int xMin, int yMin, int xMax, int yMax, int rgb);
        void setGalleyDimensions(int width, int height);
        void adjustScrollBars(int xPos, int yPos);
        void setZoomLevel(double level);
        void showErrorDlg(int errID, int errLevel);
    }

    /// <summary>
    /// The engine's class, registered under ARConstants.ComGuid; created with new and cast to
    /// IARComInterface.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid(ARConstants.ComGuid)]
    public class ARComClass
    {
    }

    /// <summary>
    /// Alert levels the engine passes to showErrorDlg as errLevel.
    /// </summary>
    internal enum alChooser
    {
        RS_ALERT_ERROR,
        RS_ALERT_WARNING
    }
}
