using System;

namespace BelbeNor.Table
{
    /// <summary>
    /// Канал DDE стакана QUIK.
    /// </summary>
    [Serializable]
    public class DdeGlass
    {
    }
}
