/*
 * Keeps shared supply-data settings in static fields: a string and a list seeded from it.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using static System.IO.Directory;


namespace Adapter.SuppliesData.ConfigSuppliesData;

public class CfgSupliesData
{
    public static string SuppliesDataIqFeed;
    public static List<string> SuppliesDataList;


    [MethodImpl(MethodImplOptions.NoInlining)]
    public CfgSupliesData()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static CfgSupliesData()
    {
        // This runs before any static field access, so the string is still null here and the list
        // starts with one null entry; later assignments to SuppliesDataIqFeed do not change that
        // entry.
        SuppliesDataList = new List<string> { SuppliesDataIqFeed };
    }
}
