// Диалоги, которые показываются сразу при создании и ждут ответа пользователя.
using System.Windows;
using StyleAndControls.Styles;

namespace ClassControlsAndStyle.Dialogs
{
    /// <summary>
    /// Вопрос с кнопками OK и Отмена; Result - нажатая кнопка.
    /// </summary>
    public class DialogOkCancel : MyDialog
    {
        public DialogOkCancel(string message, string caption)
            : base(message, null, ("OK", MessageBoxResult.OK), ("Отмена", MessageBoxResult.Cancel))
        {
            Title = caption;
            ShowDialog();
        }

        public MessageBoxResult Result => DialogResult;
    }

    /// <summary>
    /// Сообщение с кнопкой OK.
    /// </summary>
    public class DialogMessage : MyDialog
    {
        public DialogMessage(string message, string caption)
            : base(message, null, ("OK", MessageBoxResult.OK))
        {
            Title = caption;
            ShowDialog();
        }
    }
}
