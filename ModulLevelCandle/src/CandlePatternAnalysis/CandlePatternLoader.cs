/*
 * Fills a shared data object's pattern list with fourteen fixed candle-pattern definitions, called
 * criteria 1 to 14. Each definition is a PatternModel with three localized texts, an analysis
 * depth and a trade direction, plus a list of CandlePatternModel entries that each give a candle
 * number, a price type, a deviation key and a distance. LoadPatterns builds all of them in one
 * pass and appends them to DataModulLevelCandle.PatternModelsList, but only when that list is
 * still empty. The constructor first calls Bootstrapper.Warmup through InitializeRuntime and then
 * passes the new instance to InitializeInstance.
 */
using ModulLevelCandle.Data;
using ModulLevelCandle.Models;
using Adapter.Config;
using DralaTec.Config;
using Resources;
using static App.Startup.Bootstrapper;

namespace CandlePatternAnalysis
{
    internal partial class CandlePatternLoader
    {
		/// <summary>
		/// Builds the fixed pattern set in DataModulLevelCandle.PatternModelsList. Criteria are
		/// appended in order 1 to 14, so criterion N ends up at index N-1 of an empty list. Odd
		/// criteria are long and even criteria are short. Each even criterion mirrors the odd one
		/// before it, with Low and High price types swapped and the deviation key of the last
		/// candle swapped to match. The method changes only the list it is given and returns
		/// nothing. A null argument or a null list throws on the count check before anything is
		/// added.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void LoadPatterns(DataModulLevelCandle DataModulLevelCandle)
        {
            // Makes the method idempotent: a second call on the same object adds nothing, so the
            // patterns are never duplicated. The check is all or nothing. A list that already
            // holds even one entry, loaded patterns or anything else, is left as it is, and none
            // of the fourteen criteria are added to it.
            if (DataModulLevelCandle.PatternModelsList.Count > 0) return;

            // Критерий №1
            var patternModel = new PatternModel();
            {
                // The three texts are looked up by numeric message id and stored in the model as
                // returned. A change to the message table after loading is not reflected in
                // patterns already built. Each criterion uses its own three ids, so they must be
                // kept unique per criterion when a criterion is added or edited.
                patternModel.ShortDescription = LocalizedStrings.Messages.GetString(6912);
                patternModel.FullDescription = LocalizedStrings.Messages.GetString(7066);
                patternModel.NamePattern = LocalizedStrings.Messages.GetString(6888);
                // Every criterion in this method sets the same depth of 3. Changing it here
                // affects criterion 1 only, so the other thirteen blocks need the same edit if the
                // depth should stay uniform.
                patternModel.DeepDaysAnalize = 3;
                // Only criterion 1 sets DeepCandleAnalize. Criteria 2 to 14 leave it at whatever
                // value a new PatternModel starts with, so the mirrored short criterion 2 does not
                // match criterion 1 in this field.
                patternModel.DeepCandleAnalize = 100;
                // Trade direction alternates through the list: criteria 1, 3, 5, 7, 9, 11 and 13
                // are TypeTorgLong, and 2, 4, 6, 8, 10, 12 and 14 are TypeTorgShort.
                patternModel.TypeTorg = ConfigTermins.TypeTorgLong;

                // The braces after each new are plain statement blocks, not object initializers.
                // Because each criterion's candle variables are declared inside its own block, the
                // names candlePatternModel, candlePatternModel2 and so on can be reused in every
                // criterion without clashing.
                var candlePatternModel = new CandlePatternModel();
                {
                    // DistanceFromCandle is 0 for most candles. It is 100 only on candle 3 of
                    // criteria 3, 4, 11 and 12, and on candle 2 of criteria 5 and 6.
                    candlePatternModel.DistanceFromCandle = 0;
                    // Deviation key rule kept by all fourteen criteria: every candle except the
                    // highest-numbered one uses FirstKey. The highest-numbered candle uses
                    // SecondKey when its price type is Low and ThirdKey when it is High.
                    candlePatternModel.DivationFromLevel = ResourceKeys.FirstKey;
                    // In criteria 1 to 6 and 13 to 14, every candle of a long pattern uses the Low
                    // price and every candle of a short pattern uses the High price. Criteria 7 to
                    // 12 mix the two price types.
                    candlePatternModel.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel.NumberCandle = 1;
                }
                // Each candle is inserted at index 0, so later entries push earlier ones back and
                // the finished list is in reverse candle order. For example, criterion 1 inserts
                // candles 1, 2 and 3 and ends as [3, 2, 1], so index 0 holds the highest-numbered
                // candle. Code that reads this list by position depends on that order.
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel);
                var candlePatternModel2 = new CandlePatternModel();
                {
                    candlePatternModel2.DistanceFromCandle = 0;
                    candlePatternModel2.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel2.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel2.NumberCandle = 2;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel2);
                var candlePatternModel3 = new CandlePatternModel();
                {
                    candlePatternModel3.DistanceFromCandle = 0;
                    // The last candle of criterion 1 uses the Low price, so under the key rule it
                    // takes SecondKey rather than FirstKey.
                    candlePatternModel3.DivationFromLevel = ResourceKeys.SecondKey;
                    candlePatternModel3.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel3.NumberCandle = 3;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel3);
            }
            // Appending with Add, unlike the candle inserts, keeps criteria in ascending order.
            // After this line criterion 1 sits at index 0 when the list started empty.
            DataModulLevelCandle.PatternModelsList.Add(patternModel);

