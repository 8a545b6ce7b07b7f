/*
 * Fills the module data with a fixed starter set of fourteen trade patterns, but only while its
 * pattern list is still empty, so a list that already holds anything is left untouched. Each
 * pattern gets a trade direction, an analysis depth in days, and localized name and description
 * texts, then a chain of three or four numbered candle rules that set the candle price, the
 * allowed deviation from the level and a distance. Odd-numbered patterns are long and
 * even-numbered ones short, and each short pattern mirrors the long one before it, with high
 * prices in place of low ones and minus deviations in place of plus ones. The two working
 * variables are reused from one pattern to the next, and a pattern is added to the collection only
 * after its candle rules are attached.
 */
namespace ModulLevelCandle.Logic
{
    /// <summary>
    /// Класс для создания паттернов по умолчанию.
    /// </summary>
    class InitialCreatePatterns
    {
        /// <summary>
        /// Сформировать коллекцию паттернов по умолчанию.
        /// </summary>
        public void CreatePatterns(Data.DataModulLevelCandle data)
        {
            // если паттерны уже есть - ничего не создаём
            if (data.PatternModelsList.Count > 0)
                return;

            // Первый паттерн
            var pattern = new Models.PatternModel();
            // Only this first pattern sets the candle depth; the thirteen later patterns never
            // assign it, so they keep whatever initial value PatternModel gives.
            pattern.DeepCandleAnalize = 100;
            // Every one of the fourteen patterns uses this same three-day depth, so changing the
            // default means editing all fourteen blocks.
            pattern.DeepDaysAnalize = 3;
            // Direction alternates through the set: patterns 1, 3, 5 and so on up to 13 are long,
            // and 2, 4, 6 and so on up to 14 are short.
            pattern.TypeTorg = Adapter.Config.ConfigTermins.TypeTorgLong;
            // The three texts are looked up through the adapter when the defaults are built, and
            // the returned strings are stored on the model. Keys run in consecutive triples from
            // 22070 to 22111, one triple per pattern, so a new pattern would take the next free
            // triple.
            pattern.NamePattern = Adapter.Language.LocalizeString("ModulLevelCandle22070");
            pattern.ShortDescription = Adapter.Language.LocalizeString("ModulLevelCandle22071");
            // Name, short and full description always follow this key order within a triple: for
            // example, pattern 2 uses 22073, 22074 and 22075.
            pattern.FullDescription = Adapter.Language.LocalizeString("ModulLevelCandle22072");

            // формируем паттерны            
            var candlePattern = new Models.CandlePatternModel();
            // Candle numbers inside a pattern run 1, 2, 3 (or up to 4). The list position is set
            // by the insert below, not by this number.
            candlePattern.NumberCandle = 1;
            // Long patterns in this first group compare the low price of each candle; the mirrored
            // short pattern uses the high price instead.
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            // Zero deviation is used on every candle except the last-numbered one in each pattern.
            // Only that last candle gets a one-sided plus or minus deviation.
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            // Distance is 0 here. The value 100 appears only on a single candle in patterns 3, 4,
            // 5, 6, 11 and 12.
            candlePattern.DistanceFromCandle = 0;
            // Inserting at index 0 puts each new candle ahead of those already added. After
            // candles 1, 2 and 3 are inserted, the list reads 3, 2, 1, and a fourth candle would
            // make it 4, 3, 2, 1. Any entries the list already had end up behind them.
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            // A fresh instance is required here. The list holds the reference that was just
            // inserted, so changing the old object instead of creating a new one would alter the
            // candle already stored.
            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 2;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            // After this insert the list order is candle 2, then candle 1.
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            // The third candle is the last one in this pattern, so it is the one that carries the
            // non-zero deviation rule.
            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 3;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            // Plus-only deviation on the last candle goes with the long direction and low price.
            // Pattern 2 mirrors it with minus-only deviation on the high price.
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionOnlyPlus;
            candlePattern.DistanceFromCandle = 0;
            // Candle 3 now sits at index 0, giving the final order 3, 2, 1.
            pattern.CandlePatternModelsList.Insert(0, candlePattern);
            // после формирования свеечных паттернов - добавляем паттерн в коллекцию
            data.PatternModelsList.Add(pattern);


            // Второй паттерн
            pattern = new Models.PatternModel();
            // Pattern 2 mirrors pattern 1 for the short side. It sets no candle depth, unlike
            // pattern 1.
            pattern.DeepDaysAnalize = 3;
            // Short direction, so the candle rules below use high prices and a minus-only
            // deviation.
            pattern.TypeTorg = Adapter.Config.ConfigTermins.TypeTorgShort;
            pattern.NamePattern = Adapter.Language.LocalizeString("ModulLevelCandle22073");
            pattern.ShortDescription = Adapter.Language.LocalizeString("ModulLevelCandle22074");
            pattern.FullDescription = Adapter.Language.LocalizeString("ModulLevelCandle22075");

            // формируем паттерны
            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 1;
            // High price replaces the low price used by the matching long pattern.
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            // Same front insertion as in pattern 1, so candle 1 ends up last in the list.
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 2;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 3;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            // Minus-only deviation on the last candle mirrors the plus-only rule of pattern 1.
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionOnlyMinus;
            candlePattern.DistanceFromCandle = 0;
            // Final order for this pattern is 3, 2, 1, just as in pattern 1.
            pattern.CandlePatternModelsList.Insert(0, candlePattern);
            // после формирования свеечных паттернов - добавляем паттерн в коллекцию
            data.PatternModelsList.Add(pattern);

            // Третий паттерн
            pattern = new Models.PatternModel();
            // Pattern 3 repeats pattern 1's candle rules, except that the last candle gets a
            // distance of 100.
            pattern.DeepDaysAnalize = 3;
            pattern.TypeTorg = Adapter.Config.ConfigTermins.TypeTorgLong;
            pattern.NamePattern = Adapter.Language.LocalizeString("ModulLevelCandle22076");
            pattern.ShortDescription = Adapter.Language.LocalizeString("ModulLevelCandle22077");
            pattern.FullDescription = Adapter.Language.LocalizeString("ModulLevelCandle22078");

            // формируем паттерны
            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 1;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            // The first two candles keep zero deviation and zero distance, as in pattern 1.
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 2;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 3;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionOnlyPlus;
            // This distance of 100 on the plus-only last candle is the only rule that sets pattern
            // 3 apart from pattern 1.
            candlePattern.DistanceFromCandle = 100;
            // Because of the front insertion, the candle with distance 100 sits at index 0.
            pattern.CandlePatternModelsList.Insert(0, candlePattern);
            // после формирования свеечных паттернов - добавляем паттерн в коллекцию
            data.PatternModelsList.Add(pattern);

            // Четвёртый паттерн
            pattern = new Models.PatternModel();
            // Pattern 4 is the short mirror of pattern 3: high prices, minus-only last candle and
            // the same distance of 100.
            pattern.DeepDaysAnalize = 3;
            pattern.TypeTorg = Adapter.Config.ConfigTermins.TypeTorgShort;
            pattern.NamePattern = Adapter.Language.LocalizeString("ModulLevelCandle22079");
            pattern.ShortDescription = Adapter.Language.LocalizeString("ModulLevelCandle22080");
            pattern.FullDescription = Adapter.Language.LocalizeString("ModulLevelCandle22081");

            // формируем паттерны
            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 1;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 2;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 3;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionOnlyMinus;
            // Distance 100 on the last candle matches pattern 3's rule, with the deviation sign
            // flipped.
            candlePattern.DistanceFromCandle = 100;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);
            // после формирования свеечных паттернов - добавляем паттерн в коллекцию
            data.PatternModelsList.Add(pattern);

