using System;
using System.Collections.Generic;
using Adapter.CryptoMarket;
using BelbeNor.Table;

namespace Adapter.EventHolder
{
    /// <summary>
    /// События клиентов криптобирж: сообщения лога, новые тики и стаканы пар
    /// </summary>
    public static class EventsHolder
    {
        public static Action<string, Logging.StatusMessage> SendNewLogEvent;

        public static Action<List<ITick>> NewTicksEvent;

        public static Action<MarketDepth> NewMarketDepthEvent;

        public static class Logging
        {
            public enum StatusMessage
            {
                Message,
                Error
            }
        }
    }
}
