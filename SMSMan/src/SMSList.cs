/*
 * Pairs a list of SMS objects with a list of Recipient objects, each read and replaced through its
 * own property.
 */
using System.Collections.Generic;

namespace SMSMan
{
    public class SMSList
    {
        private List<SMS> _smsList;
        /// <summary>
        /// The setter keeps the given list reference as is; null is accepted.
        /// </summary>
        public List<SMS> smsList
        {
            get { return _smsList; }
            set { _smsList = value; }
        }

        private List<Recipient> _recList;
        public List<Recipient> recList
        {
            get { return _recList; }
            set { _recList = value; }
        }
    }
}