            // Критерий №2
            patternModel = new PatternModel();
            {
                // Criterion 2 is criterion 1 mirrored for the short side: it uses the High price
                // on all candles and ThirdKey on the last candle. It does not set
                // DeepCandleAnalize.
                patternModel.ShortDescription = LocalizedStrings.Messages.GetString(7398);
                patternModel.FullDescription = LocalizedStrings.Messages.GetString(7556);
                patternModel.NamePattern = LocalizedStrings.Messages.GetString(7374);
                patternModel.DeepDaysAnalize = 3;
                // Short direction, matching the High price type used on all three candles below.
                patternModel.TypeTorg = ConfigTermins.TypeTorgShort;

                var candlePatternModel = new CandlePatternModel();
                {
                    candlePatternModel.DistanceFromCandle = 0;
                    candlePatternModel.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel.NumberCandle = 1;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel);
                var candlePatternModel2 = new CandlePatternModel();
                {
                    candlePatternModel2.DistanceFromCandle = 0;
                    candlePatternModel2.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel2.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel2.NumberCandle = 2;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel2);
                var candlePatternModel3 = new CandlePatternModel();
                {
                    candlePatternModel3.DistanceFromCandle = 0;
                    // The last candle uses the High price, so it takes ThirdKey under the key
                    // rule.
                    candlePatternModel3.DivationFromLevel = ResourceKeys.ThirdKey;
                    candlePatternModel3.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel3.NumberCandle = 3;
                }
                // The finished candle list reads [3, 2, 1] by NumberCandle, like every
                // three-candle criterion in this method.
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel3);
            }
            DataModulLevelCandle.PatternModelsList.Add(patternModel);

