/*
 * Maps one FIX message onto a new MarketDataIncrement. Symbol and update action are always
 * assigned; entry type and price are assigned only when the message carries those tags.
 * GetObjectType returns the mapped type.
 */
using System;
using System.Globalization;

namespace CyleVia.Model.Stock.Objectizers
{
    public class MarketDataIncrementObrCurrObjectizer : BaseObjectizer
    {
        public override Type GetObjectType()
        {
            return typeof(MarketDataIncrement);
        }

        public override object ParseObject(FixMessage msg)
        {
            MarketDataIncrement mdi = new MarketDataIncrement();

            mdi.Symbol = msg.GetValue(FixTags.SYMBOL);
            // A non-integer update action makes int.Parse throw. The cast keeps integers that no
            // enum member names.
            mdi.Action = (MarketDataIncrement.UpdateActions)int.Parse(msg.GetValue(FixTags.MD_UPDATE_ACTION));
            if (msg.GetValue(FixTags.MD_ENTRY_TYPE, out var type))
                mdi.EntryType = (MarketDataIncrement.VolumeIndicators)int.Parse(type);

            // Null from a missing tag makes TryParse fail. With invariant culture, "1,234.50"
            // parses to 1234.50, and anything unparsable leaves Price null.
            mdi.Price = decimal.TryParse(msg.GetValue(FixTags.MD_ENTRY_PRICE, out var price) ? price : null, NumberStyles.Number, CultureInfo.InvariantCulture, out var p)
                ? (decimal?)p
                : null;

            return mdi;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MarketDataIncrementObrCurrObjectizer()
        {
        }
    }
}
