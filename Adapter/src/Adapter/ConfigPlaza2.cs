/*
 * Holds the names of Plaza2 replication streams, their schemes and their numbered tables as
 * mutable public static strings. It also holds labels for stream types and stream statuses. Most
 * stream and table names come as a pair: a plain field and a ForPlaza2 or Plaza2 variant. The
 * class has no instance state, and its only logic is the TypeStreams property, which gathers the
 * four type labels into a list. Nothing in the class assigns any field, so a read returns whatever
 * value was last written by any caller sharing the type.
 */
using System.Collections.Generic;

namespace Adapter
{
    namespace Plaza2.Settings
    {
        /// <summary>
        /// Конфигурация соединения Plaza2
        /// </summary>
        public class ConfigPlaza2
        {
            /// <summary>
            /// Every field here is a mutable public static string with no initializer, so each one
            /// is null until something assigns it. Readers must not assume a name is set before
            /// that assignment has run.
            /// </summary>
            public static string StreamFortsFuttradeRepl;
            /// <summary>
            /// A separate static from StreamFortsFuttradeRepl, so code that needs both forms of the
            /// stream name must assign and read each one itself.
            /// </summary>
            public static string StreamFortsFuttradeReplForPlaza2;
            /// <summary>
            /// Both SchemeFortsFuttrade and ShemaFortsFuttrade exist as independent fields.
            /// Changing one leaves the other as it was.
            /// </summary>
            public static string SchemeFortsFuttrade;
            /// <summary>
            /// Picking the wrong one of the Scheme/Shema pair can return null while the other field
            /// is already set, because the two are assigned independently.
            /// </summary>
            public static string ShemaFortsFuttrade;
            /// <summary>
            /// Table numbers rise from Table1 through Table97 across all the streams that follow.
            /// They keep that order even where a stream has no plain-named counterpart.
            /// </summary>
            public static string Table1FortsFuttradeOrdersLog;
            /// <summary>
            /// The number in each table name is only part of the identifier. Nothing in the class
            /// maps a number to a field, so callers choose a table by naming the field directly.
            /// </summary>
            public static string Table1FortsFuttradeOrdersLogForPlaza2;
            /// <summary>
            /// The multileg orders log follows the plain orders log of the same stream and keeps
            /// the same plain/ForPlaza2 pairing.
            /// </summary>
            public static string Table2FortsFuttradeMultilegOrdersLog;
            public static string Table2FortsFuttradeMultilegOrdersLogForPlaza2;
            /// <summary>
            /// The deal tables come after both orders-log tables in the numbering, and the same
            /// order repeats in the deals stream group further down.
            /// </summary>
            public static string Table3FortsFuttradeDeal;
            public static string Table3FortsFuttradeDealForPlaza2;
            public static string Table4FortsFuttradeMultilegDeal;
            public static string Table4FortsFuttradeMultilegDealForPlaza2;
            /// <summary>
            /// The heartbeat and sys-events tables here and in the other streams have only a
            /// ForPlaza2 field. There is no plain-named field to pair them with.
            /// </summary>
            public static string Table5FortsFuttradeHeartBeatForPlaza2;
            public static string Table6FortsFuttradeSysEventsForPlaza2;
            /// <summary>
            /// Numbering continues at 7 after the two ForPlaza2-only entries, so the user deal
            /// pairs sit after heartbeat and sys-events rather than beside the other deal tables.
            /// </summary>
            public static string Table7FortsFuttradeUserDeal;
            public static string Table7FortsFuttradeUserDealForPlaza2;
            public static string Table8FortsFuttradeUserMultilegDeal;
            public static string Table8FortsFuttradeUserMultilegDealForPlaza2;

