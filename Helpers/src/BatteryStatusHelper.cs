/*
 * Reads the phone's battery charge, voltage, remaining life and power source, shows them on the
 * app's live tile, and can append the reading to the stored charge history. updateTile takes one
 * reading, picks a background image by rounding the charge, and updates the tile. If the
 * keepHistory setting is true, it then passes that same reading to updateHistory. updateHistory
 * keeps the history file sparse by appending only when more than a minute has passed since the
 * last stored sample. Both paths read the "icons" and "keepHistory" keys from the application
 * settings, so those keys must already exist.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using Localization;
using CSharp___DllImport;
using CSharp___DllImport.Phone;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;

namespace Helpers
{
    public static class BatteryStatusHelper
    {
        /// <summary>
        /// True only when DeviceStatus reports an external source; every other value counts as
        /// running on battery.
        /// </summary>
        public static bool getACLine()
        {
            return DeviceStatus.PowerSource == PowerSource.External;
        }

        /// <summary>
        /// Each getter makes its own GetBatteryAdvanced call, so two getters called in a row can
        /// come from different readings.
        /// </summary>
        public static int getCharge()
        {
            return Battery.GetBatteryAdvanced().BatteryLifePercent;
        }

        public static int getVoltage()
        {
            // The cast to int drops any fractional part.
            return (int)Battery.GetBatteryAdvanced().BatteryVoltage;
        }

        public static int getTimeLeft()
        {
            return (int)Battery.GetBatteryAdvanced().BatteryLifeTime;
        }

        public static void launchBatterySaver()
        {
            // Launches another app by URI through a native shell function, called through the
            // DllImport wrapper library.
            DllImportCaller.lib.StringCall("aygshell", "SHLaunchSessionByUri", "app://AFE91DD5-26FB-4ba6-A5A4-4BCEDE8FB3E6/_default");
        }
        public static void updateTile()
        {

            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;

            // The first entry of ActiveTiles is taken as the app's primary tile.
            ShellTile primaryTile = ShellTile.ActiveTiles.FirstOrDefault();

            int percent = getCharge();
            int voltage = getVoltage();
            int imagePercent = percent;
            bool charging = getACLine();
            // Capitalises only the first letter of the localized text and adds the percentage, so
            // a value of "battery at" with 57 percent gives "Battery at 57%".
            string newTileTitle = char.ToUpper(AppResources.batteryAt[0]) + AppResources.batteryAt.Substring(1) + " " + percent + "%";
            string chargeState;
            if (charging)
            {
                chargeState = AppResources.charging;
            }
            else
            {
                chargeState = AppResources.discharging;
            }

            string imagePath = "/Background.png";
            string theme = "Images/" + settings["icons"] + "/";
            string suffix;
            if (charging)
            {
                suffix = "c.png";
            }
            else
            {
                suffix = ".png";
            }
            // Rounds to the nearest ten with halves going up, because images exist only for those
            // steps. For 57, (57 + 5) / 10 * 10 = 60; 65 gives 70; 100 gives 100. From 5 to 9 the
            // 5 image is used, and below 5 the 0 image.
            if (percent >= 10)
            {
                imagePercent = (((percent + 5) / 10) * 10);
            }
            else
            {
                if (percent < 10 && percent >= 5)
                {
                    imagePercent = 5;
                }
                else
                {
                    imagePercent = 0;
                }
            }
            // Builds a path such as "Images/<icons>/50c.png" while charging or
            // "Images/<icons>/50.png" on battery. An image must exist for every value of imagePercent and for
            // both suffixes.
            imagePath = theme + imagePercent + suffix;
            var tileData = new StandardTileData
            {
                Title = newTileTitle,
                BackgroundImage = new Uri(imagePath, UriKind.Relative),
                BackContent = newTileTitle,
                BackTitle = chargeState
            };
            primaryTile.Update(tileData);
          
            // The history gets the same reading that went onto the tile, so the two agree.
            if (Convert.ToBoolean(settings["keepHistory"]))
            {
                updateHistory(percent, voltage, charging);
            }
        }
       
        /// <summary>
        /// Takes a fresh reading, but only when history keeping is switched on.
        /// </summary>
        public static void updateHistory() {
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            if (Convert.ToBoolean(settings["keepHistory"]))
            {
                int percent = getCharge();
                int voltage = getVoltage();
                bool charging = getACLine();
                updateHistory(percent, voltage, charging);
            }
        }

        /// <summary>
        /// Reads the whole history, appends at most one sample, and rewrites the whole file through
        /// HistoryHelper.
        /// </summary>
        public static void updateHistory(int percent,int voltage,bool charging) {
            System.DateTime dateNow = System.DateTime.Now;
            bool append = true;
            System.Collections.Generic.List<Helpers.HistoryStore> history = HistoryHelper.readHistoryFile();
            if (history.Count == 0)
            {
                append = true;
            }
            else
            {
                // Throttle: if the last sample is at 10:00:00, a call at 10:00:30 is skipped and
                // one at 10:01:05 is stored.
                if (dateNow > history[history.Count - 1].Date.AddMinutes(1))
                {
                    append = true;
                }
                else { append = false; }
            }
            if (append)
            {
                history.Add(new HistoryStore(System.DateTime.Now, percent, voltage, charging));
                HistoryHelper.writeHistoryFile(history);
            }
        }
      
    }
}
