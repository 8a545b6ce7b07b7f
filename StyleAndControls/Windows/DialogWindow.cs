// Окно уведомления с одной кнопкой OK.
using System.Windows;
using StyleAndControls.Styles;

namespace StyleAndControls.Event
{
    public class DialogWindow : MyDialog
    {
        public enum DialogType
        {
            Notification
        }

        public DialogWindow(string title, string message, DialogType type)
            : base(message, null, ("OK", MessageBoxResult.OK))
        {
            Title = title;
        }
    }
}