            // Пятый паттерн
            pattern = new Models.PatternModel();
            // Pattern 5 moves the distance of 100 from the last candle to the middle candle, and
            // otherwise matches pattern 1.
            pattern.DeepDaysAnalize = 3;
            pattern.TypeTorg = Adapter.Config.ConfigTermins.TypeTorgLong;
            pattern.NamePattern = Adapter.Language.LocalizeString("ModulLevelCandle22082");
            pattern.ShortDescription = Adapter.Language.LocalizeString("ModulLevelCandle22083");
            pattern.FullDescription = Adapter.Language.LocalizeString("ModulLevelCandle22084");

            // формируем паттерны
            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 1;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 2;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            // Candle 2 carries the distance here while keeping zero deviation. Once all three
            // inserts are done it lands at index 1, between candle 3 and candle 1.
            candlePattern.DistanceFromCandle = 100;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 3;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            // The last candle again takes plus-only deviation, but with zero distance in this
            // pattern.
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionOnlyPlus;
            candlePattern.DistanceFromCandle = 0;
            // The final order is 3, 2, 1, so the candle with distance 100 sits in the middle of
            // the list.
            pattern.CandlePatternModelsList.Insert(0, candlePattern);
            // после формирования свеечных паттернов - добавляем паттерн в коллекцию
            data.PatternModelsList.Add(pattern);

