using System;
using System.Windows.Forms;

namespace wFormPowerTools
{
    /// <summary>
    /// Shows an unhandled exception: its message and the full text.
    /// </summary>
    public partial class errorForm : Form
    {
        public errorForm()
        {
            InitializeComponent();
        }

        public void Init(Exception ex)
        {
            labelMessage.Text = errorsDictionary.GetErrorDescription(ex.Message);
            textDetails.Text = ex.ToString();
        }
    }
}
