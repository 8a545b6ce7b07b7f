/*
 * Holds static grid-type label strings and a list of selectable grid types, all assigned by the
 * static constructor before first use.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace OptionRehedger.Config
{
    public static class CfgLedder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static CfgLedder()
        {
            TypeGridSimple = "Грид размера ячейки 0.5 пт на деньгах";
            TypeGridUnlimit = "Грид размера ячейки 2 пт";
            // The list holds only the TypeGridSimple label; TypeGridUnlimit is assigned but not
            // included.
            ListTypeGrid = new List<string>
                {
                    TypeGridSimple
                };
        }

        public static string TypeGridSimple;
        public static string TypeGridUnlimit;

        public static List<string> ListTypeGrid;
    }
}
