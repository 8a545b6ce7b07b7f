using System;

namespace DralaTec.ScanerModel
{
    /// <summary>
    /// Стоп сканера (список AStopsList сохраняется вместе со сканером)
    /// </summary>
    [Serializable]
    public class AStopModel
    {
    }

    /// <summary>
    /// Транзакция сканера (список MTransList сохраняется вместе со сканером)
    /// </summary>
    [Serializable]
    public class MTransModel
    {
    }
}
