// Окно сообщения с заголовком и кнопками, подписи которых задаёт вызывающий (вторая может отсутствовать).
using StyleAndControls.Styles;
using Result = System.Windows.MessageBoxResult;

namespace StyleAndControls.Windows.MessageBox
{
    public class MessageBoxWindow : MyDialog
    {
        public MessageBoxWindow(string title, string message, string okText, string cancelText)
            : base(message, null, cancelText == null
                ? new[] { (okText, Result.OK) }
                : new[] { (okText, Result.OK), (cancelText, Result.Cancel) })
        {
            Title = title;
        }
    }
}
