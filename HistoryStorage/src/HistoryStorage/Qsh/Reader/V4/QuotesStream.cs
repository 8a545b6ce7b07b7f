using System;
using System.Linq;
using ModulSolution.Model.Qsh.Internals;

namespace HistoryStorage.Qsh.Reader.V4
{
    /// <summary>
    /// Raises Handler with the order book of the single instrument given by Security, from the
    /// highest price down.
    /// </summary>
    internal sealed class QuotesStream : QshStream, IQuotesStream, ISecurityStream, IQshStream
    {
        private readonly RawQuotes _rawQuotes = new RawQuotes();
        private long _lastPrice;

        public QuotesStream(DataReader dataReader) : base(StreamType.Quotes, dataReader)
        {
            Security = new Security(dataReader.ReadString());
        }

        public event Action<Quote[]> Handler;

        public Security Security { get; private set; }

        /// <summary>
        /// A frame lists the changed price levels: the price as an offset from the previous one,
        /// then the volume, positive for an ask, negative for a bid and zero for a removed level.
        /// </summary>
        public override void Read(DateTime currentTime)
        {
            int count = (int)DataReader.ReadLeb128();
            for (int i = 0; i < count; i++)
            {
                _lastPrice += DataReader.ReadLeb128();
                int volume = (int)DataReader.ReadLeb128();
                if (volume == 0)
                    _rawQuotes.Remove((int)_lastPrice);
                else
                    _rawQuotes[(int)_lastPrice] = volume;
            }

            var quotes = _rawQuotes.Reverse()
                .Select(q => new Quote(q.Key, Math.Abs(q.Value), q.Value > 0 ? QuoteType.Ask : QuoteType.Bid, currentTime))
                .ToArray();
            int bestAsk = Array.FindLastIndex(quotes, q => q.Type == QuoteType.Ask);
            if (bestAsk >= 0)
                quotes[bestAsk].Type = QuoteType.BestAsk;
            int bestBid = Array.FindIndex(quotes, q => q.Type == QuoteType.Bid);
            if (bestBid >= 0)
                quotes[bestBid].Type = QuoteType.BestBid;

            Handler?.Invoke(quotes);
        }
    }
}
