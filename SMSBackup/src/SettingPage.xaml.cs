/*
 * Binds the settings controls to SMSSetting.Instance: sorting order, display language, and whether
 * export applies the current filter. Each control is first set from the stored value and only then
 * subscribed, so loading the page does not write the settings back. Every later change is written
 * to the setting immediately.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using SMSBackup.Core;

namespace SMSBackup
{
    public partial class SettingPage : PhoneApplicationPage
    {
        public SettingPage()
        {
            InitializeComponent();
            PageTransitionService.AddSlideTransition(this);


            // The picker index is cast to SMSSortingOption by position, so the list order must
            // match the enum.
            this.LPSortingOption.SelectedIndex = (int)SMSSetting.Instance.SortingOption;
            this.LPSortingOption.SelectionChanged += (o, e) =>
            {
                SMSSetting.Instance.SortingOption = (SMSSortingOption)this.LPSortingOption.SelectedIndex;
            };

            this.LPLanguages.SelectedIndex = SMSSetting.Instance.DisplayLanguage;
            this.LPLanguages.SelectionChanged += (o, e) =>
            {
                SMSSetting.Instance.DisplayLanguage = this.LPLanguages.SelectedIndex;
            };

            // This flag decides whether BackupRestorePage exports the filtered or the original
            // message list.
            this.tsExportOption.IsChecked = SMSSetting.Instance.ApplyFilterWhenExport;

            this.tsExportOption.Checked += (o, e) =>
            {
                SMSSetting.Instance.ApplyFilterWhenExport = true;
            };

            this.tsExportOption.Unchecked += (o, e) =>
            {
                SMSSetting.Instance.ApplyFilterWhenExport = false;
            };


        }




    }
}
