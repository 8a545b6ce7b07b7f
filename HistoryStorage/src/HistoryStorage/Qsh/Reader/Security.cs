using System.Globalization;

namespace HistoryStorage.Qsh.Reader
{
    /// <summary>
    /// Instrument of a QSH stream, read from its entry "exchange:ticker:aux code:id:price step".
    /// Streams with the same entry hold the same security.
    /// </summary>
    public sealed class Security
    {
        public readonly string Key;

        public readonly string Exchange;

        public readonly string Ticker;

        public readonly string AuxCode;

        public readonly int Id;

        /// <summary>
        /// Prices of quotes, deals and orders are counted in these steps.
        /// </summary>
        public readonly double Step;

        public Security(string entry)
        {
            Key = entry;
            var fields = entry.Split(':');
            Exchange = fields[0];
            Ticker = fields[1];
            AuxCode = fields[2];
            Id = int.Parse(fields[3], CultureInfo.InvariantCulture);
            Step = double.Parse(fields[4], CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            return obj is Security security && security.Key == Key;
        }

        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        public override string ToString()
        {
            return Ticker;
        }
    }
}