            // Шестой паттерн
            pattern = new Models.PatternModel();
            // Pattern 6 is the short mirror of pattern 5: high prices, minus-only last candle and
            // distance 100 on candle 2.
            pattern.DeepDaysAnalize = 3;
            pattern.TypeTorg = Adapter.Config.ConfigTermins.TypeTorgShort;
            pattern.NamePattern = Adapter.Language.LocalizeString("ModulLevelCandle22085");
            pattern.ShortDescription = Adapter.Language.LocalizeString("ModulLevelCandle22086");
            pattern.FullDescription = Adapter.Language.LocalizeString("ModulLevelCandle22087");

            // формируем паттерны
            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 1;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 2;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            // The distance sits on the middle candle, matching pattern 5.
            candlePattern.DistanceFromCandle = 100;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 3;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            // Minus-only deviation on the last candle, with zero distance.
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionOnlyMinus;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            // после формирования свеечных паттернов - добавляем паттерн в коллекцию
            data.PatternModelsList.Add(pattern);

            // Седьмой паттерн
            pattern = new Models.PatternModel();
            // Pattern 7 is long but mixes price types: the first two candles use low prices and
            // the last one uses the high price.
            pattern.DeepDaysAnalize = 3;
            pattern.TypeTorg = Adapter.Config.ConfigTermins.TypeTorgLong;
            pattern.NamePattern = Adapter.Language.LocalizeString("ModulLevelCandle22088");
            pattern.ShortDescription = Adapter.Language.LocalizeString("ModulLevelCandle22089");
            pattern.FullDescription = Adapter.Language.LocalizeString("ModulLevelCandle22090");

            // формируем паттерны
            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 1;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 2;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 3;
            // Unlike patterns 1 to 6, the last candle of this long pattern compares the high price
            // and takes minus-only deviation.
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionOnlyMinus;
            candlePattern.DistanceFromCandle = 0;
            // Final order is 3, 2, 1: the high-price candle at index 0, followed by the two
            // low-price candles.
            pattern.CandlePatternModelsList.Insert(0, candlePattern);
            // после формирования свеечных паттернов - добавляем паттерн в коллекцию
            data.PatternModelsList.Add(pattern);

