using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;


namespace SMSMan
{
    public static class SMSReader
    {
        static XName Name = XName.Get("Name");
        /// <summary>
        /// Reads the tool's own format, which is "s" elements with r (number), d (direction) and t
        /// (time) attributes. A missing attribute throws. d "1" means Received and anything else
        /// means Sent.
        /// </summary>
        static SMSList ExtractSMSNew(XDocument xDocument)
        {                                                                                                     //For newly saved backups
            var root = xDocument.Document.Root;
            var smsList = new List<SMS>();
            var rList = new List<Recipient>();

            string lastRecipient = "";                            
            
            var elements = from e in root.Elements("s") select e;
            foreach (var e in elements)
            {
                var rec = new Recipient() { PhoneNumber = e.Attribute(XName.Get("r")).Value };
                // Numbers are normalised here, before the blank check below. An empty number stays
                // empty, so the fallback below gives it the previous message's number.
                GetInternationalPhoneNumber( rList,  ref rec);
                var sms = new SMS()
                {
                    Content = e.Value,
                    Direction = e.Attribute(XName.Get("d")).Value == "1" ? SMSDirection.Received : SMSDirection.Sent,
                    Recipients = new List<Recipient>() { rec },
                    Time = DateTime.Parse(e.Attribute(XName.Get("t")).Value)
                };

                if (rec.PhoneNumber == "") 
                {
                    // Assigning through the setter applies the space and "00" rules again.
                    rec.PhoneNumber = lastRecipient;                                  //If the backup file does not list the number (as some don't), use the last number
                }
                else
                {
                    lastRecipient = rec.PhoneNumber;
                }
          
                smsList.Add(sms);
                // Must come after the number is final, because recipients are matched by exact
                // PhoneNumber.
                AddNewRecipients(rList, sms);
            }   


            return new SMSList() { smsList = smsList, recList = rList };


        }

