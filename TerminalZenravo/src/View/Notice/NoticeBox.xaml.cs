using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BelbeNor.CommonSettings.Notice;

namespace TerminalZenravo.View.Notice
{
	/// <summary>
	/// Логика взаимодействия для NoticeBox.xaml
	/// </summary>
	public partial class NoticeBox : Window
	{
		private ObservableCollection<NoticeModel> _noticeModelList;
		public NoticeBox()
		{
			InitializeComponent();
		}

		public NoticeBox(ObservableCollection<NoticeModel> noticeModelList)
		{
			InitializeComponent();
			_noticeModelList = noticeModelList;
			DtgdSignals.ItemsSource = _noticeModelList;
		}

		public void SetNewMessageVisible(int index)
		{
			// The binding source is the notice shown in the row at the given index, so the "IsNew"
			// path resolves against that notice.
			var bind = new Binding("IsNew")
				{
					Source = DtgdSignals.Items[index],
					Mode = BindingMode.Default,
					UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
					Converter = new BoolToStringConverter()
				};
			DtgdSignals.SetBinding(DataGridRow.BackgroundProperty, bind);
		}

		#region Click

		/// <summary>
		/// Перемещает одно сообщение из корзины в очередь сообщений
		/// </summary>
		private void BtnSingleRight_OnClick(object sender, RoutedEventArgs e)
		{
			// A copy is iterated: moving an item in the list changes the selection.
			var selectedNoticeItems = DtgdSignals.SelectedItems.OfType<NoticeModel>().ToList();
			foreach (NoticeModel selectedNoticeItem in selectedNoticeItems)
			{
				selectedNoticeItem.Status = NoticeModel.StatusType.Recevive;
				selectedNoticeItem.IsNew = false;
				// Add then Remove of the same item removes the first occurrence, moving the item
				// to the end of the list so views re-sort or refresh.
				_noticeModelList.Add(selectedNoticeItem);
				_noticeModelList.Remove(selectedNoticeItem);
			}
		}

		/// <summary>
		/// Перемещает одно сообщение из очереди в корзину
		/// </summary>
		private void BtnSingleLeft_OnClick(object sender, RoutedEventArgs e)
		{
			var selectedNoticeItems = DtgdSignals.SelectedItems.OfType<NoticeModel>().ToList();
			foreach (NoticeModel selectedNoticeItem in selectedNoticeItems)
			{
				selectedNoticeItem.Status = NoticeModel.StatusType.Trash;
				selectedNoticeItem.IsNew = false;
				_noticeModelList.Add(selectedNoticeItem);
				_noticeModelList.Remove(selectedNoticeItem);
			}
		}

		/// <summary>
		/// Перемещает сразу все сообщения и из очереди в корзину
		/// </summary>
		private void BtnAllLeft_OnClick(object sender, RoutedEventArgs e)
		{
			// A copy is iterated because the list is changed inside the loop.
			foreach (var noticeModel in _noticeModelList.ToList())
			{
				noticeModel.Status = NoticeModel.StatusType.Trash;
				noticeModel.IsNew = false;
				_noticeModelList.Add(noticeModel);
				_noticeModelList.Remove(noticeModel);
			}
		}

		/// <summary>
		/// Перемещает сразу все сообщения и из корзины в очередь сообщений
		/// </summary>
		private void BtnAllRight_OnClick(object sender, RoutedEventArgs e)
		{
			// Only the status changes here; the order of items is left as it was.
			foreach (var noticeModel in _noticeModelList)
			{
				noticeModel.Status = NoticeModel.StatusType.Recevive;
				noticeModel.IsNew = false;
			}
		}
		#endregion

		private void DtgdSignals_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
		    if (DtgdSignals.SelectedItems.Count == 0) 
                return;

		    // The details show the last selected notice when several are selected.
		    var noticeModel = DtgdSignals.SelectedItems[DtgdSignals.SelectedItems.Count - 1] as NoticeModel;
		    if (noticeModel == null) 
                return;

		    TxbxNameStartegy.Text = noticeModel.NameStrategy;
		    TxbxNameRobot.Text = noticeModel.NameRobot;
		    TxbxAccount.Text = noticeModel.Account;
		    TxbxInstrument.Text = noticeModel.Symbol;
		    TxbxDirection.Text = noticeModel.Direction;
		    TxbxOperation.Text = noticeModel.Operation;

		    noticeModel.IsNew = false;

		    foreach (var item in _noticeModelList)
		    {
		        if (item == noticeModel)
		        {
		            item.IsNew = false;
		            break;
		        }
		    }
		}
		/// <summary>
		/// Очищает сообщения в корзине
		/// </summary>
		private void BtnClear_OnClick(object sender, RoutedEventArgs e)
		{
			// Each pass removes one trash item and restarts, because removing during foreach would
			// throw; cost is quadratic in the number of notices.
			while (true)
			{
				if (!_noticeModelList.Any(n => n.Status == NoticeModel.StatusType.Trash)) return;

				foreach (var noticeModelItem in _noticeModelList)
				{
					if (noticeModelItem.Status == NoticeModel.StatusType.Trash)
					{
						_noticeModelList.Remove(noticeModelItem);
						break;
					}
				}
			}

		}
	}
}
