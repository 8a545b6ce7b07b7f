/*
 * Runs the same parsing loop as TradingSessionStatusObjectizer for a different field layout: tag
 * 336 supplies the decoded Text, tag 340 the status, and only tag 35 is skipped silently. As a
 * result, tags 279 and 1368, which the other objectizer accepts, are logged as warnings here.
 */
using System;

using CyleVia.EFIX;
using CyleVia.Model.Common;

namespace CyleVia.Model.Stock.Objectizers {
    public class TradingSessionStatusObjectizerFIX44 : BaseObjectizer {
        public override Type GetObjectType() { return typeof(TradingSessionStatus); }

        public override Object ParseObject(FixMessage msg) {
            TradingSessionStatus tsst = new TradingSessionStatus();

            foreach (FixTuple fld in msg.Fields) {
                switch(fld.Tag) {
                    case 35:
                        break;
                    case 336: // TradingSessionID
                        tsst.Text = Decode(FixFields.FID_STATUS_TEXT, (int)fld.Value);
                        break;
                    case 340: // TradSesStatus
                        // Status numbers differ from the other objectizer: 2 Open, 3 Closed, 4
                        // Halted, everything else Unknown. So 1 becomes Unknown here, and no
                        // number maps to PreOpen or RandomClose.
                        int status = (int)fld.Value;
                        TradingSessionStatus.TradingSessionStatuses value;
                        switch(status) {
                            case 2:
                                value = TradingSessionStatus.TradingSessionStatuses.Open;
                                break;
                            case 3:
                                value = TradingSessionStatus.TradingSessionStatuses.Closed;
                                break;
                            case 4:
                                value = TradingSessionStatus.TradingSessionStatuses.Halted;
                                break;
                            default:
                                value = TradingSessionStatus.TradingSessionStatuses.Unknown;
                                break;
                        }
                        tsst.Status = value;
                        break;
                    default:
                        Log(LogLevel.Warning, "Unexpected field: "+fld.ToString());
                        break;
                }
            }

            return tsst;
        }
     }
}
