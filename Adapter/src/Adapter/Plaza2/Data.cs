/*
 * Collects the data of one Plaza2 (CGate) connection and turns it into typed tables and terminal
 * lists. Data comes in by two paths. CreateStreamCGate sorts pending CgateItems records into the
 * typed ListTable1…ListTable99 lists by matching each record's stream name. SetScheme and
 * AddStreamData handle seven stream tables by their schema: each parsed row is stored, then merged
 * into the terminal lists of instruments, orders, deals, positions and accounts. AddStreamData
 * gives each parser the field list that SetScheme fills, so that list stays empty until SetScheme
 * has run for the stream. Orders, deals and positions find their ticker through instruments that
 * AddSecurity puts in CurrentList, so fut_instruments rows should arrive first. The constructor
 * uses reflection to give each public list property and each field-description list an empty list,
 * which is why no method here checks those lists for null.
 */
using BelbeNor;
using Adapter.Plaza2.LogicPlaza2;
using System.Collections.Generic;
using System.Linq;
using Adapter.Plaza2.Model;
using Adapter.Plaza2.Model.CGate;
using System.Collections.ObjectModel;
using Adapter.Plaza2.Model.CGate.FortsFuttradeRepl;
using Adapter.Plaza2.Model.CGate.FortsOpttradeRepl;
using BelbeNor.Table;
using Adapter.Plaza2.Model.CGate.FortsOrdlogRepl;
using Adapter.Plaza2.Model.CGate.FortsDealsRepl;
using Adapter.Plaza2.Model.CGate.FortsFeeRepl;
using Adapter.Plaza2.Model.CGate.FortsFutOrderBookRepl;
using Adapter.Plaza2.Model.CGate.FortsOptOrderBookRepl;
using Adapter.Plaza2.Model.CGate.FortsOrdBookRepl;
using Adapter.Plaza2.Model.CGate.FortsFutCommonRepl;
using Adapter.Plaza2.Model.CGate.FortsOptCommonRepl;
using Adapter.Plaza2.Model.CGate.FortsFutAgrGlass;
using Adapter.Plaza2.Model.CGate.FortsPosRepl;
using Adapter.Plaza2.Model.CGate.FortsPartRepl;
using Adapter.Plaza2.Model.CGate.FortsFutInfoRepl;
using Adapter.Plaza2.Model.CGate.FortsOptInfoRepl;
using Adapter.Plaza2.Model.CGate.FortsMiscInfoRepl;
using Adapter.Plaza2.Model.CGate.FortsMmRepl;
using Adapter.Plaza2.Model.CGate.FortsClrRepl;
using Adapter.Plaza2.Model.CGate.FortsIndexRepl;
using Adapter.Plaza2.Model.CGate.TelsavelIndexRepl;
using Adapter.Plaza2.Model.CGate.FortsVmRepl;
using Adapter.Plaza2.Model.CGate.FortsVolatRepl;
using Adapter.Plaza2.Model.CGate.FortsInfoRepl;
using Adapter.Plaza2.Model.CGate.FortsTnPenaltyRepl;
using Adapter.Plaza2.Model.CGate.MoexRatesRepl;

namespace Adapter.Plaza2
{
    /// <summary>
    /// Holds the data for one connection, as identified by Id. It keeps raw CGate records grouped
    /// by replication stream, plus the account's orders, deals, positions, money limits and watched
    /// instruments. Change notification comes only through StreamCGateModels; the other lists
    /// change without notifying bindings.
    /// </summary>
    public class Data : ViewModelBase
    {
        #region membeers

        private int pb;

        /// <summary>
        /// Records waiting to be sorted by CreateStreamCGate. Once an item has been handled, its
        /// Fields list is empty.
        /// </summary>
        public List<CgateItem> CgateItems;

        private List<ISecurity> _currentList;

        private List<ITick> _allTrades;

        private List<IPositionFutures> _positionFuturesList;

        private List<IPositionShares> _positionSharesList;

        private List<IMoneyShares> _limitMoneySharesList;

        private List<IMoneyFutures> _limitMoneyFuturesList;

        private List<IOrders> _ordersList;

        private List<IStop> _stopOrderList;

        private List<IDeals> _dealList;

        /// <summary>
        /// Backing store for StreamCGateModels. The constructor also assigns it through the
        /// property, so every assignment passes the equality check and the change notification in
        /// the setter.
        /// </summary>
        private ObservableCollection<StreamCGateModel> _streamCGateModels;

        /// <summary>
        /// Field descriptions for the transaction messages. The Table…Fields lists below follow the
        /// numbering of the ListTable… properties, one for each stream table.
        /// </summary>
        public List<FieldMessage> TransactionFields;

        /// <summary>
        /// GetFields returns this list for "FORTS_FUTTRADE_REPL/orders_log". SetScheme clears and
        /// refills this same instance, and AddStreamData passes it to
        /// Table1FortsFuttradeOrdersLogModel.Parse.
        /// </summary>
        public List<FieldMessage> Table1FortsFuttradeOrdersLogFields;

        /// <summary>
        /// GetFields has no key for this table, so SetScheme never refills it and it stays the
        /// empty list the constructor made. The same holds for every Table…Fields list except the
        /// seven that GetFields returns.
        /// </summary>
        public List<FieldMessage> Table2FortsFuttradeMultilegOrdersLogFields;

        /// <summary>
        /// GetFields returns this list for "FORTS_FUTTRADE_REPL/deal". AddStreamData passes it to
        /// Table3FortsFuttradeDealModel.Parse before AddDeal runs.
        /// </summary>
        public List<FieldMessage> Table3FortsFuttradeDealFields;

        public List<FieldMessage> Table4FortsFuttradeMultilegDealFields;

        public List<FieldMessage> Table5FortsFuttradeHeartBeatForPlaza2Fields;

        public List<FieldMessage> Table6FortsFuttradeSysEventsForPlaza2Fields;

        public List<FieldMessage> Table7FortsFuttradeUserDealFields;

        public List<FieldMessage> Table8FortsFuttradeUserMultilegDealFields;

        public List<FieldMessage> Table9FortsOpttradeOrdersLogFields;

        public List<FieldMessage> Table10FortsOpttradeDealFields;

        public List<FieldMessage> Table11FortsOpttradeHeartBeatForPlaza2Fields;

        public List<FieldMessage> Table12FortsOpttradeSysEventsForPlaza2Fields;

        public List<FieldMessage> Table13FortsOpttradeUserDealFields;

        /// <summary>
        /// GetFields returns this list for "FORTS_ORDLOG_REPL/orders_log". It is filled by
        /// SetScheme and read by the orders_log branch of AddStreamData.
        /// </summary>
        public List<FieldMessage> Table14FortsOrdlogOrdersLogFields;

        public List<FieldMessage> Table15FortsOrdlogMultilegOrdersLogFields;

        /// <summary>
        /// GetFields returns this list for "FORTS_ORDLOG_REPL/heartbeat". That is the only table
        /// whose rows update ServerTime.
        /// </summary>
        public List<FieldMessage> Table16FortsOrdlogHeartBeatFields;

        public List<FieldMessage> Table17FortsOrdlogSysEventsFields;

        public List<FieldMessage> Table18FortsDealsDealFields;

        public List<FieldMessage> Table19FortsDealsMultilegDealFields;

        public List<FieldMessage> Table20FortsDealsSysEventsFields;

        public List<FieldMessage> Table21FortsDealsHeratBeatFields;

        public List<FieldMessage> Table22FortsFeeReplAdjustedFeeFields;

        public List<FieldMessage> Table23FortsFeeReplSysEventsFields;

        public List<FieldMessage> Table24FortsFutOrderBookOrdersLogFields;

        public List<FieldMessage> Table25FortsFutOrderBookInfoFields;

        public List<FieldMessage> Table26FortsOptOrderBookOrdersLogFields;

        public List<FieldMessage> Table27FortsOptOrderBookInfoFields;

        public List<FieldMessage> Table28FortsOrdBookOrdersLogFields;

        public List<FieldMessage> Table29FortsOrdBookInfoFields;

        public List<FieldMessage> Table30FortsFutCommonFields;

        public List<FieldMessage> Table31FortsOptCommonOrdersLogFields;

        public List<FieldMessage> Table32FortsFutAgrGlassFields;

        /// <summary>
        /// GetFields returns this list for "FORTS_POS_REPL/position". AddStreamData uses it to
        /// parse each row that AddPosition then merges into PositionFuturesList.
        /// </summary>
        public List<FieldMessage> Table33FortsPosPositionFields;

        public List<FieldMessage> Table34FortsPosSysEventsFields;

        /// <summary>
        /// GetFields returns this list for "FORTS_PART_REPL/part". The rows parsed with it supply
        /// the client codes that AddAccount registers.
        /// </summary>
        public List<FieldMessage> Table35FortsPartPartFields;

        public List<FieldMessage> Table36FortsPartPartSaFields;

        public List<FieldMessage> Table37FortsPartSysEventsFields;

        public List<FieldMessage> Table38FortsFutInfoDeliveryReportFields;

        public List<FieldMessage> Table39FortsFutInfoFutRejectedOrdersFields;

        public List<FieldMessage> Table40FortsFutInfoFutInterclInfoFields;

        public List<FieldMessage> Table41FortsFutInfoFutBondRegistryFields;

        public List<FieldMessage> Table42FortsFutInfoFutBondIsinFields;

        public List<FieldMessage> Table43FortsFutInfoFutBondNkdFields;

        public List<FieldMessage> Table44FortsFutInfoFutBondNominalFields;

        public List<FieldMessage> Table45FortsFutInfoUsdOnlineFields;

        public List<FieldMessage> Table46FortsFutInfoFutVcbFields;

        public List<FieldMessage> Table47FortsFutInfoSessionFields;

        public List<FieldMessage> Table48FortsFutInfoMultilegDictFields;

        public List<FieldMessage> Table49FortsFutInfoFutSessContentsFields;

        /// <summary>
        /// GetFields returns this list for "FORTS_FUTINFO_REPL/fut_instruments". The rows parsed
        /// with it create and update the SecurityCGate entries in CurrentList.
        /// </summary>
        public List<FieldMessage> Table50FortsFutInfoFutInstrumentsFields;

        public List<FieldMessage> Table51FortsFutInfoDilerFields;

        public List<FieldMessage> Table52FortsFutInfoInvestrFields;

        public List<FieldMessage> Table53FortsFutInfoFutSessSettlFields;

        public List<FieldMessage> Table54FortsFutInfoSysMessagesFields;

        public List<FieldMessage> Table55FortsFutSettlementAccountFields;

        public List<FieldMessage> Table56FortsFutMarginTypeFields;

        public List<FieldMessage> Table57FortsFutInfoProhibitionFields;

        public List<FieldMessage> Table58FortsFutInfoRatesFields;

