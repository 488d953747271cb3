using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace SMSBackup.Core
{
    /// <summary>
    /// Writes message lists into isolated storage (relative paths), replacing the file.
    /// </summary>
    public static class SMSWriter
    {
        /// <summary>
        /// The app's own list, read back by SMSReader.ReadSMSList.
        /// </summary>
        public static void WriteSMSListToXmlDB(IEnumerable<SMS> messages, string path)
        {
            WriteSMSListToXml(messages, path);
        }

        /// <summary>
        /// One "s" element a message: r = numbers joined by ';', d = direction number, t = time in
        /// the invariant "s" form, the text as its value. The desktop SMS library reads this form.
        /// </summary>
        public static void WriteSMSListToXml(IEnumerable<SMS> messages, string path)
        {
            var root = new XElement("SMSList",
                from m in messages
                select new XElement("s",
                    new XAttribute("r", string.Join(";", m.Recipients.Select(r => r.PhoneNumber).ToArray())),
                    new XAttribute("d", (int)m.Direction),
                    new XAttribute("t", m.Time.ToString("s", CultureInfo.InvariantCulture)),
                    m.Content));

            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.OpenFile(path, FileMode.Create, FileAccess.Write))
            {
                new XDocument(root).Save(stream);
            }
        }

        /// <summary>
        /// One line a message, as the desktop SMS library's ToFileString: time; direction; "text",
        /// then the recipients' names or numbers. UTF-8.
        /// </summary>
        public static void WriteSMSListToTxt(IEnumerable<SMS> messages, string path)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var writer = new StreamWriter(store.OpenFile(path, FileMode.Create, FileAccess.Write), Encoding.UTF8))
            {
                foreach (var m in messages)
                {
                    writer.WriteLine(m.Time + "; " + (m.Direction == SMSDirection.Receive ? "Received" : "Sent") + "; \"" + m.Content + "\"; " + string.Join(";", m.Recipients.Select(r => r.DisplayName).ToArray()));
                }
            }
        }
    }
}