            // Восьмой паттерн
            pattern = new Models.PatternModel();
            // Pattern 8 mirrors pattern 7: high prices on candles 1 and 2, low price with
            // plus-only deviation on candle 3.
            pattern.DeepDaysAnalize = 3;
            pattern.TypeTorg = Adapter.Config.ConfigTermins.TypeTorgShort;
            pattern.NamePattern = Adapter.Language.LocalizeString("ModulLevelCandle22091");
            pattern.ShortDescription = Adapter.Language.LocalizeString("ModulLevelCandle22092");
            pattern.FullDescription = Adapter.Language.LocalizeString("ModulLevelCandle22093");

            // формируем паттерны
            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 1;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 2;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 3;
            // The low price on the last candle of a short pattern is the reverse of pattern 7's
            // last candle.
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionOnlyPlus;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            // после формирования свеечных паттернов - добавляем паттерн в коллекцию
            data.PatternModelsList.Add(pattern);


            // Девятый паттерн
            pattern = new Models.PatternModel();
            // Pattern 9 switches price type earlier than pattern 7: candle 1 uses the low price,
            // while candles 2 and 3 use the high price.
            pattern.DeepDaysAnalize = 3;
            pattern.TypeTorg = Adapter.Config.ConfigTermins.TypeTorgLong;
            pattern.NamePattern = Adapter.Language.LocalizeString("ModulLevelCandle22094");
            pattern.ShortDescription = Adapter.Language.LocalizeString("ModulLevelCandle22095");
            pattern.FullDescription = Adapter.Language.LocalizeString("ModulLevelCandle22096");

            // формируем паттерны
            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 1;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 2;
            // The price type switches already at candle 2 here; in pattern 7 it switches only at
            // candle 3.
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 3;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            // Minus-only deviation on the last candle, the same as in pattern 7.
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionOnlyMinus;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            // после формирования свеечных паттернов - добавляем паттерн в коллекцию
            data.PatternModelsList.Add(pattern);

            // Десятый паттерн
            pattern = new Models.PatternModel();
            // Pattern 10 mirrors pattern 9: high on candle 1, low on candles 2 and 3, and
            // plus-only deviation on candle 3.
            pattern.DeepDaysAnalize = 3;
            pattern.TypeTorg = Adapter.Config.ConfigTermins.TypeTorgShort;
            pattern.NamePattern = Adapter.Language.LocalizeString("ModulLevelCandle22097");
            pattern.ShortDescription = Adapter.Language.LocalizeString("ModulLevelCandle22098");
            pattern.FullDescription = Adapter.Language.LocalizeString("ModulLevelCandle22099");

            // формируем паттерны
            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 1;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 2;
            // Low price from candle 2 onward, the reverse of pattern 9.
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 3;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            // Plus-only deviation on the last low-price candle mirrors pattern 9's minus-only
            // rule.
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionOnlyPlus;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            // после формирования свеечных паттернов - добавляем паттерн в коллекцию
            data.PatternModelsList.Add(pattern);

            // Одиннадцатый паттерн
            pattern = new Models.PatternModel();
            // Pattern 11 repeats pattern 7's price layout and adds a distance of 100 to the last
            // candle.
            pattern.DeepDaysAnalize = 3;
            pattern.TypeTorg = Adapter.Config.ConfigTermins.TypeTorgLong;
            pattern.NamePattern = Adapter.Language.LocalizeString("ModulLevelCandle22100");
            pattern.ShortDescription = Adapter.Language.LocalizeString("ModulLevelCandle22101");
            pattern.FullDescription = Adapter.Language.LocalizeString("ModulLevelCandle22102");

            // формируем паттерны
            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 1;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 2;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 3;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionOnlyMinus;
            // Distance 100 on the high-price, minus-only last candle is the only difference from
            // pattern 7.
            candlePattern.DistanceFromCandle = 100;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            // после формирования свеечных паттернов - добавляем паттерн в коллекцию
            data.PatternModelsList.Add(pattern);

