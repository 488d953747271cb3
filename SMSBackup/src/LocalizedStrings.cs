using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using SMSBackup;
namespace SMSBackup
{
    /// <summary>
    /// mapping of the assembly
    /// </summary>
    public class LocalizedStrings
    {
        /// <summary>
        /// CTOR
        /// </summary>
        public LocalizedStrings()
        {
        }

        /// <summary>
        /// Anchor property
        /// </summary>
        public AppResources LocalizedResources
        {
            // Layouts bind through this property; every instance returns the same shared resources
            // object.
            get
            {
                return localizedResources;
            }
        }

        /// <summary>
        /// Static, so one AppResources serves all LocalizedStrings instances and their bindings.
        /// </summary>
        static AppResources localizedResources = new AppResources();
    }
}
