/*
 * Holds the module's fixed text constants: a module name, two menu labels, a robot list file name
 * and four deviation-type labels, all set once in the static constructor. The four deviation
 * labels are also gathered into ListTypeDevation in a fixed order, so a list index maps back to
 * one label.
 */
using System.Collections.Generic;

namespace ModulLevelCandle.Config
{
    class CfgModulCandlePattern
    {
        /// <summary>
        /// Every field is typed object, so callers must cast to string before using it as text.
        /// </summary>
        public static object NameModul;
        public static object NameMenuCandleLevel;
        public static object NameMenuPattern;
        public static object FileNameBaseRobot;
        public static object TypeDeavetionZero;
        public static object TypeDeavetionOnlyPlus;
        public static object TypeDeavetionOnlyMinus;
        public static object TypeDeavetionAll;
        public static List<string> ListTypeDevation;
        static CfgModulCandlePattern()
        {
            {
                NameModul = @"Анализ уровней относительно свечей";
                NameMenuCandleLevel = @"Уровни свечей";
                NameMenuPattern = @"Уровни паттернов";
                FileNameBaseRobot = @"RobotList.xml";

                TypeDeavetionZero = @"По уровню";
                TypeDeavetionOnlyPlus = @"Только вверх";
                TypeDeavetionOnlyMinus = @"Только вниз";
                TypeDeavetionAll = @"По уровню и направлению";
                // The casts are needed because the labels are typed object. The order (Zero,
                // OnlyPlus, OnlyMinus, All) fixes each label's index, so reordering it shifts any
                // lookup by index.
                ListTypeDevation = new List<string>() { (string)TypeDeavetionZero, (string)TypeDeavetionOnlyPlus, (string)TypeDeavetionOnlyMinus, (string)TypeDeavetionAll };
            }
        }
    }
}