            // Двенадцатый паттерн
            pattern = new Models.PatternModel();
            // Pattern 12 is pattern 8 with a distance of 100 on the last candle, and the short
            // mirror of pattern 11.
            pattern.DeepDaysAnalize = 3;
            pattern.TypeTorg = Adapter.Config.ConfigTermins.TypeTorgShort;
            pattern.NamePattern = Adapter.Language.LocalizeString("ModulLevelCandle22103");
            pattern.ShortDescription = Adapter.Language.LocalizeString("ModulLevelCandle22104");
            pattern.FullDescription = Adapter.Language.LocalizeString("ModulLevelCandle22105");

            // формируем паттерны
            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 1;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 2;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 3;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionOnlyPlus;
            // The distance of 100 matches pattern 11; the deviation here is plus-only to fit the
            // low price.
            candlePattern.DistanceFromCandle = 100;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            // после формирования свеечных паттернов - добавляем паттерн в коллекцию
            data.PatternModelsList.Add(pattern);

            // Тринадцатый паттерн
            pattern = new Models.PatternModel();
            // Pattern 13 is the first to chain four candles. All of them use the low price, and
            // only the fourth takes a non-zero deviation.
            pattern.DeepDaysAnalize = 3;
            pattern.TypeTorg = Adapter.Config.ConfigTermins.TypeTorgLong;
            pattern.NamePattern = Adapter.Language.LocalizeString("ModulLevelCandle22106");
            pattern.ShortDescription = Adapter.Language.LocalizeString("ModulLevelCandle22107");
            pattern.FullDescription = Adapter.Language.LocalizeString("ModulLevelCandle22108");

            // формируем паттерны
            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 1;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 2;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 3;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            // Candle 3 keeps zero deviation here because it is no longer the last candle; the
            // one-sided rule moves to candle 4.
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            // A fourth candle extends the chain. After its insert the list reads 4, 3, 2, 1.
            candlePattern.NumberCandle = 4;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceLow;
            // Plus-only deviation sits on the highest-numbered candle, the same placement as in
            // the three-candle long patterns.
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionOnlyPlus;
            candlePattern.DistanceFromCandle = 0;
            // Inserted at index 0, candle 4 comes first, so list position 0 always holds the
            // highest-numbered candle in every pattern here.
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            // после формирования свеечных паттернов - добавляем паттерн в коллекцию
            data.PatternModelsList.Add(pattern);

            // Четырнадцатый паттерн
            pattern = new Models.PatternModel();
            // Pattern 14 is the four-candle short mirror of pattern 13: all high prices and a
            // minus-only fourth candle.
            pattern.DeepDaysAnalize = 3;
            pattern.TypeTorg = Adapter.Config.ConfigTermins.TypeTorgShort;
            pattern.NamePattern = Adapter.Language.LocalizeString("ModulLevelCandle22109");
            pattern.ShortDescription = Adapter.Language.LocalizeString("ModulLevelCandle22110");
            pattern.FullDescription = Adapter.Language.LocalizeString("ModulLevelCandle22111");

            // формируем паттерны
            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 1;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 2;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 3;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            // Zero deviation on candle 3, for the same reason as in pattern 13: candle 4 is the
            // last one.
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionZero;
            candlePattern.DistanceFromCandle = 0;
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            candlePattern = new Models.CandlePatternModel();
            candlePattern.NumberCandle = 4;
            candlePattern.TypePrice = DralaTec.Config.Cfg.TypeCandlePriceHigh;
            // Minus-only deviation on the fourth high-price candle completes the mirror of pattern
            // 13.
            candlePattern.DivationFromLevel = Config.CfgModulCandlePattern.TypeDeavetionOnlyMinus;
            candlePattern.DistanceFromCandle = 0;
            // With this insert the final order is 4, 3, 2, 1, and the collection holds all
            // fourteen default patterns once the add below runs.
            pattern.CandlePatternModelsList.Insert(0, candlePattern);

            // после формирования свеечных паттернов - добавляем паттерн в коллекцию
            data.PatternModelsList.Add(pattern);
        }
    }
}
