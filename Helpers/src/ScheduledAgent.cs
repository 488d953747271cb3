using System;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Scheduler;

namespace Helpers
{
    /// <summary>
    /// Background agent of the periodic task "Battery Status" that MainPage and the Settings page
    /// register. Each run redraws the tile, which also records a history sample when
    /// "keepHistory" is set.
    /// </summary>
    public class ScheduledAgent : ScheduledTaskAgent
    {
        protected override void OnInvoke(ScheduledTask task)
        {
            BatteryStatusHelper.updateTile();

            // The scheduler runs a periodic task about every 30 minutes. For the 10-minute choice
            // the agent asks for its next run itself, which works only for side-loaded apps.
            if (IsolatedStorageSettings.ApplicationSettings["update"].ToString() == "10")
                ScheduledActionService.LaunchForTest(task.Name, TimeSpan.FromMinutes(10));

            NotifyComplete();
        }
    }
}
