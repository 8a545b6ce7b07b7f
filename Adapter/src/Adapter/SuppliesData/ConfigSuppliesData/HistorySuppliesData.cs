/*
 * Provides load and save methods for a SuppliesModel collection at a path; loading returns null
 * and saving changes nothing.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace Adapter.SuppliesData.ConfigSuppliesData;

internal class HistorySuppliesData
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public ObservableCollection<SuppliesModel> LoadSuppliesData(string path)
    {
        // This returns null rather than an empty collection, so callers must check the result
        // before iterating or binding it.
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SaveSupliesData(ObservableCollection<SuppliesModel> symbolDetails, string path)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public HistorySuppliesData()
    {
    }
}
