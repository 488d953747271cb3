using System;
using System.Collections.Generic;

namespace SMSMan
{
    //Holds the data for individual SMSs.
    public class SMS : IComparable 
    {
        /// <summary>
        /// The s-prefixed properties exist because the grid's data binding shows properties, not
        /// ToString.
        /// </summary>
        public string sInOut
        {                                     //String to be displayed in the grid (as that is displayed by the data binding, instead of the ToString method)
            get { return Direction.ToString(); }
        }
        public string sText
        {                                   
            get { return Content; }
        }
        public string sDateTime
        {                                   
            get { return Time.ToString(); }
        }

        public string Content
        {
            get;
            set;
        }

        public SMSDirection Direction
        {
            get;
            set;
        }

        public List<Recipient> Recipients
        {
            get;
            set;
        }

        public DateTime Time
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the other message's time minus this one's, so sorting puts later messages first.
        /// obj must be an SMS. If the seconds conversion throws, the difference in whole hours is
        /// used instead, which keeps the sign.
        /// </summary>
        public int CompareTo(Object obj)
        {
            SMS dt2 = (SMS)obj;
            int Seconds;
            try                 
            {
                Seconds = (int)dt2.Time.Subtract(this.Time).TotalSeconds;
            }
            catch               //Not quite sure why, sometimes the number of seconds causes an integer overflow error
            {
                Seconds = (int)(dt2.Time.Subtract(this.Time).TotalHours);
            }
            return Seconds;  //returning the time difference
        }
        public string ToFileString()
        {
            // For example: time; Sent; "text".
            return sDateTime + "; " + sInOut + "; \"" + sText + "\"";             //general method to turn info into a string
        }
    }
}
