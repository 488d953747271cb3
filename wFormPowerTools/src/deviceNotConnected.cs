using System.Windows.Forms;

namespace wFormPowerTools
{
    /// <summary>
    /// Shown when the device was lost; the program ends after it.
    /// </summary>
    public partial class deviceNotConnected : Form
    {
        public deviceNotConnected()
        {
            InitializeComponent();
        }
    }
}