        public List<FieldMessage> Table59FortsFutInfoForSysEventsPlaza2Fields;

        public List<FieldMessage> Table60FortsOptInfoOptRejectedOrdersFields;

        public List<FieldMessage> Table61FortsOptInfoOptInterclInfoFields;

        public List<FieldMessage> Table62FortsOptInfoOptExpOrdersFields;

        public List<FieldMessage> Table63FortsOptInfoOptVcbFields;

        public List<FieldMessage> Table64FortsOptInfoOptSessContentsFields;

        public List<FieldMessage> Table65FortsOptInfoOptSessSettlFields;

        public List<FieldMessage> Table66FortsOptInfoForSysEventsPlaza2Fields;

        public List<FieldMessage> Table67FortsMiscInfoReplVolatCoeffFields;

        public List<FieldMessage> Table68FortsMmFutMmInfoFields;

        public List<FieldMessage> Table69FortsMmOptMmInfoFields;

        public List<FieldMessage> Table70FortsMmCsMmRuleFields;

        public List<FieldMessage> Table71FortsMmMmAgreementFilterFields;

        public List<FieldMessage> Table72FortsClrMoneyClearingFields;

        public List<FieldMessage> Table73FortsClrMoneyClearingSaFields;

        public List<FieldMessage> Table74FortsClrRateFields;

        public List<FieldMessage> Table75FortsClrFutPosFields;

        public List<FieldMessage> Table76FortsClrOptPosFields;

        public List<FieldMessage> Table77FortsClrFutPosSaFields;

        public List<FieldMessage> Table78FortsClrOptPosSaFields;

        public List<FieldMessage> Table79FortsClrFutSessSetlFields;

        public List<FieldMessage> Table80FortsClrOptSessSetlFields;

        public List<FieldMessage> Table81FortsClrPledgeDeatilsFields;

        public List<FieldMessage> Table82FortsClrSysEventsForPlaza2Fields;

        public List<FieldMessage> Table83FortsIndexTelsavelIndexFields;

        public List<FieldMessage> Table84TelsavelIndexTelsavelIndexLogFields;

        public List<FieldMessage> Table85FortsVmFutVmFields;

        public List<FieldMessage> Table86FortsVmOptVmFields;

        public List<FieldMessage> Table87FortsVmFutVmSaFields;

        public List<FieldMessage> Table88FortsVmOptVmSaFields;

        public List<FieldMessage> Table89FotrsVolatVolatFields;

        public List<FieldMessage> Table90FortsInfoBaseContractsParamsFields;

        public List<FieldMessage> Table91FortsInfoFuteresParamsFields;

        public List<FieldMessage> Table92FortsInfoVirtualFuturesParamsFields;

        public List<FieldMessage> Table93FortsInfoOptionsParamsFields;

        public List<FieldMessage> Table94FortsInfoBrokerParamsFields;

        public List<FieldMessage> Table95FortsInfoClientParamsFields;

        public List<FieldMessage> Table96FortsInfoPlaza2Fields;

        public List<FieldMessage> Table97FortsTnPenaltyFeeAllFields;

        public List<FieldMessage> Table98FortsTnPenaltyFeeTnFields;

        public List<FieldMessage> Table99MoexRatesCurrOnlineFields;

        #endregion

        #region PropertyCGate

        #region FORTS_FUTTRADE_REPL

        /// <summary>
        /// FORTS/FUTTRADE/ORDERBOOK/REPL/811
        /// </summary>
        public List<Table1FortsFuttradeOrdersLogModel> ListTable1FortsFuttradeOrdersLogModel { get; set; }
        /// <summary>
        /// FORTS/FUTTRADE/ORDERBOOK/REPL/816
        /// </summary>
        public List<Table2FortsFuttradeMultilegOrdersLogModel> ListTable2FortsFuttradeMultilegOrdersLogModel { get; set; }
        /// <summary>
        /// FORTS/FUTTRADE/ORDERBOOK/REPL/859
        /// </summary>
        public List<Table3FortsFuttradeDealModel> ListTable3FortsFuttradeDealModel { get; set; }
        /// <summary>
        /// FORTS/FUTTRADE/ORDERBOOK/REPL/819
        /// </summary>
        public List<Table4FortsFuttradeMultilegDealModel> ListTable4FortsFuttradeMultilegDealModel { get; set; }
        /// <summary>
        /// FORTS/FUTTRADE/ORDERBOOK/REPL/822
        /// </summary>
        public List<Table5FortsFuttradeHeartBeatModel> ListTable5FortsFuttradeHeartBeatModel { get; set; }
        /// <summary>
        /// FORTS/FUTTRADE/ORDERBOOK/REPL/824
        /// </summary>
        public List<Table6FortsFuttradeSysEventsModel> ListTable6FortsFuttradeSysEventsModel { get; set; }
        /// <summary>
        /// FORTS/FUTTRADE/ORDERBOOK/REPL/826
        /// </summary>
        public List<Table7FortsFuttradeUserDealModel> ListTable7FortsFuttradeUserDealModel { get; set; }
        /// <summary>
        /// FORTS/FUTTRADE/ORDERBOOK/REPL/827
        /// </summary>
        public List<Table8FortsFuttradeUserMultilegDealModel> ListTable8FortsFuttradeUserMultilegDealModel { get; set; }

        #endregion

        #region FORTS_OPTTRADE_REPL

        /// <summary>
        /// FORTS/OPTTRADE/ORDERBOOK/REPL/809
        /// </summary>
        public List<Table9FortsOpttradeOrdersLogModel> ListTable9FortsOpttradeOrdersLogModel { get; set; }
        /// <summary>
        /// FORTS/OPTTRADE/ORDERBOOK/REPL/814
        /// </summary>
        public List<Table10FortsOpttradeDealModel> ListTable10FortsOpttradeDealModel { get; set; }
        /// <summary>
        /// FORTS/OPTTRADE/ORDERBOOK/REPL/817
        /// </summary>
        public List<Table11FortsOpttradeHeartBeatModel> ListTable11FortsOpttradeHeartBeatModel { get; set; }
        /// <summary>
        /// Filled by the OPTTRADE case whose pattern ends at "REPL/". Every OPTTRADE record not
        /// claimed by an earlier case lands in this list.
        /// </summary>
        public List<Table12FortsOpttradeSysEventsModel> ListTable12FortsOpttradeSysEventsModel { get; set; }
        /// <summary>
        /// FORTS/OPTTRADE/ORDERBOOK/REPL/825
        /// </summary>
        public List<Table13FortsOpttradeUserDealModel> ListTable13FortsOpttradeUserDealModel { get; set; }

        #endregion

        #region FORTS_ORDLOG_REPL

        /// <summary>
        /// FORTS/ORDLOG/ORDERS_LOG/REPL/40
        /// </summary>
        public List<Table14FortsOrdlogOrdersLogModel> ListTable14FortsOrdlogOrdersLogModel { get; set; }
        /// <summary>
        /// FORTS/ORDLOG/ORDERS_LOG/REPL/41
        /// </summary>
        public List<Table15FortsOrdlogMultilegOrdersLogModel> ListTable15FortsOrdlogMultilegOrdersLogModel { get; set; }
        /// <summary>
        /// FORTS/ORDLOG/ORDERS_LOG/REPL/44
        /// </summary>
        public List<Table16FortsOrdlogHeartBeatModel> ListTable16FortsOrdlogHeartBeatModel { get; set; }
        /// <summary>
        /// FORTS/ORDLOG/ORDERS_LOG/REPL/45
        /// </summary>
        public List<Table17FortsOrdlogSysEventsModel> ListTable17FortsOrdlogSysEventsModel { get; set; }

        #endregion

        #region FORTS_DEALS_REPL

        /// <summary>
        /// FORTS/DEALS/REPL/609
        /// </summary>
        public List<Table18FortsDealsDealModel> ListTable18FortsDealsDealModel { get; set; }
        /// <summary>
        /// FORTS/DEALS/REPL/610
        /// </summary>
        public List<Table19FortsDealsMultilegDealModel> ListTable19FortsDealsMultilegDealModel { get; set; }
        /// <summary>
        /// FORTS/DEALS/REPL/611
        /// </summary>
        public List<Table20FortsDealsSysEventsModel> ListTable20FortsDealsSysEventsModel { get; set; }
        /// <summary>
        /// FORTS/DEALS/REPL/612
        /// </summary>
        public List<Table21FortsDealsHeratBeatModel> ListTable21FortsDealsHeratBeatModel { get; set; }

        #endregion

        #region FORTS_FEE_REPL
        /// <summary>
        /// FORTS/FEE/REPL/870
        /// </summary>
        public List<Table22FortsFeeReplAdjustedFeeModel> ListTable22FortsFeeReplAdjustedFeeModel { get; set; }
        /// <summary>
        /// FORTS/FEE/REPL/871
        /// </summary>
        public List<Table23FortsFeeReplSysEventsModel> ListTable23FortsFeeReplSysEventsModel { get; set; }

        #endregion

        /// <summary>
        /// FUTORDERBOOK/ORDERS_LOG/REPL/871
        /// FORTS/FUTORDERBOOK/ORDERS_LOG/REPL/871
        /// </summary>
        public List<Table24FortsFutOrderBookOrdersLogModel> ListTable24FortsFutOrderBookOrdersLogModel { get; set; }

        /// <summary>
        /// FORTS/FUT/ORDERBOOK/REPL/186
        /// </summary>
        public List<Table25FortsFutOrderBookInfoModel> ListTable25FortsFutOrderBookInfoModel { get; set; }

        /// <summary>
        /// FORTS/OPT/ORDERBOOK/REPL/51
        /// </summary>
        public List<Table26FortsOptOrderBookOrdersLogModel> ListTable26FortsOptOrderBookOrdersLogModel { get; set; }

        /// <summary>
        /// FORTS/OPT/ORDERBOOK/REPL/52
        /// </summary>
        public List<Table27FortsOptOrderBookInfoModel> ListTable27FortsOptOrderBookInfoModel { get; set; }

        /// <summary>
        /// FORTS/ORDBOOK/ORDERS_LOG/REPL/58
        /// </summary>
        public List<Table28FortsOrdBookOrdersLogModel> ListTable28FortsOrdBookOrdersLogModel { get; set; }

        /// <summary>
        /// FORTS/ORDBOOK/ORDERS_LOG/REPL/59
        /// </summary>
        public List<Table29FortsOrdBookInfoModel> ListTable29FortsOrdBookInfoModel { get; set; }

        /// <summary>
        /// FORTS/FUTORDERBOOK/ORDERS_LOG/REPL/241
        /// </summary>
        public List<Table30FortsFutCommonModel> ListTable30FortsFutCommonModel { get; set; }

        /// <summary>
        /// FORTS/OPTORDERBOOK/ORDERS_LOG/REPL/242
        /// </summary>
        public List<Table31FortsOptCommonOrdersLogModel> ListTable31FortsOptCommonOrdersLogModel { get; set; }

