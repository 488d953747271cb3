/*
 * Lists the shared recipients in three groups: a fixed "All" entry, recipients linked to a contact
 * with one entry per contact, and recipients with no contact. Tapping an entry stores the selected
 * recipient in application state under "recipient" and navigates back, leaving the previous page
 * to read it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using SMSBackup.Core;
using SMSBackup.Controls;

namespace SMSBackup
{
    public partial class ContactSelectPage : PhoneApplicationPage
    {
        public ContactSelectPage()
        {
            InitializeComponent();
            PageTransitionService.AddSlideTransition(this);

            var groupAll = new Group<Recipient>(AppResources.Text_All, new[] { Recipient.All });

            // Distinct keeps the first recipient for each contact. The null-contact filter runs
            // first, so the comparer never hashes a null Contact.
            var groupContact = new Group<Recipient>(AppResources.Text_Contact, AppGlobals.Recipients.Where(r => r.Contact != null).Distinct(new RecipientEqualityComparer()) );

            // Recipients without a contact are not deduplicated.
            var groupOther = new Group<Recipient>(AppResources.Text_Other, AppGlobals.Recipients.Where(r => r.Contact == null));

            this.llsContacts.ItemsSource = new Group<Recipient>[]
            {
                groupAll,
                groupContact,
                groupOther,
            };
        }

        private void TextBlock_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // The "as" cast stores null when the selection is not a Recipient.
            AppGlobals.SetState("recipient", this.llsContacts.SelectedItem as Recipient);
            this.NavigationService.GoBack();
        }

        private class RecipientEqualityComparer : IEqualityComparer<Recipient>
        {
            public bool Equals(Recipient x, Recipient y)
            {
                // Two recipients are equal when their Contact values compare equal with ==.
                return x.Contact == y.Contact;
            }

            public int GetHashCode(Recipient obj)
            {
                return obj.Contact.GetHashCode();
            }
        }

    }
}
