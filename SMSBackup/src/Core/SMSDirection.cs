namespace SMSBackup.Core
{
    /// <summary>
    /// Numeric values are stored as the d attribute of sms.xml and the xml export.
    /// </summary>
    public enum SMSDirection
    {
        Send = 0,
        Receive = 1
    }
}
