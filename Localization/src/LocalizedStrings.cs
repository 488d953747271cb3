namespace Localization
{
    /// <summary>
    /// Provides access to string resources.
    /// </summary>
    public class LocalizedStrings
    {
        /// <summary>
        /// Instance exists only so XAML can bind to it; AppResources members are all static.
        /// </summary>
        private AppResources localizedResources = new AppResources();

        public AppResources LocalizedResources { get { return localizedResources; } set { localizedResources = value; } }
    }
}