            /// <summary>
            /// The options trade group has a Scheme field but no Shema field, unlike the futures
            /// trade group above it.
            /// </summary>
            public static string StreamFortsOpttradeRepl;
            public static string StreamFortsOpttradeReplForPlaza2;
            public static string SchemeFortsOpttrade;
            /// <summary>
            /// Options trade tables restart the orders-log/deal sequence at 9 and have no multileg
            /// counterparts.
            /// </summary>
            public static string Table9FortsOpttradeOrdersLog;
            public static string Table9FortsOpttradeOrdersLogForPlaza2;
            public static string Table10FortsOpttradeDeal;
            public static string Table10FortsOpttradeDealForPlaza2;
            /// <summary>
            /// As in the futures trade group, heartbeat and sys-events come only in the ForPlaza2
            /// form, here numbered 11 and 12.
            /// </summary>
            public static string Table11FortsOpttradeHeartBeatForPlaza2;
            public static string Table12FortsOpttradeSysEventsForPlaza2;
            public static string Table13FortsOpttradeUserDeal;
            public static string Table13FortsOpttradeUserDealForPlaza2;

            /// <summary>
            /// The orders log stream group carries both a Scheme and a Shema field, the second
            /// group after futures trade to do so.
            /// </summary>
            public static string StreamFortsOrdlogRepl;
            public static string StreamFortsOrdlogReplForPlaza2;
            public static string SchemeFortsOrdlog;
            /// <summary>
            /// ShemaFortsOrdlog sits beside SchemeFortsOrdlog and is a separate field, just as in
            /// the futures trade group above.
            /// </summary>
            public static string ShemaFortsOrdlog;
            public static string Table14FortsOrdlogOrdersLog;
            public static string Table14FortsOrdlogOrdersLogForPlaza2;
            public static string Table15FortsOrdlogMultilegOrdersLog;
            public static string Table15FortsOrdlogMultilegOrdersLogForPlaza2;
            /// <summary>
            /// This heartbeat uses the usual HeartBeat spelling, unlike Table21 in the deals group
            /// below.
            /// </summary>
            public static string Table16FortsOrdlogHeartBeatForPlaza2;
            public static string Table17FortsOrdlogSysEventsForPlaza2;

            /// <summary>
            /// The deals stream group repeats the deal and multileg deal table kinds already
            /// declared under futures trade, as separate fields with their own numbers.
            /// </summary>
            public static string StreamFortsDealsRepl;
            public static string StreamFortsDealsReplForPlaza2;
            public static string SchemeFortsDeals;
            /// <summary>
            /// ShemaFortsDeals is likewise separate from SchemeFortsDeals.
            /// </summary>
            public static string ShemaFortsDeals;
            public static string Table18FortsDealsDeal;
            public static string Table18FortsDealsDealForPlaza2;
            public static string Table19FortsDealsMultilegDeal;
            public static string Table19FortsDealsMultilegDealForPlaza2;
            /// <summary>
            /// In this group the sys-events table (20) comes before the heartbeat table (21), the
            /// reverse of the order used in the other groups.
            /// </summary>
            public static string Table20FortsDealsSysEventsForPlaza2;
            /// <summary>
            /// This member is spelled HeratBeat, not HeartBeat like the other heartbeat tables. Any
            /// code that refers to it must use this spelling.
            /// </summary>
            public static string Table21FortsDealsHeratBeatForPlaza2;

            /// <summary>
            /// The fee group's table names keep the Repl segment, FortsFeeRepl, which the other
            /// groups leave out of their table names.
            /// </summary>
            public static string StreamFortsFeeRepl;
            public static string StreamFortsFeeReplForPlaza2;
            public static string SchemeFortsFee;
            public static string Table22FortsFeeReplAdjustedFee;
            public static string Table22FortsFeeReplAdjustedFeeForPlaza2;
            /// <summary>
            /// The fee group has a ForPlaza2-only sys-events entry but no heartbeat entry.
            /// </summary>
            public static string Table23FortsFeeReplSysEventsForPlaza2;

