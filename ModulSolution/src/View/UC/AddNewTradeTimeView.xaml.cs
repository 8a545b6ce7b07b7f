/*
 * Shows a modal dialog that edits one trading time range held in a TimeOpenPozModel. The
 * constructor fills the controls from the model unless the range is new. The checkbox and combobox
 * handlers keep the close-time box and the close tick consistent while the user edits.
 * BtnSave_Click runs every check first and writes the model only if all of them pass, then returns
 * DialogResult true. Cancel and any failed check leave the model untouched.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DralaTec.Model.ModelsForRobots;

namespace ModulSolution.View.UC
{
	/// <summary>
	///     Логика взаимодействия для AddNewTradeTimeView.xaml
	/// </summary>
	public partial class AddNewTradeTimeView : Window
	{
		private readonly TimeOpenPozModel _timeOpenPozModel;

		/// <summary>
		/// A new range starts with empty controls; an edited range shows its model's values.
		/// </summary>
		public AddNewTradeTimeView(TimeOpenPozModel timeOpenPozModel, bool isNew)
		{
			InitializeComponent();

			_timeOpenPozModel = timeOpenPozModel;
			Title = isNew
				? "Добавление нового диапазона"
				: "Редактирование диапазона";

			// Makes one box the start-time box and the other the end-time box.
			TxbxStartTime.CheckStartTime = true;
			TxbxEndTime.CheckStartTime = false;

			// These are subscribed before the model's values are loaded, so setting IsChecked
			// below also enables or disables the close-time box.
			ChbxIsClosePoz.Checked += ChbxIsClosePoz_OnChecked;
			ChbxIsClosePoz.Unchecked += ChbxIsClosePoz_OnUnchecked;
			if (isNew)
				return;
			ChbxMonday.IsChecked = timeOpenPozModel.IsTorgMonday;
			ChbxTuesday.IsChecked = timeOpenPozModel.IsTorgTuesday;
			ChbxWednesday.IsChecked = timeOpenPozModel.IsTorgWednesday;
			ChbxThursday.IsChecked = timeOpenPozModel.IsTorgThursday;
			ChbxFriday.IsChecked = timeOpenPozModel.IsTorgFriday;
			ChbxSaturday.IsChecked = timeOpenPozModel.IsTorgSaturday;
			ChbxSunday.IsChecked = timeOpenPozModel.IsTorgSunday;
			// The escaped colon gives a literal ':' in whatever culture is current, for example
			// "09:30".
			TxbxStartTime.Text = timeOpenPozModel.TimeStart.ToString(@"HH\:mm");
			TxbxEndTime.Text = timeOpenPozModel.TimeEnd.ToString(@"HH\:mm");
			// The action is chosen before the ticks, since choosing it sets "Закрыть позицию".
			CmbxTypeAction.SelectedItem = timeOpenPozModel.TypeActionAfterTimeTrade;
			ChbxIsClosePoz.IsChecked = timeOpenPozModel.IsClosePoz;
			// This turns the stored seconds back into a clock time: TimeEnd 18:00 with
			// TimeBeforeEnd 900 shows "17:45".
			TxbxTimeBeforeClose.Text = timeOpenPozModel.TimeEnd.AddSeconds(-timeOpenPozModel.TimeBeforeEnd).ToString(@"HH\:mm");
			ChbxKillOpenOrder.IsChecked = timeOpenPozModel.IsKillOrdersForOpen;
			ChbxKillCloseOrder.IsChecked = timeOpenPozModel.IsKillOrdersForClose;
		}

		/// <summary>
		/// Enables or disables the action combobox and the close-time box together.
		/// </summary>
		private void EnabledControl(bool tmp)
		{
			CmbxTypeAction.IsEnabled = tmp;
			TxbxTimeBeforeClose.IsEnabled = tmp;
		}


		private void BtnSave_Click(object sender, RoutedEventArgs e)
		{
			//если не верная запись времени открытия или закрытия
			if(!DateTime.TryParse(TxbxStartTime.Text, out _)
				|| !DateTime.TryParse(TxbxEndTime.Text, out _))
			{
				MessageBox.Show("Установите корректное время!", "Cправка!", MessageBoxButton.OK,
					MessageBoxImage.Information);
				return;
			}
			// Parsing the same text again cannot throw, because TryParse has just accepted it. A
			// bare "HH:mm" becomes today's date at that time, so the two values compare as times
			// of one day. Equal start and end times are accepted.
			var startTime = DateTime.Parse(TxbxStartTime.Text);
			var endTime = DateTime.Parse(TxbxEndTime.Text);

			if(startTime > endTime)
			{
				MessageBox.Show("Время старта не может быть больше времени окончания!", "Cправка!", MessageBoxButton.OK,
					MessageBoxImage.Information);
				return;
			}


			// A new range has no action chosen yet; the enum cast below is not reached without one.
			if(CmbxTypeAction.SelectedItem == null)
			{
				MessageBox.Show("Выберите \"Действие по окончании диапазона\"!", "Cправка!", MessageBoxButton.OK,
					MessageBoxImage.Information);
				return;
			}

			//убиваем ордер если притязательным  роботам надо закрыться
			var typeAction = (TypeActionAfterTimeTrade)CmbxTypeAction.SelectedItem;

			// With the kill-open-order tick set, the KillCloseOrder and KillOpenAndCloseOrder
			// actions are rejected.
			if(ChbxKillOpenOrder.IsChecked == true
				&& (typeAction == TypeActionAfterTimeTrade.KillCloseOrder ||
					typeAction == TypeActionAfterTimeTrade.KillOpenAndCloseOrder))
			{
				MessageBox
					.Show("Притязательные роботы не закроют свои позиции!\n" +
					      "Снимите галку с \"Снять Ордер на открытие\" или выберите другое \"Действие по окончании диапазона\"!",
						"Cправка!", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			//убиваем ордер если притязательным  роботам надо закрыться
			if(ChbxKillOpenOrder.IsChecked == true
				&& (typeAction == TypeActionAfterTimeTrade.OnClosePozOpenAndCloseNewPoz ||
					typeAction == TypeActionAfterTimeTrade.OnClosePositionOpenNewPoz))
			{
				MessageBox
					.Show("Притязательные роботы не закроют свои позиции!\n" +
					      "Снимите галку с \"Снять Ордер на открытие\" или выберите др \"Действие по окончании диапазона\"!",
						"Cправка!", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			//убиваем ордер если притязательным  роботам надо закрыться
			if(ChbxIsClosePoz.IsChecked == true && typeAction == TypeActionAfterTimeTrade.KillCloseOrder)
			{
				MessageBox
					.Show("Притязательные роботы не закроют свои позиции!\n" +
					      "Снимите галку с \"Снять ордер на закрытие!\" или выберите др \"Действие по окончании диапазона\"!",
						"Cправка!", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			DateTime timeBeforeClose;
			// The close time is validated only while the close tick is set. The parsed value
			// itself is not used here.
			if(ChbxIsClosePoz.IsChecked == true && !DateTime.TryParse(TxbxTimeBeforeClose.Text, out timeBeforeClose))
			{
				MessageBox.Show("Установите корректное время до закрытия позиции!", "Cправка!", MessageBoxButton.OK,
					MessageBoxImage.Information);
				return;
			}

			// если время торговли меньше чем за времени до закрытия (чтобы открылиного было)
			if(ChbxIsClosePoz.IsChecked == true && endTime < DateTime.Parse(TxbxTimeBeforeClose.Text))
			{
				MessageBox
					.Show("Позицию нельзя закрыть, так как дата окончания торговли меньше планируемого" +
					      "\n времени до закрытия позиции!",
						"Cправка!", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}


			// Nothing is written to the model until every check above has passed.
			_timeOpenPozModel.IsTorgMonday = ChbxMonday.IsChecked == true;
			_timeOpenPozModel.IsTorgTuesday = ChbxTuesday.IsChecked == true;
			_timeOpenPozModel.IsTorgWednesday = ChbxWednesday.IsChecked == true;
			_timeOpenPozModel.IsTorgThursday = ChbxThursday.IsChecked == true;
			_timeOpenPozModel.IsTorgFriday = ChbxFriday.IsChecked == true;
			_timeOpenPozModel.IsTorgSaturday = ChbxSaturday.IsChecked == true;
			_timeOpenPozModel.IsTorgSunday = ChbxSunday.IsChecked == true;

			_timeOpenPozModel.TimeStart = DateTime.Parse(TxbxStartTime.Text);
			_timeOpenPozModel.TimeEnd = DateTime.Parse(TxbxEndTime.Text);

			//притязательные роботы всегда закрываются перед концом торговли
			_timeOpenPozModel.IsClosePoz = ChbxIsClosePoz.IsChecked == true
			                               || typeAction == TypeActionAfterTimeTrade.OnClosePositionOpenNewPoz;
			// The close time is kept as the seconds it lies before the end of the range; it keeps
			// its old value when closing is off, and its text is parsed only in this case.
			if(_timeOpenPozModel.IsClosePoz)
				_timeOpenPozModel.TimeBeforeEnd = (int)(endTime - DateTime.Parse(TxbxTimeBeforeClose.Text)).TotalSeconds;


			_timeOpenPozModel.IsKillOrdersForOpen = ChbxKillOpenOrder.IsChecked == true;
			_timeOpenPozModel.IsKillOrdersForClose = ChbxKillCloseOrder.IsChecked == true;


			_timeOpenPozModel.TypeActionAfterTimeTrade = typeAction;

			// A true DialogResult tells the ShowDialog caller that the model now holds the edited
			// values.
			DialogResult = true;
			Close();
		}

		/// <summary>
		/// Cancelling returns false and leaves the model exactly as it was passed in.
		/// </summary>
		private void BtnCancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}

		/// <summary>
		/// Checking the close tick lets the user enter the close time.
		/// </summary>
		private void ChbxIsClosePoz_OnChecked(object sender, RoutedEventArgs e)
		{
			TxbxTimeBeforeClose.IsEnabled = true;
		}

		/// <summary>
		/// Clearing the close tick locks the close-time box.
		/// </summary>
		private void ChbxIsClosePoz_OnUnchecked(object sender, RoutedEventArgs e)
		{
			TxbxTimeBeforeClose.IsEnabled = false;
		}

		private void CmbxTypeAction_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var typeAction = (TypeActionAfterTimeTrade) CmbxTypeAction.SelectedItem;

			// Both OnClose… actions force closing on and lock the tick so it cannot be cleared.
			// Any other action unlocks the tick but also clears it, so a tick set earlier is lost.
			if(typeAction == TypeActionAfterTimeTrade.OnClosePositionOpenNewPoz
				|| typeAction == TypeActionAfterTimeTrade.OnClosePozOpenAndCloseNewPoz)
			{
				ChbxIsClosePoz.IsChecked = true;
				ChbxIsClosePoz.IsEnabled = false;
				TxbxTimeBeforeClose.IsEnabled = true;
			}
			else
			{
				ChbxIsClosePoz.IsEnabled = true;
				ChbxIsClosePoz.IsChecked = false;
				TxbxTimeBeforeClose.IsEnabled = false;
			}

			//убиваем ордер если притязательным  роботам надо закрыться
			if((ChbxIsClosePoz.IsChecked == true ||
			    ChbxKillOpenOrder.IsChecked == true)
			    && (typeAction == TypeActionAfterTimeTrade.OnClosePositionOpenNewPoz
			        || typeAction == TypeActionAfterTimeTrade.OnClosePozOpenAndCloseNewPoz))
			{
				MessageBox
					.Show("Притязательные роботы не сработают!\n" +
					      "Снимите галку с \"Снять Ордер на открытие\" и \"Закрыть позицию!\"!",
						"Cправка!", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}
		}

		/// <summary>
		/// Enables or disables every time, day, close and kill-order input. The action combobox is
		/// left as it is.
		/// </summary>
		private void SetControls(bool active)
		{
			//двигаем даты:
			TxbxStartTime.IsEnabled = active;
			TxbxEndTime.IsEnabled = active;

			//дни недели
			ChbxMonday.IsEnabled = active;
			ChbxTuesday.IsEnabled = active;
			ChbxWednesday.IsEnabled = active;
			ChbxThursday.IsEnabled = active;
			ChbxFriday.IsEnabled = active;
			ChbxSaturday.IsEnabled = active;
			ChbxSunday.IsEnabled = active;

			//закрывать позу
			ChbxIsClosePoz.IsEnabled = active;
			TxbxTimeBeforeClose.IsEnabled = active;

			//снимать ордер
			ChbxKillOpenOrder.IsEnabled = active;
			ChbxKillCloseOrder.IsEnabled = active;
		}
	}
}
