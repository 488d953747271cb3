/*
 * Names two sorting choices, with fixed values 0 and 1.
 */
namespace SMSMan
{
    public enum SMSSortingOption
    {
        SortByConversation = 0,
        SortByTimeDesending = 1
    }
}