            // Критерий №3
            patternModel = new PatternModel();
            {
                // Criterion 3 equals criterion 1 in direction, price types and keys, but has no
                // DeepCandleAnalize and sets a distance of 100 on candle 3.
                patternModel.ShortDescription = LocalizedStrings.Messages.GetString(7894);
                patternModel.FullDescription = LocalizedStrings.Messages.GetString(8082);
                patternModel.NamePattern = LocalizedStrings.Messages.GetString(7870);
                patternModel.DeepDaysAnalize = 3;
                patternModel.TypeTorg = ConfigTermins.TypeTorgLong;

                var candlePatternModel = new CandlePatternModel();
                {
                    candlePatternModel.DistanceFromCandle = 0;
                    candlePatternModel.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel.NumberCandle = 1;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel);
                var candlePatternModel2 = new CandlePatternModel();
                {
                    candlePatternModel2.DistanceFromCandle = 0;
                    candlePatternModel2.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel2.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel2.NumberCandle = 2;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel2);
                var candlePatternModel3 = new CandlePatternModel();
                {
                    // The only field that separates this criterion's candle list from criterion 1
                    // is this distance of 100 on the last candle.
                    candlePatternModel3.DistanceFromCandle = 100;
                    candlePatternModel3.DivationFromLevel = ResourceKeys.SecondKey;
                    candlePatternModel3.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel3.NumberCandle = 3;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel3);
            }
            DataModulLevelCandle.PatternModelsList.Add(patternModel);

            // Критерий №4
            patternModel = new PatternModel();
            {
                // Criterion 4 mirrors criterion 3 for the short side, with the High price on all
                // candles, ThirdKey last and the same distance of 100 on candle 3.
                patternModel.ShortDescription = LocalizedStrings.Messages.GetString(8514);
                patternModel.FullDescription = LocalizedStrings.Messages.GetString(8706);
                patternModel.NamePattern = LocalizedStrings.Messages.GetString(8490);
                patternModel.DeepDaysAnalize = 3;
                patternModel.TypeTorg = ConfigTermins.TypeTorgShort;

                var candlePatternModel = new CandlePatternModel();
                {
                    candlePatternModel.DistanceFromCandle = 0;
                    candlePatternModel.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel.NumberCandle = 1;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel);
                var candlePatternModel2 = new CandlePatternModel();
                {
                    candlePatternModel2.DistanceFromCandle = 0;
                    candlePatternModel2.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel2.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel2.NumberCandle = 2;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel2);
                var candlePatternModel3 = new CandlePatternModel();
                {
                    // Same distance of 100 as candle 3 of criterion 3. The key is ThirdKey because
                    // the price type is High.
                    candlePatternModel3.DistanceFromCandle = 100;
                    candlePatternModel3.DivationFromLevel = ResourceKeys.ThirdKey;
                    candlePatternModel3.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel3.NumberCandle = 3;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel3);
            }
            DataModulLevelCandle.PatternModelsList.Add(patternModel);

            // Критерий №5
            patternModel = new PatternModel();
            {
                // Criterion 5 is a long pattern with the Low price on all candles. The distance of
                // 100 sits on the middle candle rather than the last one.
                patternModel.ShortDescription = LocalizedStrings.Messages.GetString(9144);
                patternModel.FullDescription = LocalizedStrings.Messages.GetString(9360);
                patternModel.NamePattern = LocalizedStrings.Messages.GetString(9120);
                patternModel.DeepDaysAnalize = 3;
                patternModel.TypeTorg = ConfigTermins.TypeTorgLong;

                var candlePatternModel = new CandlePatternModel();
                {
                    candlePatternModel.DistanceFromCandle = 0;
                    candlePatternModel.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel.NumberCandle = 1;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel);
                var candlePatternModel2 = new CandlePatternModel();
                {
                    // Here the distance of 100 is on candle 2, which keeps FirstKey because it is
                    // not the highest-numbered candle.
                    candlePatternModel2.DistanceFromCandle = 100;
                    candlePatternModel2.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel2.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel2.NumberCandle = 2;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel2);
                var candlePatternModel3 = new CandlePatternModel();
                {
                    candlePatternModel3.DistanceFromCandle = 0;
                    candlePatternModel3.DivationFromLevel = ResourceKeys.SecondKey;
                    candlePatternModel3.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel3.NumberCandle = 3;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel3);
            }
            DataModulLevelCandle.PatternModelsList.Add(patternModel);

