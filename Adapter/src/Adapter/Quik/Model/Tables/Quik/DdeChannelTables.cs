using System;
using Adapter.Quik.LuaApi;

namespace Adapter.Quik.Model.Tables.Quik
{
    /// <summary>
    /// Строки позиций по бумагам от канала DDE: их принимает подключение QUIK (QuikClass)
    /// </summary>
    internal static class DdeChannelPositionShares
    {
        public static event Action<PositionResult> OnPosSet;
        public static event Action<bool> OnDisconnected;

        public static void PosSet(PositionResult pos) => OnPosSet?.Invoke(pos);

        public static void Disconnected(bool isConnected) => OnDisconnected?.Invoke(isConnected);
    }

    /// <summary>
    /// Строки стоп-заявок от канала DDE
    /// </summary>
    internal static class DdeChannelStopOrderList
    {
        public static event Action<StopOrderModels> OnStopOrderSet;
        public static event Action<bool> OnDisconnected;

        public static void StopOrderCurrentSet(StopOrderModels stopOrder) => OnStopOrderSet?.Invoke(stopOrder);

        public static void Disconnected(bool isConnected) => OnDisconnected?.Invoke(isConnected);
    }

    /// <summary>
    /// Строки стакана от канала DDE
    /// </summary>
    internal static class DdeChannelGlass
    {
        public static event Action<GlassChannelItem> OnGlassSet;
        public static event Action<bool> OnDisconnected;

        public static void GlassCurrentSet(GlassChannelItem glass) => OnGlassSet?.Invoke(glass);

        public static void Disconnected(bool isConnected) => OnDisconnected?.Invoke(isConnected);
    }
}
