namespace SMSMan
{
/// <summary>
/// Orders offered for displaying messages.
/// </summary>
public enum SMSSortingOption
{
    SortByConversation, SortByTimeDesending
}
}