            // Критерий №6
            patternModel = new PatternModel();
            {
                // Criterion 6 mirrors criterion 5 for the short side, with the High price on all
                // candles and the distance of 100 again on candle 2.
                patternModel.ShortDescription = LocalizedStrings.Messages.GetString(9710);
                patternModel.FullDescription = LocalizedStrings.Messages.GetString(9930);
                patternModel.NamePattern = LocalizedStrings.Messages.GetString(9686);
                patternModel.DeepDaysAnalize = 3;
                patternModel.TypeTorg = ConfigTermins.TypeTorgShort;

                var candlePatternModel = new CandlePatternModel();
                {
                    candlePatternModel.DistanceFromCandle = 0;
                    candlePatternModel.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel.NumberCandle = 1;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel);
                var candlePatternModel2 = new CandlePatternModel();
                {
                    // Mirrors candle 2 of criterion 5, with the same distance and key and the High
                    // price instead of Low.
                    candlePatternModel2.DistanceFromCandle = 100;
                    candlePatternModel2.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel2.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel2.NumberCandle = 2;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel2);
                var candlePatternModel3 = new CandlePatternModel();
                {
                    candlePatternModel3.DistanceFromCandle = 0;
                    candlePatternModel3.DivationFromLevel = ResourceKeys.ThirdKey;
                    candlePatternModel3.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel3.NumberCandle = 3;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel3);
            }
            DataModulLevelCandle.PatternModelsList.Add(patternModel);

            // Критерий №7
            patternModel = new PatternModel();
            {
                // Criterion 7 is the first mixed pattern. It is long, with candles 1 and 2 on the
                // Low price and the last candle on the High price.
                patternModel.ShortDescription = LocalizedStrings.Messages.GetString(10286);
                patternModel.FullDescription = LocalizedStrings.Messages.GetString(10480);
                patternModel.NamePattern = LocalizedStrings.Messages.GetString(10262);
                patternModel.DeepDaysAnalize = 3;
                patternModel.TypeTorg = ConfigTermins.TypeTorgLong;

                var candlePatternModel = new CandlePatternModel();
                {
                    candlePatternModel.DistanceFromCandle = 0;
                    candlePatternModel.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel.NumberCandle = 1;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel);
                var candlePatternModel2 = new CandlePatternModel();
                {
                    candlePatternModel2.DistanceFromCandle = 0;
                    candlePatternModel2.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel2.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel2.NumberCandle = 2;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel2);
                var candlePatternModel3 = new CandlePatternModel();
                {
                    candlePatternModel3.DistanceFromCandle = 0;
                    candlePatternModel3.DivationFromLevel = ResourceKeys.ThirdKey;
                    // The High price on the last candle is what makes this candle take ThirdKey,
                    // even though the pattern itself is long.
                    candlePatternModel3.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel3.NumberCandle = 3;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel3);
            }
            DataModulLevelCandle.PatternModelsList.Add(patternModel);

            // Критерий №8
            patternModel = new PatternModel();
            {
                // Criterion 8 mirrors criterion 7 for the short side: candles 1 and 2 use the High
                // price and the last candle uses the Low price.
                patternModel.ShortDescription = LocalizedStrings.Messages.GetString(10832);
                patternModel.FullDescription = LocalizedStrings.Messages.GetString(11024);
                patternModel.NamePattern = LocalizedStrings.Messages.GetString(10808);
                patternModel.DeepDaysAnalize = 3;
                patternModel.TypeTorg = ConfigTermins.TypeTorgShort;

                var candlePatternModel = new CandlePatternModel();
                {
                    candlePatternModel.DistanceFromCandle = 0;
                    candlePatternModel.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel.NumberCandle = 1;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel);
                var candlePatternModel2 = new CandlePatternModel();
                {
                    candlePatternModel2.DistanceFromCandle = 0;
                    candlePatternModel2.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel2.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel2.NumberCandle = 2;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel2);
                var candlePatternModel3 = new CandlePatternModel();
                {
                    candlePatternModel3.DistanceFromCandle = 0;
                    candlePatternModel3.DivationFromLevel = ResourceKeys.SecondKey;
                    // The Low price on the last candle gives SecondKey. This shows the key follows
                    // the candle's price type, not the pattern's trade direction.
                    candlePatternModel3.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel3.NumberCandle = 3;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel3);
            }
            DataModulLevelCandle.PatternModelsList.Add(patternModel);

