using System.Windows.Forms;

namespace wFormPowerTools
{
    /// <summary>
    /// A message over a running progress bar, shown while a device operation is under way.
    /// </summary>
    public partial class busyIndicator : UserControl
    {
        public busyIndicator()
        {
            InitializeComponent();
        }

        bool _busy = true;
        public bool Busy
        {
            get { return _busy; }
            set
            {
                _busy = value;
                progressBar1.Visible = value;
            }
        }

        public string Message
        {
            get { return labelMessage.Text; }
            set { labelMessage.Text = value; }
        }
    }
}
