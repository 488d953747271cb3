using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;

namespace SMSMan
{
    public static class SMSReader
    {
        #region private fields

        private static XName Name = XName.Get("Name");

        #endregion

        #region public methods

        /// <summary>
        /// Extracts SMS list from the whole backup xml document.
        /// </summary>
        /// <param name="xDocument">Whole backup xml document</param>
        /// <returns></returns>
        private static SMSList ExtractSMS(XDocument xDocument)
        {
            XElement root = xDocument.Document.Root;
            List<SMS> smslist = new List<SMS>();
            List<Recipient> rList = new List<Recipient>();
            /* Find all items with name SMS. Continue checking the items
             * inside them till the end of the xml. */
            IEnumerable<XElement> results = from e in root.Elements("Items")
                                            where e.Attribute(Name).Value.Equals("SMS")
                                            select e;
            foreach (XElement mainItem in results)
            {
                IEnumerable<XElement> conversations = from e in mainItem.Elements("Items")
                                                      where e.Attribute(Name).Value.Equals("Conversation")
                                                      select e;
                foreach (XElement conversation in conversations)
                {
                    IEnumerable<XElement> messages = from e in conversation.Elements("Item")
                                                     where e.Attribute(Name).Value.Equals("Message")
                                                     select e;
                    foreach (XElement message in messages)
                    {

                        XElement timeProperty = (from e in message.Elements("Property")
                                                 where e.Attribute(Name).Value.Equals(consts.TIME_FIELD)
                                                 select e).FirstOrDefault();
                        DateTime time = DateTime.MinValue;
                        if (timeProperty != null)
                        {
                            // The property holds a Windows file time in hex; FromFileTime converts
                            // it to local time.
                            time = (DateTime.FromFileTime(Convert.ToInt64(timeProperty.Value, 16)));
                            
                        }
                        // Drops sub-second ticks so times compare equal at second precision. A
                        // message without the time property keeps MinValue and is skipped below.
                        time = new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second);
                        // Only messages with a time and content are kept; the rest are silently
                        // dropped.
                        if (time != DateTime.MinValue)
                        {
                            XElement contentProperty = (from e in message.Elements("Property")
                                                        where e.Attribute(Name).Value.Equals(consts.CONENT_FIELD)
                                                        select e).FirstOrDefault();
                            if (contentProperty != null)
                            {
                                string content = contentProperty.Value;

                                XElement directionProperty = (from e in message.Elements("Property")
                                                              where e.Attribute(Name).Value.Equals(consts.DIRECTION_FIELD)
                                                              select e).FirstOrDefault();
                                SMSDirection direction = SMSDirection.Sent;
                                if (directionProperty != null)
                                {
                                    // Only the exact value "00000021" means sent; any other value
                                    // present means received, while a missing property leaves
                                    // Sent.
                                    direction = directionProperty.Value == "00000021" ? SMSDirection.Sent : SMSDirection.Received;
                                }

                                IEnumerable<XElement> recipients = from e in message.Elements("Item")
                                                                   where e.Attribute(Name).Value.Equals("Recipient")
                                                                   select e;
                                List<Recipient> listReceptients = new List<Recipient>(1);
                                foreach (XElement phoneElement in recipients)
                                { 
                                     // Throws NullReferenceException if a recipient item lacks the
                                     // phone number property, aborting the whole parse.
                                     string phonenumber = (from e in phoneElement.Elements("Property")
                                                                   where e.Attribute(Name).Value.Equals(consts.PHONE_NUMBER_FIELD)
                                                                   select e).FirstOrDefault().Value;
                                     Recipient tmpRecponent = new Recipient()
                                         {
                                             PhoneNumber = phonenumber
                                         };
                                     listReceptients.Add(tmpRecponent);
                                 }
                                
                                  SMS item = new SMS()
                                     {
                                         Content = content,
                                         Time = time,
                                         Direction = direction,
                                         Recipients = listReceptients
                                     };

                                // Must run after the SMS is built so each contact's list holds the
                                // finished item.
                                AddNewRecipients(rList, item);
                                smslist.Add(item);
                            }
                        }
                    }
                }
            }
            SMSList result = new SMSList()
            {
                smsList = smslist,
                recList = rList
            };
            return result;
        }

        private static void AddNewRecipients(List<Recipient> rList, SMS item)
        {
            foreach (Recipient ric in item.Recipients)
            {
                // Returns the index of an existing contact with the same normalized number, or
                // appends this one and returns its new index.
                int index = getIndexForRecip(ref rList, ric);
                rList[index].AddSms(item); 
            }
        }

        /// <summary>
        /// Linear search, so grouping n messages across m contacts costs about n times m
        /// comparisons. Duplicate numbers never create a second entry.
        /// </summary>
        private static int getIndexForRecip(ref List<Recipient> rList, Recipient ric)
        {
            for (int i = 0; i < rList.Count; i++)
            {
                if (rList[i].PhoneNumber == ric.PhoneNumber)
                    return i;
            }
            // The first Recipient object seen for a number becomes the shared contact; later ones
            // only contribute their SMS.
            rList.Add(ric);
            return rList.Count-1;
        }

        /// <summary>
        /// Reads SMS's from the given backup file.
        /// </summary>
        /// <param name="path">Path to the backup file</param>
        /// <returns></returns>
        public static SMSList ExtractSMSFromBackupFile(string path)
        {
            using (StreamReader reader = new StreamReader(path))
            {
                // Loads from the underlying stream so the XML declaration decides the encoding.
                XDocument xDocument = XDocument.Load(reader.BaseStream);
                return ExtractSMS(xDocument);
            }
        }

        /// <summary>
        /// Reads sms messages from a previously saved xml file.
        /// </summary>
        /// <param name="path">Path to to the file</param>
        /// <returns>List of SMS objects</returns>
        public static List<SMS> ReadSMSList(string path)
        {
            using (StreamReader reader = new StreamReader(path))
            {
                List<SMS> retList = new List<SMS>();
                XDocument document = XDocument.Load(reader.BaseStream);
                IEnumerable<XElement> result = document.Root.Elements("s");
                foreach (XElement element in result)
                {
                    SMS tmpItem = new SMS();
                    XAttribute time = element.Attribute("t");
                    XAttribute recepients = element.Attribute("r");
                    XAttribute direction = element.Attribute("d");
                    if (time != null)
                    {
                        // Parsed with the current culture, so the file must be read under the
                        // culture that wrote it.
                        tmpItem.Time = DateTime.Parse(time.Value);
                    }
                    if (direction != null)
                    {
                        // Any integer is cast without a check, so values other than 0 or 1 give an
                        // unnamed enum value.
                        tmpItem.Direction = (SMSDirection)int.Parse(direction.Value);
                    }
                    List<Recipient> listRecepients = new List<Recipient>();
                    if (recepients != null)
                    {
                        // An empty attribute yields one recipient with an empty number.
                        string[] recpArr = recepients.Value.Split(';');
                        foreach (string item in recpArr)
                        {
                            Recipient tmpRecponent = new Recipient()
                            {
                                PhoneNumber = item
                            };
                            listRecepients.Add(tmpRecponent);
                        }
                    }
                    tmpItem.Content = element.Value;
                    tmpItem.Recipients = listRecepients;
                    retList.Add(tmpItem);
                }
                return retList;
            }
        }
        #endregion
    }
}
