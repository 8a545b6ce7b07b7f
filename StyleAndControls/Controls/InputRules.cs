// Правила ввода полей: простая логика без WPF, её зовут MyDitgitTexBox, MyMaskedTextBox и TextBoxFiltrName.
namespace StyleAndControls
{
    public enum MaskedTextBoxMask
    {
        Time,
        Int32Greater0
    }
}

namespace StyleAndControls.Controls
{
    public static class InputRules
    {
        /// <summary>
        /// Пустая маска времени: часы и минуты не введены (хвостовые пробелы отброшены).
        /// </summary>
        public const string EmptyTime = "  :";

        /// <summary>
        /// Текст числового поля: только цифры, при isDouble ещё один разделитель ',' или '.'.
        /// </summary>
        public static bool IsDigitText(string text, bool isDouble)
        {
            bool separator = false;
            foreach (char c in text)
            {
                if (char.IsDigit(c)) continue;
                if (!isDouble || separator || (c != ',' && c != '.')) return false;
                separator = true;
            }
            return true;
        }

        /// <summary>
        /// Ноль или пустое значение числового поля.
        /// </summary>
        public static bool IsZero(string text)
        {
            foreach (char c in text)
                if (char.IsDigit(c) && c != '0') return false;
            return true;
        }

        /// <summary>
        /// Целое больше нуля: цифры без ведущего нуля, в пределах Int32; пустое поле допустимо, пока его правят.
        /// </summary>
        public static bool IsInt32Greater0(string text)
        {
            return text.Length == 0 || IsDigitText(text, false) && text[0] != '0' && int.TryParse(text, out _);
        }

        /// <summary>
        /// Имя, годное для имени файла: без \ / : * ? " < > | и управляющих знаков.
        /// </summary>
        public static bool IsName(string text)
        {
            foreach (char c in text)
                if (c < ' ' || "\\/:*?\"<>|".IndexOf(c) >= 0) return false;
            return true;
        }

        /// <summary>
        /// Ставит цифру в маску времени чч:мм на место каретки (двоеточие пропускается).
        /// Возвращает новый текст или null, если цифра не встаёт (нет места, часы больше 23, минуты больше 59).
        /// </summary>
        public static string PutTimeDigit(string text, ref int caret, char digit)
        {
            if (!char.IsDigit(digit)) return null;
            if (caret == 2) caret = 3;
            if (caret > 4) return null;
            char[] slots = text.PadRight(5).ToCharArray(0, 5);
            slots[2] = ':';
            slots[caret] = digit;
            string result = new string(slots);
            if (!IsTimeSlots(result)) return null;
            caret = caret == 1 ? 3 : caret + 1;
            return result.TrimEnd();
        }

        /// <summary>
        /// Стирает цифру маски времени в позиции position; двоеточие остаётся.
        /// </summary>
        public static string ClearTimeDigit(string text, int position)
        {
            if (position < 0 || position > 4 || position == 2) return text;
            char[] slots = text.PadRight(5).ToCharArray(0, 5);
            slots[2] = ':';
            slots[position] = ' ';
            return new string(slots).TrimEnd();
        }

        /// <summary>
        /// Текст времени чч:мм (или пустая маска), который можно вставить в поле целиком.
        /// </summary>
        public static bool IsTimeText(string text)
        {
            return text.TrimEnd() == EmptyTime || text.Length == 5 && text.IndexOf(' ') < 0 && IsTimeSlots(text);
        }

        private static bool IsTimeSlots(string slots)
        {
            if (slots[2] != ':') return false;
            for (int i = 0; i < 5; i++)
                if (i != 2 && slots[i] != ' ' && !char.IsDigit(slots[i])) return false;
            return Part(slots, 0) <= 23 && Part(slots, 3) <= 59;
        }

        private static int Part(string slots, int start)
        {
            return (slots[start] == ' ' ? 0 : slots[start] - '0') * 10 + (slots[start + 1] == ' ' ? 0 : slots[start + 1] - '0');
        }

        /// <summary>
        /// Текст, который получится после ввода input на месте выделения.
        /// </summary>
        public static string Insert(string text, int selectionStart, int selectionLength, string input)
        {
            return text.Remove(selectionStart, selectionLength).Insert(selectionStart, input);
        }
    }
}
