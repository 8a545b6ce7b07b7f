using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ModulSolution.View.UC.OrderViewContorl
{
    /// <summary>
    /// Перевод подписей панели: подпись, которая служит ключом строкового ресурса приложения,
    /// заменяется этим ресурсом
    /// </summary>
    public static class QuanelinHelperService
    {
        public static void Localization(DependencyObject element)
        {
            // Children are handled before the element itself, so the whole logical tree below it
            // is translated.
            foreach (var child in LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>())
                Localization(child);
            switch (element)
            {
                case TextBlock text:
                    text.Text = Translate(text.Text);
                    break;
                // HeaderedContentControl derives from ContentControl, so this case must stay
                // first, or only Content would be translated and the header left as is.
                case HeaderedContentControl header when header.Header is string caption:
                    header.Header = Translate(caption);
                    break;
                case ContentControl content when content.Content is string caption:
                    content.Content = Translate(caption);
                    break;
            }
        }

        private static string Translate(string key)
        {
            // Only string resources apply; null, empty and unknown keys come back unchanged.
            // Running again treats the translated text as a key once more.
            return !string.IsNullOrEmpty(key) && Application.Current?.TryFindResource(key) is string value ? value : key;
        }
    }
}
