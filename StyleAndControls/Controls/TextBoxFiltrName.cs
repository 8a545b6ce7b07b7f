// Поле имени (робота, шаблона, паттерна): не пропускает знаки, которые не могут стоять в имени файла.
namespace StyleAndControls.Controls
{
    public class TextBoxFiltrName : FilteredTextBox
    {
        protected override bool IsAllowed(string text)
        {
            return InputRules.IsName(text);
        }
    }
}
