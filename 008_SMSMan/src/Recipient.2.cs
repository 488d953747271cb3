using System;
using System.Collections.Generic;

namespace SMSMan
{
    public class Recipient
    {
        private String _phoneNumber;
        public String PhoneNumber
        {
            get { return _phoneNumber; }
            set 
            {
                // Removing spaces and turning a leading 00 into + lets "0049 1" and "+491" match,
                // for example both become "+491".
                _phoneNumber = value.Replace(" ", "");
                if (_phoneNumber.StartsWith("00"))
                    _phoneNumber = "+" + _phoneNumber.Substring(2);
            }
        }

        /// <summary>
        /// Filled only by the grouping step in the backup parser.
        /// </summary>
        public List<SMS> smsList = new List<SMS>();

        internal void AddSms(SMS item)
        {
            smsList.Add(item);
        }
    }
}