        /// <summary>
        /// FORTS/FUTAGRGLASS/REPL/753
        /// </summary>
        public List<Table32FortsFutAgrGlassModel> ListTable32FortsFutAgrGlassModel { get; set; }

        /// <summary>
        /// FORTS/POS/REPL/100
        /// </summary>
        public List<Table33FortsPosPositionModel> ListTable33FortsPosPositionModel { get; set; }

        /// <summary>
        /// FORTS/POS/REPL/101
        /// </summary>
        public List<Table34FortsPosSysEventsModel> ListTable34FortsPosSysEventsModel { get; set; }

        /// <summary>
        /// FORTS/PART/REPL/51
        /// </summary>
        public List<Table35FortsPartPartModel> ListTable35FortsPartPartModel { get; set; }

        /// <summary>
        /// FORTS/PART/REPL/52
        /// </summary>
        public List<Table36FortsPartPartSaModel> ListTable36FortsPartPartSaModel { get; set; }

        /// <summary>
        /// FORTS/PART/REPL/53
        /// </summary>
        public List<Table37FortsPartSysEventsModel> ListTable37FortsPartSysEventsModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/DICTIONARIES/REPL/12
        /// </summary>
        public List<Table38FortsFutInfoDeliveryReportModel> ListTable38FortsFutInfoDeliveryReportModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/DICTIONARIES/REPL/13
        /// </summary>
        public List<Table39FortsFutInfoFutRejectedOrdersModel> ListTable39FortsFutInfoFutRejectedOrdersModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/DICTIONARIES/REPL/2
        /// </summary>
        public List<Table40FortsFutInfoFutInterclInfoModel> ListTable40FortsFutInfoFutInterclInfoModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/DICTIONARIES/REPL/3
        /// </summary>
        public List<Table41FortsFutInfoFutBondRegistryModel> ListTable41FortsFutInfoFutBondRegistryModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/DICTIONARIES/REPL/4
        /// </summary>
        public List<Table42FortsFutInfoFutBondIsinModel> ListTable42FortsFutInfoFutBondIsinModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/DICTIONARIES/REPL/5
        /// </summary>
        public List<Table43FortsFutInfoFutBondNkdModel> ListTable43FortsFutInfoFutBondNkdModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/DICTIONARIES/REPL/6
        /// </summary>
        public List<Table44FortsFutInfoFutBondNominalModel> ListTable44FortsFutInfoFutBondNominalModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/DICTIONARIES/REPL/7
        /// </summary>
        public List<Table45FortsFutInfoUsdOnlineModel> ListTable45FortsFutInfoUsdOnlineModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/DICTIONARIES/REPL/8
        /// </summary>
        public List<Table46FortsFutInfoFutVcbModel> ListTable46FortsFutInfoFutVcbModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/CURRENT_INFO/REPL/9
        /// </summary>
        public List<Table47FortsFutInfoSessionModel> ListTable47FortsFutInfoSessionModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/MDDICT/REPL/10
        /// </summary>
        public List<Table48FortsFutInfoMultilegDictModel> ListTable48FortsFutInfoMultilegDictModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/SESS_CONTENTS/REPL/11
        /// </summary>
        public List<Table49FortsFutInfoFutSessContentsModel> ListTable49FortsFutInfoFutSessContentsModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/SSTATE/REPL/14
        /// </summary>
        public List<Table50FortsFutInfoFutInstrumentsModel> ListTable50FortsFutInfoFutInstrumentsModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/SSTATE/REPL/15
        /// </summary>
        public List<Table51FortsFutInfoDilerModel> ListTable51FortsFutInfoDilerModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/SSTATE/REPL/16
        /// </summary>
        public List<Table52FortsFutInfoInvestrModel> ListTable52FortsFutInfoInvestrModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/SESS_SETTL/REPL/17
        /// </summary>
        public List<Table53FortsFutInfoFutSessSettlModel> ListTable53FortsFutInfoFutSessSettlModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/SYSTEM/REPL/18
        /// </summary>
        public List<Table54FortsFutInfoSysMessagesModel> ListTable54FortsFutInfoSysMessagesModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/SSTATE/REPL/19
        /// </summary>
        public List<Table55FortsFutSettlementAccountModel> ListTable55FortsFutSettlementAccountModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/CLC/REPL/20
        /// </summary>
        public List<Table56FortsFutMarginTypeModel> ListTable56FortsFutMarginTypeModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/RISKPARAMS/REPL/21
        /// </summary>
        public List<Table57FortsFutInfoProhibitionModel> ListTable57FortsFutInfoProhibitionModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/RISKPARAMS/REPL/23
        /// </summary>
        public List<Table58FortsFutInfoRatesModel> ListTable58FortsFutInfoRatesModel { get; set; }

        /// <summary>
        /// FORTS/FUTINFO/SYSTEM/REPL/24
        /// </summary>
        public List<Table59FortsFutInfoForSysEventsModel> ListTable59FortsFutInfoForSysEventsModel { get; set; }

        /// <summary>
        /// FORTS/OPTINFO/DICTIONARIES/REPL/25
        /// </summary>
        public List<Table60FortsOptInfoOptRejectedOrdersModel> ListTable60FortsOptInfoOptRejectedOrdersModel { get; set; }

        /// <summary>
        /// FORTS/OPTINFO/DICTIONARIES/REPL/26
        /// </summary>
        public List<Table61FortsOptInfoOptInterclInfoModel> ListTable61FortsOptInfoOptInterclInfoModel { get; set; }

        /// <summary>
        /// FORTS/OPTINFO/EXP_ORDERS/REPL/27
        /// </summary>
        public List<Table62FortsOptInfoOptExpOrdersModel> ListTable62FortsOptInfoOptExpOrdersModel { get; set; }

        /// <summary>
        /// FORTS/OPTINFO/DICTIONARIES/REPL/28
        /// </summary>
        public List<Table63FortsOptInfoOptVcbModel> ListTable63FortsOptInfoOptVcbModel { get; set; }

        /// <summary>
        /// FORTS/OPTINFO/DICTIONARIES/CURRENT_INFO/REPL/29
        /// </summary>
        public List<Table64FortsOptInfoOptSessContentsModel> ListTable64FortsOptInfoOptSessContentsModel { get; set; }

        /// <summary>
        /// FORTS/OPTINFO/SESS_SETTL/30
        /// </summary>
        public List<Table65FortsOptInfoOptSessSettlModel> ListTable65FortsOptInfoOptSessSettlModel { get; set; }

        /// <summary>
        /// FORTS/OPTINFO/SYSTEM/REPL/31
        /// </summary>
        public List<Table66FortsOptInfoForSysEventsModel> ListTable66FortsOptInfoForSysEventsModel { get; set; }

        /// <summary>
        /// FORTS/MISCINFO/REPL/752
        /// </summary>
        public List<Table67FortsMiscInfoReplVolatCoeffModel> ListTable67FortsMiscInfoReplVolatCoeffModel { get; set; }

        /// <summary>
        /// FORTS/MM/REPL/32
        /// </summary>
        public List<Table68FortsMmFutMmInfoModel> ListTable68FortsMmFutMmInfoModel { get; set; }

        /// <summary>
        /// FORTS/MM/REPL/33
        /// </summary>
        public List<Table69FortsMmOptMmInfoModel> ListTable69FortsMmOptMmInfoModel { get; set; }

        /// <summary>
        /// FORTS/MM/REPL/34
        /// </summary>
        public List<Table70FortsMmCsMmRuleModel> ListTable70FortsMmCsMmRuleModel { get; set; }

        /// <summary>
        /// FORTS/MM/REPL/35
        /// </summary>
        public List<Table71FortsMmMmAgreementFilterModel> ListTable71FortsMmMmAgreementFilterModel { get; set; }

        /// <summary>
        /// FORTS/CLR/REPL/809
        /// </summary>
        public List<Table72FortsClrMoneyClearingModel> ListTable72FortsClrMoneyClearingModel { get; set; }

        /// <summary>
        /// FORTS/CLR/REPL/811
        /// </summary>
        public List<Table73FortsClrMoneyClearingSaModel> ListTable73FortsClrMoneyClearingSaModel { get; set; }

        /// <summary>
        /// FORTS/CLR/REPL/847
        /// </summary>
        public List<Table74FortsClrRateModel> ListTable74FortsClrRateModel { get; set; }

        /// <summary>
        /// FORTS/CLR/REPL/75
        /// </summary>
        public List<Table75FortsClrFutPosModel> ListTable75FortsClrFutPosModel { get; set; }

        /// <summary>
        /// FORTS/CLR/REPL/76
        /// </summary>
        public List<Table76FortsClrOptPosModel> ListTable76FortsClrOptPosModel { get; set; }

        /// <summary>
        /// FORTS/CLR/REPL/816
        /// </summary>
        public List<Table77FortsClrFutPosSaModel> ListTable77FortsClrFutPosSaModel { get; set; }

        /// <summary>
        /// FORTS/CLR/REPL/817
        /// </summary>
        public List<Table78FortsClrOptPosSaModel> ListTable78FortsClrOptPosSaModel { get; set; }

        /// <summary>
        /// FORTS/CLR/REPL/82
        /// </summary>
        public List<Table79FortsClrFutSessSetlModel> ListTable79FortsClrFutSessSetlModel { get; set; }

        /// <summary>
        /// FORTS/CLR/REPL/83
        /// </summary>
        public List<Table80FortsClrOptSessSetlModel> ListTable80FortsClrOptSessSetlModel { get; set; }

        /// <summary>
        /// FORTS/CLR/REPL/84
        /// </summary>
        public List<Table81FortsClrPledgeDeatilsModel> ListTable81FortsClrPledgeDeatilsModel { get; set; }

        /// <summary>
        /// FORTS/CLR/REPL/85
        /// </summary>
        public List<Table82FortsClrSysEventsForPlaza2Model> ListTable82FortsClrSysEventsForPlaza2Model { get; set; }

        /// <summary>
        /// TELSAVEL/FORTS/INDEX/REPL/21
        /// </summary>
        public List<Table83FortsIndexTelsavelIndexModel> ListTable83FortsIndexTelsavelIndexModel { get; set; }

        /// <summary>
        /// TELSAVEL/INDEXLOG/INDEX_LOG/REPL/21
        /// </summary>
        public List<Table84TelsavelIndexTelsavelIndexLogModel> ListTable84TelsavelIndexTelsavelIndexLogModel { get; set; }

        /// <summary>
        /// FORTS/VM/REPL/774
        /// </summary>
        public List<Table85FortsVmFutVmModel> ListTable85FortsVmFutVmModel { get; set; }

        /// <summary>
        /// FORTS/VM/REPL/775
        /// </summary>
        public List<Table86FortsVmOptVmModel> ListTable86FortsVmOptVmModel { get; set; }

