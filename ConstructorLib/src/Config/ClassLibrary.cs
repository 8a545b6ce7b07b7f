/*
 * Builds, on request, the designer's description of a script-visible class. One static lookup
 * turns a string id into a ClassInfo whose VarMethodList holds field and method blocks, and for
 * some ids also a Constructor block. Field blocks come from Initialization.SetCommonBlock, and
 * methods and constructors from SetFunctionBlock. A member typed as another catalogued class gets
 * its ClassInfo by calling the same lookup again with that class's id, so one call can build a
 * whole tree of catalogues. Arguments offering a fixed choice take one of the three static lists
 * at the end as their input collection, and each result runs GenerateProp before it is returned.
 */
using System;
using System.Collections.Generic;
using ConstructorLib.Logic;

namespace ConstructorLib.Config
{
    /// <summary>
    /// Static catalogue of the classes a designer block can expose. Each id maps to a ClassInfo
    /// listing the fields and methods the block offers, with its key, short and long captions and
    /// the C# member name. It holds no state apart from the three shared input lists at the bottom.
    /// </summary>
    public static class ClassLibrary
    {
       
        /// <summary>
        /// Builds a new ClassInfo for the given id on every call, and nothing is cached. Callers
        /// get their own BlockInfo objects and may change them without affecting later calls. An
        /// unknown id, null included, falls through to default and yields a ClassInfo with only the
        /// "blank" entry and no ClassNameCSharp. Nested types are built by recursive calls, so the
        /// graph of ids referencing ids must stay acyclic. If an id reached itself through any
        /// chain, the call would recurse until the stack overflows.
        /// </summary>
        public static ClassInfo GetClassInfoById(string id)
        {
            // The ClassInfo constructor must supply a usable VarMethodList, because the next
            // statement adds to it with no null check. ClassNameCSharp stays at whatever that
            // constructor sets for every id whose case never assigns it. Those ids are
            // i_statistic_deal, i_comission_setting_model, claster_candle_model,
            // claster_detail_model, i_glass_quotation, candle_model, scaner_param_model,
            // row_table_scaner, i_security, obj_class, and every id that reaches default.
            ClassInfo return_res = new ClassInfo();
            
            // Every result starts with the hidden "blank" entry, whatever the id, including
            // unknown ones. Any code that relies on an entry's position in VarMethodList therefore
            // sees "blank" at index 0.
            return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "blank", "", "", ""));
            // Ids are matched with ordinal string comparison, so a key must be passed exactly as
            // written here, character for character. A near spelling lands in default rather than
            // failing.
            switch (id)
            {
                // The position catalogue sets a C# class name but no Constructor, so only its
                // members are described. With the leading blank it ends up with 22 entries: 20
                // plain Hidden fields, then the statistic member at index 21, which carries a
                // nested catalogue.
                case "i_position":
                    {
                        return_res.ClassNameCSharp = "Position";
                        // Throughout this method, SetCommonBlock takes its arguments in this
                        // order: category, key, short caption, C# member name, long caption. The
                        // C# name is passed separately as the fourth string, so changing a key or
                        // a caption leaves it untouched.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "account", "Счет", "Account", "Счет"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "client_code", "Код клиента", "ClientCode", "Код клиента"));
                        // Short and long captions may differ, as here, or repeat each other, as
                        // for account and client_code. Both are plain text handed to the block and
                        // play no part in lookup.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "pos", "Тек. размер позиции", "Pos", "Текущий размер позиции"));
                        // is_real and is_del_pos are two independent flags. The long caption of
                        // is_real says that a position which is not real is historical.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_real", "Позиция реальная", "IsReal", "Позиция реальная, иначе историческая"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_del_pos", "Позиция удалена", "IsDelPos", "Позиция удалена"));
                        // Opening and closing quantities are two separate members next to pos. The
                        // catalogue sets no relation between them and the current size.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "quantity_open", "Кол-во на открытие", "QuantityOpen", "Количество на открытие"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "quantity_close", "Кол-во на закрытие", "QuantityClose", "Количество на закрытие"));
                        // Long and short are separate boolean members rather than one direction
                        // value. Nothing in this catalogue ties one to the negation of the other.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_long", "Позиция лонг", "IsLong", "Позиция лонг"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_short", "Позиция шорт", "IsShort", "Позиция шорт"));
                        // symbol and class_code together name the instrument. The same pair of
                        // keys appears in the statistic catalogue, where each is built as its own
                        // entry.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "symbol", "Код инструмента", "Symbol", "Код инструмента"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "class_code", "Код класса", "ClassCode", "Код класса"));
                        // info holds free user text, per its long caption. The statistic
                        // catalogue's comment member describes itself as identical to this field.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "info", "Доп. инфо", "Info", "Дополнительная пользовательская информация"));
                        // The entry group is bar, signal price, signal name and active-order flag.
                        // The exit group below repeats the same four kinds in the same order, so
                        // each entry member has an exit counterpart.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "entry_bar", "Бар откр. позиции", "EntryBar", "Бар открытия позиции"));
                        // Per its long caption, this is the signal price of the entry. The filled
                        // price is offered separately in the statistic catalogue as
                        // real_price_enter.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "entry_price", "Сигнал. цена откр.", "EntryPrice", "Сигнальная цена открытия позиции"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "entry_name_signal", "Сигнал на откр. позиции", "EntryNameSignal", "Сигнал на открытие позиции"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "entry_is_active", "Заявка на откр. позиции активна", "EntryIsActive", "Заявка на открытие позиции активна"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "exit_bar", "Бар выхода из позиции", "ExitBar", "Бар выхода из позиции"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "exit_price", "Сигнал. цена закр.", "ExitPrice", "Сигнальная цена закрытия позиции"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "exit_name_signal", "Сигнал на закр. позиции", "ExitNameSignal", "Сигнал на закрытие позиции"));
                        // exit_is_active is the last plain member. Only the nested statistic
                        // member follows it.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "exit_is_active", "Заявка на закр. позиции активна", "ExitIsActive", "Заявка на закрытие позиции активна"));
                        // The statistic member is typed as a nested class. Marking it Class and
                        // attaching the "i_statistic_deal" catalogue lets the designer expand its
                        // fields under the position block.
                        BlockInfo f = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "statistic", "Стат. данные позиции", "Statistic", "Статистические данные позиции");
                        // BlockType is stored as an int, hence the cast from the enum. It is set
                        // after SetCommonBlock returns, so it replaces whatever block type that
                        // call assigned. Every Class and List member in this method follows the
                        // same pattern.
                        f.BlockType = (int)Helper.BlockType.Class;
                        // The recursion is one level deep and terminates, because
                        // "i_statistic_deal" references no other id.
                        f.ClassInfo = GetClassInfoById("i_statistic_deal");
                        // The parent entry is added only after its nested ClassInfo is attached,
                        // so no Class entry ever sits in the list without its catalogue.
                        return_res.VarMethodList.Add(f);
                    }
                    // C# does not let one non-empty case section run into the next, so every case
                    // here closes with break.
                    break;
                // The full per-deal statistic catalogue, reached from the statistic member of
                // i_position. With blank it holds 42 entries: 41 plain Hidden fields and no nested
                // catalogues, so building it never recurses.
                case "i_statistic_deal":
                    {
                        // This id sets no ClassNameCSharp and no constructor. It serves only as a
                        // nested field catalogue for "i_position".
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "comment", "Комментарий", "Comment", "Пользовательский комментарий к позиции, идентичен полю Info в IPosition"));
                        // Several keys here, such as is_long, symbol and class_code, also occur in
                        // i_position. Each catalogue builds its own list, so a key repeated
                        // elsewhere produces a separate, unrelated entry there.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_historical_deal", "Позиция историческая", "IsHistoricalDeal", "Позиция историческая"));
                        // number_deal is, per its long caption, the deal number on the exchange.
                        // is_historical_deal beside it marks the deal as historical.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "number_deal", "Номер сделки", "NumberDeal", "Номер сделки на бирже"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_long", "Длинная позиция", "IsLong", "Длинная позиция"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "symbol", "Код инструмента", "Symbol", "Код инструмента"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "class_code", "Код класса инструмента", "ClassCode", "Код класса инструмента"));
                        // quantity is the deal size. signal_enter and signal_exit after it give
                        // the names of the opening and closing signals.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "quantity", "Размер", "Quantity", "Размер позиции"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "signal_enter", "Сигнал откр. позиции", "SignalEnter", "Сигнал открытия позиции"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "signal_exit", "Сигнал закр. позиции", "SignalExit", "Сигнал закрытия позиции"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_deal_close", "Позиция закрытия", "IsDealClose", "Позиция закрытия"));
                        // The hold length is the difference of two bar indices. For example,
                        // BarEnter 10 and BarExit 14 give 4.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "bar_hold_position", "Удержание позиции в барах", "BarHoldPosition", "Удержание позиции в барах = BarExit-BarEnter"));
                        // Here comission is a plain value. In fin_info_class the same key names a
                        // Class member that expands into i_comission_setting_model, so the shape
                        // behind a key depends on the catalogue it belongs to.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "comission", "Комиссия", "Comission", "Комиссия по инструменту"));
                        // bar_enter and bar_exit come after bar_hold_position, which is derived
                        // from them. List order sets only where each entry sits in VarMethodList
                        // and need not follow the derivation.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "bar_enter", "Бар откр. позиции", "BarEnter", "Бар открытия позиции"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "bar_exit", "Бар закр. позиции", "BarExit", "Бар закрытия позиции"));
                        // Each side of a deal has three price pairs: the signal prices here, the
                        // current prices and the actual prices further down. Every pair lists
                        // entry first, then exit.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "price_enter", "Сигнальная цена откр.", "PriceEnter", "Сигнальная цена открытия позиции"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "price_exit", "Сигнальная цена закр.", "PriceExit", "Сигнальная цена закрытия позиции"));
                        // The result of a deal is given in points, as a plain amount and in
                        // percent, followed by the accumulated total. The real_ members below
                        // repeat this set, with captions limiting them to real trading.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "profit_loss_point", "Прибыль/убыток пункты", "ProfitLossPoint", "Прибыль/убыток в пунктах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "profit_loss", "Прибыль/убыток", "ProfitLoss", "Прибыль/убыток"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "profit_loss_percents", "Прибыль/убыток проценты", "ProfitLossPercents", "Прибыль/убыток в процентах"));
                        // gross_profit_loss is the accumulated result, as opposed to the
                        // single-deal figures before it. real_gross_profit_loss is its
                        // real-trading counterpart.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "gross_profit_loss", "Накопленная прибыль/убыток", "GrossProfitLoss", "Накопленная прибыль/убыток"));
                        // MFE and MAE each come as a value and a point variant. Per the captions,
                        // MFE is the largest floating profit and MAE the largest floating loss
                        // while the position is held. For example, a long entered at 100 that
                        // reaches 108 and dips to 97 before exit has an MFE of 8 points and an MAE
                        // of 3 points.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "mfe", "Mfe", "Mfe", "Maximum Favorable Excursion. Максимальное благоприятное отклонение (максимальная плавающая прибыль) за время удержания позиции."));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "mfe_point", "Mfe пункты", "MfePoint", "Пункты Maximum Favorable Excursion. Максимальное благоприятное отклонение (максимальная плавающая прибыль) за время удержания позиции."));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "mae", "Mae", "Mae", "Maximum Adverse Excursion. Максимальное неблагоприятное отклонение (максимальный плавающий убыток) за время удержания позиции."));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "mae_point", "Mae пункты", "MaePoint", "Пункты Maximum Adverse Excursion. Максимальное неблагоприятное отклонение (максимальный плавающий убыток) за время удержания позиции."));
                        // The current prices are separate from the signal prices above. Per their
                        // captions, they are the current opening and closing prices of the
                        // position.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "price_enter_current", "Тек. цена откр.", "PriceEnterCurrent", "Текущая цена открытия позиции"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "price_exit_current", "Тек. цена закр.", "PriceExitCurrent", "Текущая цена закрытия позиции"));
                        // The actual entry and exit prices sit beside the signal and current
                        // prices, so all three versions of each price can be read from one deal.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_price_enter", "Факт. цена откр.", "RealPriceEnter", "Фактическая цена открытия позиции"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_price_exit", "Факт. цена закр.", "RealPriceExit", "Фактическая цена закрытия позиции"));
                        // The real_ result members mirror the plain ones in the same order:
                        // points, amount, percent, then the accumulated total.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_profit_loss_point", "Прибыль/убыток пункты (при реальной торговле)", "RealProfitLossPoint", "Прибыль/убыток (только при реальной торговле) в пунктах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_profit_loss", "Прибыль/убыток (при реальной торговле)", "RealProfitLoss", "Прибыль/убыток (только при реальной торговле)"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_profit_loss_percents", "Прибыль/убыток проценты (при реальной торговле)", "RealProfitLossPercents", "Прибыль/убыток (только при реальной торговле) в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_gross_profit_loss", "Реал. накопленный прибыль/убыток", "RealGrossProfitLoss", "Реальный накопленный прибыль/убыток"));
                        // The real MFE and MAE set mirrors the plain one above, point variants
                        // included, with captions marking them as real-trading values.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_mfe", "Реал. Mfe", "RealMfe", "Maximum Favorable Excursion (только при реальной торговле). Максимальное благоприятное отклонение (максимальная плавающая прибыль) за время удержания позиции."));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_mfe_point", "Реал. Mfe пункты", "RealMfePoint", "Maximum Favorable Excursion (только при реальной торговле). Максимальное благоприятное отклонение (максимальная плавающая прибыль) за время удержания позиции.Point"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_mae", "Реал. Mae", "RealMae", "Maximum Adverse Excursion (только при реальной торговле). Максимальное неблагоприятное отклонение (максимальный плавающий убыток) за время удержания позиции."));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_mae_point", "Реал. Mae пункты", "RealMaePoint", "Maximum Adverse Excursion (только при реальной торговле). Максимальное неблагоприятное отклонение (максимальный плавающий убыток) за время удержания позиции.Point"));
                        // Slippage is reported per side, once as an amount and once in percent,
                        // entry first and then exit. Each percent variant sits next to its amount
                        // rather than in a group of its own.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_slippage_enter", "Факт. проскал. в сделке на откр.", "RealSlippageEnter", "Фактическое проскальзывание в сделке на открытие"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_slippage_percent_enter", "Факт. проскал. в сделке на откр.", "RealSlippagePercentEnter", "Фактическое проскальзывание в сделке на открытие в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_slippage_exit", "Факт. проскал. в сделке на закр.", "RealSlippageExit", "Фактическое проскальзывание в сделке на закрытие"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_slippage_percent_exit", "Факт. проскал. в сделке на закр. проценты", "RealSlippagePercentExit", "Фактическое проскальзывание в сделке на закрытие в процентах"));
                        // Per its caption, the hold time is in seconds, so a deal held for one
                        // hour and thirty minutes reads 5400. It is the last member of this
                        // catalogue.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "time_hold_position", "Время удержания позиции", "TimeHoldPosition", "Время удержания позиции в секундах"));
                    }
                    break;
                // This case is the only one that passes a list of alternative constructor blocks
                // to SetFunctionBlock. The text variant is the main Constructor, and the seven
                // others follow in that list. With blank, VarMethodList ends with 11 entries: ten
                // typed views of the setting's value. As everywhere in this method, the
                // constructor blocks use the UserParam category, while members use Hidden.
                case "param_optimization":
                    {
                        // The constructor block describes the text variant of a robot setting. The
                        // list passed after its arguments holds the other input kinds: checkbox,
                        // instrument, list, number, timeframe, path and time. They all share the
                        // key "param_optimization_const", so they are told apart by their captions
                        // and argument lists, not by key.
                        return_res.ClassNameCSharp = "ParamOptimization";
                        // The arguments are presented in list order. Reordering them changes which
                        // value lands in which parameter of the generated constructor call.
                        return_res.Constructor = Initialization.SetFunctionBlock(Helper.CategoryType.UserParam, "param_optimization_const", "Настройки торгового робота : текст", "Контрол создания таймфрейма", return_res.ClassNameCSharp, new List<Argument>
                        {
                            new Argument{ArgName="Текст",DataType = (int)Helper.DataType.String,ValStr="Текст"},
                            new Argument{ArgName="Название параметра для интерфейса",DataType = (int)Helper.DataType.String,UserInputType=(int)Helper.ArgInputType.Name,ValStr="Название"},
                            new Argument{ArgName="Путь до файла?",DataType = (int)Helper.DataType.Bool,InputCollection=BoolInput,PropertyInputType=8,ValStr="false"},
                            new Argument{ArgName="Описание параметра",DataType = (int)Helper.DataType.String,ValStr="Описание"}                                                     
                        }, new List<BlockInfo>
                        {
                            Initialization.SetFunctionBlock(Helper.CategoryType.UserParam, "param_optimization_const", "Настройки торгового робота : чекбокс", "Истина или ложь для чекбокс", return_res.ClassNameCSharp, new List<Argument>
                            {
                                new Argument{ArgName="Значение по умолчанию",DataType = (int)Helper.DataType.Bool,InputCollection=BoolInput,PropertyInputType=2,ValStr="true"},
                                new Argument{ArgName="Название параметра",DataType = (int)Helper.DataType.String, ValStr="Название"},
                                new Argument{ArgName="Описание параметра",DataType = (int)Helper.DataType.String, ValStr="Описание"}

                            }),
                            Initialization.SetFunctionBlock(Helper.CategoryType.UserParam, "param_optimization_const", "Настройки торгового робота : инструмент", "Данные для текстбокса передающего стринг. Используется для получения",return_res.ClassNameCSharp, new List<Argument>
                            {
                                new Argument{ArgName="Без названия",DataType = (int)Helper.DataType.Enum, InputCollection=Script_EnumTypeGetIEnumerable,EnumRootName="EnumTypeGetIEnumerable",PropertyInputType=2,ValStr="GetSeccodeList"},
                                new Argument{ArgName="Название параметра",DataType = (int)Helper.DataType.String, ValStr="Название"},
                                new Argument{ArgName="Описание параметра",DataType = (int)Helper.DataType.String, ValStr="Описание"}

                            }),
                            Initialization.SetFunctionBlock(Helper.CategoryType.UserParam, "param_optimization_const", "Настройки торгового робота : список", "Данные для текстбокса передающего стринг",return_res.ClassNameCSharp, new List<Argument>
                            {
                                new Argument{ArgName="Значение по умолчанию",DataType = (int)Helper.DataType.String,ValStr="Значение"},
                                new Argument{ArgName="Список значений, указывается через запятую",DataType = (int)Helper.DataType.ListString},
                                new Argument{ArgName="Название параметра",DataType = (int)Helper.DataType.String, ValStr="Название"},
                                new Argument{ArgName="Описание параметра",DataType = (int)Helper.DataType.String, ValStr="Описание"}

                            }),
                            Initialization.SetFunctionBlock(Helper.CategoryType.UserParam, "param_optimization_const", "Настройки торгового робота : число", "Данные для текстбокса передающего стринг",return_res.ClassNameCSharp, new List<Argument>
                            {
                                new Argument{ArgName="Значение по умолчанию",DataType = (int)Helper.DataType.Double,ValStr="0.0"},
                                new Argument{ArgName="Минимальное  значение",DataType = (int)Helper.DataType.Double,ValStr="0.0"},
                                new Argument{ArgName="Максимальное значение",DataType = (int)Helper.DataType.Double,ValStr="0.0"},
                                new Argument{ArgName="Шаг оптимизации",DataType = (int)Helper.DataType.Double,ValStr="0.0"},
                                new Argument{ArgName="Название",DataType = (int)Helper.DataType.String, ValStr="Название"},
                                new Argument{ArgName="Описание",DataType = (int)Helper.DataType.String, ValStr="Описание"}

                            }),
                            Initialization.SetFunctionBlock(Helper.CategoryType.UserParam, "param_optimization_const", "Настройки торгового робота : таймфрейм", "Данные для таймфрейма",return_res.ClassNameCSharp, new List<Argument>
                            {
                                new Argument{ArgName="Название параметра для интерфейса",DataType = (int)Helper.DataType.String,UserInputType=(int)Helper.ArgInputType.Name,ValStr="Название"},
                                new Argument{ArgName="Описание параметра",DataType = (int)Helper.DataType.String,UserInputType=(int)Helper.ArgInputType.Name,ValStr="Описание"}
                            }),
                            Initialization.SetFunctionBlock(Helper.CategoryType.UserParam, "param_optimization_const", "Настройки торгового робота : выбор пути", "Данные для выбора пути",return_res.ClassNameCSharp, new List<Argument>
                            {
                                new Argument{ArgName="Путь",DataType = (int)Helper.DataType.String,ValStr="Путь"},
                                new Argument{ArgName="Название параметра для интерфейса",DataType = (int)Helper.DataType.String,UserInputType=(int)Helper.ArgInputType.Name,ValStr="Название"},
                                new Argument{ArgName="Путь до файла?",DataType = (int)Helper.DataType.Bool,InputCollection=BoolInput,PropertyInputType=2,ValStr="true"},
                                 new Argument{ArgName="Описание параметра",DataType = (int)Helper.DataType.String,ValStr="Описание"}

                            }),
                            Initialization.SetFunctionBlock(Helper.CategoryType.UserParam, "param_optimization_const", "Настройки торгового робота : выбор времени", "Данные для выбора времени",return_res.ClassNameCSharp, new List<Argument>
                            {
                                new Argument{ArgName="Дата",DataType =  (int)Helper.DataType.DateTime,PropertyInputType=5},
                                new Argument{ArgName="Название параметра для интерфейса",DataType = (int)Helper.DataType.String,UserInputType=(int)Helper.ArgInputType.Name,ValStr="Название"},
                                new Argument{ArgName="Описание параметра",DataType = (int)Helper.DataType.String,UserInputType=(int)Helper.ArgInputType.Name,ValStr="Описание"}

                            })
                        }

                            );
                        // These members are the typed views of one setting's value. Which one is
                        // meaningful depends on the input kind chosen through the constructor.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "value", "Значение", "Value", "Значение"));
                        // Each typed view is its own entry with its own key and C# name. The
                        // variant list above only describes how the setting is entered, so a new
                        // value type also needs its own entry here.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "value_bool", "Булево значение", "ValueBool", "Булево значение"));
                        // The object created by new is replaced on the next line. Only the
                        // SetCommonBlock result is kept.
                        BlockInfo bi = new BlockInfo();
                        // value_date_time is the only typed view here that carries a nested
                        // catalogue. Building param_optimization therefore recurses once, into
                        // date_time, which recurses no further.
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "value_date_time", "Время", "ValueDateTime", "Время");
                        // The DateTime view carries the "date_time" catalogue, so its date parts
                        // and Add* methods can be chained in the designer.
                        bi.ClassInfo = GetClassInfoById("date_time");
                        // The data type is set explicitly to DateTime on top of the class link.
                        // Without it the member keeps whatever type SetCommonBlock assigned by
                        // default.
                        bi.BlockBaseInfo.DataType = (int)Helper.DataType.DateTime;
                        // Three properties change after SetCommonBlock returns: ClassInfo, the
                        // data type inside BlockBaseInfo, and the block type. BlockBaseInfo must
                        // be non-null on the returned block, or the data type assignment throws a
                        // NullReferenceException.
                        bi.BlockType = (int)Helper.BlockType.Class;
                        // The entry is added only after all three adjustments are in place.
                        return_res.VarMethodList.Add(bi);
                        // value_int and value_string are plain members with no nested catalogue,
                        // like value and value_bool above.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "value_int", "Целое число", "ValueInt", "Целое число"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "value_string", "Строка", "ValueString", "Строка"));
                        // The instrument view is built with SetFinInfoBlock rather than
                        // SetCommonBlock. Note that the C# name comes as the last argument here.
                        return_res.VarMethodList.Add(Initialization.SetFinInfoBlock(Helper.CategoryType.Hidden, "fin_info", "Инструмент", "Финансовая информация по инструменту", "FinInfo"));
                        // The four list views are added with SetCommonBlock alone, and their
                        // BlockType is not set here. The candle series, by contrast, are marked
                        // List explicitly. These views keep whatever block type SetCommonBlock
                        // assigns.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "list_bool", "Список булевых значений", "ListBool", "Список булевых значений"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "list_double", "Список дробных чисел", "ListDouble", "Список дробных чисел"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "list_int", "Список целых чисел", "ListInt", "Список целых чисел"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "list_string", "Список строк", "ListString", "Список строк"));

                    }
                    break;
                // The key is looked up exactly as spelled. The constructor's C# name,
                // "CreateInidicator", also differs from ClassNameCSharp, and each is used as
                // written.
                case "create_inidicator":
                    {
                        // This case sets a C# class name and a Constructor but adds no members, so
                        // VarMethodList holds only blank. The Constructor's key is
                        // create_indicator_const, which is spelled differently from the id that
                        // reaches this case.
                        return_res.ClassNameCSharp = "CreateIndicator";
                        // The indicator choice is an Enum argument fed from Script_EnumIndicators.
                        // The value written into the script comes from the EnumVal of the chosen
                        // entry.
                        return_res.Constructor = Initialization.SetFunctionBlock(Helper.CategoryType.UserParam, "create_indicator_const", "Индикатор", "Создание индикаторв", "CreateInidicator", new List<Argument>
                        {
                            new Argument{ArgName="Индикатор",DataType = (int)Helper.DataType.Enum, InputCollection=Script_EnumIndicators,EnumRootName="EnumIndicators",PropertyInputType=2},
                            new Argument{ArgName="Панель",ValStr="0",DataType = (int)Helper.DataType.Int,ToolTip="Панель графика, на которой будет отображаться",UserInputType=(int)Helper.ArgInputType.Name},
                            new Argument{ArgName="Доп. название",DataType = (int)Helper.DataType.String,UserInputType=(int)Helper.ArgInputType.Name}
                        });
                    }
                    break;
                // The date and time catalogue is reused by other cases: param_optimization,
                // i_candles_series, candle_model and service_class each build a fresh copy for one
                // member. With blank it holds 18 entries, eleven plain members and six Add*
                // methods. It also has a Constructor with six arguments.
                case "date_time":
                    {
                        // The Constructor's key is date_time, the same string as this case's id.
                        // The other constructor keys in this method end in _const.
                        return_res.ClassNameCSharp = "DateTime";
                        // All six date parts are typed Double. Any conversion to the integer
                        // arguments of a DateTime constructor happens outside this catalogue.
                        return_res.Constructor = Initialization.SetFunctionBlock(Helper.CategoryType.UserParam, "date_time", "Время и дата", "-", "DateTime", new List<Argument>
                        {
                            new Argument{ArgName="Год",DataType = (int)Helper.DataType.Double,PropertyInputType=8},
                            new Argument{ArgName="Месяц",DataType = (int)Helper.DataType.Double,PropertyInputType=8},
                            new Argument{ArgName="День",DataType = (int)Helper.DataType.Double,PropertyInputType=8},
                            new Argument{ArgName="Час",DataType = (int)Helper.DataType.Double,PropertyInputType=8},
                            new Argument{ArgName="Минута",DataType = (int)Helper.DataType.Double,PropertyInputType=8},
                            new Argument{ArgName="Секунда",DataType = (int)Helper.DataType.Double,PropertyInputType=8}
                        });
                        // This entry has an empty C# name, like "blank". It stands for the date
                        // value itself rather than a member access on it.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "date_time_raw", "ДатаВремя", "", "ДатаВремя"));
                        // Date and TimeOfDay split one value into its day part and its time part.
                        // For a value at 14:30:00, Date is the same day at midnight and TimeOfDay
                        // is 14:30:00.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "date", "Дата", "Date", "Дата"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "time_of_day", "Время дня", "TimeOfDay", "Время дня"));
                        // In .NET, DayOfWeek yields an enum value counted from Sunday as 0, and
                        // DayOfYear yields 1 for the first day of the year.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "day_of_week", "День недели", "DayOfWeek", "День недели"));
                        // This key keeps the PascalCase form, unlike its siblings. It must stay as
                        // written wherever it is referenced.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "DayOfYear", "День года", "DayOfYear", "День Года"));
                        // The six parts run from second up to year, the reverse of the
                        // constructor's argument order. A given part therefore sits at different
                        // positions in VarMethodList and in the constructor's argument list.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "second", "Секунда", "Second", "Секунда"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "minute", "Минута", "Minute", "Минута"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "hour", "Час", "Hour", "Час"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "day", "День", "Day", "День"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "month", "Месяц", "Month", "Месяц"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "year", "Год", "Year", "Год"));
                        // Each Add* block takes a single Double argument. ArgName is the C#
                        // parameter name, and BlockArgDisplayName is the caption shown on the
                        // block.
                        return_res.VarMethodList.Add(Initialization.SetFunctionBlock(Helper.CategoryType.Hidden, "add_seconds", "Добавить секунды", "Добавить секунды к времени", "AddSeconds", new List<Argument>
                        { new Argument { ArgName="Seconds", DataType = (int)Helper.DataType.Double, BlockArgDisplayName="Кол-во секунд" } }));
                        // Each Add* call returns a new DateTime and leaves the original unchanged.
                        // AddMinutes with 90, for example, yields a value one and a half hours
                        // later, and a negative count moves back in time.
                        return_res.VarMethodList.Add(Initialization.SetFunctionBlock(Helper.CategoryType.Hidden, "add_minutes", "Добавить минуты", "Добавить минуты к времени", "AddMinutes", new List<Argument>
                        { new Argument { ArgName="Minutes", DataType = (int)Helper.DataType.Double, BlockArgDisplayName="Кол-во минут" } }));
                        return_res.VarMethodList.Add(Initialization.SetFunctionBlock(Helper.CategoryType.Hidden, "add_hours", "Добавить часы", "Добавить часы к времени", "AddHours", new List<Argument>
                        { new Argument { ArgName="Hours", DataType = (int)Helper.DataType.Double, BlockArgDisplayName="Кол-во часов" } }));
                        return_res.VarMethodList.Add(Initialization.SetFunctionBlock(Helper.CategoryType.Hidden, "add_days", "Добавить дни", "Добавить дни к дате", "AddDays", new List<Argument>
                        { new Argument { ArgName="Days", DataType = (int)Helper.DataType.Double, BlockArgDisplayName="Кол-во дней" } }));
                        // AddMonths clamps the day to the length of the target month, so one month
                        // after the 31st lands on the last day of the next month. AddYears does
                        // the same for the 29th of February in a year without one.
                        return_res.VarMethodList.Add(Initialization.SetFunctionBlock(Helper.CategoryType.Hidden, "add_months", "Добавить месяцы", "Добавить месяцы к дате", "AddMonths", new List<Argument>
                        { new Argument { ArgName="Months", DataType = (int)Helper.DataType.Double, BlockArgDisplayName="Кол-во месяцов" } }));
                        return_res.VarMethodList.Add(Initialization.SetFunctionBlock(Helper.CategoryType.Hidden, "add_years", "Добавить года", "Добавить года к дате", "AddYears", new List<Argument>
                        { new Argument { ArgName="Years", DataType = (int)Helper.DataType.Double, BlockArgDisplayName="Кол-во лет" } }));
                    }
                    break;
                // The instrument catalogue is the deepest one. It builds i_comission_setting_model
                // and two i_candles_series, each of which builds date_time and then
                // claster_candle_model with claster_detail_model. It also builds two
                // i_glass_quotation, one candle_model with its own date_time, and i_security with
                // its string list. With blank, its own list holds 17 entries.
                case "fin_info_class":
                    {
                        // FinInfo is the C# name of the whole class. param_optimization offers a
                        // member with the same C# name, built with SetFinInfoBlock.
                        return_res.ClassNameCSharp = "FinInfo";
                        // As elsewhere, the new BlockInfo is discarded at once and replaced by the
                        // SetCommonBlock result. The same holds for each later "bi = new
                        // BlockInfo()" in this method.
                        BlockInfo bi = new BlockInfo();
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "comission", "Комиссия", "Comission", "Комиссия по инструменту");
                        bi.BlockType = (int)Helper.BlockType.Class;
                        // The commission member expands into the "i_comission_setting_model"
                        // catalogue. That catalogue references nothing further.
                        bi.ClassInfo = GetClassInfoById("i_comission_setting_model");
                        return_res.VarMethodList.Add(bi);
                        // seccode and class_code name the instrument. The same pair appears again
                        // inside i_security, which is a separate member holding its own copy.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "seccode", "Код инструмента", "Seccode", "Код инструмента"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "class_code", "Код класса", "ClassCode", "Код класса"));
                        // slippage is a plain member with no nested catalogue. Its short caption
                        // and C# name are the same string.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "slippage", "Slippage", "Slippage", "Описание Slippage"));
                        bi = new BlockInfo();
                        // Both candle members share the "i_candles_series" catalogue. A fresh
                        // ClassInfo is built for each one, so they never share instances.
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "candles", "Серия данных свечей", "Candles", "Серия данных свечей текущего таймфрейма. В случае если в стратегии используется два и более таймфеймов, то больший таймфрейм будет разжат и количество свечей будут приведены к базовому таймфрейму.");
                        // The candle series is a Class member, not a List. The series object holds
                        // the lists itself, as i_candles_series shows with its List-typed members.
                        bi.BlockType = (int)Helper.BlockType.Class;
                        // Each call here rebuilds the whole candle chain, including its date_time
                        // and cluster catalogues, so fin_info_class builds that chain twice.
                        bi.ClassInfo = GetClassInfoById("i_candles_series");
                        return_res.VarMethodList.Add(bi);
                        bi = new BlockInfo();
                        // candles_compress uses the same settings as candles apart from key,
                        // captions and C# name: a Class block with an i_candles_series catalogue.
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "candles_compress", "Серия данных свечей Compress", "CandlesCompress", "Серия данных свечей текущего таймфрейма. В случае если в стратегии используется два и более таймфеймов, то больший таймфрейм будет разжат и количество свечей будут приведены к базовому таймфрейму.Compress");
                        bi.BlockType = (int)Helper.BlockType.Class;
                        bi.ClassInfo = GetClassInfoById("i_candles_series");
                        return_res.VarMethodList.Add(bi);
                        bi = new BlockInfo();
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "quotations_buy", "Котировки стакана на покупку", "QuotationsBuy", "Котировки стакана на покупку");
                        // The quote members are List blocks whose elements use the
                        // "i_glass_quotation" layout: buy quantity, sell quantity and price.
                        bi.BlockType = (int)Helper.BlockType.List;
                        // Both quote members get separate i_glass_quotation objects, because each
                        // GetClassInfoById call returns a new ClassInfo.
                        bi.ClassInfo = GetClassInfoById("i_glass_quotation");
                        return_res.VarMethodList.Add(bi);
                        bi = new BlockInfo();
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "quotations_sell", "Котировки стакана на продажу", "QuotationsSell", "Котировки стакана на продажу");
                        bi.BlockType = (int)Helper.BlockType.List;
                        bi.ClassInfo = GetClassInfoById("i_glass_quotation");
                        return_res.VarMethodList.Add(bi);
                        bi = new BlockInfo();
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "all_trades", "Список сделок за день", "AllTrades", "Список всех сделок за день");
                        // all_trades is a List of trade elements whose layout comes from
                        // candle_model. Its is_oper_buy member marks each element as a buy or a
                        // sell.
                        bi.BlockType = (int)Helper.BlockType.List;
                        // Each element of the day's trades is described by the "candle_model"
                        // catalogue. That catalogue in turn builds "date_time" for its time
                        // member.
                        bi.ClassInfo = GetClassInfoById("candle_model");
                        return_res.VarMethodList.Add(bi);
                        // The timeframe members come as two pairs, period and type, one for the
                        // source timeframe and one for the decompressed one. They are plain values
                        // here and hold no nested catalogue.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "period_time_frame_source", "Период таймфрейма источника", "PeriodTimeFrameSource", "Период таймфрейма источника"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "period_time_frame_decompress", "Период таймфрейма сжатия", "PeriodTimeFrameDecompress", "Период таймфрейма сжатия"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "type_time_frame_source", "Тип таймфрейма источника", "TypeTimeFrameSource", "Тип таймфрейма источника"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "type_time_frame_decompress", "Тип таймфрейма сжатия", "TypeTimeFrameDecompress", "Тип таймфрейма сжатия"));
                        bi = new BlockInfo();
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "security", "Фин. инфо.", "Security", "Финансовая информация по инструменту из таблицы текущих параметров");
                        bi.BlockType = (int)Helper.BlockType.Class;
                        // security carries the i_security catalogue, which holds a DicValue list
                        // built from the id string. That makes this the only place where
                        // fin_info_class reaches the default path.
                        bi.ClassInfo = GetClassInfoById("i_security");
                        return_res.VarMethodList.Add(bi);
                        // account and client_code close the list. The same two keys also appear in
                        // i_position, service_class and add_info_to_order_class, each as a
                        // separate entry.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "account", "Счет", "Account", "Счет"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "client_code", "Код клиента", "ClientCode", "Код клиента"));
                    }
                    break;
                // With blank this catalogue has seven entries and no nested ones, so building it
                // never recurses.
                case "i_comission_setting_model":
                    {
                        // This id sets no ClassNameCSharp. It exists only to describe the
                        // Comission member of "fin_info_class".
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "type_comis", "Тип комиссии", "TypeComis", "Тип комиссии (проценты, фиксированная)"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "comission", "Комиссия", "Comission", "Комиссия"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "accuracy", "Точность", "Accuracy", "Точность расчета комиссии"));
                        // Besides the base commission, its type and the accuracy of its
                        // calculation, the settings carry a maximum with its own type and a
                        // minimum.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "max_type_comis", "Тип макс. комиссии", "MaxTypeComis", "Тип максимальной комиссии (не использовать, процент от сделки)"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "max_comis", "Макс. комиссия", "MaxComis", "Максимальная комиссия"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "min_comis", "Мин. комиссия", "MinComis", "Минимальная комиссия"));

                    }
                    break;
                // The candle series catalogue holds 14 entries with blank. Two members nest
                // further catalogues, date_time_candle and claster_time_series. The rest are plain
                // List members for per-bar values.
                case "i_candles_series":
                    {
                        return_res.ClassNameCSharp = "Candles";
                        // Every series below except CandleCount is a List block. Per the caption
                        // on CandleCount, it holds the number of bars in the series.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "candle_count", "Кол-во свечей", "CandleCount", "количество свече(баров) в серии"));
                        // bi is reused for every member that follows. Each assignment replaces the
                        // local reference, while the entry already added keeps pointing at its own
                        // block.
                        BlockInfo bi = new BlockInfo();
                        // The price series are added in the order high, time, low, open, close,
                        // not open-high-low-close. Code that walks VarMethodList by index sees
                        // them in that order.
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "high_series", "High", "HighSeries", "максимальная цена");
                        bi.BlockType = (int)Helper.BlockType.List;
                        return_res.VarMethodList.Add(bi);
                        bi = new BlockInfo();
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "date_time_candle", "Время свечи", "DateTimeCandle", "время свечи(бара)");
                        // The candle times form a list whose elements expand through the
                        // "date_time" catalogue.
                        bi.ClassInfo = GetClassInfoById("date_time");
                        // Unlike the price series, date_time_candle carries both a List block type
                        // and a catalogue, so each element of the list expands into the date_time
                        // members.
                        bi.BlockType = (int)Helper.BlockType.List;
                        return_res.VarMethodList.Add(bi);
                        bi = new BlockInfo();
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "low_series", "Low", "LowSeries", "минимальная цена");
                        bi.BlockType = (int)Helper.BlockType.List;
                        return_res.VarMethodList.Add(bi);
                        bi = new BlockInfo();
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "open_series", "Open", "OpenSeries", "цена открытия");
                        bi.BlockType = (int)Helper.BlockType.List;
                        return_res.VarMethodList.Add(bi);
                        bi = new BlockInfo();
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "close_series", "Close", "CloseSeries", "цена закрытия");
                        bi.BlockType = (int)Helper.BlockType.List;
                        return_res.VarMethodList.Add(bi);
                        bi = new BlockInfo();
                        // The median bar value is (high+low)/2. For example, high 105 and low 95
                        // give 100.
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "median_series", "Median (high+low)/2", "MedianSeries", "Median (high+low)/2");
                        bi.BlockType = (int)Helper.BlockType.List;
                        return_res.VarMethodList.Add(bi);
                        bi = new BlockInfo();
                        // The typical bar value is (high+low+close)/3. For example, high 105, low
                        // 95 and close 101 give 301/3, about 100.33.
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "typical_series", "Typical (high+low+close)/3", "TypicalSeries", "Typical (high+low+close)/3");
                        bi.BlockType = (int)Helper.BlockType.List;
                        return_res.VarMethodList.Add(bi);
                        bi = new BlockInfo();
                        // Total volume, buy volume and sell volume are three separate List
                        // members. The catalogue does not state how the total relates to the two
                        // sides.
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "volume", "Общий объем", "Volume", "общий объем");
                        bi.BlockType = (int)Helper.BlockType.List;
                        return_res.VarMethodList.Add(bi);
                        bi = new BlockInfo();
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "vol_buy", "Объем покупок", "VolBuy", "объем покупок");
                        bi.BlockType = (int)Helper.BlockType.List;
                        return_res.VarMethodList.Add(bi);
                        bi = new BlockInfo();
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "vol_sell", "Объем продаж", "VolSell", "объем продаж");
                        bi.BlockType = (int)Helper.BlockType.List;
                        return_res.VarMethodList.Add(bi);
                        bi = new BlockInfo();
                        // Open interest is kept per bar, in the same way as the price series.
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "oi", "Открытый интерес", "Oi", "открытый интерес");
                        bi.BlockType = (int)Helper.BlockType.List;
                        return_res.VarMethodList.Add(bi);
                        bi = new BlockInfo();
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "claster_time_series", "Кластер по времени", "ClasterTimeSeries", "Кластер по времени");
                        bi.BlockType = (int)Helper.BlockType.List;
                        // This starts a two-level chain. Time clusters expand to
                        // "claster_candle_model", which in turn lists "claster_detail_model"
                        // entries.
                        bi.ClassInfo = GetClassInfoById("claster_candle_model");
                        // The cluster series is the last member and the only one here whose
                        // elements expand into another model.
                        return_res.VarMethodList.Add(bi);

                    }
                    break;
                // A cluster for one time slot: a List of per-price details plus the totals for the
                // slot. No C# class name is set. With blank there are four entries.
                case "claster_candle_model":
                    {
                        BlockInfo bi = new BlockInfo();
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "claster_details", "Инфо. по кластеру", "ClasterDetails", "Подробная информация по кластеру");
                        bi.BlockType = (int)Helper.BlockType.List;
                        bi.ClassInfo = GetClassInfoById("claster_detail_model");
                        return_res.VarMethodList.Add(bi);
                        // Delta is buy volume minus sell volume. For example, 300 bought and 120
                        // sold give 180.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "delta", "Разница", "Delta", "Дельта = объем покупок-объем продаж"));
                        // buy_vol and sell_vol here are the totals for the slot.
                        // claster_detail_model reuses the same keys for the volumes at one price,
                        // in its own separate list.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "buy_vol", "Объем покупок", "BuyVol", "Объем покупок"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "sell_vol", "Объем продаж", "SellVol", "Объем продаж"));
                    }
                    break;
                // One price level inside a cluster: price, buy volume and sell volume. It has no
                // Delta member; only the slot level above offers one.
                case "claster_detail_model":
                    {
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "price", "Цена", "Price", "Цена"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "buy_vol", "Объем покупок", "BuyVol", "Объем покупок"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "sell_vol", "Объем продаж", "SellVol", "Объем продаж"));
                    }
                    break;
                // One order book level: the volumes on both sides and the price. quotations_buy
                // and quotations_sell in fin_info_class both use this layout for their elements.
                case "i_glass_quotation":
                    {
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "buy_qty", "Объем на покупку", "BuyQty", "Объем на покупку"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "sell_qty", "Объем на продажу", "SellQty", "Объем на продажу"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "price", "Цена", "Price", "Цена"));
                    }
                    break;
                // The element layout for all_trades in fin_info_class. With blank it holds 13
                // entries, and only trade_date_time nests a catalogue.
                case "candle_model":
                    {
                        // Both the decompressed candle number and the plain one are kept. Their
                        // captions say no more than the member names.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "number_candle_decompres", "NumberCandleDecompres", "NumberCandleDecompres", "Описание NumberCandleDecompres"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "number_candle", "NumberCandle", "NumberCandle", "Описание NumberCandle"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "high", "Макс. цена", "High", "Максимальная цена"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "low", "Мин. цена", "Low", "Минимальная цена"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "open", "Цена открытия", "Open", "Цена открытия"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "close", "Цена закрытия", "Close", "Цена закрытия"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "volume", "Общий объем", "Volume", "Общий объем"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "vol_buy", "Объем покупок", "VolBuy", "Объем покупок"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "vol_sell", "Объем продажи", "VolSell", "Объем продажи"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "oi", "Откр. интерес", "Oi", "Открытый интерес"));
                        // Per its long caption, false means the operation was a sell.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_oper_buy", "Операция покупка", "IsOperBuy", "Операция покупка, иначе продажа"));
                        BlockInfo bi = new BlockInfo();
                        // The candle time is linked to the "date_time" catalogue but keeps the
                        // default block type. It is therefore a single value, not a list.
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "trade_date_time", "Время свечи", "TradeDateTime", "время свечи (сделки)");
                        bi.ClassInfo = GetClassInfoById("date_time");
                        return_res.VarMethodList.Add(bi);
                    }
                    break;
                // One cell of a scanner table: a name, values as int, double and string, and a
                // background color. No C# class name is set. With blank it holds six entries.
                case "scaner_param_model":
                    {
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "name", "Название", "Name", "Название"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "value_int", "Значение int", "ValueInt", "Значение типа int"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "value", "Значение double", "Value", "Значение типа double"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "value_string", "Значение String", "ValueString", "Значение типа String"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "color_background", "Цвет", "ColorBackground", "Цвет"));

                    }
                    break;
                // A scanner table row has a single member, ColumnTable, which is a List of cells.
                case "row_table_scaner":
                    {
                        BlockInfo bi = new BlockInfo();
                        // Each table row is a List of "scaner_param_model" cells. Each cell
                        // carries a name, int, double and string values, and a background color.
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "column_table", "ColumnTable", "ColumnTable", "Описание ColumnTable");
                        bi.BlockType = (int)Helper.BlockType.List;
                        bi.ClassInfo = GetClassInfoById("scaner_param_model");
                        return_res.VarMethodList.Add(bi);
                    }
                    break;
                // The instrument's current parameters. Apart from DicValue, a List built from the
                // id string, every member is a plain Hidden field.
                case "i_security":
                    {
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "isin", "Цифровой код инструмента", "Isin", "Цифровой код инструмента"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "seccode", "Код инструмента", "Seccode", "Код инструмента"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "short_name", "Краткое название инструмента", "ShortName", "Краткое название инструмента"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "class_code", "Класс бумаги", "ClassCode", "Класс бумаги"));
                        // Accuracy is the number of decimal places, so a value of 2 means prices
                        // such as 123.45.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "accuracy", "Точность", "Accuracy", "Точность, количество знаков после запятой"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "min_amount", "Мин. объем", "MinAmount", "Минимальный объем"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "max_amount", "Макс. объем", "MaxAmount", "Максимальный объем"));
                        // min_step and point_cost relate price moves to money. With a step of 0.01
                        // that costs 1, a move of 0.50 is 50 steps and is worth 50.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "min_step", "Шаг цены", "MinStep", "Шаг цены"));
                        // Per their captions, max_price and min_price are the limits for placing
                        // an order. last_price and prev_last_price follow them.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "max_price", "Макс. возможная цена по инструменту", "MaxPrice", "Максимально возможная цена по инструменту, для выставлении заявки"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "min_price", "Мин. возможная цена по инструменту", "MinPrice", "Минимально возможная цена по инструменту, для выставлении заявки"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "last_price", "Цена последней сделки", "LastPrice", "Цена последней сделки"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "prev_last_price", "PrevLastPrice", "PrevLastPrice", "Описание PrevLastPrice"));
                        // Per its caption, the change is measured from the previous session's
                        // close. A close of 200 and a last price of 204 give 2 percent.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "last_change_percent", "Изменение в процентах", "LastChangePercent", "Изменение в процентах от цены закрытия предыдущей сессии"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "close_price", "Цена закр.", "ClosePrice", "Цена закрытия"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "open_price", "Цена откр.", "OpenPrice", "Цена открытия"));
                        // The guarantee deposit is given separately for the seller and for the
                        // buyer.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "go_sell", "Гарант. обеспечение продавца", "GoSell", "Гарантийное обеспечение продавца"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "go_buy", "Гарант. обеспечение покупателя", "GoBuy", "Гарантийное обеспечение покупателя"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "point_cost", "Стоимость шага цены", "PointCost", "Стоимость шага цены"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "trading_status", "Статус торговли", "TradingStatus", "Статус торговли"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "status", "Статус сессии", "Status", "Статус сессии"));
                        // Lot size converts lots to units: with a lot of 10, three lots are 30
                        // units.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "lot_size", "Величина лота", "LotSize", "Величина лота"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "min_national", "Мин. сумма сделки", "MinNational", "Минимальная сумма сделки"));
                        // Bid and Offer are the best buy and sell prices. NumBids and NumOffers
                        // further down count the orders on each side.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "bid", "Лучшая цена покупки", "Bid", "Лучшая цена покупки"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "offer", "Лучшая цена продажи", "Offer", "Лучшая цена продажи"));
                        // Per the field's own caption, this member is filled only for contracts
                        // whose price is computed in a non-standard way.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "price_quotation", "PriceQuotation", "PriceQuotation", "Данное поле заполняется, если фьючерсный или другой контракт имеет не стандартное вычисление стоимости. Пример контракт ZB - Points ($1,000) and 1/32 of a point. For example, 134-16 represents 134 16/32. Par is on the basis of 100 points. В этом случае в поле заносится значение 320"));
                        // The option members are theoretical price, base asset, option type,
                        // strike and volatility. They are plain fields listed with the rest.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "theor_price", "Теор. цена опциона", "TheorPrice", "Теоретическая цена опциона"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "base_active", "Базовый актив", "BaseActive", "Базовый актив"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "type_option", "Тип опциона", "TypeOption", "Тип опциона"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "strike", "Страйк по опциону", "Strike", "Страйк по опциону"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "volatility", "Волатильность", "Volatility", "Волатильность опциона"));
                        // Per its caption, last_number_trade is the number of the last trade, or
                        // tick.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "last_number_trade", "Последний номер сделки", "LastNumberTrade", "Последний номер сделки (тик)"));
                        BlockInfo bi = new BlockInfo();
                        // The id "string" has no case of its own. It falls to default, so
                        // DicValue's elements carry only the "blank" entry.
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "dic_value", "DicValue", "DicValue", "Описание DicValue");
                        // Marking DicValue as List means its elements take the layout attached on
                        // the next statement.
                        bi.BlockType = (int)Helper.BlockType.List;
                        bi.ClassInfo = GetClassInfoById("string");
                        return_res.VarMethodList.Add(bi);
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "num_bids", "Заявок на покупку", "NumBids", "Заявок на покупку"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "num_offers", "Заявок на продажу", "NumOffers", "Заявок на продажу"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "num_trades", "Кол-во", "NumTrades", "Количество"));
                        // Per its caption, volat_today is the turnover in money.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "volat_today", "Оборот в деньгах", "VolatToday", "Оборот в деньгах"));
                        // The bond members follow: coupon period, yield, duration, accrued
                        // interest, face value, coupon size, instrument type, price types and days
                        // to maturity.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "coupon_period", "Дл-ть купона", "CouponPeriod", "Длительность купона"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "yield", "Доходность", "Yield", "Доходность"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "duration", "Дюрация", "Duration", "Дюрация"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "accuedint", "НКД", "Accuedint", "НКД"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "sec_face_value", "Номинал облигации", "SecFaceValue", "Номинал облигации"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "coupon_value", "Размер купона", "CouponValue", "Размер купона"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "sec_type", "Тип инструмента", "SecType", "Тип инструмента"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "quotes_basis", "Тип цены", "QuotesBasis", "Тип цены"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "type_price_bond", "Тип цены облигации", "TypePriceBond", "Тип цены облигации"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "days_to_mat_date_bond", "Дней до погашения облигации", "DaysToMatDateBond", "Дней до погашения облигации"));
                    }
                    break;
                // Static conversions from the Convert class. Each takes one Object argument with
                // no data type set on it. With blank there are five entries and no Constructor.
                case "convert_class":
                    {
                        return_res.ClassNameCSharp = "Convert";
                        return_res.VarMethodList.Add(Initialization.SetFunctionBlock(Helper.CategoryType.Hidden, "to_double", "В дробное число", "В дробное число", "ToDouble", new List<Argument>() 
                        { new Argument { ArgName="Object", BlockArgDisplayName="Объект" } }));
                        // The key is to_int, but the method is ToInt32. Convert.ToInt32 of a
                        // double rounds to the nearest integer and sends halves to the even one,
                        // so 2.5 gives 2 and 3.5 gives 4.
                        return_res.VarMethodList.Add(Initialization.SetFunctionBlock(Helper.CategoryType.Hidden, "to_int", "В целое число", "В целое число", "ToInt32", new List<Argument>() 
                        { new Argument { ArgName="Object", BlockArgDisplayName="Объект" } }));
                        return_res.VarMethodList.Add(Initialization.SetFunctionBlock(Helper.CategoryType.Hidden, "to_date_time", "В дату", "В дату", "ToDateTime", new List<Argument>() 
                        { new Argument { ArgName="Object", BlockArgDisplayName="Объект" } }));
                        // Convert.ToString with a null object returns an empty string rather than
                        // throwing.
                        return_res.VarMethodList.Add(Initialization.SetFunctionBlock(Helper.CategoryType.Hidden, "to_string", "В строку", "В строку", "ToString", new List<Argument>() 
                        { new Argument { ArgName="Object", BlockArgDisplayName="Объект" } }));

                    }
                    break;
                // A single method entry for any object: ToString with no arguments. With blank,
                // the list holds two entries.
                case "obj_class":
                    {
                        // This id sets no ClassNameCSharp. ToString here is an instance call with
                        // an empty argument list.
                        return_res.VarMethodList.Add(Initialization.SetFunctionBlock(Helper.CategoryType.Hidden, "to_string", "ToString", "ToString", "ToString", new List<Argument>()));
                    }
                    break;
                // Members of System.Double: one constant and four checks. With blank there are six
                // entries and no Constructor.
                case "double_class":
                    {
                        return_res.ClassNameCSharp = "Double";
                        // The static Double members: Epsilon is a field, and each Is* method is a
                        // single-argument check on one number.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "epsilon", "Epsilon", "Epsilon", "Описание Epsilon"));
                        // IsInfinity is true for both positive and negative infinity, and the two
                        // checks after it tell them apart. A finite number gives false for all
                        // three.
                        return_res.VarMethodList.Add(Initialization.SetFunctionBlock(Helper.CategoryType.Hidden, "is_infinity", "IsInfinity", "IsInfinity", "IsInfinity", new List<Argument> { new Argument { ArgName = "num", BlockArgDisplayName = "Число" } }));
                        return_res.VarMethodList.Add(Initialization.SetFunctionBlock(Helper.CategoryType.Hidden, "is_positive_infinity", "IsPositiveInfinity", "IsPositiveInfinity", "IsPositiveInfinity", new List<Argument> { new Argument { ArgName = "num", BlockArgDisplayName = "Число" } }));
                        return_res.VarMethodList.Add(Initialization.SetFunctionBlock(Helper.CategoryType.Hidden, "is_negative_infinity", "IsNegativeInfinity", "IsNegativeInfinity", "IsNegativeInfinity", new List<Argument> { new Argument { ArgName = "num", BlockArgDisplayName = "Число" } }));
                        // The key is_na_n is kept as written. IsNaN is the dependable NaN test,
                        // because NaN compares unequal even to itself.
                        return_res.VarMethodList.Add(Initialization.SetFunctionBlock(Helper.CategoryType.Hidden, "is_na_n", "IsNaN", "IsNaN", "IsNaN", new List<Argument> { new Argument { ArgName = "num", BlockArgDisplayName = "Число" } }));
                    }
                    break;
                // The robot's runtime and account state. With blank there are 15 entries, and only
                // server_time nests a catalogue.
                case "service_class":
                    {
                        return_res.ClassNameCSharp = "Service";
                        BlockInfo bi = new BlockInfo();
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "server_time", "Время терминала или биржи", "ServerTime", "Время терминала или биржи");
                        // Server time expands to the "date_time" catalogue, so date parts and Add*
                        // methods can be taken from it.
                        bi.ClassInfo = GetClassInfoById("date_time");
                        return_res.VarMethodList.Add(bi);
                        // Per its long caption, is_real_action is false in testing. type_torg
                        // selects long, short, or both.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_real_action", "Реальная торговля", "IsRealAction", "Реальная торговля, иначе тест"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "type_torg", "Тип торговли", "TypeTorg", "Тип торговли(Лонг, Шорт, Лонг и шорт)"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "account", "Счет", "Account", "Счет"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "client_code", "Код клиента", "ClientCode", "Код клиента"));
                        // The trading timeframe is given as a type and a period, then again as a
                        // source pair. The captions list the type choices: not used, tick, second,
                        // minute, day, week, month.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "type_time_frame", "Тип таймфрейм", "TypeTimeFrame", "Тип таймфрейм, по которому ведется торговля в роботе. (Не использовать, Тик, Секунда, Минута, День, Неделя, Месяц)"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "time_frame", "Таймфрейм", "TimeFrame", "Таймфрейм, по которому ведется торговля в роботе"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "type_time_frame_source", "Тип таймфрейм source", "TypeTimeFrameSource", "Тип таймфрейм, по которому ведется торговля в роботе. (Не использовать, Тик, Секунда, Минута, День, Неделя, Месяц) Source"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "time_frame_source", "Таймфрейм source", "TimeFrameSource", "Таймфрейм, по которому ведется торговля в роботе Source"));
                        // is_type_robot_adviser and is_pretrade_emulation are separate flags, one
                        // for automatic real trading and one for pre-trade emulation.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_type_robot_adviser", "Реал. торговля в авто. режиме", "IsTypeRobotAdviser", "Реальная торговля в автоматическом режиме"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_pretrade_emulation", "Идет предторг. эмуляция", "IsPretradeEmulation", "Идет предторговая эмуляция"));
                        // Per its caption, this flag matters only when the robot settings say the
                        // algorithm should not be recalculated after minor parameter changes.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_param_change", "Изменены пар-ры", "IsParamChange", "В роботе изменены параметры, необходимо если в роботе изменяются не существенные параметры и в настройках установлено \"Не пересчитывать алгоритм робота\""));
                        // The two candle-close flags mirror each other. One is for opening and one
                        // is for closing a position a few seconds before the candle finishes.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_open_by_close_candle_before_any_seconds", "Откр. позицию нужно за несколько сек. до конца", "IsOpenByCloseCandleBeforeAnySeconds", "В настройках робота выставлено, что открывать позицию нужно за несколько секунд до конца формирования свечи"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_close_by_close_candle_before_any_seconds", "Закр. позицию нужно за несколько сек. до конца", "IsCloseByCloseCandleBeforeAnySeconds", "В настройках робота выставлено, что закрывать позицию нужно за несколько секунд до конца формирования свечи"));
                    }
                    break;

                // String members: a static check and an instance length. With blank there are
                // three entries.
                case "string_class":
                    {
                        return_res.ClassNameCSharp = "String";
                        // IsNullOrEmpty is a static String check. It returns true for both null
                        // and an empty string.
                        return_res.VarMethodList.Add(Initialization.SetFunctionBlock(Helper.CategoryType.Hidden, "is_null_or_empty", "Пустая ли строка", "Пустая ли строка", "IsNullOrEmpty", new List<Argument> { new Argument { ArgName = "StrArg", BlockArgDisplayName = "Строка" } }));
                        // Length counts UTF-16 code units, so a character outside the basic plane
                        // counts as two.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "length", "Length", "Length", "Описание Length"));
                    }
                    break;
                // The key must be passed character for character as written, or the lookup falls
                // to default.
                case "statistiс_day_class":
                    {
                        // Daily trading statistics. With blank the list holds 67 entries: 65 plain
                        // Hidden fields and, at the end, one List of closed deals.
                        return_res.ClassNameCSharp = "StatisticDay";
                        // Most figures come in money, percent and points. They appear again as
                        // real_ counterparts, which per their captions exclude open positions.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "avarege_loss", "Ср. убыток деньги", "AvaregeLoss", "средний убыток за день в деньгах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "avarege_loss_percent", "Ср. убыток проценты", "AvaregeLossPercent", "средняя убыток за день в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "avarege_loss_point", "Ср. убыток пункты", "AvaregeLossPoint", "средний убыток за день в пунктах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "avarege_profit", "Ср. прибыль деньги", "AvaregeProfit", "средняя прибыль за день в деньгах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "avarege_profit_loss", "Ср. прибыль/убыток деньги", "AvaregeProfitLoss", "средняя прибыль/убыток за день в деньгах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "avarege_profit_loss_percent", "Ср. прибыль/убыток проценты", "AvaregeProfitLossPercent", "средняя прибыль/убыток за день  в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "avarege_profit_loss_point", "Ср. прибыль/убыток пункты", "AvaregeProfitLossPoint", "средняя прибыль/убыток за день в пунктах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "avarege_profit_percent", "Ср. прибыль проценты", "AvaregeProfitPercent", "средняя прибыль за день в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "avarege_profit_point", "Ср. прибыль пункты", "AvaregeProfitPoint", "средняя прибыль за день в пунктах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "change_money", "Изменение по счету", "ChangeMoney", "изменение по счету"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "change_money_percent", "Изменение по счету проценты", "ChangeMoneyPercent", "изменения по счету в процентах"));
                        // count_deals, profit_deals and loss_deals count the day's deals, and the
                        // _percents members give each share. For example, 3 profitable deals out
                        // of 4 give 75.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "count_deals", "Кол-во сделок", "CountDeals", "количество сделок за день"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "cur_profit_loss_day", "Прибыль/убыток по сделкам за день", "CurProfitLossDay", "текущая прибыль/убыток по всем сделкам за день, включая открытые в деньгах"));
                        // The streak members track the current run of losing or winning deals, and
                        // the money or points lost or won in it. The max_streak members further
                        // down hold the longest such runs of the day.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "cur_streak_deal_loss", "Серия убыточных сделок", "CurStreakDealLoss", "текущая серия убыточных сделок за день"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "cur_streak_deal_profit", "Серия прибыльных сделок", "CurStreakDealProfit", "текущая серия прибыльных сделок за день"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "cur_streak_loss", "Убыток по сделкам деньги", "CurStreakLoss", "убыток в текущей серии убыточных сделок за день в деньгах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "cur_streak_loss_point", "Убыток по сделкам пункты", "CurStreakLossPoint", "убыток в текущей серии убыточных сделок за день в пунктах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "cur_streak_profit", "Прибыль по сделкам деньги", "CurStreakProfit", "прибыль в текущей серии прибыльных сделок за день в деньгах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "cur_streak_profit_point", "Прибыль по сделкам пункты", "CurStreakProfitPoint", "прибыль в текущей серии прибыльных сделок за день в пунктах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "factor_recovery", "Фактор восстановления", "FactorRecovery", "фактор восстановления за день"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "gross_loss", "Общий убыток проценты", "GrossLoss", "общий убыток за день процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "gross_loss_point", "Общий убыток деньги", "GrossLossPoint", "общий убыток за день деньгах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "gross_profit", "Общая прибыль деньги", "GrossProfit", "общая прибыль за день в деньнах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "gross_profit_point", "Общая прибыль пункты", "GrossProfitPoint", "общий убыток за день в пунтках"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "loss_deals", "Убыточных сделок", "LossDeals", "убыточных сделок за день"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "loss_deals_percents", "Убыточных сделок проценты", "LossDealsPercents", "убыточных сделок за день в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "max_drown_down", "Макс. просадка за день проценты", "MaxDrownDown", "максимальная просадка за день в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "max_drown_down_point", "Макс. просадка за день пункты", "MaxDrownDownPoint", "максимальная просадка за день в пунктах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "max_profit", "Макс. прибыль за день проценты", "MaxProfit", "максимальная прибыль за день в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "max_profit_point", "Макс. прибыль за день пункты", "MaxProfitPoint", "максимальная прибыль за день в пунктах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "max_streak_deal_loss", "Макс. кол-во убыточных сделок подряд", "MaxStreakDealLoss", "максимальное количество убыточных сделок подряд за день"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "max_streak_deal_profit", "Макс. кол-во прибыльных сделок подряд", "MaxStreakDealProfit", "максимальное количество прибыльных сделок подряд за день"));
                        // Per their captions, money_enter_on_account is the balance at the start
                        // of the day and money_on_account is the current balance.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "money_enter_on_account", "Денег на счете начало дня", "MoneyEnterOnAccount", "денег на счете на начало дня"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "money_on_account", "Денег на счете", "MoneyOnAccount", "денег на счете"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "net_profit_loss", "Общая прибыль без открытых поз. проценты", "NetProfitLoss", "общая прибыль за день без открытых позиций в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "net_profit_loss_point", "Общая прибыль без открытых поз. пункты", "NetProfitLossPoint", "общая прибыль за день без открытых позиций в пунктах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "profit_deals", "Прибыльных сделок", "ProfitDeals", "Прибыльных сделок за день"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "profit_deals_percents", "Прибыльных сделок проценты", "ProfitDealsPercents", "Прибыльных сделок за день в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "profit_factor", "Профит фактор", "ProfitFactor", "Профит фактор за день"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_avarege_loss", "Факт. ср. убыток без открытых поз.", "RealAvaregeLoss", "фактический средний убыток за день в деньгах без открытых позиций"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_avarege_loss_percent", "Факт. ср. убыток без открытых поз. проценты", "RealAvaregeLossPercent", "фактический средний убыток за день в процентах без открытых позиций"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_avarege_loss_point", "Факт. ср. убыток без открытых поз. пункты", "RealAvaregeLossPoint", "фактический средний убыток за день в пунктах без открытых позиций"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_avarege_profit", "Факт. ср. прибыль без открытых поз.", "RealAvaregeProfit", "фактическая средняя прибыль за день в деньгах без открытых позиций"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_avarege_profit_loss", "Факт. ср. прибыль/убыток без открытых поз.", "RealAvaregeProfitLoss", "фактическая средняя прибыль/убыток за день без открытых позиций в деньгах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_avarege_profit_loss_percent", "Факт. ср. прибыль/убыток без открытых поз. проценты", "RealAvaregeProfitLossPercent", "фактическая средняя прибыль/убыток за день без открытых позиций в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_avarege_profit_loss_point", "Факт. ср. прибыль/убыток без открытых поз. пункты", "RealAvaregeProfitLossPoint", "фактическая средняя прибыль/убыток за день без открытых позиций в пунктах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_avarege_profit_percent", "Факт. ср. прибыль без открытых поз. проценты", "RealAvaregeProfitPercent", "фактическая средняя прибыль за день в процентах без открытых позиций"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_avarege_profit_point", "Факт. ср. прибыль без открытых поз. пункты", "RealAvaregeProfitPoint", "фактическая средняя прибыль за день в пунктах без открытых позиций"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_cur_profit_loss_day", "Факт. текущая прибыль/убыток, вкл. открытые", "RealCurProfitLossDay", "фактическая текущая прибыль/убыток по всем сделкам за день, включая открытые"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_cur_streak_loss", "Факт. убыток в текущей серии проценты", "RealCurStreakLoss", "фактический убыток в текущей серии убыточных сделок за день в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_cur_streak_loss_point", "Факт. убыток в текущей серии пункты", "RealCurStreakLossPoint", "фактический убыток в текущей серии убыточных сделок за день в деньгах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_cur_streak_profit", "Факт. прибыль в текущей серии проценты", "RealCurStreakProfit", "фактическая прибыль в текущей серии прибыльных сделок за день в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_cur_streak_profit_point", "Факт. прибыль в текущей серии проценты", "RealCurStreakProfitPoint", "фактическая прибыль в текущей серии прибыльных сделок за день в деньгах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_gross_loss", "Факт. общий убыток проценты", "RealGrossLoss", "фактическая общий убыток за день в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_gross_loss_point", "Факт. общий прибыль/убыток пункты", "RealGrossLossPoint", "фактическая общая прибыль/убыток за день в пунктах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_gross_profit", "Факт. общая прибыль проценты", "RealGrossProfit", "фактическая общая прибыль за день в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_gross_profit_point", "Факт. общая прибыль пункты", "RealGrossProfitPoint", "фактическая общая прибыль за день в деньгах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_max_drown_down", "Факт. макс. просадка проценты", "RealMaxDrownDown", "фактическая максимальная просадка за день в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_max_drown_down_point", "Факт. макс. просадка пункты", "RealMaxDrownDownPoint", "фактическая максимальная просадка за день в деньгах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_max_profit", "Факт. макс. прибыль проценты", "RealMaxProfit", "фактическая максимальная прибыль за день в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_max_profit_point", "Факт. макс. прибыль пункты", "RealMaxProfitPoint", "фактическая максимальная прибыль за день в деньгах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_net_profit_loss", "Факт. макс. убыток проценты", "RealNetProfitLoss", "фактическая общая прибыль за день в процентах"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "real_net_profit_loss_point", "Факт. макс. убыток пункты", "RealNetProfitLossPoint", "фактическая общая прибыль за день без открытых позиций в деньгах"));
                        // Average slippage on close and on open end the plain fields.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "slippage_close", "Ср. проскальзывание на закрытие", "SlippageClose", "среднее проскальзывание на закрытие"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "slippage_open", "Ср. проскальзывание на открытие", "SlippageOpen", "среднее проскальзывание на открытие"));
                        BlockInfo bi = new BlockInfo();
                        // The closed deals list is the only member here that carries a nested
                        // catalogue.
                        bi = Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "trade_deals_close_list", "Закрытые сделки", "TradeDealsCloseList", "закрытые сделки");
                        bi.BlockType = (int)Helper.BlockType.List;
                        // The closed deals list uses the short "statistic_deal_class" layout,
                        // which has three bar fields. It does not use the full "i_statistic_deal"
                        // catalogue.
                        bi.ClassInfo = GetClassInfoById("statistic_deal_class");
                        return_res.VarMethodList.Add(bi);
                    }
                    break;
                case "statistic_deal_class":
                    {
                        // A short deal layout with three bar members. It has a C# class name but
                        // no Constructor. With blank there are four entries.
                        return_res.ClassNameCSharp = "StatisticDeal";
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "bar_enter", "Бар откр. позиции", "BarEnter", "бар открытия позиции"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "bar_exit", "Бар закр. позиции", "BarExit", "бар закрытия  позиции"));
                        // The hold length in bars is BarExit minus BarEnter. For example, 20 and
                        // 23 give 3.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "bar_hold_position", "Удержании позиции", "BarHoldPosition", "удержание позиции в барах = BarExit-BarEnter"));

                    }
                    break;
                case "add_info_to_order_class":
                    {
                        // Extra settings attached to an order. With blank there are eight entries.
                        return_res.ClassNameCSharp = "AddInfoToOrder";
                        // The constructor takes no arguments. The fields below are meant to be
                        // filled after construction.
                        return_res.Constructor = Initialization.SetFunctionBlock(Helper.CategoryType.UserParam, "add_info_to_order_const", "AddInfoToOrder", "-", "AddInfoToOrder", new List<Argument>());
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "info", "Доп. инфо.", "Info", "Дополнительная пользовательская информация"));
                        // Per their captions, the flags ask for the deal to open as historical, to
                        // close or open regardless of price, and to ignore the opening gap in
                        // testing.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_historical", "Сделка должна открыться как историческая", "IsHistorical", "Сделка должна открыться как историческая"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_always_close", "Сделка должна быть закрыта вне зависимости от цены", "IsAlwaysClose", "Сделка должна быть закрыта вне зависимости от цены"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "ignore_gap_for_open_limit", "Игнорировать гэп по открытию", "IgnoreGapForOpenLimit", "Для тетстирование происходит исполнение по указанной цене, не учитывается гэп по открытию"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_always_open", "Открыть вне зависимости от цены", "IsAlwaysOpen", "Сделка должна быть открыта вне зависимости от цены"));
                        // account and client_code let an order carry its own account and client
                        // code, as in the other catalogues that list this pair.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "account", "Счет", "Account", "Счет"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "client_code", "Код клиента", "ClientCode", "Код клиента"));
                    }
                    break;
                case "user_chart_prop_model_class":
                    {
                        // Chart line settings. With blank there are seven entries.
                        return_res.ClassNameCSharp = "UserChartPropModel";
                        // Like AddInfoToOrder, this is built with an empty argument list, and its
                        // settings are filled through the members below.
                        return_res.Constructor = Initialization.SetFunctionBlock(Helper.CategoryType.UserParam, "user_chart_prop_model_const", "UserChartPropModel", "-", "UserChartPropModel", new List<Argument>());
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "color_line", "Цвет", "ColorLine", "Цвет"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "width", "Толщина", "Width", "Толщина линии"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_not_plot_series", "Рисовать на графике", "IsNotPlotSeries", "Рисовать на графике"));
                        // number_panel picks the chart panel. The create_inidicator constructor
                        // also takes a panel number, with a default of "0".
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "number_panel", "Номер панели", "NumberPanel", "Номер панели, на которой рисуется"));
                        // Per its caption, deep_update is how far back the indicator is redrawn
                        // when a new candle arrives. A depth of 3 would redraw the last three
                        // bars.
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "deep_update", "Глубина перерисовки", "DeepUpdate", "Глубина перерисовки индикатора при добавлении новой свечи"));
                        return_res.VarMethodList.Add(Initialization.SetCommonBlock(Helper.CategoryType.Hidden, "is_default_collapse", "IsDefaultCollapse", "IsDefaultCollapse", "Описание IsDefaultCollapse"));
                    }
                    break;
                // Ids without a case, such as the "string" id used by i_security, leave the switch
                // here with no further entries added.
                default: break;
            }
            // GenerateProp runs once, after every entry has been added. Entries added to
            // VarMethodList after this call are not covered by it.
            return_res.GenerateProp();
            // Each nested ClassInfo was returned by its own call and had GenerateProp run there
            // before being attached. The caller therefore receives a tree in which every level has
            // been through GenerateProp.
            return return_res;
        }
        #region ScriptEnumStatic

        /// <summary>
        /// The settable static lists are shared by every ClassInfo built here. Replacing or editing
        /// one affects all later builds and the arguments already holding a reference to it.
        /// </summary>
        public static System.Collections.Generic.List<EnumHelper> Script_EnumTypeGetIEnumerable { get; set; } = new List<EnumHelper> {
                        new EnumHelper { Name = "GetSeccodeList", EnumVal = "0" }
                    };

        /// <summary>
        /// The EnumVal strings run from "0" to "31" in list order. A stored EnumVal keeps its
        /// meaning only while each name keeps its number.
        /// </summary>
        public static System.Collections.Generic.List<EnumHelper> Script_EnumIndicators { get; set; } = new List<EnumHelper>
                {
                        new EnumHelper { Name = "Ac", EnumVal = "0" },
                        new EnumHelper { Name = "Ad", EnumVal = "1"},
                        new EnumHelper { Name = "Adx"  , EnumVal = "2"},
                        new EnumHelper { Name = "Adx2"  , EnumVal = "3"},
                        new EnumHelper { Name = "Ama" , EnumVal = "4" },
                        new EnumHelper { Name = "Alligator" , EnumVal = "5"},
                        new EnumHelper { Name = "Ao" , EnumVal = "6" },
                        new EnumHelper { Name = "Atr" , EnumVal = "7" },
                        new EnumHelper { Name = "BollinderBands" , EnumVal = "8"},
                        new EnumHelper { Name = "Cci" , EnumVal = "9" },
                        new EnumHelper { Name = "ChaikinOscillator" , EnumVal = "10"},
                        new EnumHelper { Name = "CumulVolume" , EnumVal = "11"},
                        new EnumHelper { Name = "DiPlus" , EnumVal = "12" },
                        new EnumHelper { Name = "Fractals" , EnumVal = "13" },
                        new EnumHelper { Name = "FractalsDotted", EnumVal = "14"},
                        new EnumHelper { Name = "Ichimoku" , EnumVal = "15" },
                        new EnumHelper { Name = "Macd" , EnumVal = "16" },
                        new EnumHelper { Name = "Momentum" , EnumVal = "17" },
                        new EnumHelper { Name = "MovingAvarage" , EnumVal = "18" },
                        new EnumHelper { Name = "Osma" , EnumVal = "19" },
                        new EnumHelper { Name = "ParabolicSar" , EnumVal = "20"},
                        new EnumHelper { Name = "Pivot" , EnumVal = "21" },
                        new EnumHelper { Name = "PriceChannel" , EnumVal = "22" },
                        new EnumHelper { Name = "Rsi" , EnumVal = "23" },
                        new EnumHelper { Name = "Stochastic" , EnumVal = "24" },
                        new EnumHelper { Name = "Trix" , EnumVal = "25" },
                        new EnumHelper { Name = "VolBuySell" , EnumVal = "26" },
                        new EnumHelper { Name = "Volume" , EnumVal = "27" },
                        new EnumHelper { Name = "Vwap" , EnumVal = "28" },
                        new EnumHelper { Name = "WilliamsPercentsR" , EnumVal = "29" },
                       new EnumHelper { Name = "Envelopes" , EnumVal = "30" },
                    new EnumHelper { Name = "ChaikinVolatility" , EnumVal = "31"}
                };
        /// <summary>
        /// This is the shared choice list for every Bool argument above. Its defaults ("true" or
        /// "false") must match one of these two strings exactly.
        /// </summary>
        public static System.Collections.Generic.List<string> BoolInput { get; set; } = new List<string>
                 {
                    "true",
                    "false"
                 };
        #endregion
    }
}
