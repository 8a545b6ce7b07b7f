/*
 * Turns one FIX message into a TradingSessionStatus by walking its fields in order. Tag 1368 is
 * decoded into Text, tag 340 is mapped to a status value, tags 35 and 279 are skipped silently,
 * and any other tag is logged as a warning without stopping the parse. A tag that repeats
 * overwrites the earlier value.
 */
using System;

using CyleVia.EFIX;
using CyleVia.Model.Common;

namespace CyleVia.Model.Stock.Objectizers {
    public class TradingSessionStatusObjectizer : BaseObjectizer {
        public override Type GetObjectType() { return typeof(TradingSessionStatus); }

        public override Object ParseObject(FixMessage msg) {
            TradingSessionStatus tsst = new TradingSessionStatus();

            foreach (FixTuple fld in msg.Fields) {
                switch(fld.Tag) {
                    case 35:
                        break;
                    case 1368:
                        // Text is set only when tag 1368 is present; otherwise it keeps whatever a
                        // new TradingSessionStatus starts with.
                        tsst.Text = Decode(FixFields.FID_STATUS_TEXT, (int)fld.Value);
                        break;
                    case 340:
                        // Mapping for this variant: 1 Open, 2 Closed, 3 Halted, 21 PreOpen, 24
                        // RandomClose; any other number, such as 4, gives Unknown.
                        int status = (int)fld.Value;
                        TradingSessionStatus.TradingSessionStatuses value;
                        switch(status) {
                            case 1:
                                value = TradingSessionStatus.TradingSessionStatuses.Open;
                                break;
                            case 2:
                                value = TradingSessionStatus.TradingSessionStatuses.Closed;
                                break;
                            case 3:
                                value = TradingSessionStatus.TradingSessionStatuses.Halted;
                                break;
                            case 21:
                                value = TradingSessionStatus.TradingSessionStatuses.PreOpen;
                                break;
                            case 24:
                                value = TradingSessionStatus.TradingSessionStatuses.RandomClose;
                                break;
                            default:
                                value = TradingSessionStatus.TradingSessionStatuses.Unknown;
                                break;
                        }
                        tsst.Status = value;
                        break;
                    case 279:
                        break;
                    default:
                        // Unknown tags are only logged, so a message with extra fields still
                        // yields an object.
                        Log(LogLevel.Warning, "Unexpected field: "+fld.ToString());
                        break;
                }
            }

            return tsst;
        }
     }
}
