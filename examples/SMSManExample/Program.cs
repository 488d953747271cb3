using System;
using SMSMan;

namespace SMSManExample
{
    // Reads a phone's SMS backup file and prints each number's messages, latest first.
    static class Program
    {
        static void Main(string[] args)
        {
            SMSList list = SMSReader.ExtractSMSFromBackupFile(args[0]);
            foreach (Recipient rec in list.recList)
            {
                Console.WriteLine(rec.PhoneNumber);
                rec.smsList.Sort();
                foreach (SMS sms in rec.smsList)
                    Console.WriteLine("  " + sms.ToFileString());
            }
        }
    }
}