            /// <summary>
            /// Three order-book stream groups follow: futures, options and a combined one. Each has
            /// an orders-log table and an info table under consecutive numbers.
            /// </summary>
            public static string StreamFortsFutOrderBookRepl;
            public static string StreamFortsFutOrderBookReplForPlaza2;
            public static string SchemeFortsFutOrderBook;
            public static string Table24FortsFutOrderBookOrdersLog;
            public static string Table24FortsFutOrderBookOrdersLogForPlaza2;
            public static string Table25FortsFutOrderBookInfo;
            public static string Table25FortsFutOrderBookInfoForPlaza2;

            /// <summary>
            /// Options order book, laid out exactly like the futures order book group with tables
            /// 26 and 27.
            /// </summary>
            public static string StreamFortsOptOrderBookRepl;
            public static string StreamFortsOptOrderBookReplForPlaza2;
            public static string SchemeFortsOptOrderBook;
            public static string Table26FortsOptOrderBookOrdersLog;
            public static string Table26FortsOptOrderBookOrdersLogForPlaza2;
            public static string Table27FortsOptOrderBookInfo;
            public static string Table27FortsOptOrderBookInfoForPlaza2;

            /// <summary>
            /// This order-book group has no Fut or Opt in its names and uses tables 28 and 29.
            /// </summary>
            public static string StreamFortsOrdBookRepl;
            public static string StreamFortsOrdBookReplForPlaza2;
            public static string SchemeFortsOrdBook;
            public static string Table28FortsOrdBookOrdersLog;
            public static string Table28FortsOrdBookOrdersLogForPlaza2;
            public static string Table29FortsOrdBookInfo;
            public static string Table29FortsOrdBookInfoForPlaza2;

            /// <summary>
            /// The futures common group has a single table pair, numbered 30.
            /// </summary>
            public static string StreamFortsFutCommonRepl;
            public static string StreamFortsFutCommonReplForPlaza2;
            public static string SchemeFortsFutCommon;
            /// <summary>
            /// This plain name has no table word after the stream part, unlike most table names in
            /// the class.
            /// </summary>
            public static string Table30FortsFutCommon;
            /// <summary>
            /// This pair has no For in its suffix: Table30FortsFutCommonPlaza2. The same applies to
            /// the index, vm, volat, info, penalty and rates tables below.
            /// </summary>
            public static string Table30FortsFutCommonPlaza2;

            /// <summary>
            /// The options common group declares an orders-log table rather than a common table, so
            /// it does not mirror the futures common group above.
            /// </summary>
            public static string StreamFortsOptCommonRepl;
            public static string StreamFortsOptCommonReplForPlaza2;
            public static string SchemeFortsOptCommon;
            /// <summary>
            /// The ForPlaza2 suffix returns here after the Plaza2-only form used for Table30.
            /// </summary>
            public static string Table31FortsOptCommonOrdersLog;
            public static string Table31FortsOptCommonOrdersLogForPlaza2;

            /// <summary>
            /// Six aggregated order-book streams, futures and options at depths 5, 20 and 50, are
            /// declared here. Only the single Table32 pair follows, so no separate table field
            /// exists for each stream.
            /// </summary>
            public static string StreamFortsFutAgrGlass5Repl;
            /// <summary>
            /// The aggregated stream groups have Repl/ForPlaza2 stream pairs but no Scheme field of
            /// their own.
            /// </summary>
            public static string StreamFortsFutAgrGlass5ReplForPlaza2;
            public static string StreamFortsFutAgrGlass20Repl;
            public static string StreamFortsFutAgrGlass20ReplForPlaza2;
            public static string StreamFortsFutAgrGlass50Repl;
            public static string StreamFortsFutAgrGlass50ReplForPlaza2;
            public static string StreamFortsOptAgrGlass5Repl;
            public static string StreamFortsOptAgrGlass5ReplForPlaza2;
            public static string StreamFortsOptAgrGlass20Repl;
            public static string StreamFortsOptAgrGlass20ReplForPlaza2;
            public static string StreamFortsOptAgrGlass50Repl;
            public static string StreamFortsOptAgrGlass50ReplForPlaza2;
            /// <summary>
            /// Although named Fut, this is the only table pair after all six aggregated streams, so
            /// code handling the option depth streams has only this field to use.
            /// </summary>
            public static string Table32FortsFutAgrGlass;
            public static string Table32FortsFutAgrGlassForPlaza2;

