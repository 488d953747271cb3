using System.Windows.Controls;

namespace BatteryStatus
{
    /// <summary>
    /// Content of a RadMessageBox button: shows Message as its content, and the closed handler
    /// tells the answers apart by Message.
    /// </summary>
    public class CustomHeaderedContentControl : ContentControl
    {
        private string message;

        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
                Content = value;
            }
        }
    }
}