            // Критерий №9
            patternModel = new PatternModel();
            {
                // Criterion 9 is long, with candle 1 on the Low price and candles 2 and 3 on the
                // High price.
                patternModel.ShortDescription = LocalizedStrings.Messages.GetString(11364);
                patternModel.FullDescription = LocalizedStrings.Messages.GetString(11558);
                patternModel.NamePattern = LocalizedStrings.Messages.GetString(11340);
                patternModel.DeepDaysAnalize = 3;
                patternModel.TypeTorg = ConfigTermins.TypeTorgLong;

                var candlePatternModel = new CandlePatternModel();
                {
                    candlePatternModel.DistanceFromCandle = 0;
                    candlePatternModel.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel.NumberCandle = 1;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel);
                var candlePatternModel2 = new CandlePatternModel();
                {
                    candlePatternModel2.DistanceFromCandle = 0;
                    candlePatternModel2.DivationFromLevel = ResourceKeys.FirstKey;
                    // Candle 2 switches to the High price but keeps FirstKey, because only the
                    // highest-numbered candle gets SecondKey or ThirdKey.
                    candlePatternModel2.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel2.NumberCandle = 2;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel2);
                var candlePatternModel3 = new CandlePatternModel();
                {
                    candlePatternModel3.DistanceFromCandle = 0;
                    candlePatternModel3.DivationFromLevel = ResourceKeys.ThirdKey;
                    candlePatternModel3.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel3.NumberCandle = 3;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel3);
            }
            DataModulLevelCandle.PatternModelsList.Add(patternModel);

            // Критерий №10
            patternModel = new PatternModel();
            {
                // Criterion 10 mirrors criterion 9 for the short side: candle 1 uses the High
                // price and candles 2 and 3 use the Low price.
                patternModel.ShortDescription = LocalizedStrings.Messages.GetString(11910);
                patternModel.FullDescription = LocalizedStrings.Messages.GetString(12102);
                patternModel.NamePattern = LocalizedStrings.Messages.GetString(11884);
                patternModel.DeepDaysAnalize = 3;
                patternModel.TypeTorg = ConfigTermins.TypeTorgShort;

                var candlePatternModel = new CandlePatternModel();
                {
                    candlePatternModel.DistanceFromCandle = 0;
                    candlePatternModel.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel.NumberCandle = 1;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel);
                var candlePatternModel2 = new CandlePatternModel();
                {
                    candlePatternModel2.DistanceFromCandle = 0;
                    candlePatternModel2.DivationFromLevel = ResourceKeys.FirstKey;
                    // Candle 2 switches to the Low price while the pattern is short. Its key stays
                    // FirstKey because it is not the last candle.
                    candlePatternModel2.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel2.NumberCandle = 2;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel2);
                var candlePatternModel3 = new CandlePatternModel();
                {
                    candlePatternModel3.DistanceFromCandle = 0;
                    candlePatternModel3.DivationFromLevel = ResourceKeys.SecondKey;
                    candlePatternModel3.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel3.NumberCandle = 3;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel3);
            }
            DataModulLevelCandle.PatternModelsList.Add(patternModel);