        /// <summary>
        /// A number without "+" takes the international form of a known recipient that ends with
        /// it, so "345" becomes "+12345" if "+12345" was seen earlier. Only earlier messages count,
        /// so a national number seen first stays separate. Every match is checked and the last one
        /// wins. An empty number stays empty.
        /// </summary>
        private static void GetInternationalPhoneNumber(List<Recipient> rList, ref Recipient rec)
        {
            //first standardise the phone numbers

            if (rec.PhoneNumber.StartsWith("00")) rec.PhoneNumber = "+" + rec.PhoneNumber.Substring(2);

            if (!rec.PhoneNumber.StartsWith("+") && rec.PhoneNumber != "")
            {
                foreach (var existingRec in rList)
                {
                    if (existingRec.PhoneNumber.EndsWith(rec.PhoneNumber))
                    {
                        rec.PhoneNumber = existingRec.PhoneNumber;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the original format: Items "SMS", then Items "Conversation", then Item "Message",
        /// then Property and Item "Recipient" children, all selected by their Name attribute. An
        /// element without Name throws.
        /// </summary>
        static SMSList ExtractSMS(XDocument xDocument)
        {            //Original file from PPSS                


            var root = xDocument.Document.Root;
            var smsList = new List<SMS>();
            var rList = new List<Recipient>();
        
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
                    //now, in each number's Conversation Element, we have various SMS messages

                    var messageElements = from e in itemElement.Elements("Item")
                                          where e.Attribute(Name).Value.Equals("Message")
                                          select e;


                    foreach (var messageElement in messageElements)            //for each of these SMS messages
                    {   

                    //First we extract the delivery time of the SMS
                        var timeElement = (from e in messageElement.Elements("Property")
                                           where e.Attribute(Name).Value.Equals(consts.TIME_FIELD)
                                           select e).FirstOrDefault();


                        DateTime time = DateTime.MinValue;
                        // The time is a hex Windows file time, converted to local time.
                        if (timeElement != null) time = DateTime.FromFileTime(Convert.ToInt64(timeElement.Value, 16));
                    	
	                    // Dropping milliseconds lets the same message read from different files
	                    // compare equal.
	                    time = new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second);         //to get rid of ms; these often vary from file to file

                        // Messages with no time property are skipped, and so are those with no
                        // content property.
                        if (time != DateTime.MinValue)
                        {
                        //Extract content

                            var textElement = (from e in messageElement.Elements("Property")
                                               where e.Attribute(Name).Value.Equals(consts.CONTENT_FIELD)
                                               select e).FirstOrDefault();

                            if (textElement != null)
                            {
                                var content = textElement.Value;

                            //determine direction

                                var directionElement = (from e in messageElement.Elements("Property")
                                                        where e.Attribute(Name).Value.Equals(consts.DIRECTION_FIELD)
                                                        select e).FirstOrDefault();


                                var direction = SMSDirection.Sent;
                                // If the direction property is absent the message counts as Sent.
                                // "00000021" means Sent and any other value means Received.
                                if (directionElement != null) direction = directionElement.Value == "00000021" ? SMSDirection.Sent : SMSDirection.Received;

                                //now get the recipient
                                var RecipientElement = from e in messageElement.Elements("Item")
                                                       where e.Attribute(Name).Value.Equals("Recipient")
                                                       select e;      

                                
                                // Here only the setter's rules apply. The numbers are not matched
                                // against known recipients.
                                var recList = new List<Recipient>(1);
                                foreach (var RecElement in RecipientElement)
                                {

                                    // Throws if a Recipient element has no phone-number property.
                                    string recipientNumber = (from e in RecElement.Elements("Property")
                                                              where e.Attribute(Name).Value.Equals(consts.PHONE_NUMBER_FIELD)
                                                              select e).FirstOrDefault().Value;

                                    var rec = new Recipient() { PhoneNumber = recipientNumber };
                                    recList.Add(rec);
                                }
                                    
                                SMS NewSMS = new SMS() { Content = content, Time = time, Direction = direction, Recipients = recList };
                                AddNewRecipients(rList, NewSMS);                                          //Add item to recipient list
                                smsList.Add(NewSMS);                         //add to the list of SMSs

                            }

                        }
                    
                    }
                }

            }
            return new SMSList() { smsList = smsList, recList = rList };
        }

        /// <summary>
        /// Adds the message to the entry with the same number, or adds the message's own Recipient
        /// as a new entry. When the number is already known, the message's Recipients list keeps
        /// its own object.
        /// </summary>
        private static void AddNewRecipients(List<Recipient> rList, SMS item)
        {
            //Adds an SMS to the referenced recipient in the global recipients. Also create new Recipients if they don't already exist
            int i; //declared here for use here and in debugger

            foreach (var ric in item.Recipients)
            {
                i = getIndexForRecip(ref rList, ric);

                rList[i].AddSms(item);
            }
        }

        /// <summary>
        /// This is a linear search with an exact string comparison, and it appends the recipient
        /// when the number is not found. The returned index is always valid.
        /// </summary>
        private static int getIndexForRecip(ref List<Recipient> rList, Recipient ric)
        {
            int i; //declared here for use here and in debugger
            for (i = 0; i < rList.Count; i++)                        //Go through each recipient in the list; the first one that has the desired number, use it
            {
                if (rList[i].PhoneNumber == ric.PhoneNumber)
                {
                    return i;                  //Return the location in the list of the recipient
                }
            }

            //If the recipient is not already in the recipient list, create a new recipient
            rList.Add(ric);      
            return rList.Count - 1;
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
        /// isOriginalFile chooses which of the two formats is parsed. The file is closed once the
        /// document has loaded.
        /// </summary>
        public static SMSList ExtractSMSFromBackupFile(string path, bool isOriginalFile)
        {
            //Handle the opening of the backup XML file. Calling ExtractSMS to actually extract the SMS from the file

            using (StreamReader reader = new StreamReader(path))
            {
                if(isOriginalFile)
                    return ExtractSMS(XDocument.Load(reader.BaseStream));
                else
                    return ExtractSMSNew(XDocument.Load(reader.BaseStream));

            }
        }
        
        /// <summary>
        /// Missing attributes are tolerated: Time stays DateTime.MinValue and Direction stays Sent.
        /// Recipients are not merged or filled in here.
        /// </summary>
        public static List<SMS> ReadSMSList(string path)
        {
            using (StreamReader reader = new StreamReader(path))
            {
                List<SMS> smsList = new List<SMS>();
                XDocument xdoc = XDocument.Load(reader.BaseStream);

                var elements = xdoc.Root.Elements("s");
                    
                   

                foreach (var e in elements)
                {
                    SMS sms = new SMS();

                    XAttribute time = e.Attribute("t");
                    XAttribute rec = e.Attribute("r");
                    XAttribute direc = e.Attribute("d");

                    // DateTime.Parse uses the current culture.
                    if (time != null)  sms.Time = DateTime.Parse(time.Value);

                    // The digit is cast to the enum, so 0 means Sent and 1 means Received. Other
                    // digits give unnamed values.
                    if (direc != null) sms.Direction = (SMSDirection)int.Parse(direc.Value);

                    List<Recipient> rList = new List<Recipient>();
                
                    if (rec != null)
                    {
                        // "+1;+2" gives two recipients, and a trailing ';' adds one with an empty
                        // number.
                        var rs = rec.Value.Split(';');  //recipients delimited by ';'
                        foreach (var r in rs)
                        {
                            var recipient = new Recipient() { PhoneNumber = r };
                            rList.Add(recipient);
                        }
                    }

                    sms.Content = e.Value;
                    sms.Recipients = rList;
                    smsList.Add(sms);       
                }
                return smsList;
            }
            
        }

    }
}
