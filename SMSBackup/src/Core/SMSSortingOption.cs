namespace SMSBackup.Core
{
    /// <summary>
    /// Stored as its number in SMSSetting; SettingPage's LPSortingOption lists the items in this
    /// order.
    /// </summary>
    public enum SMSSortingOption
    {
        SortByConversation = 0,
        SortByTimeDesending = 1
    }
}
