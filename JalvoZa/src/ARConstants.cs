/*
 * Holds app-wide constants: COM identifiers for the native engine, UI colors, screen sizes for
 * each orientation, wait times, zoom rounding limits and a logging switch.
 */
using System.Windows.Media;

namespace JalvoZa
{
    public class ARConstants
    {
        public const uint S_OK = 0;

        public const string ComGuid = "4710FD44-5DFD-4e2e-AFDF-692AAAAEB749";
        public const string ComAssemblyName = "JalvoZaDLL.dll";

        /// <summary>
        /// FromArgb takes alpha first, so 255 here means fully opaque.
        /// </summary>
        public readonly static Color GUTTER_COLOR = Color.FromArgb(255, 140, 140, 140);

        /// <summary>
        /// An alpha of 187 out of 255 makes the thumb about 73% opaque.
        /// </summary>
        public readonly static Color SCROLLTHUMB_COLOR = Color.FromArgb(187, 17, 17, 17);

        public readonly static Color BRANDING_STRIP_END_COLOR = Color.FromArgb(255, 176, 0, 0);
        public const string ApplicationGUID = "BC4F319A-9A9A-DF11-A490-00237DE2DB9E";

        /// <summary>
        /// ARComCallback checks this before each Debug.WriteLine, so false keeps those log lines
        /// out.
        /// </summary>
        public readonly static bool SHOW_LOGS = false;

        /// <summary>
        /// Landscape is the portrait size with width and height swapped.
        /// </summary>
        public const int PORTRAIT_WIDTH = 480;
        public const int PORTRAIT_HEIGHT = 800;
        public const int LANDSCAPE_WIDTH = 800;
        public const int LANDSCAPE_HEIGHT = 480;

        public const int THIRD_PARTY_NOTICE_OFFSET = 20;

        public const float SCREEN_DPI = 262;
        public const double OFFSCREEN_TO_SCREEN_FACTOR = 1.5;

        public const double INITIAL_PAGE_SEPARATOR_WIDTH = 4;

        public const int SCROLL_WAIT_TIME = 300;
        public const int PAN_DETECT_WAIT_TIME = 300;

        public const double ROUNDING_OFF_ERROR_LIMIT = 2;
        /// <summary>
        /// Multiply, cut to an int and divide by 1000 to keep three decimal places of zoom, e.g.
        /// 1.23456 becomes 1.234.
        /// </summary>
        public const double ZOOM_ROUNDING_OFF = 1000.0;
        /// <summary>
        /// Equals one step at the three decimals kept by ZOOM_ROUNDING_OFF, which is 1/1000.
        /// </summary>
        public const double ZOOM_PRECISION_LIMIT = 0.001;

        /// <summary>
        /// Matches 187/255, the alpha of SCROLLTHUMB_COLOR.
        /// </summary>
        public const double TOPBAR_OPACITY = 0.7333;

        public const int PAGE_NUMBER_BORDER_THICKNESS = 10;


        public const int MAX_DISTANCE_BETWEEN_TAPS = 50;
    }
}
