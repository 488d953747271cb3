/*
 * Draws battery percent and voltage charts and a time-on-battery report for a chosen span. The
 * constructor loads every stored sample once and sets both date pickers to today. It then checks
 * Today, and the Checked event draws the first view. Each span change, and each date change in
 * custom mode, calls showHistory, which filters the samples and builds a ReportHistory from the
 * full list. Clear empties the stored file and redraws.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Phone.Controls;
using Localization;
using Helpers;

namespace BatteryStatus
{
    public partial class History : PhoneApplicationPage
    {
        /// <summary>
        /// The in-memory copy of every stored sample. It is filtered again on each redraw, and only
        /// Clear writes it back.
        /// </summary>
        List<HistoryStore> history;

        public History()
        {
            InitializeComponent();

            // readHistoryFile throws when history.dat is missing; MainPage's first run creates it.
            try
            {
                history = HistoryHelper.readHistoryFile();
            }
            catch (Exception)
            {
                history = new List<HistoryStore>();
            }

            datePickerFrom.Value = DateTime.Today;
            datePickerTo.Value = DateTime.Today;

            // Raises Span_Checked, which draws the charts and the report
            radioToday.IsChecked = true;
        }

        private void Span_Checked(object sender, RoutedEventArgs e)
        {
            // The date pickers are shown only for the custom span, since no other span reads them.
            customPanel.Visibility = radioCustom.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            showHistory();
        }

        private void DatePicker_ValueChanged(object sender, DateTimeValueChangedEventArgs e)
        {
            if (radioCustom.IsChecked == true)
                showHistory();
        }

        // Both dates are whole days: the span runs from the start of dateFrom to the end of dateTo.
        private void showHistory()
        {
            DateTime dateFrom = DateTime.Today;
            DateTime dateTo = DateTime.Today;
            string span = AppResources.today;

            // Each checked span overwrites dateFrom and span. With Today checked none of these
            // blocks match, and the defaults give today only.
            if (radioThisWeek.IsChecked == true)
            {
                dateFrom = DateTime.Today.StartOfWeek();
                span = AppResources.thisWeek;
            }
            if (radioThisMonth.IsChecked == true)
            {
                dateFrom = DateTime.Today.StartOfMonth();
                span = AppResources.thisMonth;
            }
            if (radioUntilNow.IsChecked == true)
            {
                // MinValue puts the lower bound before any sample, so every stored sample is
                // included.
                dateFrom = DateTime.MinValue;
                span = AppResources.untilNow;
            }
            if (radioCustom.IsChecked == true)
            {
                dateFrom = datePickerFrom.Value.Value.Date;
                dateTo = datePickerTo.Value.Value.Date;
                span = dateFrom.ToShortDateString() + " " + AppResources.to + " " + dateTo.ToShortDateString();
            }

            List<BatteryChartData> percent = new List<BatteryChartData>();
            List<BatteryChartData> voltage = new List<BatteryChartData>();
            foreach (HistoryStore h in history)
            {
                // The upper bound is the next midnight, exclusive. With dateTo on 5 March, a
                // sample at 23:59 that day is kept, and one at 6 March 00:00 is not.
                if (h.Date >= dateFrom && h.Date < dateTo.AddDays(1))
                {
                    percent.Add(new BatteryChartData(h.Percent, h.Date));
                    voltage.Add(new BatteryChartData(h.Voltage, h.Date));
                }
            }

            seriesPercent.ItemsSource = percent.ToObservableCollection();
            seriesVoltage.ItemsSource = voltage.ToObservableCollection();
            // Both series are filled from the same samples, so the percent count also stands for
            // the voltage series.
            textBlockEmpty.Visibility = percent.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

            // ReportHistory takes dateTo as the start of the last day and adds 23:59 itself
            ReportHistory report = new ReportHistory(history, dateFrom, dateTo);
            textBlockReportFor.Text = AppResources.reportFor + " " + span;
            textBlockTimeOnBattery.Text = AppResources.timeOnBattery + ": " + formatTime(report.TimeOnBattery);
            textBlockTimeCharging.Text = AppResources.timeCharging + ": " + formatTime(report.TimeOnCharge);
        }

        private static string formatTime(TimeSpan t)
        {
            // Hours are not wrapped at 24. For example, 1 day, 2 hours and 5 minutes gives
            // TotalHours 26.08, which is shown as "26:05".
            return (int)t.TotalHours + ":" + t.Minutes.ToString("00");
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(AppResources.deleteHistoryMessage, AppResources.deleteHistoryTitle, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // The file is overwritten with the empty list before the redraw, so the charts and
                // report then show nothing.
                history = new List<HistoryStore>();
                HistoryHelper.writeHistoryFile(history);
                showHistory();

                MessageBox.Show(AppResources.clearHistoryMessage);
            }
        }
    }
}