            /// <summary>
            /// The positions group holds one position table pair and a ForPlaza2-only sys-events
            /// entry.
            /// </summary>
            public static string StreamFortsPosRepl;
            public static string StreamFortsPosReplForPlaza2;
            public static string SchemeFortsPos;
            public static string Table33FortsPosPosition;
            public static string Table33FortsPosPositionForPlaza2;
            /// <summary>
            /// Positions sys-events, numbered 34, has no plain-named field, which follows the
            /// pattern used for sys-events across the class.
            /// </summary>
            public static string Table34FortsPosSysEventsForPlaza2;

            /// <summary>
            /// The part group keeps the table numbering contiguous at 35 to 37.
            /// </summary>
            public static string StreamFortsPartRepl;
            public static string StreamFortsPartReplForPlaza2;
            public static string SchemeFortsPart;
            public static string Table35FortsPartPart;
            public static string Table35FortsPartPartForPlaza2;
            /// <summary>
            /// The Sa variant is a distinct table pair placed directly after the plain part table.
            /// </summary>
            public static string Table36FortsPartPartSa;
            public static string Table36FortsPartPartSaForPlaza2;
            public static string Table37FortsPartSysEventsForPlaza2;

            /// <summary>
            /// The futures info group is the largest, covering tables 38 through 59 under one
            /// stream and one Scheme field.
            /// </summary>
            public static string StreamFortsFutInfoRepl;
            public static string StreamFortsFutInfoReplForPlaza2;
            public static string SchemeFortsFutInfo;
            public static string Table38FortsFutInfoDeliveryReport;
            public static string Table38FortsFutInfoDeliveryReportForPlaza2;
            public static string Table39FortsFutInfoFutRejectedOrders;
            public static string Table39FortsFutInfoFutRejectedOrdersForPlaza2;
            public static string Table40FortsFutInfoFutInterclInfo;
            public static string Table40FortsFutInfoFutInterclInfoForPlaza2;
            public static string Table41FortsFutInfoFutBondRegistry;
            public static string Table41FortsFutInfoFutBondRegistryForPlaza2;
            public static string Table42FortsFutInfoFutBondIsin;
            public static string Table42FortsFutInfoFutBondIsinForPlaza2;
            public static string Table43FortsFutInfoFutBondNkd;
            public static string Table43FortsFutInfoFutBondNkdForPlaza2;
            public static string Table44FortsFutInfoFutBondNominal;
            public static string Table44FortsFutInfoFutBondNominalForPlaza2;
            public static string Table45FortsFutInfoUsdOnline;
            public static string Table45FortsFutInfoUsdOnlineForPlaza2;
            public static string Table46FortsFutInfoFutVcb;
            public static string Table46FortsFutInfoFutVcbForPlaza2;
            public static string Table47FortsFutInfoSession;
            public static string Table47FortsFutInfoSessionForPlaza2;
            public static string Table48FortsFutInfoMultilegDict;
            public static string Table48FortsFutInfoMultilegDictForPlaza2;
            public static string Table49FortsFutInfoFutSessContents;
            public static string Table49FortsFutInfoFutSessContentsForPlaza2;
            public static string Table50FortsFutInfoFutInstruments;
            public static string Table50FortsFutInfoFutInstrumentsForPlaza2;
            public static string Table51FortsFutInfoDiler;
            public static string Table51FortsFutInfoDilerForPlaza2;
            public static string Table52FortsFutInfoInvestr;
            public static string Table52FortsFutInfoInvestrForPlaza2;
            public static string Table53FortsFutInfoFutSessSettl;
            public static string Table53FortsFutInfoFutSessSettlForPlaza2;
            /// <summary>
            /// This entry is sys messages rather than sys events, and like other system tables it
            /// exists only in ForPlaza2 form.
            /// </summary>
            public static string Table54FortsFutInfoSysMessagesForPlaza2;
            /// <summary>
            /// Tables 55 and 56 leave the Info segment out of their names (FortsFut rather than
            /// FortsFutInfo), even though they are numbered inside the futures info group.
            /// </summary>
            public static string Table55FortsFutSettlementAccount;
            public static string Table55FortsFutSettlementAccountForPlaza2;
            public static string Table56FortsFutMarginType;
            public static string Table56FortsFutMarginTypeForPlaza2;
            public static string Table57FortsFutInfoProhibition;
            public static string Table57FortsFutInfoProhibitionForPlaza2;
            /// <summary>
            /// Rates here is a separate field from Table74FortsClrRate and from the rates stream
            /// group at the end of the class.
            /// </summary>
            public static string Table58FortsFutInfoRates;
            public static string Table58FortsFutInfoRatesForPlaza2;
            /// <summary>
            /// The For sits in a different place here than in the other sys-events names:
            /// ForSysEventsPlaza2. Table66 uses the same word order.
            /// </summary>
            public static string Table59FortsFutInfoForSysEventsPlaza2;