            // Критерий №11
            patternModel = new PatternModel();
            {
                // Criterion 11 matches criterion 7 in price types, with Low, Low, High, and adds a
                // distance of 100 on the last candle.
                patternModel.ShortDescription = LocalizedStrings.Messages.GetString(12452);
                patternModel.FullDescription = LocalizedStrings.Messages.GetString(12700);
                patternModel.NamePattern = LocalizedStrings.Messages.GetString(12426);
                patternModel.DeepDaysAnalize = 3;
                patternModel.TypeTorg = ConfigTermins.TypeTorgLong;

                var candlePatternModel = new CandlePatternModel();
                {
                    candlePatternModel.DistanceFromCandle = 0;
                    candlePatternModel.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel.NumberCandle = 1;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel);
                var candlePatternModel2 = new CandlePatternModel();
                {
                    candlePatternModel2.DistanceFromCandle = 0;
                    candlePatternModel2.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel2.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel2.NumberCandle = 2;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel2);
                var candlePatternModel3 = new CandlePatternModel();
                {
                    // Combines the distance of 100 with ThirdKey, because the last candle uses the
                    // High price.
                    candlePatternModel3.DistanceFromCandle = 100;
                    candlePatternModel3.DivationFromLevel = ResourceKeys.ThirdKey;
                    candlePatternModel3.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel3.NumberCandle = 3;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel3);
            }
            DataModulLevelCandle.PatternModelsList.Add(patternModel);

            // Критерий №12
            patternModel = new PatternModel();
            {
                // Criterion 12 mirrors criterion 11 for the short side: High, High, Low, with the
                // distance of 100 on the last candle.
                patternModel.ShortDescription = LocalizedStrings.Messages.GetString(13052);
                patternModel.FullDescription = LocalizedStrings.Messages.GetString(13292);
                patternModel.NamePattern = LocalizedStrings.Messages.GetString(13026);
                patternModel.DeepDaysAnalize = 3;
                patternModel.TypeTorg = ConfigTermins.TypeTorgShort;

                var candlePatternModel = new CandlePatternModel();
                {
                    candlePatternModel.DistanceFromCandle = 0;
                    candlePatternModel.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel.NumberCandle = 1;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel);
                var candlePatternModel2 = new CandlePatternModel();
                {
                    candlePatternModel2.DistanceFromCandle = 0;
                    candlePatternModel2.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel2.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel2.NumberCandle = 2;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel2);
                var candlePatternModel3 = new CandlePatternModel();
                {
                    // The distance of 100 with SecondKey, because the last candle uses the Low
                    // price.
                    candlePatternModel3.DistanceFromCandle = 100;
                    candlePatternModel3.DivationFromLevel = ResourceKeys.SecondKey;
                    candlePatternModel3.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel3.NumberCandle = 3;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel3);
            }
            DataModulLevelCandle.PatternModelsList.Add(patternModel);