        /// <summary>
        /// FORTS/VM/REPL/814
        /// </summary>
        public List<Table87FortsVmFutVmSaModel> ListTable87FortsVmFutVmSaModel { get; set; }

        /// <summary>
        /// FORTS/VM/REPL/815
        /// </summary>
        public List<Table88FortsVmOptVmSaModel> ListTable88FortsVmOptVmSaModel { get; set; }

        /// <summary>
        /// FORTS/VOLAT/REPL/750
        /// </summary>
        public List<Table89FotrsVolatVolatModel> ListTable89FotrsVolatVolatModel { get; set; }

        /// <summary>
        /// FORTS/INFO/REPL/739
        /// </summary>
        public List<Table90FortsInfoBaseContractsParamsModel> ListTable90FortsInfoBaseContractsParamsModel { get; set; }

        /// <summary>
        /// FORTS/INFO/REPL/740
        /// </summary>
        public List<Table91FortsInfoFuteresParamsModel> ListTable91FortsInfoFuteresParamsModel { get; set; }

        /// <summary>
        /// FORTS/INFO/REPL/745
        /// </summary>
        public List<Table92FortsInfoVirtualFuturesParamsModel> ListTable92FortsInfoVirtualFuturesParamsModel { get; set; }

        /// <summary>
        /// FORTS/INFO/REPL/750
        /// </summary>
        public List<Table93FortsInfoOptionsParamsModel> ListTable93FortsInfoOptionsParamsModel { get; set; }

        /// <summary>
        /// FORTS/INFO/REPL/756
        /// </summary>
        public List<Table94FortsInfoBrokerParamsModel> ListTable94FortsInfoBrokerParamsModel { get; set; }

        /// <summary>
        /// FORTS/INFO/REPL/761
        /// </summary>
        public List<Table95FortsInfoClientParamsModel> ListTable95FortsInfoClientParamsModel { get; set; }

        /// <summary>
        /// FORTS/INFO/REPL/770
        /// </summary>
        public List<Table96FortsInfoSysEvents> ListTable96FortsInfoSysEvents { get; set; }

        /// <summary>
        /// FORTS/TN_PENALTY/REPL/101
        /// </summary>
        public List<Table97FortsTnPenaltyFeeAllModel> ListTable97FortsTnPenaltyFeeAllModel { get; set; }

        /// <summary>
        /// FORTS/TN_PENALTY/REPL/103
        /// </summary>
        public List<Table98FortsTnPenaltyFeeTnModel> ListTable98FortsTnPenaltyFeeTnModel { get; set; }

        /// <summary>
        /// MOEX/RATES/CURR_ONLINE/REPL/17
        /// </summary>
        public List<Table99MoexRatesCurrOnlineModel> ListTable99MoexRatesCurrOnlineModel { get; set; }

        #endregion

        #region property

        /// <summary>
        /// Идентификатор подключения.
        /// </summary>
        public int Id { get; set; }
                
        /// <summary>
        /// Список стоп ордеров
        /// </summary>
        public List<IStop> StopOrderList { get; set; }

        /// <summary>
        /// Список сделок.
        /// </summary>
        public List<IDeals> DealList { get; set; }

        /// <summary>
        /// Список позиций по бумагам.
        /// </summary>
        public List<IPositionFutures> PositionFuturesList { get; set; }

        /// <summary>
        /// Список позиций по бумагам.
        /// </summary>
        public List<IPositionShares> PositionSharesList { get; set; }

        /// <summary>
        /// Список денвжных лимитов по акциям.
        /// </summary>
        public List<IMoneyShares> LimitMoneySharesList { get; set; }

        /// <summary>
        /// Список денежных лимитов по фьючерсам.
        /// </summary>
        public List<IMoneyFutures> LimitMoneyFuturesList { get; set; }

        /// <summary>
        /// Список ордеров полученных от торговой системы на текущей сессии.
        /// </summary>
        public List<IOrders> OrdersList { get; set; }

        /// <summary>
        /// Список всех сделок.
        /// </summary>
        public List<ITick> AllTrades { get; set; }

        /// <summary>
        /// Список отслеживаемых бумаг.
        /// </summary>
        public List<ISecurity> CurrentList { get; set; }

        /// <summary>
        /// Bound collection of stream models, raised through ViewModelBase.
        /// </summary>
        public ObservableCollection<StreamCGateModel> StreamCGateModels
        {
            // Returns the collection the constructor created, unless a caller has replaced it
            // through the setter.
            get { return _streamCGateModels; }
            set
            {
                // Setting the same collection again raises no change notification, so bound views
                // are not refreshed for nothing.
                if (Equals(value, _streamCGateModels)) return;
                // The field is updated before OnPropertyChanged, so a handler that reads
                // StreamCGateModels during the notification already gets the new collection.
                _streamCGateModels = value;
                // The name passed must match the property name exactly, or bindings will not see
                // the change.
                OnPropertyChanged("StreamCGateModels");
            }
        }

        #endregion
        #region other

