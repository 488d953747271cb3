using System;
using System.Collections.Generic;

namespace SMSMan
{
    public class Recipient
    {
        private string _phoneNumber;
        public string PhoneNumber
        {
            //Class to hold the information for the recipient(s)
            get { return _phoneNumber; }
            // Strips spaces and turns a leading "00" into "+", so "00 12 345" is stored as
            // "+12345". A null value throws.
            set 
            { 
                //replace blank spaces in numbers
                _phoneNumber = value.Replace(" ", "");
                //if the number starts with 00, set it to start with +
                if (_phoneNumber.StartsWith("00"))  _phoneNumber = "+" + _phoneNumber.Substring(2);
            }
        }
        internal void AddSms(SMS item)
        {
            //Add an SMS to this Recipient (not a duplicate, else it creates a huge refrence tree to no purpose)

            smsList.Add(item);
        }
        /// <summary>
        /// One Recipient can be shared by many SMS objects, so this list collects every message to
        /// or from that number.
        /// </summary>
        public List<SMS> smsList = new List<SMS>();
    }
}
