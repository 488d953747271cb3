/*
 * Marks a message as Sent or Received, fixed as 0 and 1.
 */
namespace SMSMan
{
    public enum SMSDirection
    {
        Sent = 0,
        Received = 1
    }
}