        /// <summary>
        /// Type.GetProperties() with no binding flags returns public properties only. CanWrite
        /// leaves out the get-only ResultTables. The generic-definition test picks every
        /// List&lt;T&gt; property, including StopOrderList through CurrentList and AccountsPair,
        /// and Activator.CreateInstance calls its parameterless constructor. A new List&lt;T&gt;
        /// property gets its list here without further code, but a property of any other collection
        /// type does not.
        /// </summary>
        public Data()
        {
            // Все таблицы (ListTable…, списки терминала) и описания их полей (Table…Fields) - пустые списки
            foreach (var property in GetType().GetProperties())
                if (property.CanWrite && property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
                    property.SetValue(this, System.Activator.CreateInstance(property.PropertyType));
            // Type.GetFields() with no binding flags returns public fields only, so this loop
            // covers TransactionFields and all Table…Fields lists. Private fields are not touched.
            foreach (var field in GetType().GetFields())
                if (field.FieldType == typeof(List<FieldMessage>))
                    field.SetValue(this, new List<FieldMessage>());
            // CgateItems is a List<CgateItem> field, not a property and not a List<FieldMessage>,
            // so neither loop above reaches it. ResultTables later returns this same list.
            CgateItems = new List<CgateItem>();
            // Assigned through the property. _streamCGateModels is still null here, so Equals is
            // false and the setter both stores the collection and raises the notification.
            StreamCGateModels = new ObservableCollection<StreamCGateModel>();
        }

        /// <summary>
        /// Записи потоков, ожидающие разбора: их поля получают имена по схеме (DynamicCreateFields)
        /// </summary>
        public List<CgateItem> ResultTables => CgateItems;


        /// <summary>
        /// Sorts each pending record from CgateItems into the typed list for its stream, then
        /// empties that record's fields so the same data is not stored twice. Every ListTable…
        /// property that a case adds to must already hold a list before this runs, or Add throws on
        /// null. CgateItems and each item's Fields must also be non-null.
        /// </summary>
        public void CreateStreamCGate()
        {
            // Items with no fields are skipped. This includes items already handled by an earlier
            // call, because every handled item has its Fields swapped for a new empty list below.
            // Repeated calls therefore store only records that arrived since the previous call.
            foreach (var cgateItem in CgateItems.Where(cgateItem => cgateItem.Fields.Count > 0))
            {
                // Only records whose TableName is exactly "Section[T]" are stored. The cases are
                // tried top to bottom and the first match wins. Contains is a substring test, so a
                // stream name also matches any longer name that begins with it. For example,
                // "…/REPL/2" would match "…/REPL/21". A case placed above another whose stream
                // name starts with the same text takes that stream's records, so keep longer or
                // more specific names first when reordering or adding cases. A null Stream or
                // Stream.Info throws here.
                switch (cgateItem.TableName)
                {
                    // FORTS/FUTTRADE/ORDERBOOK/REPL/811
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTTRADE/ORDERBOOK/REPL/811"):
                        // The model is built from the item's current Fields list. The list is then
                        // replaced rather than cleared, so the model keeps the list it was given.
                        ListTable1FortsFuttradeOrdersLogModel.Add(new Table1FortsFuttradeOrdersLogModel(cgateItem.Fields));
                        // AddOrder also appends to ListTable1FortsFuttradeOrdersLogModel. Records
                        // from CreateStreamCGate and rows from AddStreamData therefore sit side by
                        // side in it, in arrival order.
                        break;

                    // FORTS/FUTTRADE/ORDERBOOK/REPL/816
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTTRADE/ORDERBOOK/REPL/816"):
                        // Only this case fills this list, because AddStreamData has no branch for
                        // multileg FUTTRADE tables.
                        ListTable2FortsFuttradeMultilegOrdersLogModel.Add(new Table2FortsFuttradeMultilegOrdersLogModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTTRADE/ORDERBOOK/REPL/859
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTTRADE/ORDERBOOK/REPL/859"):
                        // AddDeal also appends to ListTable3FortsFuttradeDealModel for every
                        // "FORTS_FUTTRADE_REPL/deal" row, so this list mixes records from both
                        // intake paths.
                        ListTable3FortsFuttradeDealModel.Add(new Table3FortsFuttradeDealModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTTRADE/ORDERBOOK/REPL/819
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTTRADE/ORDERBOOK/REPL/819"):
                        // None of the FUTTRADE patterns above contains "REPL/819", so moving this
                        // case among them would not change where 819 records go.
                        ListTable4FortsFuttradeMultilegDealModel.Add(new Table4FortsFuttradeMultilegDealModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTTRADE/ORDERBOOK/REPL/822
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTTRADE/ORDERBOOK/REPL/822"):
                        // FUTTRADE heartbeats are only stored. ServerTime changes only in the
                        // FORTS_ORDLOG_REPL/heartbeat branch of AddStreamData.
                        ListTable5FortsFuttradeHeartBeatModel.Add(new Table5FortsFuttradeHeartBeatModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTTRADE/ORDERBOOK/REPL/824
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTTRADE/ORDERBOOK/REPL/824"):
                        // FUTTRADE has no catch-all case like the one for OPTTRADE. A FUTTRADE
                        // stream outside the eight listed numbers therefore reaches the reset
                        // after the switch without being stored.
                        ListTable6FortsFuttradeSysEventsModel.Add(new Table6FortsFuttradeSysEventsModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTTRADE/ORDERBOOK/REPL/826
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTTRADE/ORDERBOOK/REPL/826"):
                        // User deals stored here do not reach DealList, which AddDeal fills only
                        // from "FORTS_FUTTRADE_REPL/deal" rows.
                        ListTable7FortsFuttradeUserDealModel.Add(new Table7FortsFuttradeUserDealModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTTRADE/ORDERBOOK/REPL/827
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTTRADE/ORDERBOOK/REPL/827"):
                        // This is the last FUTTRADE case. The OPTTRADE patterns that follow differ
                        // in their section text and cannot match a FUTTRADE name.
                        ListTable8FortsFuttradeUserMultilegDealModel.Add(new Table8FortsFuttradeUserMultilegDealModel(cgateItem.Fields));
                        break;

                    // FORTS/OPTTRADE/ORDERBOOK/REPL/809
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/OPTTRADE/ORDERBOOK/REPL/809"):
                        // This case and the next three OPTTRADE cases must stay above the pattern
                        // ending in "REPL/". Otherwise that broader pattern would take their
                        // records into ListTable12FortsOpttradeSysEventsModel.
                        ListTable9FortsOpttradeOrdersLogModel.Add(new Table9FortsOpttradeOrdersLogModel(cgateItem.Fields));
                        break;
                    // FORTS/OPTTRADE/ORDERBOOK/REPL/814
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/OPTTRADE/ORDERBOOK/REPL/814"):
                        // The VM case for 814 further down uses the section "FORTS/VM/REPL/", so
                        // it and this OPTTRADE 814 case never compete for the same record.
                        ListTable10FortsOpttradeDealModel.Add(new Table10FortsOpttradeDealModel(cgateItem.Fields));
                        break;

                    // FORTS/OPTTRADE/ORDERBOOK/REPL/817
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/OPTTRADE/ORDERBOOK/REPL/817"):
                        // Options trade heartbeats are stored without touching ServerTime, just
                        // like the futures ones.
                        ListTable11FortsOpttradeHeartBeatModel.Add(new Table11FortsOpttradeHeartBeatModel(cgateItem.Fields));
                        break;

                    // FORTS/OPTTRADE/ORDERBOOK/REPL/825
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/OPTTRADE/ORDERBOOK/REPL/825"):
                        // 825 must be tested here, before the broader OPTTRADE case. Below it, 825
                        // records would land in the SysEvents list.
                        ListTable13FortsOpttradeUserDealModel.Add(new Table13FortsOpttradeUserDealModel(cgateItem.Fields));
                        break;

                    // FORTS/OPTTRADE/ORDERBOOK/REPL/
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/OPTTRADE/ORDERBOOK/REPL/"):
                        // This pattern ends at "REPL/", so it matches every OPTTRADE stream that
                        // no case above has claimed. The 825 stream is tested above it.
                        ListTable12FortsOpttradeSysEventsModel.Add(new Table12FortsOpttradeSysEventsModel(cgateItem.Fields));
                        break;

                    // FORTS/ORDLOG/ORDERS_LOG/REPL/40
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/ORDLOG/ORDERS_LOG/REPL/40"):
                        // ORDLOG order rows reach this list two ways: here as raw records, and
                        // from AddStreamData with Symbol and ClassCode set. This method sets
                        // neither field.
                        ListTable14FortsOrdlogOrdersLogModel.Add(new Table14FortsOrdlogOrdersLogModel(cgateItem.Fields));
                        break;

                    // FORTS/ORDLOG/ORDERS_LOG/REPL/41
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/ORDLOG/ORDERS_LOG/REPL/41"):
                        // Multileg ORDLOG records are stored only through this case.
                        ListTable15FortsOrdlogMultilegOrdersLogModel.Add(new Table15FortsOrdlogMultilegOrdersLogModel(cgateItem.Fields));
                        break;

                    // FORTS/ORDLOG/ORDERS_LOG/REPL/44
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/ORDLOG/ORDERS_LOG/REPL/44"):
                        // ORDLOG heartbeats stored here leave ServerTime unchanged. Only the
                        // heartbeat branch of AddStreamData updates it.
                        ListTable16FortsOrdlogHeartBeatModel.Add(new Table16FortsOrdlogHeartBeatModel(cgateItem.Fields));
                        break;

                    // FORTS/ORDLOG/ORDERS_LOG/REPL/45
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/ORDLOG/ORDERS_LOG/REPL/45"):
                        // ORDLOG system events are stored here as they are, with no further
                        // processing in this class.
                        ListTable17FortsOrdlogSysEventsModel.Add(new Table17FortsOrdlogSysEventsModel(cgateItem.Fields));
                        break;

                    // FORTS/DEALS/REPL/609
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/DEALS/REPL/609"):
                        // FORTS/DEALS records stay in their own ListTable lists and never reach
                        // DealList, which only AddDeal fills.
                        ListTable18FortsDealsDealModel.Add(new Table18FortsDealsDealModel(cgateItem.Fields));
                        break;

                    // FORTS/DEALS/REPL/610
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/DEALS/REPL/610"):
                        // Multileg deals from the DEALS stream have no counterpart in
                        // AddStreamData, so this is their only way in.
                        ListTable19FortsDealsMultilegDealModel.Add(new Table19FortsDealsMultilegDealModel(cgateItem.Fields));
                        break;

                    // FORTS/DEALS/REPL/611
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/DEALS/REPL/611"):
                        ListTable20FortsDealsSysEventsModel.Add(new Table20FortsDealsSysEventsModel(cgateItem.Fields));
                        break;

                    // FORTS/DEALS/REPL/612
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/DEALS/REPL/612"):
                        ListTable21FortsDealsHeratBeatModel.Add(new Table21FortsDealsHeratBeatModel(cgateItem.Fields));
                        break;

                    // FORTS/FEE/REPL/870
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FEE/REPL/870"):
                        // The text "FORTS/FEE/REPL/871" is not contained in
                        // "FORTS/FUTORDERBOOK/ORDERS_LOG/REPL/871", so the Table24 case below
                        // still gets its own records even though both end in 871.
                        ListTable22FortsFeeReplAdjustedFeeModel.Add(new Table22FortsFeeReplAdjustedFeeModel(cgateItem.Fields));
                        break;

                    // FORTS/FEE/REPL/871
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FEE/REPL/871"):
                        // FEE system events are matched only by this pattern. The FUTORDERBOOK 871
                        // case comes later and differs in its section text.
                        ListTable23FortsFeeReplSysEventsModel.Add(new Table23FortsFeeReplSysEventsModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTORDERBOOK/ORDERS_LOG/REPL/871
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTORDERBOOK/ORDERS_LOG/REPL/871"):
                        // FUTORDERBOOK order log rows are stored only by this method, with no
                        // merge into OrdersList.
                        ListTable24FortsFutOrderBookOrdersLogModel.Add(new Table24FortsFutOrderBookOrdersLogModel(cgateItem.Fields));
                        break;

                    // FORTS/FUT/ORDERBOOK/REPL/186
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUT/ORDERBOOK/REPL/186"):
                        // The FUT and OPT order book info lists (this one and Table27) are filled
                        // only by this method.
                        ListTable25FortsFutOrderBookInfoModel.Add(new Table25FortsFutOrderBookInfoModel(cgateItem.Fields));
                        break;

                    // FORTS/OPT/ORDERBOOK/REPL/51
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/OPT/ORDERBOOK/REPL/51"):
                        // "FORTS/OPT/ORDERBOOK/REPL/51" and "FORTS/PART/REPL/51" share their final
                        // number but differ before it, so Contains keeps them apart.
                        ListTable26FortsOptOrderBookOrdersLogModel.Add(new Table26FortsOptOrderBookOrdersLogModel(cgateItem.Fields));
                        break;

                    // FORTS/OPT/ORDERBOOK/REPL/52
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/OPT/ORDERBOOK/REPL/52"):
                        ListTable27FortsOptOrderBookInfoModel.Add(new Table27FortsOptOrderBookInfoModel(cgateItem.Fields));
                        break;

                    // FORTS/ORDBOOK/ORDERS_LOG/REPL/58
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/ORDBOOK/ORDERS_LOG/REPL/58"):
                        // The ORDBOOK patterns 58 and 59 differ only in their last digit, and
                        // neither is a prefix of the other.
                        ListTable28FortsOrdBookOrdersLogModel.Add(new Table28FortsOrdBookOrdersLogModel(cgateItem.Fields));
                        break;

                    // FORTS/ORDBOOK/ORDERS_LOG/REPL/59
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/ORDBOOK/ORDERS_LOG/REPL/59"):
                        ListTable29FortsOrdBookInfoModel.Add(new Table29FortsOrdBookInfoModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTORDERBOOK/ORDERS_LOG/REPL/241
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTORDERBOOK/ORDERS_LOG/REPL/241"):
                        // FUTORDERBOOK has two cases, 871 above and 241 here. Neither text
                        // contains the other, so their order does not matter.
                        ListTable30FortsFutCommonModel.Add(new Table30FortsFutCommonModel(cgateItem.Fields));
                        break;

                    // FORTS/OPTORDERBOOK/ORDERS_LOG/REPL/242
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/OPTORDERBOOK/ORDERS_LOG/REPL/242"):
                        ListTable31FortsOptCommonOrdersLogModel.Add(new Table31FortsOptCommonOrdersLogModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTAGRGLASS/REPL/753
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTAGRGLASS/REPL/753"):
                        // Aggregated glass records are kept only as raw models and build no book
                        // structure in this class.
                        ListTable32FortsFutAgrGlassModel.Add(new Table32FortsFutAgrGlassModel(cgateItem.Fields));
                        break;

                    // FORTS/POS/REPL/100
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/POS/REPL/100"):
                        // Positions also come in through AddPosition. This case only stores the
                        // raw model and leaves PositionFuturesList unchanged.
                        ListTable33FortsPosPositionModel.Add(new Table33FortsPosPositionModel(cgateItem.Fields));
                        break;

                    // FORTS/POS/REPL/101
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/POS/REPL/101"):
                        // "FORTS/POS/REPL/101" and "FORTS/TN_PENALTY/REPL/101" differ in section,
                        // so neither case takes the other's records.
                        ListTable34FortsPosSysEventsModel.Add(new Table34FortsPosSysEventsModel(cgateItem.Fields));
                        break;

                    // FORTS/PART/REPL/51
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/PART/REPL/51"):
                        // The "FORTS_PART_REPL/part" branch of AddStreamData also fills this list
                        // and adds the client code to AccountsPair. Records stored here add no
                        // account.
                        ListTable35FortsPartPartModel.Add(new Table35FortsPartPartModel(cgateItem.Fields));
                        break;

                    // FORTS/PART/REPL/52
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/PART/REPL/52"):
                        ListTable36FortsPartPartSaModel.Add(new Table36FortsPartPartSaModel(cgateItem.Fields));
                        break;

                    // FORTS/PART/REPL/53
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/PART/REPL/53"):
                        ListTable37FortsPartSysEventsModel.Add(new Table37FortsPartSysEventsModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/DICTIONARIES/REPL/12
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/DICTIONARIES/REPL/12"):
                        ListTable38FortsFutInfoDeliveryReportModel.Add(new Table38FortsFutInfoDeliveryReportModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/DICTIONARIES/REPL/13
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/DICTIONARIES/REPL/13"):
                        ListTable39FortsFutInfoFutRejectedOrdersModel.Add(new Table39FortsFutInfoFutRejectedOrdersModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/DICTIONARIES/REPL/2
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/DICTIONARIES/REPL/2"):
                        // Under FUTINFO/DICTIONARIES the names ending in /12 and /13 are tested
                        // above, before this shorter /2 name. This order keeps their records out
                        // of this list.
                        ListTable40FortsFutInfoFutInterclInfoModel.Add(new Table40FortsFutInfoFutInterclInfoModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/DICTIONARIES/REPL/3
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/DICTIONARIES/REPL/3"):
                        // Each single-digit FUTINFO/DICTIONARIES pattern, /2 to /8, also matches a
                        // longer name that continues with more digits, such as "/30" for this /3
                        // pattern, unless an earlier case has taken it.
                        ListTable41FortsFutInfoFutBondRegistryModel.Add(new Table41FortsFutInfoFutBondRegistryModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/DICTIONARIES/REPL/4
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/DICTIONARIES/REPL/4"):
                        ListTable42FortsFutInfoFutBondIsinModel.Add(new Table42FortsFutInfoFutBondIsinModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/DICTIONARIES/REPL/5
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/DICTIONARIES/REPL/5"):
                        ListTable43FortsFutInfoFutBondNkdModel.Add(new Table43FortsFutInfoFutBondNkdModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/DICTIONARIES/REPL/6
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/DICTIONARIES/REPL/6"):
                        ListTable44FortsFutInfoFutBondNominalModel.Add(new Table44FortsFutInfoFutBondNominalModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/DICTIONARIES/REPL/7
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/DICTIONARIES/REPL/7"):
                        ListTable45FortsFutInfoUsdOnlineModel.Add(new Table45FortsFutInfoUsdOnlineModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/DICTIONARIES/REPL/8
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/DICTIONARIES/REPL/8"):
                        // /8 is the last single-digit DICTIONARIES pattern. No
                        // FUTINFO/DICTIONARIES name listed here starts with "REPL/8", so nothing
                        // else competes for it.
                        ListTable46FortsFutInfoFutVcbModel.Add(new Table46FortsFutInfoFutVcbModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/CURRENT_INFO/REPL/9
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/CURRENT_INFO/REPL/9"):
                        // CURRENT_INFO/REPL/9 is the only FUTINFO name in that section, so no
                        // other case can take its records.
                        ListTable47FortsFutInfoSessionModel.Add(new Table47FortsFutInfoSessionModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/MDDICT/REPL/10
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/MDDICT/REPL/10"):
                        ListTable48FortsFutInfoMultilegDictModel.Add(new Table48FortsFutInfoMultilegDictModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/SESS_CONTENTS/REPL/11
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/SESS_CONTENTS/REPL/11"):
                        ListTable49FortsFutInfoFutSessContentsModel.Add(new Table49FortsFutInfoFutSessContentsModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/SSTATE/REPL/14
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/SSTATE/REPL/14"):
                        // fut_instruments records stored here only extend this list. Instruments
                        // enter CurrentList only through AddSecurity, which AddStreamData calls.
                        ListTable50FortsFutInfoFutInstrumentsModel.Add(new Table50FortsFutInfoFutInstrumentsModel(cgateItem.Fields));
                        break;
                    // FORTS/FUTINFO/SSTATE/REPL/15
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/SSTATE/REPL/15"):
                        ListTable51FortsFutInfoDilerModel.Add(new Table51FortsFutInfoDilerModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/SSTATE/REPL/16
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/SSTATE/REPL/16"):
                        ListTable52FortsFutInfoInvestrModel.Add(new Table52FortsFutInfoInvestrModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/SESS_SETTL/REPL/17
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/SESS_SETTL/REPL/17"):
                        ListTable53FortsFutInfoFutSessSettlModel.Add(new Table53FortsFutInfoFutSessSettlModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/SYSTEM/REPL/18
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/SYSTEM/REPL/18"):
                        ListTable54FortsFutInfoSysMessagesModel.Add(new Table54FortsFutInfoSysMessagesModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/SSTATE/REPL/19
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/SSTATE/REPL/19"):
                        // The SSTATE patterns /14, /15, /16 and /19 are all two digits long and
                        // none is a prefix of another, so their order is free.
                        ListTable55FortsFutSettlementAccountModel.Add(new Table55FortsFutSettlementAccountModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/CLC/REPL/20
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/CLC/REPL/20"):
                        ListTable56FortsFutMarginTypeModel.Add(new Table56FortsFutMarginTypeModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/RISKPARAMS/REPL/21
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/RISKPARAMS/REPL/21"):
                        // The RISKPARAMS patterns /21 and /23 are unaffected by the DICTIONARIES
                        // /2 case above, because the section text differs.
                        ListTable57FortsFutInfoProhibitionModel.Add(new Table57FortsFutInfoProhibitionModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/RISKPARAMS/REPL/23
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/RISKPARAMS/REPL/23"):
                        ListTable58FortsFutInfoRatesModel.Add(new Table58FortsFutInfoRatesModel(cgateItem.Fields));
                        break;

                    // FORTS/FUTINFO/SYSTEM/REPL/24
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/FUTINFO/SYSTEM/REPL/24"):
                        ListTable59FortsFutInfoForSysEventsModel.Add(new Table59FortsFutInfoForSysEventsModel(cgateItem.Fields));
                        break;

                    // FORTS/OPTINFO/DICTIONARIES/REPL/25
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/OPTINFO/DICTIONARIES/REPL/25"):
                        // The OPTINFO/DICTIONARIES patterns /25, /26 and /28 are two digits long
                        // and do not contain one another.
                        ListTable60FortsOptInfoOptRejectedOrdersModel.Add(new Table60FortsOptInfoOptRejectedOrdersModel(cgateItem.Fields));
                        break;

                    // FORTS/OPTINFO/DICTIONARIES/REPL/26
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/OPTINFO/DICTIONARIES/REPL/26"):
                        ListTable61FortsOptInfoOptInterclInfoModel.Add(new Table61FortsOptInfoOptInterclInfoModel(cgateItem.Fields));
                        break;

                    // FORTS/OPTINFO/EXP_ORDERS/REPL/27
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/OPTINFO/EXP_ORDERS/REPL/27"):
                        ListTable62FortsOptInfoOptExpOrdersModel.Add(new Table62FortsOptInfoOptExpOrdersModel(cgateItem.Fields));
                        break;

                    // FORTS/OPTINFO/DICTIONARIES/REPL/28
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/OPTINFO/DICTIONARIES/REPL/28"):
                        ListTable63FortsOptInfoOptVcbModel.Add(new Table63FortsOptInfoOptVcbModel(cgateItem.Fields));
                        break;

                    // FORTS/OPTINFO/DICTIONARIES/CURRENT_INFO/REPL/29
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/OPTINFO/DICTIONARIES/CURRENT_INFO/REPL/29"):
                        // The extra CURRENT_INFO segment keeps this name and the plain
                        // OPTINFO/DICTIONARIES patterns from matching each other.
                        ListTable64FortsOptInfoOptSessContentsModel.Add(new Table64FortsOptInfoOptSessContentsModel(cgateItem.Fields));
                        break;

                    // FORTS/OPTINFO/SESS_SETTL/30
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/OPTINFO/SESS_SETTL/30"):
                        // Unlike the other patterns, this one has no "REPL/" segment. It matches
                        // only a stream Info that contains "SESS_SETTL/30" directly after
                        // "FORTS/OPTINFO/".
                        ListTable65FortsOptInfoOptSessSettlModel.Add(new Table65FortsOptInfoOptSessSettlModel(cgateItem.Fields));
                        break;

                    // FORTS/OPTINFO/SYSTEM/REPL/31
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/OPTINFO/SYSTEM/REPL/31"):
                        ListTable66FortsOptInfoForSysEventsModel.Add(new Table66FortsOptInfoForSysEventsModel(cgateItem.Fields));
                        break;

                    // FORTS/MISCINFO/REPL/752
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/MISCINFO/REPL/752"):
                        // Only this case matches the MISCINFO 752 stream. The other 75x numbers
                        // belong to the VOLAT and INFO sections.
                        ListTable67FortsMiscInfoReplVolatCoeffModel.Add(new Table67FortsMiscInfoReplVolatCoeffModel(cgateItem.Fields));
                        break;

                    // FORTS/MM/REPL/32
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/MM/REPL/32"):
                        // MM patterns /32 to /35 share their section and differ in the last digit
                        // only.
                        ListTable68FortsMmFutMmInfoModel.Add(new Table68FortsMmFutMmInfoModel(cgateItem.Fields));
                        break;

                    // FORTS/MM/REPL/33
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/MM/REPL/33"):
                        ListTable69FortsMmOptMmInfoModel.Add(new Table69FortsMmOptMmInfoModel(cgateItem.Fields));
                        break;

                    // FORTS/MM/REPL/34
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/MM/REPL/34"):
                        ListTable70FortsMmCsMmRuleModel.Add(new Table70FortsMmCsMmRuleModel(cgateItem.Fields));
                        break;

                    // FORTS/MM/REPL/35
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/MM/REPL/35"):
                        ListTable71FortsMmMmAgreementFilterModel.Add(new Table71FortsMmMmAgreementFilterModel(cgateItem.Fields));
                        break;

                    // FORTS/CLR/REPL/809
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/CLR/REPL/809"):
                        // CLR 809 and OPTTRADE 809 end alike but differ in section. The OPTTRADE
                        // broad pattern earlier needs "OPTTRADE" and cannot claim CLR records.
                        ListTable72FortsClrMoneyClearingModel.Add(new Table72FortsClrMoneyClearingModel(cgateItem.Fields));
                        break;

                    // FORTS/CLR/REPL/811
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/CLR/REPL/811"):
                        ListTable73FortsClrMoneyClearingSaModel.Add(new Table73FortsClrMoneyClearingSaModel(cgateItem.Fields));
                        break;

                    // FORTS/CLR/REPL/847
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/CLR/REPL/847"):
                        // 847 is tested here, above the shorter "FORTS/CLR/REPL/84" case further
                        // down, so 847 records stay in this list.
                        ListTable74FortsClrRateModel.Add(new Table74FortsClrRateModel(cgateItem.Fields));
                        break;

                    // FORTS/CLR/REPL/75
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/CLR/REPL/75"):
                        // CLR /75 and /76 are two digits long, and no earlier CLR pattern begins
                        // with "7".
                        ListTable75FortsClrFutPosModel.Add(new Table75FortsClrFutPosModel(cgateItem.Fields));
                        break;

                    // FORTS/CLR/REPL/76
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/CLR/REPL/76"):
                        ListTable76FortsClrOptPosModel.Add(new Table76FortsClrOptPosModel(cgateItem.Fields));
                        break;

                    // FORTS/CLR/REPL/816
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/CLR/REPL/816"):
                        // CLR 816 and 817 come before the /82 to /85 patterns. Neither begins with
                        // those digits, so that order has no effect on them.
                        ListTable77FortsClrFutPosSaModel.Add(new Table77FortsClrFutPosSaModel(cgateItem.Fields));
                        break;

                    // FORTS/CLR/REPL/817
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/CLR/REPL/817"):
                        ListTable78FortsClrOptPosSaModel.Add(new Table78FortsClrOptPosSaModel(cgateItem.Fields));
                        break;

                    // FORTS/CLR/REPL/82
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/CLR/REPL/82"):
                        // "FORTS/CLR/REPL/82" also takes a longer CLR name such as "…/REPL/820",
                        // unless an earlier case matched first.
                        ListTable79FortsClrFutSessSetlModel.Add(new Table79FortsClrFutSessSetlModel(cgateItem.Fields));
                        break;

                    // FORTS/CLR/REPL/83
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/CLR/REPL/83"):
                        ListTable80FortsClrOptSessSetlModel.Add(new Table80FortsClrOptSessSetlModel(cgateItem.Fields));
                        break;

                    // FORTS/CLR/REPL/84
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/CLR/REPL/84"):
                        // Placed after the 847 case, which keeps FORTS/CLR/REPL/847 records out of
                        // this list.
                        ListTable81FortsClrPledgeDeatilsModel.Add(new Table81FortsClrPledgeDeatilsModel(cgateItem.Fields));
                        break;

                    // FORTS/CLR/REPL/85
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/CLR/REPL/85"):
                        ListTable82FortsClrSysEventsForPlaza2Model.Add(new Table82FortsClrSysEventsForPlaza2Model(cgateItem.Fields));
                        break;

                    // TELSAVEL/FORTS/INDEX/REPL/21
                    case "Section[T]" when cgateItem.Stream.Info.Contains("TELSAVEL/FORTS/INDEX/REPL/21"):
                        // Both TELSAVEL patterns end in /21 but differ in the path before it, so
                        // each keeps its own records.
                        ListTable83FortsIndexTelsavelIndexModel.Add(new Table83FortsIndexTelsavelIndexModel(cgateItem.Fields));
                        break;

                    // TELSAVEL/INDEXLOG/INDEX_LOG/REPL/21
                    case "Section[T]" when cgateItem.Stream.Info.Contains("TELSAVEL/INDEXLOG/INDEX_LOG/REPL/21"):
                        ListTable84TelsavelIndexTelsavelIndexLogModel.Add(new Table84TelsavelIndexTelsavelIndexLogModel(cgateItem.Fields));
                        break;

                    // FORTS/VM/REPL/774
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/VM/REPL/774"):
                        // The four VM patterns 774, 775, 814 and 815 are all three digits long, so
                        // none is a prefix of another.
                        ListTable85FortsVmFutVmModel.Add(new Table85FortsVmFutVmModel(cgateItem.Fields));
                        break;

                    // FORTS/VM/REPL/775
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/VM/REPL/775"):
                        ListTable86FortsVmOptVmModel.Add(new Table86FortsVmOptVmModel(cgateItem.Fields));
                        break;

                    // FORTS/VM/REPL/814
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/VM/REPL/814"):
                        ListTable87FortsVmFutVmSaModel.Add(new Table87FortsVmFutVmSaModel(cgateItem.Fields));
                        break;

                    // FORTS/VM/REPL/815
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/VM/REPL/815"):
                        ListTable88FortsVmOptVmSaModel.Add(new Table88FortsVmOptVmSaModel(cgateItem.Fields));
                        break;

                    // FORTS/VOLAT/REPL/750
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/VOLAT/REPL/750"):
                        // "FORTS/VOLAT/REPL/750" and "FORTS/INFO/REPL/750" share the number but
                        // not the section, so they fill different lists.
                        ListTable89FotrsVolatVolatModel.Add(new Table89FotrsVolatVolatModel(cgateItem.Fields));
                        break;
                    // FORTS/INFO/REPL/739
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/INFO/REPL/739"):
                        // The INFO patterns 739 to 770 are all three digits long and none contains
                        // another.
                        ListTable90FortsInfoBaseContractsParamsModel.Add(new Table90FortsInfoBaseContractsParamsModel(cgateItem.Fields));
                        break;

                    // FORTS/INFO/REPL/740
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/INFO/REPL/740"):
                        ListTable91FortsInfoFuteresParamsModel.Add(new Table91FortsInfoFuteresParamsModel(cgateItem.Fields));
                        break;

                    // FORTS/INFO/REPL/745
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/INFO/REPL/745"):
                        ListTable92FortsInfoVirtualFuturesParamsModel.Add(new Table92FortsInfoVirtualFuturesParamsModel(cgateItem.Fields));
                        break;

                    // FORTS/INFO/REPL/750
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/INFO/REPL/750"):
                        ListTable93FortsInfoOptionsParamsModel.Add(new Table93FortsInfoOptionsParamsModel(cgateItem.Fields));
                        break;
                    // FORTS/INFO/REPL/756
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/INFO/REPL/756"):
                        ListTable94FortsInfoBrokerParamsModel.Add(new Table94FortsInfoBrokerParamsModel(cgateItem.Fields));
                        break;

                    // FORTS/INFO/REPL/761
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/INFO/REPL/761"):
                        ListTable95FortsInfoClientParamsModel.Add(new Table95FortsInfoClientParamsModel(cgateItem.Fields));
                        break;

                    // FORTS/INFO/REPL/770
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/INFO/REPL/770"):
                        ListTable96FortsInfoSysEvents.Add(new Table96FortsInfoSysEvents(cgateItem.Fields));
                        break;

                    // FORTS/TN_PENALTY/REPL/101
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/TN_PENALTY/REPL/101"):
                        // TN_PENALTY has two patterns, 101 and 103, which do not overlap.
                        ListTable97FortsTnPenaltyFeeAllModel.Add(new Table97FortsTnPenaltyFeeAllModel(cgateItem.Fields));
                        break;

                    // FORTS/TN_PENALTY/REPL/103
                    case "Section[T]" when cgateItem.Stream.Info.Contains("FORTS/TN_PENALTY/REPL/103"):
                        ListTable98FortsTnPenaltyFeeTnModel.Add(new Table98FortsTnPenaltyFeeTnModel(cgateItem.Fields));
                        break;

                    // MOEX/RATES/CURR_ONLINE/REPL/17
                    case "Section[T]" when cgateItem.Stream.Info.Contains("MOEX/RATES/CURR_ONLINE/REPL/17"):
                        // This is the last case. The switch has no default, so an item that
                        // matches nothing falls out here unstored.
                        ListTable99MoexRatesCurrOnlineModel.Add(new Table99MoexRatesCurrOnlineModel(cgateItem.Fields));
                        break;
                }
                // Runs for every item reached in the loop, whether a case matched or not. A record
                // with another TableName, or with a stream that no case names, is dropped here and
                // never stored. Leaving this out would make every later call add the same records
                // again.
                cgateItem.Fields = new List<FieldMessage>();
            }
        }

        #endregion

        #region Потоки Plaza2

        /// <summary> Пары счет/код клиента: клиенты фирмы и коды, встреченные в заявках и позициях </summary>
        public List<AccountsPair> AccountsPair { get; set; }

        /// <summary> Время сервера по последнему сообщению потоков </summary>
        public System.DateTime ServerTime { get; set; }

        /// <summary> Потоки передали начальное состояние и идут онлайн </summary>
        public bool IsOnline { get; set; }

        /// <summary>
        /// Returns IsOnline unchanged. This class never assigns IsOnline, so it stays false until a
        /// caller sets the property.
        /// </summary>
        public bool MarketDataServerConnected()
        {
            return IsOnline;
        }

        /// <summary>
        /// Returns the first security in CurrentList whose Seccode equals instrument. A null
        /// classCode skips the class check, so when two classes share a ticker, the one earlier in
        /// the list wins. Returns null when nothing matches.
        /// </summary>
        public ISecurity GetSecurity(string instrument, string classCode)
        {
            return CurrentList.FirstOrDefault(s => s.Seccode == instrument && (classCode == null || s.ClassCode == classCode));
        }

        /// <summary>
        /// Looks only at SecurityCGate entries, which AddSecurity creates, so securities of other
        /// types in CurrentList are ignored. The null-conditional returns null when no instrument
        /// has this ISIN id yet.
        /// </summary>
        public string GetSeccodeByIsin(int isinId)
        {
            return CurrentList.OfType<SecurityCGate>().FirstOrDefault(s => s.IsinId == isinId)?.Seccode;
        }

        /// <summary>
        /// Описание полей таблиц, которые разбирает коннектор (поток/таблица схемы)
        /// </summary>
        private List<FieldMessage> GetFields(string stream, string table)
        {
            // Builds a key from stream and table, for example "FORTS_POS_REPL" and "position" give
            // "FORTS_POS_REPL/position". The switch compares ordinally, so the case must match
            // exactly. It returns the field's own list instance, so changes made by the caller
            // land in that field.
            switch (stream + "/" + table)
            {
                case "FORTS_FUTTRADE_REPL/orders_log": return Table1FortsFuttradeOrdersLogFields;
                case "FORTS_FUTTRADE_REPL/deal": return Table3FortsFuttradeDealFields;
                case "FORTS_ORDLOG_REPL/orders_log": return Table14FortsOrdlogOrdersLogFields;
                case "FORTS_ORDLOG_REPL/heartbeat": return Table16FortsOrdlogHeartBeatFields;
                case "FORTS_POS_REPL/position": return Table33FortsPosPositionFields;
                case "FORTS_PART_REPL/part": return Table35FortsPartPartFields;
                case "FORTS_FUTINFO_REPL/fut_instruments": return Table50FortsFutInfoFutInstrumentsFields;
            }
            // Any other stream/table pair gets null. SetScheme skips such tables, and the switch
            // in AddStreamData has a case only for the seven keys handled here.
            return null;
        }

        /// <summary>
        /// Схема потока: поля каждой таблицы получают имена и номера по ее описанию
        /// </summary>
        public void SetScheme(string stream, ru.micexrts.cgate.SchemeDesc scheme)
        {
            // Runs over every message of the scheme, but only the seven tables known to GetFields
            // are rebuilt.
            foreach (var message in scheme.messages)
            {
                var fields = GetFields(stream, message.name);
                if (fields == null) continue;
                // Clearing first makes a second SetScheme call for the same stream replace the
                // descriptions rather than append to them.
                fields.Clear();
                // One FieldMessage per schema field, indexed by position. A message with three
                // fields gets Index 0, 1 and 2.
                for (var i = 0; i < message.fields.Count; i++)
                    fields.Add(new FieldMessage { Index = i });
                // Gives DynamicCreateFields.SetFields the indexed list and the message description
                // to fill in the remaining details.
                DynamicCreateFields.SetFields(fields, message);
            }
        }

        /// <summary>
        /// Строка таблицы потока: разбор моделью таблицы и перенос в таблицы терминала
        /// </summary>
        public void AddStreamData(string stream, ru.micexrts.cgate.message.StreamDataMessage mes)
        {
            // Fetched before the switch. Every case there uses one of the seven keys GetFields
            // knows, so a case that runs never gets null.
            var fields = GetFields(stream, mes.MsgName);
            switch (stream + "/" + mes.MsgName)
            {
                case "FORTS_FUTTRADE_REPL/orders_log":
                    // AddOrder returns early on a null row. The other branches use their parsed
                    // row directly.
                    AddOrder(Table1FortsFuttradeOrdersLogModel.Parse(mes, fields));
                    break;
                case "FORTS_FUTTRADE_REPL/deal":
                    AddDeal(Table3FortsFuttradeDealModel.Parse(mes, fields));
                    break;
                case "FORTS_ORDLOG_REPL/orders_log":
                    var row = Table14FortsOrdlogOrdersLogModel.Parse(mes, fields);
                    // Set before storing, from CurrentList. If the instrument has not arrived yet,
                    // Symbol stays null on this row.
                    row.Symbol = GetSeccodeByIsin(row.IsinId);
                    row.ClassCode = Adapter.Config.ConfigTermins.ClasscodeSpbfut;
                    // ORDLOG order rows are only stored and do not touch OrdersList, which holds
                    // FUTTRADE orders only.
                    ListTable14FortsOrdlogOrdersLogModel.Add(row);
                    break;
                case "FORTS_ORDLOG_REPL/heartbeat":
                    var heartBeat = Table16FortsOrdlogHeartBeatModel.Parse(mes, fields);
                    ListTable16FortsOrdlogHeartBeatModel.Add(heartBeat);
                    // Right-to-left assignment: the heartbeat time goes to
                    // Model.CGate.Adapter.ServerTime first, and that same value to this instance's
                    // ServerTime.
                    ServerTime = Model.CGate.Adapter.ServerTime = heartBeat.ServerTime;
                    break;
                case "FORTS_POS_REPL/position":
                    // A position row is parsed and merged right away. If its ISIN is unknown at
                    // that moment, the position gets a null Symbol.
                    AddPosition(Table33FortsPosPositionModel.Parse(mes, fields));
                    break;
                case "FORTS_FUTINFO_REPL/fut_instruments":
                    // Instrument rows are what make GetSeccodeByIsin work, so they should come
                    // before orders, deals and positions.
                    AddSecurity(Table50FortsFutInfoFutInstrumentsModel.Parse(mes, fields));
                    break;
                case "FORTS_PART_REPL/part":
                    var part = Table35FortsPartPartModel.Parse(mes, fields);
                    ListTable35FortsPartPartModel.Add(part);
                    // Every part row offers its client code to AccountsPair. Empty and repeated
                    // codes are filtered out in AddAccount.
                    AddAccount(part.ClientCode);
                    break;
            }
        }

        /// <summary>
        /// AccountsPair is created by the constructor loop, so Any can run at once. Duplicates are
        /// checked by ClientCode alone.
        /// </summary>
        private void AddAccount(string clientCode)
        {
            if (string.IsNullOrEmpty(clientCode) || AccountsPair.Any(pair => pair.ClientCode == clientCode)) return;
            // Account is set to the client code itself, with the SPBFUT class constant from
            // ConfigTermins.
            AccountsPair.Add(new AccountsPair { Account = clientCode, ClientCode = clientCode, TypeClass = Adapter.Config.ConfigTermins.ClasscodeSpbfut });
        }

        private void AddSecurity(Table50FortsFutInfoFutInstrumentsModel row)
        {
            ListTable50FortsFutInfoFutInstrumentsModel.Add(row);
            // Matching is by IsinId among SecurityCGate entries only, without regard to class
            // code.
            var security = CurrentList.OfType<SecurityCGate>().FirstOrDefault(s => s.IsinId == row.IsinId);
            if (security == null)
            {
                // A new entry starts with only IsinId and ClassCode. The assignments below set the
                // rest.
                security = new SecurityCGate { IsinId = row.IsinId, ClassCode = Adapter.Config.ConfigTermins.ClasscodeSpbfut };
                CurrentList.Add(security);
            }
            // Every assignment from here on runs for both new and existing entries, so the latest
            // fut_instruments row for an ISIN overwrites all these values. Seccode becomes
            // ShortIsin, which GetSecurity and GetSeccodeByIsin then return and compare.
            security.Seccode = row.ShortIsin;
            security.Isin = row.Isin;
            security.ShortName = row.Name;
            security.MinStep = row.MinStep;
            security.Accuracy = row.Roundto;
            security.LotSize = row.LotVolume;
            security.PointCost = row.StepPrice;
            security.LastPrice = row.LastClQuote;
            security.DateExpire = row.DExp;
        }

        /// <summary>
        /// Журнал своих заявок: заявка добавлена (action 1), исполнена сделкой (2) или снята (0)
        /// </summary>
        private void AddOrder(Table1FortsFuttradeOrdersLogModel row)
        {
            // Lets a null parse result pass without being stored or merged.
            if (row == null) return;
            // The raw row is stored first, before merging, so the table keeps every row even when
            // the order already exists.
            ListTable1FortsFuttradeOrdersLogModel.Add(row);
            // The order number is IdOrd as text, and it is the only key used to find an existing
            // order.
            var number = row.IdOrd.ToString();
            var order = OrdersList.OfType<OrderCGateModel>().FirstOrDefault(o => o.Number == number);
            if (order == null)
            {
                // Created from the first row seen for this number. Later rows change only Balance
                // and Status, so Symbol, Price and Quantity keep their first values. Dir 1 means
                // buy, and any other Dir value gives sell.
                order = new OrderCGateModel
                {
                    Number = number,
                    Id = row.ExtId.ToString(),
                    Symbol = GetSeccodeByIsin(row.IsinId),
                    ClassCode = Adapter.Config.ConfigTermins.ClasscodeSpbfut,
                    Account = row.ClientCode,
                    ClientCode = row.ClientCode,
                    Operation = row.Dir == 1 ? Adapter.Config.ConfigTermins.Buy : Adapter.Config.ConfigTermins.Sell,
                    Price = row.Price,
                    Quantity = row.Amount,
                    Comment = row.Comment,
                    Time = row.Moment
                };
                OrdersList.Add(order);
                // The client code is registered only when a new order is created.
                AddAccount(row.ClientCode);
            }
            // Balance follows the latest AmountRest. For example, a 10-lot order with a 4-lot fill
            // shows 6.
            order.Balance = row.AmountRest;
            // Action 0 means Cancel whatever the rest. Otherwise a rest of 0 means Performed, and
            // anything else Active. Action 2 with rest 0 gives Performed, Action 1 with rest 5
            // gives Active, and Action 0 with rest 5 gives Cancel.
            order.Status = row.Action == 0 ? Adapter.Config.ConfigTermins.Cancel
                : row.AmountRest == 0 ? Adapter.Config.ConfigTermins.Performed : Adapter.Config.ConfigTermins.Active;
        }

        /// <summary>
        /// Своя сделка: своя сторона - та, у которой есть код клиента (у сделки двух своих клиентов - обе)
        /// </summary>
        private void AddDeal(Table3FortsFuttradeDealModel row)
        {
            // Stored before the duplicate check, so the raw table keeps repeated deal rows too.
            ListTable3FortsFuttradeDealModel.Add(row);
            var number = row.IdDeal.ToString();
            // Both sides of a deal share one NumberTrade. Once any entry with this number exists,
            // later rows for the same deal add nothing to DealList.
            if (DealList.Any(d => d.NumberTrade == number)) return;
            // A side counts as the account's own when its client code is non-empty.
            var own = !string.IsNullOrEmpty(row.CodeBuy);
            // The sides to record: CodeBuy "A" and CodeSell "B" give {true, false}, two entries;
            // "A" and "" give {true}; "" and "B" give {false}. With both empty the array is
            // {false}, so one sell entry with an empty client code is added.
            foreach (var isBuy in own && !string.IsNullOrEmpty(row.CodeSell) ? new[] { true, false } : new[] { own })
            {
                // The client code of the side being recorded also serves as the Account, and no
                // account is registered from deals.
                var clientCode = isBuy ? row.CodeBuy : row.CodeSell;
                // Volume is price times amount, for example 100.5 × 3 = 301.5. Order and Comment
                // come from the same side as Operation.
                DealList.Add(new DealCGateModel
                {
                    NumberTrade = number,
                    Order = (isBuy ? row.IdOrdBuy : row.IdOrdSell).ToString(),
                    DateTrade = row.Moment,
                    Symbol = GetSeccodeByIsin(row.IsinId),
                    ClassCode = Adapter.Config.ConfigTermins.ClasscodeSpbfut,
                    Operation = isBuy ? Adapter.Config.ConfigTermins.Buy : Adapter.Config.ConfigTermins.Sell,
                    Account = clientCode,
                    ClientCode = clientCode,
                    Price = row.Price,
                    Quantity = row.Amount,
                    Volume = row.Price * row.Amount,
                    Comment = isBuy ? row.CommentBuy : row.CommentSell
                });
            }
        }

        /// <summary>
        /// Позиция по инструменту: строка потока заменяет прежнюю
        /// </summary>
        private void AddPosition(Table33FortsPosPositionModel row)
        {
            // The raw row is kept whether or not a matching position exists.
            ListTable33FortsPosPositionModel.Add(row);
            // Worked out again for every row, so once the instrument has arrived, later rows get a
            // real Symbol.
            var symbol = GetSeccodeByIsin(row.IsinId);
            // The key is client code plus Symbol. A null Symbol matches only an entry whose Symbol
            // is also null, so rows for the same ISIN before and after its instrument arrived fall
            // under different entries.
            var position = PositionFuturesList.OfType<PosCGateModel>().FirstOrDefault(p => p.ClientCode == row.ClientCode && p.Symbol == symbol);
            if (position == null)
            {
                position = new PosCGateModel { ClientCode = row.ClientCode, Symbol = symbol };
                PositionFuturesList.Add(position);
                // The client code is registered only when a position entry is first created.
                AddAccount(row.ClientCode);
            }
            // All six values below are overwritten from the row. For example, OpenQty 2, BuysQty 3
            // and SellsQty 1 give an entry with those numbers, and Balance set from Pos.
            position.EnterEmptyPos = row.OpenQty;
            position.CurrentLongPos = row.BuysQty;
            position.CurrentShortPos = row.SellsQty;
            position.Balance = row.Pos;
            position.EffectPricePos = row.Waprice;
            position.CostPos = row.NetVolumeRur;
        }

        #endregion
        
    }
}