            /// <summary>
            /// The options info group covers tables 60 to 66 and ends with the same
            /// ForSysEventsPlaza2 word order as Table59.
            /// </summary>
            public static string StreamFortsOptInfoRepl;
            public static string StreamFortsOptInfoReplForPlaza2;
            public static string SchemeFortsOptInfo;
            public static string Table60FortsOptInfoOptRejectedOrders;
            public static string Table60FortsOptInfoOptRejectedOrdersForPlaza2;
            public static string Table61FortsOptInfoOptInterclInfo;
            public static string Table61FortsOptInfoOptInterclInfoForPlaza2;
            public static string Table62FortsOptInfoOptExpOrders;
            public static string Table62FortsOptInfoOptExpOrdersForPlaza2;
            public static string Table63FortsOptInfoOptVcb;
            public static string Table63FortsOptInfoOptVcbForPlaza2;
            public static string Table64FortsOptInfoOptSessContents;
            public static string Table64FortsOptInfoOptSessContentsForPlaza2;
            public static string Table65FortsOptInfoOptSessSettl;
            public static string Table65FortsOptInfoOptSessSettlForPlaza2;
            /// <summary>
            /// With no plain counterpart, this is the only name for the options info sys-events
            /// table.
            /// </summary>
            public static string Table66FortsOptInfoForSysEventsPlaza2;

            /// <summary>
            /// Its Scheme field is SchemeFortsMisc, without the Info segment that the stream name
            /// carries.
            /// </summary>
            public static string StreamFortsMiscInfoRepl;
            public static string StreamFortsMiscInfoReplForPlaza2;
            public static string SchemeFortsMisc;
            /// <summary>
            /// The misc group keeps the Repl segment in its table name, the same way the fee group
            /// does.
            /// </summary>
            public static string Table67FortsMiscInfoReplVolatCoeff;
            public static string Table67FortsMiscInfoReplVolatCoeffForPlaza2;

            /// <summary>
            /// The mm group declares four table pairs, 68 to 71, with no sys-events entry.
            /// </summary>
            public static string StreamFortsMmRepl;
            public static string StreamFortsMmReplForPlaza2;
            public static string SchemeFortsMm;
            public static string Table68FortsMmFutMmInfo;
            public static string Table68FortsMmFutMmInfoForPlaza2;
            public static string Table69FortsMmOptMmInfo;
            public static string Table69FortsMmOptMmInfoForPlaza2;
            public static string Table70FortsMmCsMmRule;
            public static string Table70FortsMmCsMmRuleForPlaza2;
            public static string Table71FortsMmMmAgreementFilter;
            public static string Table71FortsMmMmAgreementFilterForPlaza2;

