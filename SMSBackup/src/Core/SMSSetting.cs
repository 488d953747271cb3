/*
 * Keeps one lazily created instance. Each of its properties reads or writes an
 * IsolatedStorageSettings entry through Get and Set, so values persist with no separate save step.
 * A read returns the given default until its key is first set. Set writes and saves under the
 * shared lock, then raises PropertyChanged with the key after the lock is released.
 */
using System;
using System.ComponentModel;
using System.IO.IsolatedStorage;

namespace SMSBackup.Core
{
    /// <summary>
    /// Settings kept in IsolatedStorageSettings, each under its property name and saved on every
    /// set. The import sets the times from its worker thread, so reads and saves are locked.
    /// </summary>
    public class SMSSetting : INotifyPropertyChanged
    {
        private static readonly object sync = new object();

        private static SMSSetting instance;

        public static SMSSetting Instance
        {
            get
            {
                // The lock makes the null check and the creation one step, so two threads cannot
                // each create an instance.
                lock (sync)
                {
                    if (instance == null)
                    {
                        instance = new SMSSetting();
                    }
                    return instance;
                }
            }
        }

        private SMSSetting() { }

        /// <summary>
        /// Stored as its number.
        /// </summary>
        public SMSSortingOption SortingOption
        {
            // An unset key gives (SMSSortingOption)0.
            get { return (SMSSortingOption)Get("SortingOption", 0); }
            set { Set("SortingOption", (int)value); }
        }

        /// <summary>
        /// Index in SettingPage's LPLanguages; App applies it at start.
        /// </summary>
        public int DisplayLanguage
        {
            // The default of 0 is App's first DisplayLanguages entry, "en-US".
            get { return Get("DisplayLanguage", 0); }
            set { Set("DisplayLanguage", value); }
        }

        public bool ApplyFilterWhenExport
        {
            get { return Get("ApplyFilterWhenExport", false); }
            set { Set("ApplyFilterWhenExport", value); }
        }

        public DateTime LastImportTime
        {
            get { return Get("LastImportTime", DateTime.MinValue); }
            set { Set("LastImportTime", value); }
        }

        public DateTime LatestSMSTime
        {
            get { return Get("LatestSMSTime", DateTime.MinValue); }
            set { Set("LatestSMSTime", value); }
        }

        public DateTime EarliestSMSTime
        {
            get { return Get("EarliestSMSTime", DateTime.MinValue); }
            set { Set("EarliestSMSTime", value); }
        }

        public DateTime LastFileWriteTime
        {
            get { return Get("LastFileWriteTime", DateTime.MinValue); }
            set { Set("LastFileWriteTime", value); }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            lock (sync)
            {
                T value;
                // A key that was never set yields defaultValue, and reading does not store that
                // default.
                if (IsolatedStorageSettings.ApplicationSettings.TryGetValue<T>(key, out value))
                {
                    return value;
                }
                return defaultValue;
            }
        }

        private void Set<T>(string key, T value)
        {
            lock (sync)
            {
                IsolatedStorageSettings.ApplicationSettings[key] = value;
                // Saves on every set, so a value survives the app closing right afterwards.
                IsolatedStorageSettings.ApplicationSettings.Save();
            }
            OnPropertyChanged(key);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied so that a subscriber removed on another thread between the
            // check and the call cannot leave a null delegate to invoke.
            var temp = PropertyChanged;
            if (temp != null)
            {
                temp(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
