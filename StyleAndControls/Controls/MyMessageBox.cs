// Окно сообщения с кнопкой OK.
using System.Windows;
using StyleAndControls.Styles;

namespace StyleAndControls.Controls
{
    public enum TypeMessage
    {
        Warning
    }

    public class MyMessageBox : MyDialog
    {
        public MyMessageBox(string message, string caption, TypeMessage type)
            : base(message, null, ("OK", MessageBoxResult.OK))
        {
            Title = caption;
        }
    }
}
