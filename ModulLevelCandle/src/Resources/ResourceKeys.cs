/*
 * Keeps display strings for pattern kinds as static object fields and gathers the first four into
 * a string list.
 */
using System.Collections.Generic;

namespace Resources
{
    internal class ResourceKeys
    {
        public static object FifthKey = "";

        public static object SixthKey = "";

        public static object SeventhKey = "";

        public static object FirstKey = "Мало вниз - локально вниз";

        public static object SecondKey = "Локально вниз - много вверх";

        public static object ThirdKey = "Много вниз - локально вверх";

        public static object FourthKey = "Локально вверх - много вниз";

        /// <summary>
        /// Static initializers run in declaration order, so the four keys are already set when this
        /// list reads them; the fifth to seventh keys are left out.
        /// </summary>
        public static List<string> AllKeys = new List<string>
        {
            (string)FirstKey,
            (string)SecondKey,
            (string)ThirdKey,
            (string)FourthKey
        };

    }
}
