using System.Text;

namespace ConstructorLib.Logic
{
    /// <summary>
    /// Транслитерация русских имен в имена, допустимые в коде
    /// </summary>
    public static class Translator
    {
        /// <summary>
        /// Lat must stay index-aligned with Ru (33 letters, 33 entries); ъ and ь map to "".
        /// </summary>
        private const string Ru = "абвгдеёжзийклмнопрстуфхцчшщъыьэюя";
        private static readonly string[] Lat = { "a", "b", "v", "g", "d", "e", "e", "zh", "z", "i", "y", "k", "l", "m", "n", "o", "p", "r", "s", "t", "u", "f", "h", "ts", "ch", "sh", "sch", "", "y", "", "e", "yu", "ya" };

        public static string GetTranslit(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            var sb = new StringBuilder();
            foreach (var ch in text)
            {
                // The lookup is lower-case. An upper-case letter capitalises only the first Latin
                // letter: "Щука 1" gives "Schuka_1".
                var i = Ru.IndexOf(char.ToLower(ch));
                // Anything neither Cyrillic nor an ASCII letter or digit, including spaces,
                // becomes "_".
                if (i < 0)
                    sb.Append(char.IsLetterOrDigit(ch) && ch < 128 ? ch.ToString() : "_");
                else
                    sb.Append(char.IsUpper(ch) && Lat[i].Length > 0 ? char.ToUpper(Lat[i][0]) + Lat[i].Substring(1) : Lat[i]);
            }
            return sb.ToString();
        }
    }
}