            // Критерий №13
            patternModel = new PatternModel();
            {
                // Criterion 13 is the first four-candle pattern: long, with the Low price on all
                // candles. Candle 3 is no longer the last one, so it keeps FirstKey.
                patternModel.ShortDescription = LocalizedStrings.Messages.GetString(13646);
                patternModel.FullDescription = LocalizedStrings.Messages.GetString(13796);
                patternModel.NamePattern = LocalizedStrings.Messages.GetString(13620);
                patternModel.DeepDaysAnalize = 3;
                patternModel.TypeTorg = ConfigTermins.TypeTorgLong;

                var candlePatternModel = new CandlePatternModel();
                {
                    candlePatternModel.DistanceFromCandle = 0;
                    candlePatternModel.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel.NumberCandle = 1;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel);
                var candlePatternModel2 = new CandlePatternModel();
                {
                    candlePatternModel2.DistanceFromCandle = 0;
                    candlePatternModel2.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel2.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel2.NumberCandle = 2;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel2);
                var candlePatternModel3 = new CandlePatternModel();
                {
                    candlePatternModel3.DistanceFromCandle = 0;
                    // Unlike the three-candle criteria, candle 3 here keeps FirstKey because
                    // candle 4 is now the highest-numbered candle.
                    candlePatternModel3.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel3.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel3.NumberCandle = 3;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel3);
                var candlePatternModel4 = new CandlePatternModel();
                {
                    candlePatternModel4.DistanceFromCandle = 0;
                    // Candle 4 is the highest-numbered candle and uses the Low price, so it takes
                    // SecondKey.
                    candlePatternModel4.DivationFromLevel = ResourceKeys.SecondKey;
                    candlePatternModel4.TypePrice = CandleSettings.TypeCandlePriceLow;
                    candlePatternModel4.NumberCandle = 4;
                }
                // After this insert the list reads [4, 3, 2, 1]. Code that assumes three entries
                // per pattern, or reads candle 3 at index 0, would get candle 4 instead for
                // criteria 13 and 14.
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel4);
            }
            DataModulLevelCandle.PatternModelsList.Add(patternModel);

            // Критерий №14
            patternModel = new PatternModel();
            {
                // Criterion 14 mirrors criterion 13 for the short side, with four candles on the
                // High price and ThirdKey on candle 4.
                patternModel.ShortDescription = LocalizedStrings.Messages.GetString(14132);
                patternModel.FullDescription = LocalizedStrings.Messages.GetString(14286);
                patternModel.NamePattern = LocalizedStrings.Messages.GetString(14106);
                patternModel.DeepDaysAnalize = 3;
                patternModel.TypeTorg = ConfigTermins.TypeTorgShort;

                var candlePatternModel = new CandlePatternModel();
                {
                    candlePatternModel.DistanceFromCandle = 0;
                    candlePatternModel.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel.NumberCandle = 1;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel);
                var candlePatternModel2 = new CandlePatternModel();
                {
                    candlePatternModel2.DistanceFromCandle = 0;
                    candlePatternModel2.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel2.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel2.NumberCandle = 2;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel2);
                var candlePatternModel3 = new CandlePatternModel();
                {
                    candlePatternModel3.DistanceFromCandle = 0;
                    candlePatternModel3.DivationFromLevel = ResourceKeys.FirstKey;
                    candlePatternModel3.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel3.NumberCandle = 3;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel3);
                var candlePatternModel4 = new CandlePatternModel();
                {
                    candlePatternModel4.DistanceFromCandle = 0;
                    // The highest-numbered candle uses the High price, so it takes ThirdKey.
                    candlePatternModel4.DivationFromLevel = ResourceKeys.ThirdKey;
                    candlePatternModel4.TypePrice = CandleSettings.TypeCandlePriceHigh;
                    candlePatternModel4.NumberCandle = 4;
                }
                patternModel.CandlePatternModelsList.Insert(0, candlePatternModel4);
            }
            // The last append. A list that started empty now holds exactly fourteen patterns, and
            // the guard at the top will stop any later call from adding more.
            DataModulLevelCandle.PatternModelsList.Add(patternModel);
        }
		/// <summary>
		/// Construction always runs the runtime warm-up before the instance setup, and nothing in
		/// this constructor sets up the pattern list. Callers must still call LoadPatterns with a
		/// data object to fill it. The NoInlining attribute keeps the JIT from inlining this
		/// constructor into its callers.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public CandlePatternLoader()
        {
            // Runs on every construction. Nothing here guards against repeated warm-up calls when
            // several loaders are created.
            InitializeRuntime();
            // Called only after the warm-up, with the fully constructed instance passed in.
            // Reordering these two calls would hand over the instance before Warmup has run.
            InitializeInstance(this);
        }
        /// <summary>
        /// Thin static wrapper around Bootstrapper.Warmup. It can be called without a loader
        /// instance, and the constructor reaches the warm-up through it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeRuntime()
        {
            // Fully qualified call to the same Bootstrapper type that the file's using static
            // directive imports.
            App.Startup.Bootstrapper.Warmup();
        }
    }
}
