/*
 * Tests for the SMS reader, run against small XML files written to a temporary folder. One test
 * builds a phone backup from repeated SMS and other sections, and another uses the saved list
 * format with r, d and t attributes. Both check which messages are kept, the direction each
 * message gets and how recipient numbers are merged. The reader's results are compared through
 * smsList, recList and each recipient's own smsList. A further test covers the sort order and file
 * text of a single SMS.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SMSMan;
using Xunit;

namespace PhoneTools.Tests
{
    public class SMSManTests
    {
        /// <summary>
        /// Every call writes to the same file name inside the folder given by Temp.Dir.
        /// </summary>
        static string Write(string xml)
        {
            string path = Path.Combine(Temp.Dir(), "backup.xml");
            File.WriteAllText(path, xml);
            return path;
        }

        /// <summary>
        /// A null time, content or direction leaves that property out entirely, which lets a test
        /// check how the reader treats incomplete items. A recipient element with the number is
        /// always written. The time is written as the hexadecimal text of its file time.
        /// </summary>
        static string Message(DateTime? time, string content, string direction, string number)
        {
            return "<Item Name=\"Message\">" +
                (time == null ? "" : "<Property Name=\"0x550040\">" + time.Value.ToFileTime().ToString("X") + "</Property>") +
                (content == null ? "" : "<Property Name=\"0x37001f\">" + content + "</Property>") +
                (direction == null ? "" : "<Property Name=\"0xe070003\">" + direction + "</Property>") +
                "<Item Name=\"Recipient\"><Property Name=\"0x3003001f\">" + number + "</Property></Item></Item>";
        }

        static readonly DateTime T1 = new DateTime(2015, 7, 24, 10, 0, 0);

        [Fact]
        public void OriginalBackupKeepsEachTimedMessageOnceAndMergesNumbers()
        {
            // The backup holds two SMS sections and a Contacts section between them. The
            // assertions below show that only "hi", "yo" and "x" survive, which excludes the
            // untimed message, the timed one with no content and the Contacts message.
            string path = Write("<Backup>" +
                "<Items Name=\"SMS\"><Items Name=\"Conversation\">" +
                Message(T1, "hi", "00000021", "0049 151 1") +
                Message(null, "no time", "00000021", "0049 151 1") +
                Message(T1, null, "00000021", "0049 151 1") +
                "</Items></Items>" +
                "<Items Name=\"Contacts\"><Items Name=\"Conversation\">" + Message(T1, "not sms", null, "9") + "</Items></Items>" +
                "<Items Name=\"SMS\"><Items Name=\"Conversation\">" +
                Message(T1.AddMinutes(1), "yo", "00000001", "+491511") +
                Message(T1.AddMinutes(2), "x", null, "123") +
                "</Items></Items></Backup>");

            // Both overloads must give the same list, so the flag passed as true changes nothing
            // for this input.
            foreach (SMSList list in new[] { SMSReader.ExtractSMSFromBackupFile(path), SMSReader.ExtractSMSFromBackupFile(path, true) })
            {
                Assert.Equal(new[] { "hi", "yo", "x" }, list.smsList.Select(s => s.Content));
                // Per these assertions, direction "00000021" reads as Sent, "00000001" as
                // Received, and a missing direction also ends up Sent.
                Assert.Equal(new[] { SMSDirection.Sent, SMSDirection.Received, SMSDirection.Sent }, list.smsList.Select(s => s.Direction).ToArray());
                Assert.Equal(T1, list.smsList[0].Time);
                // "0049 151 1" and "+491511" collapse into one recipient "+491511", which is why
                // "hi" and "yo" share the first entry.
                Assert.Equal(new[] { "+491511", "123" }, list.recList.Select(r => r.PhoneNumber));
                Assert.Equal(new[] { "hi", "yo" }, list.recList[0].smsList.Select(s => s.Content));
            }
        }

        [Fact]
        public void SavedListTakesKnownInternationalNumbers()
        {
            // In this format d="0" reads as Sent and d="1" as Received. t is parsed as the message
            // time.
            string path = Write("<l>" +
                "<s r=\"+49 151 1\" d=\"0\" t=\"2015-07-24T10:00:00\">first</s>" +
                "<s r=\"1511\" d=\"1\" t=\"2015-07-24T10:01:00\">second</s>" +
                "<s r=\"0049 2\" d=\"1\" t=\"2015-07-24T10:02:00\">third</s>" +
                "<s r=\"\" d=\"0\" t=\"2015-07-24T10:03:00\">no number</s></l>");

            SMSList list = SMSReader.ExtractSMSFromBackupFile(path, false);

            Assert.Equal(new[] { SMSDirection.Sent, SMSDirection.Received, SMSDirection.Received, SMSDirection.Sent }, list.smsList.Select(s => s.Direction).ToArray());
            // "1511" joins the known "+491511", and "0049 2" becomes "+492". The message with an
            // empty number lands under "+492" instead of getting its own entry.
            Assert.Equal(new[] { "+491511", "+492" }, list.recList.Select(r => r.PhoneNumber));
            Assert.Equal(new[] { "first", "second" }, list.recList[0].smsList.Select(s => s.Content));
            Assert.Equal(new[] { "third", "no number" }, list.recList[1].smsList.Select(s => s.Content));
            Assert.Equal(new DateTime(2015, 7, 24, 10, 1, 0), list.smsList[1].Time);
        }

        [Fact]
        public void ReadSMSListSplitsRecipients()
        {
            // The r attribute holds two numbers separated by ';'. The second s element has no
            // attributes at all.
            string path = Write("<l><s r=\"+1;00 2\" d=\"1\" t=\"2015-07-24T10:00:00\">text</s><s>bare</s></l>");

            List<SMS> list = SMSReader.ReadSMSList(path);

            // "00 2" is normalised to "+2", the same way 0049 became +49 above.
            Assert.Equal(new[] { "+1", "+2" }, list[0].Recipients.Select(r => r.PhoneNumber));
            Assert.Equal(SMSDirection.Received, list[0].Direction);
            Assert.Equal("text", list[0].Content);
            Assert.Empty(list[1].Recipients);
            // A message without a t attribute gets DateTime.MinValue for its time instead of
            // failing.
            Assert.Equal(DateTime.MinValue, list[1].Time);
        }

        [Fact]
        public void SortingPutsLaterMessagesFirst()
        {
            var list = new List<SMS>
            {
                new SMS { Content = "old", Time = T1 },
                new SMS { Content = "new", Time = T1.AddDays(1) },
                new SMS { Content = "ancient", Time = DateTime.MinValue },
            };

            list.Sort();

            // The sort is newest first, so MinValue sorts last.
            Assert.Equal(new[] { "new", "old", "ancient" }, list.Select(s => s.Content));
            // File text is time, direction and quoted content joined by "; ". An SMS with no
            // direction set prints as Sent.
            Assert.Equal(T1 + "; Sent; \"old\"", list[1].ToFileString());
        }
    }
}