            /// <summary>
            /// The clearing group holds tables 72 through 82, mixing plain and Sa variants for
            /// money, futures positions and options positions.
            /// </summary>
            public static string StreamFortsClrRepl;
            public static string StreamFortsClrReplForPlaza2;
            public static string SchemeFortsClr;
            public static string Table72FortsClrMoneyClearing;
            public static string Table72FortsClrMoneyClearingForPlaza2;
            public static string Table73FortsClrMoneyClearingSa;
            public static string Table73FortsClrMoneyClearingSaForPlaza2;
            public static string Table74FortsClrRate;
            public static string Table74FortsClrRateForPlaza2;
            public static string Table75FortsClrFutPos;
            public static string Table75FortsClrFutPosForPlaza2;
            public static string Table76FortsClrOptPos;
            public static string Table76FortsClrOptPosForPlaza2;
            public static string Table77FortsClrFutPosSa;
            public static string Table77FortsClrFutPosSaForPlaza2;
            public static string Table78FortsClrOptPosSa;
            public static string Table78FortsClrOptPosSaForPlaza2;
            /// <summary>
            /// The session settlement tables here are spelled SessSetl, while the info groups use
            /// SessSettl. Lookups must match each spelling exactly.
            /// </summary>
            public static string Table79FortsClrFutSessSetl;
            public static string Table79FortsClrFutSessSetlForPlaza2;
            public static string Table80FortsClrOptSessSetl;
            public static string Table80FortsClrOptSessSetlForPlaza2;
            /// <summary>
            /// Deatils is the spelling of this member name, and references must match it.
            /// </summary>
            public static string Table81FortsClrPledgeDeatils;
            public static string Table81FortsClrPledgeDeatilsForPlaza2;
            /// <summary>
            /// Clearing sys-events closes the group and is the last ForPlaza2-only table name in
            /// the class.
            /// </summary>
            public static string Table82FortsClrSysEventsForPlaza2;

            /// <summary>
            /// From the index group on, table pairs use the Plaza2 suffix without For, while the
            /// stream pairs keep ForPlaza2.
            /// </summary>
            public static string StreamFortsIndexRepl;
            public static string StreamFortsIndexReplForPlaza2;
            public static string SchemeFortsIndex;
            public static string Table83FortsIndexTelsavelIndex;
            public static string Table83FortsIndexTelsavelIndexPlaza2;

            /// <summary>
            /// Both this stream and its table lack the Forts prefix that every other stream name in
            /// the class carries.
            /// </summary>
            public static string StreamTelsavelIndexLogRepl;
            public static string StreamTelsavelIndexLogReplForPlaza2;
            public static string SchemeTelsavelIndexLog;
            public static string Table84TelsavelIndexTelsavelIndexLog;
            public static string Table84TelsavelIndexTelsavelIndexLogPlaza2;

            /// <summary>
            /// The variation margin group pairs futures and options tables, each with an Sa
            /// variant, numbered 85 to 88.
            /// </summary>
            public static string StreamFortsVmRepl;
            public static string StreamFortsVmReplForPlaza2;
            public static string SchemeFortsVm;
            public static string Table85FortsVmFutVm;
            public static string Table85FortsVmFutVmPlaza2;
            public static string Table86FortsVmOptVm;
            public static string Table86FortsVmOptVmPlaza2;
            public static string Table87FortsVmFutVmSa;
            public static string Table87FortsVmFutVmSaPlaza2;
            public static string Table88FortsVmOptVmSa;
            public static string Table88FortsVmOptVmSaPlaza2;

            /// <summary>
            /// Its single table pair is numbered 89.
            /// </summary>
            public static string StreamFortsVolatRepl;
            public static string StreamFortsVolatReplForPlaza2;
            public static string SchemeFortsVolat;
            /// <summary>
            /// Fotrs is the spelling used in this member name.
            /// </summary>
            public static string Table89FotrsVolatVolat;
            /// <summary>
            /// The Plaza2 field repeats the Fotrs spelling of its plain counterpart.
            /// </summary>
            public static string Table89FotrsVolatVolatPlaza2;

