using Microsoft.Phone.UserData;

namespace SMSBackup.Core
{
    /// <summary>
    /// A phone number, and the contact it is mapped to (MainViewModel.MapRecipientToContact).
    /// One instance per number, compared by reference.
    /// </summary>
    public class Recipient
    {
        /// <summary>
        /// Stands for every recipient in a filter; never in the number index.
        /// </summary>
        public static readonly Recipient All = new Recipient();

        private string phoneNumber;

        /// <summary>
        /// Strips spaces and turns a leading "00" into "+", so "00 12 345" is stored as "+12345".
        /// </summary>
        public string PhoneNumber
        {
            get { return phoneNumber; }
            set { phoneNumber = Normalize(value); }
        }

        public Contact Contact { get; set; }

        public ContactPhoneNumber ContactPhoneNumber { get; set; }

        public string DisplayName
        {
            get
            {
                if (this == All)
                {
                    return AppResources.Text_All;
                }
                return Contact != null ? Contact.DisplayName : PhoneNumber;
            }
        }

        /// <summary>
        /// The form PhoneNumber stores; the number index is keyed by it.
        /// </summary>
        internal static string Normalize(string number)
        {
            number = number.Replace(" ", "");
            if (number.StartsWith("00"))
            {
                number = "+" + number.Substring(2);
            }
            return number;
        }
    }
}
