/*
 * Creates the page, loads its XAML-defined components, then adds the slide transition used when
 * navigating to or from it.
 */
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Phone.Controls;
using Microsoft.Phone.BackgroundTransfer;

using SMSBackup.Core;


namespace SMSBackup
{
    public partial class StatPage : PhoneApplicationPage
    {
        // Constructor
        public StatPage()
        {
            InitializeComponent();

            PageTransitionService.AddSlideTransition(this);
        }
}}
