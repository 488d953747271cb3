using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Xml.Linq;

namespace SMSBackup.Core
{
    /// <summary>
    /// Reads the phone's message backup and the app's own list. Paths are relative to isolated
    /// storage. Every number goes through numberToRecipient, so all messages of one number share
    /// one Recipient.
    /// </summary>
    public static class SMSReader
    {
        private static readonly XName Name = XName.Get("Name");

        // Property Name attributes that mark each message field in the phone's backup.
        private const string PHONE_NUMBER_FIELD = "0x3003001f";
        private const string CONTENT_FIELD = "0x37001f";
        private const string DIRECTION_FIELD = "0xe070003";
        private const string TIME_FIELD = "0x550040";

        /// <summary>
        /// Reads the phone's backup: Items "SMS", then Items "Conversation", then Item "Message",
        /// then its Property and Item "Recipient" children, all selected by their Name attribute.
        /// Messages with no time or no content are skipped. store null opens the app's store.
        /// </summary>
        public static List<SMS> ExtractSMSFromBackupFile(string path, IsolatedStorageFile store, ref Dictionary<string, Recipient> numberToRecipient)
        {
            var root = Load(path, store).Root;
            var smsList = new List<SMS>();

            var elements = from e in root.Elements("Items")
                           where e.Attribute(Name).Value.Equals("SMS")
                           select e;

            foreach (var element in elements)
            {
                var itemElements = from e in element.Elements("Items")
                                   where e.Attribute(Name).Value.Equals("Conversation")
                                   select e;

                foreach (var itemElement in itemElements)
                {
                    var messageElements = from e in itemElement.Elements("Item")
                                          where e.Attribute(Name).Value.Equals("Message")
                                          select e;

                    foreach (var messageElement in messageElements)
                    {
                        var timeElement = Property(messageElement, TIME_FIELD);
                        if (timeElement == null)
                        {
                            continue;
                        }

                        // A hex Windows file time, in local time; milliseconds are dropped so the
                        // same message read from different files compares equal.
                        var time = DateTime.FromFileTime(Convert.ToInt64(timeElement.Value, 16));
                        time = new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second);

                        var textElement = Property(messageElement, CONTENT_FIELD);
                        if (textElement == null)
                        {
                            continue;
                        }

                        // Absent means sent; "00000021" means sent, any other value received.
                        var directionElement = Property(messageElement, DIRECTION_FIELD);
                        var direction = SMSDirection.Send;
                        if (directionElement != null && directionElement.Value != "00000021")
                        {
                            direction = SMSDirection.Receive;
                        }

                        var recipientElements = from e in messageElement.Elements("Item")
                                                where e.Attribute(Name).Value.Equals("Recipient")
                                                select e;

                        var recList = new List<Recipient>(1);
                        foreach (var recElement in recipientElements)
                        {
                            // Throws if a Recipient element has no phone-number property.
                            recList.Add(GetRecipient(numberToRecipient, Property(recElement, PHONE_NUMBER_FIELD).Value));
                        }

                        smsList.Add(new SMS { Content = textElement.Value, Time = time, Direction = direction, Recipients = recList });
                    }
                }
            }

            return smsList;
        }

        /// <summary>
        /// Reads the list SMSWriter writes: one "s" element a message, r = numbers joined by ';',
        /// d = direction number, t = time in the invariant "s" form, the text as its value.
        /// </summary>
        public static List<SMS> ReadSMSList(string path, ref Dictionary<string, Recipient> numberToRecipient)
        {
            var smsList = new List<SMS>();

            foreach (var e in Load(path, null).Root.Elements("s"))
            {
                var sms = new SMS { Content = e.Value, Recipients = new List<Recipient>() };

                XAttribute time = e.Attribute("t");
                XAttribute rec = e.Attribute("r");
                XAttribute direc = e.Attribute("d");

                if (time != null) sms.Time = DateTime.Parse(time.Value, CultureInfo.InvariantCulture);

                if (direc != null) sms.Direction = (SMSDirection)int.Parse(direc.Value);

                // An empty r is a message with no recipient.
                if (rec != null && rec.Value.Length > 0)
                {
                    foreach (var number in rec.Value.Split(';'))
                    {
                        sms.Recipients.Add(GetRecipient(numberToRecipient, number));
                    }
                }

                smsList.Add(sms);
            }

            return smsList;
        }

        private static XElement Property(XElement element, string name)
        {
            return (from e in element.Elements("Property")
                    where e.Attribute(Name).Value.Equals(name)
                    select e).FirstOrDefault();
        }

        /// <summary>
        /// The index's Recipient for the number, added when the number is new.
        /// </summary>
        private static Recipient GetRecipient(Dictionary<string, Recipient> numberToRecipient, string number)
        {
            number = Recipient.Normalize(number);
            Recipient recipient;
            if (!numberToRecipient.TryGetValue(number, out recipient))
            {
                recipient = new Recipient { PhoneNumber = number };
                numberToRecipient.Add(number, recipient);
            }
            return recipient;
        }

        private static XDocument Load(string path, IsolatedStorageFile store)
        {
            if (store == null)
            {
                using (var ownStore = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    return Load(path, ownStore);
                }
            }

            // Loads from the stream so the XML declaration decides the encoding.
            using (var stream = store.OpenFile(path, FileMode.Open, FileAccess.Read))
            {
                return XDocument.Load(stream);
            }
        }
    }
}
