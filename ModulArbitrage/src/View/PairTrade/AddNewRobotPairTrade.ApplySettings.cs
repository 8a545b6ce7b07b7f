/*
 * Turns the pair-trade robot form into robot settings in one pass. The client code and timeframe
 * checks come first, and each failure shows a dialog and stops early. The method then looks for
 * changed instruments, directions, limit direction, instrument or accounts. Any change wipes the
 * robot's trades, deals, positions and logs and records the reason. Next it stores the instrument
 * and limit controls and the pair accounts in the optimization parameters. It copies timeframe,
 * compression, order, timing, risk and naming fields onto the robot, and can swap in a reserved
 * script. Several comparisons read the robot's old values, so they must run before the setters
 * that overwrite them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using DralaTec.Model;
using DralaTec.Model.Statistics;
using DralaTec.Data;
using BelbeNor.Models;
using BelbeNor.Config;
using BelbeNor.Table;
using Adapter.Config;
using ClassControlsAndStyle.Dialogs;

namespace ModulArbitrage.View.PairTrade
{
    /// <summary>
    /// Логика взаимодействия для AddNewRobotPairTrade.xaml
    /// </summary>
    public partial class AddNewRobotPairTrade : Window
    {
        /// <summary>
        /// Copies the form onto the robot after validation. Returns true when a check fails and the
        /// window should stay open, false when everything was applied. The timeframe checks run
        /// before any change is made to the robot.
        /// </summary>
        private bool ApplyRobotSettings(BaseRobotModel robot)
        {
            // Collects hash codes of the labels whose fields failed, and passes them to
            // ShowErrorFields to identify each field.
            List<int> errorFields = new List<int>();

            // A client code selection that is null or converts to an empty string fails. The null
            // test comes first, so ToString is never called on a missing value.
            if (GetSelectedValue(CmbxTypeClientCode) == null
                || IsNullOrEmptyString(GetSelectedValue(CmbxTypeClientCode).ToString()))
                errorFields.Add(TxblTypeClientCode.GetHashCode());

            // This failure returns before any timeframe check, so only one message appears per
            // attempt.
            if (GetIntListCount(errorFields) > 0)
            {
                ShowErrorFields(errorFields);
                new DialogMessage(StringLookup.ResourceStrings.GetString(3500), StringLookup.ResourceStrings.GetString(3624));
                return true;
            }

            #region проверка таймфрейма

            // A period of 0 is rejected right below, whatever timeframe type is selected.
            int timeframe = ConvertToInt(GetTextBoxText(TxbxTimeframe));

            if (timeframe == 0)
            {
                new DialogMessage(StringLookup.ResourceStrings.GetString(4344), StringLookup.ResourceStrings.GetString(3624));
                return true;
            }

            string typeTimeframe = GetSelectedItem(CmbxTypeTimeframe).ToString();

            // Without compression, each timeframe type accepts only certain periods. The type that
            // means no timeframe skips this whole block.
            if (IsStringNotEqual(typeTimeframe, CfgBelbeNor.TypeTimeFrameNotUse)
                && !ConvertToBool(ChbxIsCompress.IsChecked))
            {
                // Ticks, days, week and month accept only a period of 1. Seconds is rejected for
                // any period, so 1 second fails as well.
                if ((StringsEqual(typeTimeframe, CfgBelbeNor.TypeTimeFrameTicks) && timeframe != 1)
                    || (StringsEqual(typeTimeframe, CfgBelbeNor.TypeTimeFrameDays) && timeframe != 1)
                    || (StringsEqual(typeTimeframe, CfgBelbeNor.TypeTimeFrameWeek) && timeframe != 1)
                    || (StringsEqual(typeTimeframe, CfgBelbeNor.TypeTimeFrameMonth) && timeframe != 1)
                    || StringsEqual(typeTimeframe, CfgBelbeNor.TypeTimeFrameSeconds))
                {
                    new DialogMessage(StringLookup.ResourceStrings.GetString(4426), StringLookup.ResourceStrings.GetString(3624));
                    return true;
                }

                // Minutes accepts only the listed periods. For example, 15 passes, while 45 or 90
                // shows the same message as the previous check.
                if (StringsEqual(typeTimeframe, CfgBelbeNor.TypeTimeFrameMinutes)
                    && timeframe != 1 && timeframe != 5 && timeframe != 10 && timeframe != 15
                    && timeframe != 30 && timeframe != 60 && timeframe != 120 && timeframe != 240)
                {
                    new DialogMessage(StringLookup.ResourceStrings.GetString(4426), StringLookup.ResourceStrings.GetString(3624));
                    return true;
                }
            }

            // With compression on, a 1-tick target is rejected, since there is nothing smaller to
            // build it from.
            if (ConvertToBool(ChbxIsCompress.IsChecked)
                && StringsEqual(typeTimeframe, CfgBelbeNor.TypeTimeFrameTicks)
                && timeframe == 1)
            {
                new DialogMessage(StringLookup.ResourceStrings.GetString(4648), StringLookup.ResourceStrings.GetString(3624));
                return true;
            }

            // Compressing into the same type and period as the source is rejected. For example, 5
            // minutes from 5 minutes fails here.
            if (ConvertToBool(ChbxIsCompress.IsChecked)
                && StringsEqual(typeTimeframe, GetSelectedItem(CmbxTypeTimeframeCompress).ToString())
                && timeframe == ConvertObjectToInt(GetSelectedItem(CmbxTimeframeCompress)))
            {
                new DialogMessage(StringLookup.ResourceStrings.GetString(4874), StringLookup.ResourceStrings.GetString(3624));
                return true;
            }

            if (IsStringNotEqual(typeTimeframe, CfgBelbeNor.TypeTimeFrameNotUse)
                && ConvertToBool(ChbxIsCompress.IsChecked))
            {
                // The target timeframe must be an exact multiple of the source period. For
                // example, 60 % 15 = 0 passes, while 50 % 15 = 5 fails, though this is enforced
                // only for minutes. A compress source that converts to 0 leaves the whole
                // timeframe as the remainder.
                int compressFrom = ConvertObjectToInt(GetSelectedItem(CmbxTimeframeCompress));
                // Guards against division by zero when the compress period converts to 0.
                int remainder = compressFrom == 0 ? timeframe : timeframe % compressFrom;

                if (StringsEqual(typeTimeframe, CfgBelbeNor.TypeTimeFrameMinutes) && remainder > 0)
                {
                    new DialogMessage(StringLookup.ResourceStrings.GetString(5144), StringLookup.ResourceStrings.GetString(3624));
                    return true;
                }
            }

            #endregion

            #region проверка изменения инструментов и направлений

            // The robot's stored values before this edit. If no parameter matches a name, the
            // defaults stay: an empty limit direction and empty lists.
            string limitDirection = "";
            List<string> symbols = new List<string>();
            List<string> directions = new List<string>();

            // Parameters are matched by localized display names taken from resource strings. If a
            // name occurs more than once, the last match wins.
            foreach (ParamOptimization paramOptimization in robot.ParamOptimizationsRobot)
            {
                if (StringsEqual(GetParamName(paramOptimization), StringLookup.ResourceStrings.GetString(3668)))
                    limitDirection = (string)GetParamValueString(paramOptimization);

                // These lists are the robot's own ListString instances. They are compared before
                // SaveInstrumentRobotParam runs below, which is why this section comes first.
                if (StringsEqual(GetParamName(paramOptimization), StringLookup.ResourceStrings.GetString(3700)))
                    symbols = paramOptimization.ListString;

                if (StringsEqual(GetParamName(paramOptimization), StringLookup.ResourceStrings.GetString(3740)))
                    directions = paramOptimization.ListString;
            }

            List<string> formSymbols = UcRobotInstr.GetSymbolMarket();
            List<string> formDirections = UcRobotInstr.GetDirectionMarket();

            bool isChanged = false;

            // A change in the length of either list counts as a change, without any element
            // comparison.
            if (GetListCount(symbols) != GetListCount(formSymbols)
                || GetListCount(directions) != GetListCount(formDirections))
                isChanged = true;

            if (!isChanged)
            {
                // Runs only when both list pairs have matching lengths. It then compares symbol
                // and direction at each index, so reordering the same instruments also counts as a
                // change.
                for (int i = 0; i < GetListCount(symbols); i++)
                {
                    if (IsStringNotEqual(symbols[i], formSymbols[i])
                        || IsStringNotEqual(directions[i], formDirections[i]))
                        isChanged = true;
                }
            }

            // The limit direction counts as changed only when the robot already held a non-empty
            // value. A robot with no stored limit direction never triggers the reset from this
            // check.
            bool isLimitChanged = !IsNullOrEmptyString(limitDirection)
                                  && IsStringNotEqual(limitDirection, GetDirectionLimit(UcLimitInstrument));

            if (isLimitChanged | isChanged)
            {
                // Resets trading state: open trades, personal logs, deals and positions are
                // cleared. The trade-list event is raised with the now empty list, and the current
                // position is set to 0.
                ClearOpenTrades(robot.TradeList);
                ClearPersonalLogs(robot.PersonalLogs);
                ClearStatisticDeals(((Statistic)GetStatisticRobot(robot)).TradeDealsList);
                ClearPositions(((FinInfoCollection)GetFinInfoBaseInstruments(robot)).Positions);
                robot.Raise_AddTradesOpen(robot.TradeList);
                SetCurPosition(robot, 0d);

                string message = StringLookup.ResourceStrings.GetString(3778);

                // After the clear, PersonalLogs is empty, so this entry is numbered 1. Insert at
                // index 0 keeps the newest entry first.
                PersonalLog personalLog = new PersonalLog();
                SetPersonalLogClientCode(personalLog, GetRobotClientCode(robot));
                SetPersonalLogDateTime(personalLog, GetTimeServer(terminals));
                SetPersonalLogStrategyName(personalLog, GetNameScript(robot));
                SetPersonalLogRobotName(personalLog, GetRobotName(robot));
                SetPersonalLogNumber(personalLog, GetPersonalLogCount(robot.PersonalLogs) + 1);
                SetPersonalLogMessage(personalLog, message);
                robot.PersonalLogs.Insert(0, personalLog);

                // CommonLogs is not cleared, so this entry is numbered one past the existing
                // count. For example, 12 existing entries give number 13.
                personalLog = new PersonalLog();
                SetPersonalLogClientCode(personalLog, GetRobotClientCode(robot));
                SetPersonalLogDateTime(personalLog, GetTimeServer(terminals));
                SetPersonalLogStrategyName(personalLog, GetNameScript(robot));
                SetPersonalLogRobotName(personalLog, GetRobotName(robot));
                SetPersonalLogNumber(personalLog, GetPersonalLogCount(robot.CommonLogs) + 1);
                SetPersonalLogMessage(personalLog, message);
                robot.CommonLogs.Insert(0, personalLog);

                // The counters are refreshed after the inserts, so they include the new log
                // entries and the emptied trade and deal lists.
                SetCountCommonLogs(robot, GetPersonalLogCount(robot.CommonLogs));
                SetCountPersonalLogs(robot, GetPersonalLogCount(robot.PersonalLogs));
                SetCountTradeList(robot, GetOpenTradesCount(robot.TradeList));
                SetCountDeals(robot, GetStatisticDealsCount(((Statistic)GetStatisticRobot(robot)).TradeDealsList));
                RaiseAddPersonalLog(robot, personalLog);
                RaiseAddCommonLog(robot, personalLog);
                RaiseAddWriteToLog(terminals, message);
            }

            #endregion

            // Writes the instrument and limit controls into the robot's parameters. This must
            // follow the comparison above, which reads the old values.
            SaveInstrumentRobotParam(UcRobotInstr, robot);
            SaveLimitRobotParam(UcLimitInstrument, robot);

            #region задание счетов пары

            // When the selected item is not an AccountsPair, both values stay empty, and empty
            // strings are written into the matching parameters below.
            string pairAccount = "";
            string pairClientCode = "";

            object selectedPair = GetSelectedItem(CmbxTypeMarketClientCode);
            if (selectedPair is AccountsPair)
            {
                pairAccount = (string)GetPairAccount(selectedPair as AccountsPair);
                pairClientCode = (string)GetPairClientCode(selectedPair as AccountsPair);
            }

            ((FinInfoCollection)GetFinInfoBaseInstruments(robot)).ColFinInfoFromScript = new ObservableCollection<FinInfoInstrument>();

            foreach (ParamOptimization paramOptimization in robot.ParamOptimizationsRobot)
            {
                // The same parameter value is written as both the class code and the market type.
                if (StringsEqual(GetParamName(paramOptimization), StringLookup.ResourceStrings.GetString(3882)))
                {
                    SetTypeClassCode(robot, GetParamValueString(paramOptimization));
                    SetTypeMarket(robot, GetParamValueString(paramOptimization));
                }

                if (StringsEqual(GetParamName(paramOptimization), StringLookup.ResourceStrings.GetString(3910)))
                    SetInstrument(robot, GetParamValueString(paramOptimization));

                // This parameter is forced to true on every apply, whatever its previous value.
                if (StringsEqual(GetParamName(paramOptimization), StringLookup.ResourceStrings.GetString(3932)))
                    SetOptimizationBoolValue(paramOptimization, true);

                if (StringsEqual(GetParamName(paramOptimization), StringLookup.ResourceStrings.GetString(3400)))
                    SetOptimizationStringValue(paramOptimization, pairClientCode);

                if (StringsEqual(GetParamName(paramOptimization), StringLookup.ResourceStrings.GetString(3436)))
                    SetOptimizationStringValue(paramOptimization, pairAccount);
            }

            #endregion

            #region проверка смены инструмента и счетов

            // Compares the form against the robot's current instrument, client code and account
            // before they are overwritten further down. Note the pairing as written: pendingText
            // is compared with the client code, and clientCode with the account.
            if (IsStringNotEqual(GetSelectedValue(CmbxTypeInstrument).ToString(), GetInstrument(robot))
                || IsStringNotEqual(pendingText, GetRobotClientCode(robot))
                || IsStringNotEqual(clientCode, GetRobotAccount(robot)))
            {
                // Same reset as for instrument or direction changes. If both blocks run,
                // PersonalLogs is cleared again, so only this entry remains there, while
                // CommonLogs keeps both messages.
                ClearOpenTrades(robot.TradeList);
                ClearPersonalLogs(robot.PersonalLogs);
                ClearStatisticDeals(((Statistic)GetStatisticRobot(robot)).TradeDealsList);
                ClearPositions(((FinInfoCollection)GetFinInfoBaseInstruments(robot)).Positions);
                robot.Raise_AddTradesOpen(robot.TradeList);
                SetCurPosition(robot, 0d);

                PersonalLog personalLog = new PersonalLog();
                SetPersonalLogClientCode(personalLog, GetRobotClientCode(robot));
                SetPersonalLogDateTime(personalLog, GetTimeServer(terminals));
                SetPersonalLogStrategyName(personalLog, GetNameScript(robot));
                SetPersonalLogRobotName(personalLog, GetRobotName(robot));
                SetPersonalLogNumber(personalLog, GetPersonalLogCount(robot.PersonalLogs) + 1);

                // Message order: resource text, old client code, text, old instrument, text, newly
                // selected client code, text, newly selected instrument, closing text. The old
                // values still come from the robot at this point.
                string message = (string)ConcatStrings(new object[]
                {
                    StringLookup.ResourceStrings.GetString(3968), GetRobotClientCode(robot),
                    StringLookup.ResourceStrings.GetString(4110), GetInstrument(robot),
                    StringLookup.ResourceStrings.GetString(4138), GetSelectedValue(CmbxTypeClientCode),
                    StringLookup.ResourceStrings.GetString(4110), GetSelectedValue(CmbxTypeInstrument),
                    StringLookup.ResourceStrings.GetString(4188)
                });

                SetPersonalLogMessage(personalLog, message);
                robot.PersonalLogs.Insert(0, personalLog);

                personalLog = new PersonalLog();
                SetPersonalLogClientCode(personalLog, GetRobotClientCode(robot));
                SetPersonalLogDateTime(personalLog, GetTimeServer(terminals));
                SetPersonalLogStrategyName(personalLog, GetNameScript(robot));
                SetPersonalLogRobotName(personalLog, GetRobotName(robot));
                SetPersonalLogNumber(personalLog, GetPersonalLogCount(robot.CommonLogs) + 1);
                SetPersonalLogMessage(personalLog, message);
                robot.CommonLogs.Insert(0, personalLog);

                SetCountCommonLogs(robot, GetPersonalLogCount(robot.CommonLogs));
                SetCountPersonalLogs(robot, GetPersonalLogCount(robot.PersonalLogs));
                SetCountTradeList(robot, GetOpenTradesCount(robot.TradeList));
                SetCountDeals(robot, GetStatisticDealsCount(((Statistic)GetStatisticRobot(robot)).TradeDealsList));
                RaiseAddPersonalLog(robot, personalLog);
                RaiseAddCommonLog(robot, personalLog);
                RaiseAddWriteToLog(terminals, message);
            }

            #endregion

            #region задание параметров робота

            // The form values become the robot's identity here, after every comparison that needed
            // the old values has run.
            SetRobotClientCode(robot, pendingText);
            SetRobotAccount(robot, clientCode);
            SetRobotName(robot, GetTextBoxText(TxbxName));
            // The trade direction is fixed to long and short, whatever the form shows.
            SetRobotTypeTorg(robot, ConfigTermins.TypeTorgLongAndShort);
            SetRobotType(robot, GetSelectedValue(CmbxTypeRobot).ToString());

            IsMatch((string)GetTypeTimeframe(robot), GetSelectedValue(CmbxTypeTimeframe).ToString());
            SetTypeTimeframe(robot, GetSelectedValue(CmbxTypeTimeframe).ToString());
            SetRobotScriptName(robot, GetStrategyName(strategyItem));

            IsMatch(GetTimeframe(robot).ToString(), (string)GetTextBoxText(TxbxTimeframe));
            SetTimeframe(robot, ConvertToInt(GetTextBoxText(TxbxTimeframe)));

            // Each compression setting is compared against the stored value before it is
            // overwritten. A match result of true resets IsCompressComplete.
            if (IsMatch((string)GetTypeTimeframeCompressFrom(robot), GetSelectedValue(CmbxTypeTimeframeCompress).ToString()))
                SetIsCompressComplete(robot, false);
            SetTypeTimeframeCompressFrom(robot, GetSelectedValue(CmbxTypeTimeframeCompress).ToString());

            if (IsMatch(GetTimeframeCompressFrom(robot).ToString(), GetSelectedValue(CmbxTimeframeCompress).ToString()))
                SetIsCompressComplete(robot, false);
            SetTimeframeCompressFrom(robot, ConvertObjectToInt(GetSelectedValue(CmbxTimeframeCompress)));

            if (IsMatch(GetIsUseCompressFromForm(robot).ToString(), ChbxIsCompress.IsChecked.ToString()))
                SetIsCompressComplete(robot, false);
            SetIsUseCompressFromForm(robot, ConvertToBool(ChbxIsCompress.IsChecked));

            if (IsMatch(GetIsUseDecompressCandleForTrade(robot).ToString(), ChbxIsUseDecompressCandleForTrade.IsChecked.ToString()))
                SetIsCompressComplete(robot, false);

            // Reads the flag just set from the compression checkbox. The decompressed-candle
            // option is kept only while compression is on, otherwise it is forced to false.
            if (GetIsUseCompressFromForm(robot))
                SetIsUseDecompressCandleForTrade(robot, ConvertToBool(ChbxIsUseDecompressCandleForTrade.IsChecked));
            else
                SetIsUseDecompressCandleForTrade(robot, false);

            SetPositionSize(robot, PositionSize);
            SetIsNotCalculationScript(robot, ConvertToBool(ChbxNotCalculation.IsChecked));

            SaveStopsViewSettings(StopsView, GetStopOrdersForRobot(robot));
            SaveOrdersViewSettings(OrdersView, GetOrderOpenCloseType(robot));

            // Open and close management orders are set to limit type, with the physical and
            // limit-order flags on. These setters run after SaveOrdersViewSettings, so these
            // values are what remains for those fields.
            SetManagementOrderType(GetOpenManagementOrders(GetOrderOpenCloseType(robot)), ConfigTermins.OrderLimit);
            SetIsPhysicalOrder(GetOpenManagementOrders(GetOrderOpenCloseType(robot)), true);
            SetIsLimitOrderOrder(GetOpenManagementOrders(GetOrderOpenCloseType(robot)), true);

            SetManagementOrderType(GetCloseManagementOrders(GetOrderOpenCloseType(robot)), ConfigTermins.OrderLimit);
            SetIsPhysicalOrder(GetCloseManagementOrders(GetOrderOpenCloseType(robot)), true);
            SetIsLimitOrderOrder(GetCloseManagementOrders(GetOrderOpenCloseType(robot)), true);

            SaveTimeTradeSettings(UcTimeTrade, GetTimeTradeModel(robot));
            SaveRiskParams(UcRisk, GetRiskRobotModel(robot));

            SetIsAcceptNewParamScript(robot, false);
            SetRobotTag(robot, GetTextBoxText(TxbxTag));

            // A GUID is created only when the robot has none, so editing an existing robot keeps
            // its identity.
            if (GuidsEqual(GetRobotGuid(robot), Guid.Empty))
                SetGuidRobotItem(robot, CreateGuid());

            SetFirstInitialization(robot, true);

            // A null Tag is checked first. Only a window Tag that converts to true runs the
            // reinitialization with the reserved script.
            if (GetElementTag(this) != null && ConvertToBool(GetElementTag(this)))
            {
                // Swaps in the reserved script and clears history, quote and tick loading, with
                // the bar index back at 0, so the robot starts its data loading again.
                SetScriptRobot(robot, reservedScript);
                SetScriptSettingsDefault(reservedScript);
                SetIsHistoryLoad(robot, false);
                SetIsSubscribeQuote(robot, false);
                SetIsTickLoad(robot, false);
                SetIndexBar(robot, 0);
                // The instrument and limit parameters are written again after the script swap,
                // along with empty candles and an empty script instrument collection.
                SaveInstrumentRobotParam(UcRobotInstr, robot);
                SaveLimitRobotParam(UcLimitInstrument, robot);
                SetInstrumentCandles(GetFinInfo(GetFinInfoBaseInstruments(robot)), new BelbeNor.Models.TimeFrameTransformModel.CandlesSeries());
                ((FinInfoCollection)GetFinInfoBaseInstruments(robot)).ColFinInfoFromScript = new ObservableCollection<FinInfoInstrument>();
                SetLastAnalyzeCloseDeal(GetStatisticRobot(robot), 0);
                SetIsInStorage(robot, false);
            }

            // Compression is marked incomplete on every apply, whether or not the settings above
            // changed.
            SetIsCompressComplete(robot, false);

            #endregion

            #region имя робота по умолчанию

            // Builds a default name only when the name box was left empty.
            if (IsNullOrEmptyString(GetRobotName(robot)))
            {
                // Relies on fixed positions in ParamOptimizationsRobot: index 2 for the base name
                // and index 9 for the instrument list, so the list needs at least 10 entries.
                string robotName = (string)GetParamValueString(robot.ParamOptimizationsRobot[2]);
                string instruments = "";

                // Joins instruments with a separator. For example, A, B, C give "A" + separator +
                // "B" + separator + "C".
                for (int i = 0; i < GetListCount(robot.ParamOptimizationsRobot[9].ListString); i++)
                {
                    if (IsNullOrEmptyString(instruments))
                        instruments = robot.ParamOptimizationsRobot[9].ListString[i];
                    else
                        instruments = (string)ConcatThreeStrings(instruments, StringLookup.ResourceStrings.GetString(3466), robot.ParamOptimizationsRobot[9].ListString[i]);
                }

                // With no instruments, a prefix goes before the base name. Otherwise the base name
                // is followed by text, the joined instruments and closing text.
                if (IsNullOrEmptyString(instruments))
                    robotName = (string)ConcatTwoStrings(StringLookup.ResourceStrings.GetString(3472), robotName);
                else
                    robotName = (string)ConcatFourStrings(robotName, StringLookup.ResourceStrings.GetString(3492), instruments, StringLookup.ResourceStrings.GetString(3358));

                SetRobotName(robot, robotName);
            }

            #endregion

            // Every check passed and all values were applied, so the caller may close the window.
            return false;
        }
    }
}