            /// <summary>
            /// The info group holds parameter tables 90 to 93 and ends with the Plaza2-only
            /// Table94.
            /// </summary>
            public static string StreamFortsInfoRepl;
            public static string StreamFortsInfoReplForPlaza2;
            public static string SchemeFortsInfo;
            public static string Table90FortsInfoBaseContractsParams;
            public static string Table90FortsInfoBaseContractsParamsPlaza2;
            /// <summary>
            /// Futeres is the spelling used in this member name.
            /// </summary>
            public static string Table91FortsInfoFuteresParams;
            public static string Table91FortsInfoFuteresParamsPlaza2;
            /// <summary>
            /// The virtual futures parameters table sits between the futures and options parameter
            /// tables in the numbering.
            /// </summary>
            public static string Table92FortsInfoVirtualFuturesParams;
            public static string Table92FortsInfoVirtualFuturesParamsPlaza2;
            public static string Table93FortsInfoOptionsParams;
            public static string Table93FortsInfoOptionsParamsPlaza2;
            /// <summary>
            /// Table94 has only a Plaza2 field and no plain-named counterpart.
            /// </summary>
            public static string Table94FortsInfoPlaza2;

            /// <summary>
            /// The penalty group declares two fee tables, 95 and 96, with no sys-events entry.
            /// </summary>
            public static string StreamFortsTnPenaltyRepl;
            public static string StreamFortsTnPenaltyReplForPlaza2;
            public static string SchemeFortsTnPenalty;
            public static string Table95FortsTnPenaltyFeeAll;
            public static string Table95FortsTnPenaltyFeeAllPlaza2;
            public static string Table96FortsTnPenaltyFeeTn;
            public static string Table96FortsTnPenaltyFeeTnPlaza2;

            /// <summary>
            /// The rates group holds the last numbered table, 97, which closes the sequence that
            /// began at Table1.
            /// </summary>
            public static string StreamMoexRatesRepl;
            public static string StreamMoexRatesReplForPlaza2;
            public static string SchemeMoexRates;
            public static string Table97MoexRatesCurrOnline;
            public static string Table97MoexRatesCurrOnlinePlaza2;

            /// <summary>
            /// Unlike the replication streams above, StreamTransaction has no ForPlaza2
            /// counterpart.
            /// </summary>
            public static string StreamTransaction;

            /// <summary>
            /// These four labels are the stream type choices gathered into TypeStreams below.
            /// </summary>
            public static string TypeStreamNothing;
            /// <summary>
            /// TypeStreams returns this label at index 1.
            /// </summary>
            public static string TypeStreamAll;
            /// <summary>
            /// TypeStreams returns this label at index 2.
            /// </summary>
            public static string TypeStreamDeals;
            /// <summary>
            /// TypeStreams returns this label at index 3, the last position.
            /// </summary>
            public static string TypeStreamOrders;
            /// <summary>
            /// Static field initializers run once, in textual order, when the type is first
            /// initialized. TypeStreams is therefore built on each read, so it holds the current
            /// values of the four TypeStream fields.
            /// </summary>
            public static List<string> TypeStreams
            {
                // Each read allocates a new four-element list. Adding to or removing from the
                // returned list never changes the fields, and the change is lost on the next read.
                // If the labels are unassigned, the list holds four nulls. If two labels hold
                // equal strings, it holds duplicates, and IndexOf finds only the first one.
                get { return new List<string>() { TypeStreamNothing, TypeStreamAll, TypeStreamDeals, TypeStreamOrders }; }
            }

            /// <summary>
            /// These three status labels are plain strings with no initializer. Comparisons against
            /// them stay null-valued until they are assigned.
            /// </summary>
            public static string StreamStatusOpen;
            /// <summary>
            /// If two status labels are assigned the same string, equality checks against them
            /// cannot tell those statuses apart.
            /// </summary>
            public static string StreamStatusClose;
            /// <summary>
            /// Online is the third status label and is independent of Open and Close, so assigning
            /// it does not change either of them.
            /// </summary>
            public static string StreamStatusOnline;
        }

    }//Plaza2.Settings
}//namespace Adapter
