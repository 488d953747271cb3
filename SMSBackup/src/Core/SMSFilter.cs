using System;

namespace SMSBackup.Core
{
    /// <summary>
    /// What MainViewModel.ApplyFilterAsync keeps. DateTime.MinValue leaves a time unset; the end
    /// time counts as a whole day.
    /// </summary>
    public class SMSFilter
    {
        public SMSFilter()
        {
            Recipient = Recipient.All;
            BeginTime = DateTime.MinValue;
            EndTime = DateTime.MinValue;
            KeyWords = string.Empty;
        }

        public Recipient Recipient { get; set; }

        public DateTime BeginTime { get; set; }

        public DateTime EndTime { get; set; }

        public string KeyWords { get; set; }
    }
}
