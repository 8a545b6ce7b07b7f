namespace ConstructorLib.Logic
{
    /// <summary>
    /// Идентификаторы блоков и их код на C#. Id блока функции или класса - имя из кода, пропущенное
    /// через BlockLanguage.GenerateId (BuyAtMarket - buy_at_market), так разбор кода находит блок по имени.
    /// </summary>
    public partial class BlockLanguage
    {
        /// <summary>
        /// Ids are matched as exact strings, so changing a value stops the block with the old id
        /// from being found. Keep spellings such as "more_eqal" exactly as written.
        /// </summary>
        public const string LogicAnd = "logic_and";
        public const string LogicOr = "logic_or";
        public const string LogicNo = "logic_no";
        public const string LogicUnequal = "logic_not_equal";
        public const string LogicEqual = "logic_equal";
        public const string LogicGreater = "more";
        public const string LogicGreaterEqual = "more_eqal";
        public const string LogicLess = "less";
        public const string LogicLessEqual = "less_eqal";
        /// <summary>
        /// Each _cs constant is the C# text for the block with the same base name; for example,
        /// LogicAnd becomes &amp;&amp;.
        /// </summary>
        public const string LogicAnd_cs = "&&";
        public const string LogicOr_cs = "||";
        public const string LogicNo_cs = "!";
        public const string LogicUnequal_cs = "!=";
        public const string LogicEqual_cs = "==";

        /// <summary>
        /// "equal" is grouped with plus_equal and minus_equal. The comparison block is LogicEqual,
        /// "logic_equal", so do not swap the two.
        /// </summary>
        public const string MathEqual = "equal";
        public const string MathMinusEqual = "minus_equal";
        public const string MathPlusEqual = "plus_equal";
        public const string MathMinus = "minus";
        public const string MathPlus = "plus";
        public const string MathMultiply = "multiply";
        public const string MathDivide = "divide";
        public const string MathLeftBracket = "l_bracket";
        public const string MathRightBracket = "r_bracket";
        public const string MathLeftActionBracket = "l_action_bracket";
        public const string MathRightActionBracket = "r_action_bracket";
        public const string MathSin = "math_sin";
        public const string MathAbs = "math_abs";
        public const string MathRound = "math_round";
        public const string MathLog = "math_log";

        public const string CandleSeriesCount = "сandle_сount";
        public const string IndexByCandleSeries = "index_bar";
        public const string ContinueKeyword = "continue";
        public const string BreakKeyword = "break";
        public const string ReturnKeyword = "return";
        public const string MarketPosition = "market_position";
        public const string DeclareMethod = "declare_method";
        public const string CrossOver = "cross_over";
        /// <summary>
        /// The _cs form is the method name in code, and the id is that name passed through
        /// GenerateId: CrossOver gives cross_over.
        /// </summary>
        public const string CrossOver_cs = "CrossOver";
        public const string CrossUnder = "cross_under";
        public const string CrossUnder_cs = "CrossUnder";

        // Серии свечей: id совпадают с полями класса i_candles_series в ClassLibrary
        public const string CandleSeries_close = "close_series";
        public const string CandleSeries_datetime = "date_time_candle";
        public const string CandleSeries_high = "high_series";
        public const string CandleSeries_low = "low_series";
        public const string CandleSeries_median = "median_series";
        public const string CandleSeries_oi = "oi";
        public const string CandleSeries_open = "open_series";
        public const string CandleSeries_typical = "typical_series";
        public const string CandleSeries_volbuy = "vol_buy";
        public const string CandleSeries_volsell = "vol_sell";
        public const string CandleSeries_volume = "volume";

        /// <summary>
        /// These spellings do not follow one pattern across sides (buy_atclose, sell_at_close), so
        /// use the constants rather than composing ids.
        /// </summary>
        public const string BuyTrade_SignalName = "buy_at_market";
        public const string BuyTrade_SignalNameLimitPrice = "buy_at_limit";
        public const string BuyTrade_SignalNameStopPrice = "buy_greater";
        public const string BuyTrade_SignalNameClosePrice = "buy_atclose";
        public const string SellTrade_SignalName = "sell_at_market";
        public const string SellTrade_SignalNameClosePrice = "sell_at_close";
        public const string SellTrade_SignalNameLimitPrice = "sell_at_profit";
        public const string SellTrade_SignalNameStopPrice = "sell_at_stop";
        public const string SellTrade_SignalProfitLossOffset = "sell_at_tralling_profit";
        public const string ShortTrade_SignalName = "short_at_market";
        public const string ShortTrade_SignalNameClosePrice = "short_at_close";
        public const string ShortTrade_SignalNameLimitPrice = "short_at_limit";
        public const string ShortTrade_SignalNameStopPrice = "short_less";
        public const string CoverTrade_SignalName = "cover_at_market";
        public const string CoverTrade_SignalNameClosePrice = "cover_at_close";
        public const string CoverTrade_SignalNameLimitPrice = "cover_at_profit";
        public const string CoverTrade_SignalNameStopPrice = "cover_at_stop";
        public const string CoverTrade_SignalProfitLossOffset = "cover_at_tralling_profit";
    }

    /// <summary>
    /// Id блоков циклов и условий
    /// </summary>
    public static class LoopLanguage
    {
        public const string If = "if";
        public const string While = "while";
        public const string VarInc = "for+";
        public const string VarDec = "for-";
        public const string Else = "else";
    }

    /// <summary>
    /// Id классов из ClassLibrary, блоков объектов и названия типов списка
    /// </summary>
    public static class ClassLanguage
    {
        /// <summary>
        /// Declare ids extend the class id: param_optimization plus _declareObj gives
        /// DeclareParamOptimization.
        /// </summary>
        public const string ParamOptimization = "param_optimization";
        /// <summary>
        /// This value keeps its own casing rather than snake case, so match it exactly as written.
        /// </summary>
        public const string ChangeParamOptimization = "ChangeParamOptimization";
        /// <summary>
        /// This is the same string as CreateVarFromListFunction.ValueDateTime, so a lookup across
        /// both tables cannot tell the two apart.
        /// </summary>
        public const string DateTime = "date_time";
        public const string FinInfo = "fin_info_class";
        public const string Candles = "candles";
        public const string ICandlesSeries = "i_candles_series";
        public const string LongPos = "LongPos";
        public const string ShortPos = "ShortPos";
        public const string UserChartPropModel = "user_chart_prop_model";
        public const string AddInfoToOrder = "add_info_to_order";
        public const string DataType = "dataType";
        public const string Elements = "elements";
        /// <summary>
        /// These values are the C# keywords for the matching types.
        /// </summary>
        public const string Integer = "int";
        public const string String = "string";
        public const string Double = "double";
        public const string RangeBarCol = "RangeBarCol";
    }

    /// <summary>
    /// Id блоков функций робота
    /// </summary>
    public static class FuncLanguage
    {
        public const string AddLogRobot = "add_log_robot";
        public const string SendStandartStopFromForm = "send_standart_stop_from_form";
        public const string SendTimePosCloseFromForm = "send_time_pos_close_from_form";
    }

    /// <summary>
    /// Имена функций робота в коде
    /// </summary>
    public static class FuncLanguageConstructor
    {
        /// <summary>
        /// These pair with FuncLanguage: GenerateId of SendStandartStopFromForm gives
        /// send_standart_stop_from_form. SendClosePosOnRiskFromForm has no block id there.
        /// </summary>
        public const string SendStandartStopFromForm = "SendStandartStopFromForm";
        public const string SendTimePosCloseFromForm = "SendTimePosCloseFromForm";
        public const string SendClosePosOnRiskFromForm = "SendClosePosOnRiskFromForm";
    }

    /// <summary>
    /// Id блоков объявления переменных
    /// </summary>
    public static class BlockLanguageConstructor
    {
        /// <summary>
        /// Each id is declare_var_func_ plus the type in snake case; for example, DateTime gives
        /// date_time.
        /// </summary>
        public const string DeclareVarFunc_var = "declare_var_func_var";
        public const string DeclareVarFunc_list = "declare_var_func_list";
        public const string DeclareVarFunc_int = "declare_var_func_int";
        public const string DeclareVarFunc_double = "declare_var_func_double";
        public const string DeclareVarFunc_string = "declare_var_func_string";
        public const string DeclareVarFunc_bool = "declare_var_func_bool";
        public const string DeclareVarFunc_DateTime = "declare_var_func_date_time";
    }

    /// <summary>
    /// Id блоков значений и объявления объектов из списков (ParamOptimization, индикаторы)
    /// </summary>
    public static class CreateVarFromListFunction
    {
        public const string ValueNumber = "num";
        public const string ValueString = "str";
        public const string ValueBool = "bool_val";
        public const string ValueList = "lst";
        public const string ValueColor = "color";
        public const string ValueDateTime = "date_time";
        public const string DeclareParamOptimization = "param_optimization_declareObj";
        /// <summary>
        /// Each id is create_indicator_declareObj plus the indicator name in snake case; for
        /// example, BollinderBands gives _bollinder_bands. Envelopes and ChaikinVolatility from
        /// IndicatorNames have no id here.
        /// </summary>
        public const string DeclareIndicatorObject = "create_indicator_declareObj";
        public const string DeclareIndicatorObject_Ac = "create_indicator_declareObj_ac";
        public const string DeclareIndicatorObject_Ad = "create_indicator_declareObj_ad";
        public const string DeclareIndicatorObject_Adx = "create_indicator_declareObj_adx";
        public const string DeclareIndicatorObject_Adx2 = "create_indicator_declareObj_adx2";
        public const string DeclareIndicatorObject_Ama = "create_indicator_declareObj_ama";
        public const string DeclareIndicatorObject_Alligator = "create_indicator_declareObj_alligator";
        public const string DeclareIndicatorObject_Ao = "create_indicator_declareObj_ao";
        public const string DeclareIndicatorObject_Atr = "create_indicator_declareObj_atr";
        public const string DeclareIndicatorObject_BollinderBands = "create_indicator_declareObj_bollinder_bands";
        public const string DeclareIndicatorObject_Cci = "create_indicator_declareObj_cci";
        public const string DeclareIndicatorObject_ChaikinOscillator = "create_indicator_declareObj_chaikin_oscillator";
        public const string DeclareIndicatorObject_CumulVolume = "create_indicator_declareObj_cumul_volume";
        public const string DeclareIndicatorObject_DiPlus = "create_indicator_declareObj_di_plus";
        public const string DeclareIndicatorObject_Fractals = "create_indicator_declareObj_fractals";
        public const string DeclareIndicatorObject_FractalsDotted = "create_indicator_declareObj_fractals_dotted";
        public const string DeclareIndicatorObject_Ichimoku = "create_indicator_declareObj_ichimoku";
        public const string DeclareIndicatorObject_Macd = "create_indicator_declareObj_macd";
        public const string DeclareIndicatorObject_Momentum = "create_indicator_declareObj_momentum";
        public const string DeclareIndicatorObject_MovingAvarage = "create_indicator_declareObj_moving_avarage";
        public const string DeclareIndicatorObject_Osma = "create_indicator_declareObj_osma";
        public const string DeclareIndicatorObject_ParabolicSar = "create_indicator_declareObj_parabolic_sar";
        public const string DeclareIndicatorObject_Pivot = "create_indicator_declareObj_pivot";
        public const string DeclareIndicatorObject_PriceChannel = "create_indicator_declareObj_price_channel";
        public const string DeclareIndicatorObject_Rsi = "create_indicator_declareObj_rsi";
        public const string DeclareIndicatorObject_Stochastic = "create_indicator_declareObj_stochastic";
        public const string DeclareIndicatorObject_Trix = "create_indicator_declareObj_trix";
        public const string DeclareIndicatorObject_VolBuySell = "create_indicator_declareObj_vol_buy_sell";
        public const string DeclareIndicatorObject_Volume = "create_indicator_declareObj_volume";
        public const string DeclareIndicatorObject_Vwap = "create_indicator_declareObj_vwap";
        public const string DeclareIndicatorObject_WilliamsPercentsR = "create_indicator_declareObj_williams_percents_r";
    }

    /// <summary>
    /// Id служебных блоков
    /// </summary>
    public static class LogicKeyword
    {
        public const string ExecuteFunction = "execute";
    }

    /// <summary>
    /// Индикаторы в порядке списка ClassLibrary.Script_EnumIndicators
    /// </summary>
    public enum IndicatorNames
    {
        /// <summary>
        /// A member's position sets its numeric value: Ac is 0, WilliamsPercentsR is 29 and
        /// ChaikinVolatility is 31. Inserting or reordering members shifts every later value and
        /// breaks the match with Script_EnumIndicators, so append new members at the end.
        /// </summary>
        Ac, Ad, Adx, Adx2, Ama, Alligator, Ao, Atr, BollinderBands, Cci, ChaikinOscillator, CumulVolume, DiPlus,
        Fractals, FractalsDotted, Ichimoku, Macd, Momentum, MovingAvarage, Osma, ParabolicSar, Pivot, PriceChannel,
        Rsi, Stochastic, Trix, VolBuySell, Volume, Vwap, WilliamsPercentsR, Envelopes, ChaikinVolatility
    }

    /// <summary>
    /// Категория блоков палитры: заголовок и блоки
    /// </summary>
    public class FunctionCategoryModel
    {
        public string Name { get; set; }
        /// <summary>
        /// Items starts as an empty collection, so it is not null unless replaced. The class raises
        /// no change notifications, so a view bound to Name or Items does not see either one
        /// replaced; change the collection's contents instead.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Config.BlockInfo> Items { get; set; } = new System.Collections.ObjectModel.ObservableCollection<Config.BlockInfo>();
    }
}
