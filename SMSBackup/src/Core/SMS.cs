using System;
using System.Collections.Generic;
using System.Linq;

namespace SMSBackup.Core
{
    /// <summary>
    /// One message. Recipients holds the shared Recipient of each number (see SMSReader).
    /// </summary>
    public class SMS
    {
        public string Content { get; set; }

        public DateTime Time { get; set; }

        public SMSDirection Direction { get; set; }

        public List<Recipient> Recipients { get; set; }

        /// <summary>
        /// Orders by SMSSetting.SortingOption and always returns a new list. By time: newest first.
        /// By conversation: grouped by the first recipient, the conversation with the newest
        /// message first, newest first inside each.
        /// </summary>
        public static List<SMS> OrderMessage(List<SMS> messages)
        {
            if (SMSSetting.Instance.SortingOption == SMSSortingOption.SortByTimeDesending)
            {
                return messages.OrderByDescending(m => m.Time).ToList();
            }

            return messages.GroupBy(m => m.Recipients.Count > 0 ? m.Recipients[0] : null)
                .OrderByDescending(g => g.Max(m => m.Time))
                .SelectMany(g => g.OrderByDescending(m => m.Time))
                .ToList();
        }
    }
}
