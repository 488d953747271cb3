using System.Windows.Controls;

namespace SMSBackup.Controls
{
    /// <summary>
    /// A page that gives dialogs its root panel to attach themselves to.
    /// </summary>
    public interface IDialogable
    {
        Panel RootPanel { get; }
    }
}
