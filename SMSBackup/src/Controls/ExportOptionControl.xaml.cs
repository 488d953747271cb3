/*
 * WPF user control whose only code loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using SMSBackup.Core;

namespace SMSBackup.Controls
{
    public partial class ExportOptionControl : UserControl
    {
        public ExportOptionControl()
        {
            // Until this runs, elements named in the XAML are null.
            InitializeComponent();
        }
    }
}
