/*
 * Holds one chart point that pairs a battery percentage (Value) with the time it was recorded
 * (Category). The constructor sets both properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using System.ComponentModel;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Shell;
using System.Windows.Resources;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Info;
using Microsoft.Phone.Scheduler;
using Coding4Fun.Phone.Controls;

namespace BatteryStatus
{
    public class BatteryChartData
    {
        public BatteryChartData(int percent, DateTime date)
        {
            this.Value = percent;
            this.Category = date;
        }
        public int Value { get; set; }
        public DateTime Category { get; set; }
    }
}
