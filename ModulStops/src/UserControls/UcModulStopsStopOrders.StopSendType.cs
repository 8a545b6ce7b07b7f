namespace ModulStops.UserControls
{
	using Adapter.Config;
	using ClassControlsAndStyle.Dialogs;
	using BelbeNor.Config;
	using System;
	using System.Diagnostics;
	using System.Runtime.CompilerServices;
	using System.Windows;
	using System.Windows.Controls;

	public partial class UcModulStopsStopOrders : UserControl, System.Windows.Markup.IComponentConnector
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool CheckParamStop(string classCode)
		{
			string typeStop = GetSelectedItem(CmbxTypeStop).ToString();
			bool isStopLossType = AreStringsEqual(typeStop, ConfigTermins.StopLimit)
				|| AreStringsEqual(typeStop, ConfigTermins.StopAndTrallinProfit)
				|| AreStringsEqual(typeStop, ConfigTermins.LinkedOrder);

			if (isStopLossType)
			{
				double breakeven = ParseDouble(GetTextBoxText(TxbxSlBreakeven));
				if (breakeven > 0d && breakeven <= ParseDouble(GetTextBoxText(TxbxSlBreakevenOtstup)))
				{
					new DialogMessage("Значение цены активации не может быть больше значения цена защиты прибыли", "Ошибка заполнения");
					return false;
				}
			}

			if (ChbxIsRealStop.IsChecked != true)
			{
				return true;
			}

			double otstup = RoundDouble(ParseDouble(GetTextBoxText(TxbxTpOtstupFromMinMaxType)), 2);
			double spred = RoundDouble(ParseDouble(GetTextBoxText(TxbxTpSpred)), 2);

			if (AreStringsEqual(typeStop, ConfigTermins.TrallingProfit) || AreStringsEqual(typeStop, ConfigTermins.StopAndTrallinProfit))
			{
				if (AreStringsEqual(GetSelectedItem(CmbxTpOtstupFromMinMaxType).ToString(), ConfigTermins.StopsTypePricePercent)
					&& AbsDouble(otstup - ParseDouble(GetTextBoxText(TxbxTpOtstupFromMinMaxType))) > CfgBelbeNor.MyEpsilon)
				{
					new DialogMessage("Отступ от максимума/минимума и спред не совместимы в одном планировщике", "Ошибка заполнения");
					return false;
				}
				if (AreStringsEqual(GetSelectedItem(CmbxTpSpredType).ToString(), ConfigTermins.StopsTypePricePercent)
					&& AbsDouble(spred - ParseDouble(GetTextBoxText(TxbxTpSpred))) > CfgBelbeNor.MyEpsilon)
				{
					new DialogMessage("Отступ от максимума/минимума и спред не совместимы в одном планировщике", "Ошибка заполнения");
					return false;
				}
			}

			if (isStopLossType && ChbxSlSpredMarket.IsChecked == true && AreStringsDifferent(classCode, ConfigTermins.ClasscodeSpbfut))
			{
				new DialogMessage("Нельзя заполнять Спред, если использует текущий спред биржи меньше 0", "Ошибка заполнения");
				return false;
			}
			return true;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnStopTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			System.Windows.Controls.ComboBox comboBox = sender as System.Windows.Controls.ComboBox;
			if (comboBox == null || GetSelectedItem(comboBox) == null)
			{
				return;
			}

			SetManyLevelMode(AreStringsEqual(GetSelectedItem(comboBox).ToString(), ModulStops.Config.CfgModulAutoStop.TypeStopSendManyLevel));
			ApplyStopSendType(GetSelectedItem(comboBox).ToString());

			SetItemsSource(CmbxSlTypePrice, ConfigTermins.StopsTypePriceStrartCalculationList);
			SetItemsSource(CmbxTpTypePrice, ConfigTermins.StopsTypePriceStrartCalculationList);
			SetItemsSource(CmbxLimitTypePriceStrartCalculation, ConfigTermins.StopsTypePriceStrartCalculationList);

			if (AreStringsEqual(GetSelectedItem(comboBox).ToString(), ModulStops.Config.CfgModulAutoStop.TypeStopSendStandart))
			{
				SetItemsSource(CmbxSlTypePrice, ConfigTermins.StopsTypePriceStrartCalculationList2);
				SetItemsSource(CmbxTpTypePrice, ConfigTermins.StopsTypePriceStrartCalculationList2);
				SetItemsSource(CmbxLimitTypePriceStrartCalculation, ConfigTermins.StopsTypePriceStrartCalculationList2);
			}
			else
			{
				if (GetSelectedItem(CmbxSlTypePrice) == null
					|| AreStringsEqual(GetSelectedItem(CmbxSlTypePrice).ToString(), ConfigTermins.StopsTypePriceStrartCalculationTrade))
				{
					SetSelectedIndex(CmbxSlTypePrice, 0);
				}
				if (GetSelectedItem(CmbxTpTypePrice) == null
					|| AreStringsEqual(GetSelectedItem(CmbxTpTypePrice).ToString(), ConfigTermins.StopsTypePriceStrartCalculationTrade))
				{
					SetSelectedIndex(CmbxTpTypePrice, 0);
				}
				if (GetSelectedItem(CmbxLimitTypePriceStrartCalculation) == null
					|| AreStringsEqual(GetSelectedItem(CmbxLimitTypePriceStrartCalculation).ToString(), ConfigTermins.StopsTypePriceStrartCalculationTrade))
				{
					SetSelectedIndex(CmbxLimitTypePriceStrartCalculation, 0);
				}
			}

			if (GetSelectedItem(comboBox) == null)
			{
				return;
			}

			SetElementVisibility(TbiAdd, !ConvertToBool(ChbxIsRealStop.IsChecked) && AreStringsDifferent(GetSelectedItem(comboBox).ToString(), ModulStops.Config.CfgModulAutoStop.TypeStopSendManyLevel) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
			int handleStopEnabled = 0;
			if (!ConvertToBool(ChbxIsRealStop.IsChecked) || !AreStringsDifferent(GetSelectedItem(comboBox).ToString(), ModulStops.Config.CfgModulAutoStop.TypeStopSendManyLevel))
			{
				handleStopEnabled = 0;
			}
			else
			{
				handleStopEnabled = 1;
			}
			SetElementEnabled(ChbxHandleStop, (handleStopEnabled) != 0);
			int handleStopTextEnabled = 0;
			if (!ConvertToBool(ChbxIsRealStop.IsChecked) || !AreStringsDifferent(GetSelectedItem(comboBox).ToString(), ModulStops.Config.CfgModulAutoStop.TypeStopSendManyLevel))
			{
				handleStopTextEnabled = 0;
			}
			else
			{
				handleStopTextEnabled = 1;
			}
			SetElementEnabled(TxblHandleStop, (handleStopTextEnabled) != 0);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyStopSendType(string stopSendType)
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetManyLevelMode(bool isManyLevel)
		{
			SetElementEnabled(CmbxCountLevel, isManyLevel);
			SetElementEnabled(GridStopManyLevel, isManyLevel);

			SetElementVisibility(TbiAdd, isManyLevel ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible);
			SetElementVisibility(TbiProfit, isManyLevel ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible);
			SetElementVisibility(TbiStopLimit, isManyLevel ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible);
			SetElementVisibility(TbiTrallingProfit, isManyLevel ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible);

			if (GetSelectedItem(CmbxCountLevel) != null)
			{
				SetLevelsVisible((int)GetSelectedItem(CmbxCountLevel), isManyLevel);
			}

			if (isManyLevel)
			{
				SetTabIsSelected(TbiLevel1, true);
				return;
			}

			SetTabIsSelected(TbiStopLimit, true);
			if (GetSelectedItem(CmbxTypeStop) != null)
			{
				ApplyOrderTypeLayout(GetSelectedItem(CmbxTypeStop).ToString());
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetLevelsVisible(int countLevel, bool isVisible)
		{
			SetElementVisibility(TbiLevel1, isVisible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
			SetElementVisibility(TbiLevel2, (countLevel > 1 && isVisible) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
			SetElementVisibility(TbiLevel3, (countLevel > 2 && isVisible) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
			SetElementVisibility(TbiLevel4, (countLevel > 3 && isVisible) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
			SetElementVisibility(TbiLevel5, (countLevel > 4 && isVisible) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
			SetElementVisibility(TbiLevel6, (countLevel > 5 && isVisible) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
			SetElementVisibility(TbiLevel7, (countLevel > 6 && isVisible) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
			SetElementVisibility(TbiLevel8, (countLevel > 7 && isVisible) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
			SetElementVisibility(TbiLevel9, (countLevel > 8 && isVisible) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
			SetElementVisibility(TbiLevel10, (countLevel > 9 && isVisible) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnStopSendTypeChanged(object sender, SelectionChangedEventArgs e)
		{
			System.Windows.Controls.ComboBox t = sender as System.Windows.Controls.ComboBox;
			if (t == null || GetSelectedItem(t) == null || GetSelectedItem(CmbxTypeStopSend) == null)
			{
				return;
			}
			int countLevel = ToInt16Value(GetSelectedItem(t));
			SetLevelsVisible(countLevel, AreStringsEqual(GetSelectedItem(CmbxTypeStopSend).ToString(), ModulStops.Config.CfgModulAutoStop.TypeStopSendManyLevel));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleNoOpSelection(object sender, SelectionChangedEventArgs e)
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetRealStop(bool isRealStop)
		{
			if (!isRealStop)
			{
				ChbxIsRealStop.IsChecked = new System.Nullable<bool>(isRealStop);
			}
			SetElementEnabled(ChbxIsRealStop, isRealStop);
			SetElementEnabled(TxblIsVirtualStop, isRealStop);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (this.contentLoaded)
			{
				return;
			}
			this.contentLoaded = true;
			System.Uri uri = new System.Uri("/ModulStops;component/usercontrols/ucmodulstopsstoporders.xaml", System.UriKind.Relative);
			LoadComponentFromUri(this, uri);
		}
	}
}
