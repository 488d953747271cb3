namespace SMSBackup.Core
{
    /// <summary>
    /// BackupRestorePage's LPExportType lists the items in this order.
    /// </summary>
    public enum SMSExportType
    {
        TXT = 0,
        XML = 1
    }
}
