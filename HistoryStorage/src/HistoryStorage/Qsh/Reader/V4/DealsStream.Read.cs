/*
 * Decodes one deal record from the shared DataReader on each Read call and raises Handler with it.
 * The running values persist between calls, so records must be read in stream order.
 */
using System;
using HistoryStorage.Qsh.Internals;

namespace HistoryStorage.Qsh.Reader.V4
{
    internal sealed partial class DealsStream : QshStream, IDealsStream, ISecurityStream, IQshStream
    {
        public event Action<Deal> Handler;

        public Security Security { get; private set; }

        /// <summary>
        /// The flags byte holds the deal type in its low bits and tells which fields follow;
        /// a missing field keeps the value of the previous deal.
        /// </summary>
        public override void Read (DateTime currentTime)
        {
            var flags = (DealFlags)DataReader.ReadByte();
            if ((flags & DealFlags.DateTime) != 0)
                _lastMilliseconds = DataReader.ReadGrowing(_lastMilliseconds);
            // Deal ids are growing values based on the previous id, while order id, price and OI
            // below add a signed LEB128 delta.
            if ((flags & DealFlags.Id) != 0)
                _lastId = DataReader.ReadGrowing(_lastId);
            if ((flags & DealFlags.OrderId) != 0)
                _lastOrderId += DataReader.ReadLeb128();
            if ((flags & DealFlags.Price) != 0)
                _lastPrice += DataReader.ReadLeb128();
            // Volume is read as a whole value, not a delta, so each deal that carries it replaces
            // the previous one outright.
            if ((flags & DealFlags.Volume) != 0)
                _lastVolume = DataReader.ReadLeb128();
            if ((flags & DealFlags.OI) != 0)
                _lastOI += DataReader.ReadLeb128();

            // Milliseconds become ticks from year one, so 1000 ms gives 10,000,000 ticks, one
            // second.
            Handler?.Invoke(new Deal
            {
                Type = (DealType)(flags & DealFlags.Type),
                FlagsEntry = flags,
                DateTime = new DateTime(_lastMilliseconds * TimeSpan.TicksPerMillisecond),
                Id = _lastId,
                OrderId = _lastOrderId,
                Price = (int)_lastPrice,
                Volume = (int)_lastVolume,
                OI = (int)_lastOI
            });
        }
    }
}
