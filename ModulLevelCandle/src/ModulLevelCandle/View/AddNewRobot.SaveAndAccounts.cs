/*
 * Validates the robot settings form, copies it into a BaseRobotModel, and keeps the account and
 * instrument selectors in step. SaveRobot returns true when the window should stay open with an
 * error shown, and false once the form values have been written into the model. The window's Tag
 * acts as a shared change flag: the key comparison and MarkIfEqual set it, and SaveRobot then
 * resets the robot's script and run state. UpdateAccountDetails fills InstrumentKey and
 * ClientCodeKey from the chosen account pair, and SaveRobot stores them as the robot's client code
 * and account.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Adapter.Config;
using ClassControlsAndStyle.Dialogs;
using DralaTec.Data;
using DralaTec.Model;
using BelbeNor.Models.TimeFrameTransformModel;
using BelbeNor.Table;

namespace ModulLevelCandle.View
{
	/// <summary>
	/// Логика взаимодействия для AddNewRobot.xaml
	/// </summary>
	public partial class AddNewRobot : Window
	{
		/// <summary>
		/// Alias over PositionSizeSettings; SaveRobot hands this value to the model as its PosSize.
		/// </summary>
		private PositionSizeModel PosSize
		{
			get { return PositionSizeSettings; }
			set { PositionSizeSettings = value; }
		}

		/// <summary>
		/// Checks run in order: the required combos, a non-zero timeframe, then the parameter
		/// control. The first failure shows a message and returns true before the model is touched.
		/// Timeframe text that is not a number makes Convert.ToInt32 throw instead of returning.
		/// </summary>
		private bool SaveRobot(BaseRobotModel robotModel)
		{
			// Holds the hash codes of the labels whose combos are unfilled, so HighlightErrors can
			// match them back to those labels.
			var er = new List<int>();
			if (CmbxTypeClientCode.SelectedValue == null || string.IsNullOrEmpty(CmbxTypeClientCode.SelectedValue.ToString()))
			{
				er.Add(TxblTypeClientCode.GetHashCode());
			}

			// The Unknown placeholder counts as no instrument chosen.
			if (CmbxTypeInstrument.SelectedValue == null || string.IsNullOrEmpty(CmbxTypeInstrument.SelectedValue.ToString())
				|| CmbxTypeInstrument.SelectedValue.ToString() == ConfigTermins.Unknown)
			{
				er.Add(TxblTypeInstrument.GetHashCode());
			}

			if (er.Count > 0)
			{
				HighlightErrors(er);
				new DialogMessage(LocalizedStrings.Messages.GetString(848), LocalizedStrings.Messages.GetString(972));
				return true;
			}

			if (Convert.ToInt32(TxbxTimeframe.Text) == 0)
			{
				new DialogMessage(LocalizedStrings.Messages.GetString(1016), LocalizedStrings.Messages.GetString(972));
				return true;
			}

			UpdateCompressControls();

			// Runs before the clearing below, so a failed parameter check leaves trade data
			// untouched.
			if (!UcrobotParam.CheckParam())
			{
				return true;
			}

			// When account and client code differ, the stored key is composed from both; the
			// selected pair (its keys) is composed the same way, so an unchanged selection compares equal below.
			string clientCode = robotModel.ClientCode != robotModel.Account
				? string.Concat(robotModel.ClientCode, LocalizedStrings.Messages.GetString(772), robotModel.Account, LocalizedStrings.Messages.GetString(780))
				: robotModel.ClientCode;

			// For example, with ClientCode A and Account B, both sides become A, string 772, B,
			// string 780; with equal values only the client code is used. A new instrument or
			// either key changing clears trades, logs, deals, positions and profit, then records
			// the switch.
			if (CmbxTypeInstrument.SelectedValue.ToString() != robotModel.Instrument
				|| (InstrumentKey != ClientCodeKey ? string.Concat(InstrumentKey, LocalizedStrings.Messages.GetString(772), ClientCodeKey, LocalizedStrings.Messages.GetString(780)) : InstrumentKey) != clientCode)
			{
				robotModel.TradeList.Clear();
				robotModel.PersonalLogs.Clear();
				robotModel.Statistic.TradeDealsList.Clear();
				robotModel.FinInfoBaseInstruments.Positions.Clear();
				robotModel.Raise_AddTradesOpen(robotModel.TradeList);
				robotModel.Statistic.NetProfitLoss = 0d;

				var personalLog = new PersonalLog();
				personalLog.ClientCode = robotModel.ClientCode;
				personalLog.TimeLog = terminals.TimeServer;
				personalLog.Seccode = robotModel.Instrument;
				personalLog.NameRobot = robotModel.Name;
				// PersonalLogs was just cleared, so this entry is always number 1; CommonLogs is
				// not cleared, so its numbering continues.
				personalLog.NumberMessage = robotModel.PersonalLogs.Count + 1;
				string message = string.Concat(new object[]
				{
					LocalizedStrings.Messages.GetString(1098), robotModel.ClientCode,
					LocalizedStrings.Messages.GetString(1240), robotModel.Instrument,
					LocalizedStrings.Messages.GetString(1268), CmbxTypeClientCode.SelectedValue,
					LocalizedStrings.Messages.GetString(1240), CmbxTypeInstrument.SelectedValue,
					LocalizedStrings.Messages.GetString(1318)
				});
				personalLog.Message = message;
				// Inserting at index 0 keeps the newest entry first.
				robotModel.PersonalLogs.Insert(0, personalLog);

				var commonLog = new PersonalLog();
				commonLog.ClientCode = robotModel.ClientCode;
				commonLog.TimeLog = terminals.TimeServer;
				commonLog.Seccode = robotModel.Instrument;
				commonLog.NameRobot = robotModel.Name;
				commonLog.NumberMessage = robotModel.CommonLogs.Count + 1;
				commonLog.Message = message;
				robotModel.CommonLogs.Insert(0, commonLog);

				// Counters are read after the clearing and inserts, so they give 1 personal log
				// and 0 trades and deals.
				robotModel.CountCommonLogs = robotModel.CommonLogs.Count;
				robotModel.CountPersonalLogs = robotModel.PersonalLogs.Count;
				robotModel.CountTradeList = robotModel.TradeList.Count;
				robotModel.CountDeals = robotModel.Statistic.TradeDealsList.Count;
				robotModel.Raise_AddCommonLog(commonLog);
				// Both log views are told of commonLog; the two entries carry the same message.
				robotModel.Raise_OnAddPersonalLog(commonLog);
				terminals.Raise_AddWriteToLog(message);
				// Marks that the script state must be reset further down.
				Tag = true;
			}

			// ClientCode takes InstrumentKey and Account takes ClientCodeKey, matching how
			// UpdateAccountDetails filled these keys from the pair.
			robotModel.ClientCode = InstrumentKey;
			robotModel.Account = ClientCodeKey;
			robotModel.Name = TxbxName.Text;
			// MarkIfEqual returns true, and sets Tag, when the values differ.
			MarkIfEqual(robotModel.TypeClassCode, CmbxTypeClassCode.SelectedValue.ToString());
			robotModel.TypeClassCode = CmbxTypeClassCode.SelectedItem.ToString();
			robotModel.TypeClassCode = CmbxTypeClassCode.SelectedValue.ToString();
			robotModel.TypeTorg = CmbxTypeTorg.SelectedValue.ToString();
			robotModel.TypeRobot = CmbxTypeRobot.SelectedValue.ToString();
			MarkIfEqual(robotModel.Instrument, CmbxTypeInstrument.SelectedValue.ToString());
			robotModel.Instrument = CmbxTypeInstrument.SelectedValue.ToString();
			MarkIfEqual(robotModel.TypeTimeframe, CmbxTypeTimeframe.SelectedValue.ToString());
			robotModel.TypeTimeframe = CmbxTypeTimeframe.SelectedValue.ToString();
			robotModel.NameScript = strategyItem.NameStratetgy;
			// Compares text, so typing 05 against a stored 5 counts as a change.
			MarkIfEqual(robotModel.Timeframe.ToString(), TxbxTimeframe.Text);
			robotModel.Timeframe = Convert.ToInt32(TxbxTimeframe.Text);

			// A change in compression settings invalidates calculated candles, so IsCompressComplete
			// is dropped.
			if (MarkIfEqual(robotModel.TypeTimeframeCompressFrom, CmbxTypeTimeframeCompress.SelectedValue.ToString()))
			{
				robotModel.IsCompressComplete = false;
			}
			robotModel.TypeTimeframeCompressFrom = CmbxTypeTimeframeCompress.SelectedValue.ToString();

			if (MarkIfEqual(robotModel.TimeframeCompressFrom.ToString(), CmbxTimeframeCompress.SelectedValue.ToString()))
			{
				robotModel.IsCompressComplete = false;
			}
			robotModel.TimeframeCompressFrom = Convert.ToInt32(CmbxTimeframeCompress.SelectedValue);

			// IsChecked is nullable; a null state prints as an empty string, which differs from
			// False and counts as a change.
			if (MarkIfEqual(robotModel.IsUseCompressFromForm.ToString(), ChbxIsCompress.IsChecked.ToString()))
			{
				robotModel.IsCompressComplete = false;
			}
			robotModel.IsUseCompressFromForm = Convert.ToBoolean(ChbxIsCompress.IsChecked);

			if (MarkIfEqual(robotModel.IsUseDecompressCandleForTrade.ToString(), ChbxIsUseDecompressCandleForTrade.IsChecked.ToString()))
			{
				robotModel.IsCompressComplete = false;
			}
			// Decompressed candles apply only with compression on; otherwise the flag is forced
			// off whatever the checkbox shows.
			if (robotModel.IsUseCompressFromForm)
			{
				robotModel.IsUseDecompressCandleForTrade = Convert.ToBoolean(ChbxIsUseDecompressCandleForTrade.IsChecked);
			}
			else
			{
				robotModel.IsUseDecompressCandleForTrade = false;
			}

			robotModel.PosSize = PosSize;
			robotModel.IsNotCalculationScript = Convert.ToBoolean(ChbxNotCalculation.IsChecked);
			StopsView.SaveInitialSettings(robotModel.StopOrdersForRobot);
			OrdersView.SaveInitialSettings(robotModel.OrderOpenCloseType);
			UcTimeTrade.SaveInitialSettings(robotModel.TimeTradeModel);
			UcRisk.SaveParam(robotModel.RiskRobotModel);
			robotModel.IsError = false;
			robotModel.Tag = TxbxTag.Text;
			UcrobotParam.SaveRobotParam(robotModel);
			UcrobotParamPatternList.SaveRobotParam(robotModel);

			// A robot saved for the first time gets a fresh identity; an existing one keeps its
			// id.
			if (robotModel.GuidRobotItem == Guid.Empty)
			{
				robotModel.GuidRobotItem = Guid.NewGuid();
			}

			// Tag can come from the key change or from any MarkIfEqual mismatch, and nothing here
			// clears it. The script is replaced by ReservedScript, run and history flags and the
			// position are reset, and parameters are reloaded from the model and saved back.
			// Candles and the script's instrument info are emptied.
			if (Tag != null && Convert.ToBoolean(Tag))
			{
				robotModel.ScriptRobot = ReservedScript;
				ReservedScript.ClearParamDebug();
				robotModel.IsHistoryLoad = false;
				robotModel.IsRun = false;
				robotModel.FirstInitialization = true;
				robotModel.CurPosition = 0;
				UcrobotParam.LoadRobotParam(robotModel, null, false);
				UcrobotParam.SaveRobotParam(robotModel);
				UcrobotParamPatternList.SaveRobotParam(robotModel);
				SetFinInfoCandles(robotModel.FinInfoBaseInstruments.FinInfo, new CandlesSeries());
				robotModel.FinInfoBaseInstruments.ColFinInfoFromScript = new ObservableCollection<FinInfoInstrument>();
				robotModel.Statistic.CountDeals = 0;
			}

			robotModel.IsCompressComplete = false;
			// The default name joins the instrument, the timeframe number and its type with
			// separator strings, and adds a suffix when compression is used.
			if (string.IsNullOrEmpty(robotModel.Name))
			{
				robotModel.Name = string.Concat(new object[]
				{
					robotModel.Instrument, LocalizedStrings.Messages.GetString(822),
					robotModel.Timeframe, LocalizedStrings.Messages.GetString(828),
					robotModel.TypeTimeframe
				});
				if (robotModel.IsUseCompressFromForm)
				{
					robotModel.Name = robotModel.Name + LocalizedStrings.Messages.GetString(834);
				}
			}

			return false;
		}

		/// <summary>
		/// Despite its name, this reports inequality: true and Tag set when the values differ,
		/// false when they match.
		/// </summary>
		private bool MarkIfEqual(string oldValue, string newValue)
		{
			if (oldValue != newValue)
			{
				Tag = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// An int's hash code is the value itself, so each entry matches the label it came from.
		/// That label turns orange-red and its error text is shown. Nothing here restores them.
		/// </summary>
		private void HighlightErrors(List<int> errors)
		{
			foreach (int error in errors)
			{
				if (TxblTypeClientCode.GetHashCode() == error.GetHashCode())
				{
					TxblTypeClientCode.Foreground = Brushes.OrangeRed;
					TxblTypeClientCodeError.Visibility = Visibility.Visible;
				}

				if (TxblTypeInstrument.GetHashCode() == error.GetHashCode())
				{
					TxblTypeInstrument.Foreground = Brushes.OrangeRed;
					TxblTypeInstrumentError.Visibility = Visibility.Visible;
				}
			}
		}

		/// <summary>
		/// Lists the seccodes for the selected item in ascending order and preselects the first.
		/// </summary>
		private void LoadInstrumentList(object sender, SelectionChangedEventArgs e)
		{
			var comboBox = sender as ComboBox;
			if (comboBox == null || comboBox.SelectedItem == null)
			{
				return;
			}

			IList<string> seccodes = terminals.GetSeccodeList(comboBox.SelectedItem.ToString());
			CmbxTypeInstrument.ItemsSource = seccodes.OrderBy(s => s);
			CmbxTypeInstrument.SelectedIndex = 0;
		}

		/// <summary>
		/// Null selections and items that are not an AccountsPair are ignored.
		/// </summary>
		private void OnAccountSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var comboBox = sender as ComboBox;
			if (comboBox == null || comboBox.SelectedItem == null)
			{
				return;
			}

			if (comboBox.SelectedItem is AccountsPair)
			{
				UpdateAccountDetails(comboBox.SelectedItem as AccountsPair);
			}
		}

		/// <summary>
		/// Both keys are updated even when the account is empty; the stop view is refreshed from
		/// GetRealStop only for a non-empty account.
		/// </summary>
		private void UpdateAccountDetails(AccountsPair accountsPair)
		{
			ClientCodeKey = accountsPair.Account;
			InstrumentKey = accountsPair.ClientCode;
			if (string.IsNullOrEmpty(accountsPair.Account))
			{
				return;
			}

			SetRealStopOnView(StopsView, GetRealStop(accountsPair));
		}
	}
}
