/*
 * Persists battery samples and derives summaries from them. HistoryHelper stores a list of
 * HistoryStore records in the isolated-storage file history.dat as four length-prefixed strings
 * per record: the date in en-US format, percent, voltage, and charging. It reads them back in that
 * same order, so the writer and reader must stay matched field for field. ReportHistory walks a
 * sample list in its stored order and splits the time between neighbouring samples into time on
 * charge and time on battery. Memory turns byte counts into whole mebibytes, and Update pairs a
 * version string with its list of new items.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;

namespace Helpers
{
    public static class HistoryHelper
    {
        /// <summary>
        /// One store is opened when the type is first used and is shared by both the read and write
        /// methods.
        /// </summary>
        public static IsolatedStorageFile isf = IsolatedStorageFile.GetUserStoreForApplication();
        public static List<HistoryStore> readHistoryFile()
        {

            string filePath = "history.dat";
            List<HistoryStore> history = new List<HistoryStore>();
            // FileMode.Open requires history.dat to already exist.
            using (IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream(filePath, System.IO.FileMode.Open, isf))
            {
                using (var src = new MemoryStream())
                {
                    var ci = new CultureInfo("en-US");

                    // The file is copied into memory first, so the loop can test Position against
                    // Length on the memory stream.
                    isoStream.CopyTo(src);
                    src.Position = 0;
                    BinaryReader br = new BinaryReader(src);

                    while (src.Position < src.Length)
                    {

                        try
                        {

                            // Arguments are evaluated left to right, so the fields are read as
                            // date, percent, voltage and charging, the same order writeHistoryFile
                            // uses.
                            history.Add(new HistoryStore(
                                Convert.ToDateTime(br.ReadString(), ci),
                                Convert.ToInt32(br.ReadString()),
                                Convert.ToInt32(br.ReadString()),
                                Convert.ToBoolean(br.ReadString())));

                        }
                        catch (Exception)
                        {

                            // A parse failure throws away every record collected so far. Reading
                            // then carries on from where the stream stopped, so only records after
                            // the bad one can remain.
                            history = new List<HistoryStore>();
                        }



                    }
                }
            }
            return history;
        }

        public static void writeHistoryFile(List<HistoryStore> hist)
        {
            string filePath = "history.dat";
            // FileMode.Create truncates the file, so the whole list is rewritten on every call.
            using (IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream(filePath, System.IO.FileMode.Create, isf))
            {
                using (var src = new MemoryStream())
                {
                    var ci = new CultureInfo("en-US");

                    var bw = new BinaryWriter(src);

                    foreach (HistoryStore s in hist)
                    {
                        // The date is written in the en-US general format, which keeps seconds and
                        // drops fractions of a second, so that readHistoryFile can parse it back
                        // with the same culture.
                        bw.Write(s.Date.ToString(ci));
                        bw.Write(s.Percent.ToString());
                        bw.Write(s.Voltage.ToString());
                        // A bool becomes "True" or "False", which Convert.ToBoolean accepts when
                        // the file is read back.
                        bw.Write(s.Charging.ToString());
                    }

                    // Rewinding is required; without it CopyTo would start at the end and copy
                    // nothing.
                    src.Position = 0;
                    src.CopyTo(isoStream);
                }
            }
        }

    }

    public class Memory
    {
        private int availMemory;
        private int totalMemory;

        public Memory(int avail, int total)
        {
            // Integer division rounds down to whole mebibytes: 1,572,864 bytes gives 1.
            this.AvailMemory = avail / 1048576;
            this.TotalMemory = total / 1048576;
        }

        public int AvailMemory
        {
            get
            {
                return availMemory;
            }
            set
            {
                availMemory = value;
            }
        }

        public int TotalMemory
        {
            get
            {
                return totalMemory;
            }

            set
            {
                totalMemory = value;
            }
        }
    }

    /// <summary>
    /// One battery sample. The parameterless constructor leaves every field at its default,
    /// including a null DateStr.
    /// </summary>
    public class HistoryStore
    {
        private bool charging;
        private int voltage;
        private int dummy;
        private int percent;
        private DateTime date;
        private string dateStr;

        public HistoryStore() { }

        public HistoryStore(System.DateTime date, int percent, int voltage, bool charging)
        {
            this.Date = date;
            this.Percent = percent;
            this.Voltage = voltage;
            this.Charging = charging;
            // DateStr is computed once: month/day, a line break, then the hour (12-hour, no AM/PM
            // marker) and minutes. Changing Date later does not update it.
            this.DateStr = Date.ToString("MM/dd\n h:mm");
        }

        public bool Charging
        {
            get
            {
                return charging;
            }

            set
            {
                charging = value;
            }
        }

        public int Voltage
        {
            get
            {
                return voltage;
            }

            set
            {
                voltage = value;
            }
        }

        public int Dummy
        {
            get
            {
                return dummy;
            }

            set
            {
                dummy = value;
            }
        }

        public int Percent
        {
            get
            {
                return percent;
            }

            set
            {
                percent = value;
            }
        }

        public DateTime Date
        {
            get
            {
                return date;
            }

            set
            {
                date = value;
            }
        }

        public string DateStr
        {
            get
            {
                return dateStr;
            }

            set
            {
                dateStr = value;
            }
        }
    }
    /// <summary>
    /// Holds a version and a reference to the caller's list, not a copy of it.
    /// </summary>
    public class Update
    {
        public string version;
        public List<string> newItems;


        public Update(string version, List<string> items)
        {
            this.version = version;
            this.newItems = items;
        }



    }

    public class ReportHistory
    {
        private System.DateTime from;
        private System.DateTime to;
        /// <summary>
        /// Both totals start at zero because the constructor only adds intervals to them.
        /// </summary>
        private System.TimeSpan timeOnBattery = new TimeSpan(0);
        private System.TimeSpan timeOnCharge = new TimeSpan(0);

        /// <summary>
        /// Expects samples in time order. Each pair i and i+1 forms one interval, counted as
        /// charging or battery by the earlier sample's flag. Gaps of six hours or more are skipped.
        /// A sample counts only if it is after dateFrom and no later than dateTo plus 23:59. For
        /// samples at 08:00 on battery, 09:30 charging, and 10:00, this gives 1:30 on battery and
        /// 0:30 on charge. Lists of zero or one sample leave both totals at zero.
        /// </summary>
        public ReportHistory(List<HistoryStore> historyList, DateTime dateFrom, DateTime dateTo)
        {
            this.From = dateFrom;
            this.To = dateTo;
            for (int i = 0; i < historyList.Count - 1; i++)
            {
                if (historyList[i].Date > dateFrom && historyList[i].Date <= dateTo.AddHours(23).AddMinutes(59))
                {
                    TimeSpan timeDiff = historyList[i + 1].Date.Subtract(historyList[i].Date);
                    if (timeDiff < new TimeSpan(6, 0, 0))
                    {
                        if (historyList[i].Charging)
                        {
                            this.TimeOnCharge = this.TimeOnCharge + timeDiff;
                        }
                        else
                        {
                            this.TimeOnBattery = this.TimeOnBattery + timeDiff;
                        }
                    }
                }

            }
        }

        public DateTime From
        {
            get
            {
                return from;
            }

            set
            {
                from = value;
            }
        }
        public DateTime To
        {
            get
            {
                return to;
            }

            set
            {
                to = value;
            }
        }

        public TimeSpan TimeOnBattery
        {
            get
            {
                return timeOnBattery;
            }

            set
            {
                timeOnBattery = value;
            }
        }

        public TimeSpan TimeOnCharge
        {
            get
            {
                return timeOnCharge;
            }

            set
            {
                timeOnCharge = value;
            }
        }
    }
}
