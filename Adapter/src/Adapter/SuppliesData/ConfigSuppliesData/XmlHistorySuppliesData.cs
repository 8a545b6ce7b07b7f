/*
 * Offers static XML get and set methods that take the filename, list and save path as untyped
 * objects; GetXmlData returns null and SetXmlData does nothing.
 */
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Adapter.SuppliesData.ConfigSuppliesData;

internal class XmlHistorySuppliesData
{
    public static object FilenameSuppliesData;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static object GetXmlData(object filename, object pathSave)
    {
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SetXmlData(object filename, object list, object pathSave)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public XmlHistorySuppliesData()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static XmlHistorySuppliesData()
    {
        // This prefix is the class's only state, set once when the type initializes.
        FilenameSuppliesData = "Initial_";
    }
}
