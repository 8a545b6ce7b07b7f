using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Markup;
using Adapter;
using DevExpress.Xpf.Docking;
using ModulLevelCandle.UserControls;
using ModulSolution.Model;
using ModulSolution.View.UC;
using DralaTec;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;
using BelbeNor.CommonSettings;
using BelbeNor.Table;
using System.ComponentModel;
using StyleAndControls.Controls;

namespace ModulLevelCandle.View
{
	/// <summary>
	/// Логика взаимодействия для AddNewRobot.xaml
	/// </summary>
	public partial class AddNewRobot : Window, IComponentConnector
	{
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerNonUserCode]
		[MethodImpl(MethodImplOptions.NoInlining)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
			switch (connectionId)
			{
				case 1:
					((global::ModulLevelCandle.View.AddNewRobot)(target)).Closing += new global::System.ComponentModel.CancelEventHandler(this.OnWindowClosing);
					return;
				case 2:
					BaseSetting = (global::System.Windows.Controls.TabControl)target;
					return;
				case 3:
					TxblTypeClientCode = (global::System.Windows.Controls.TextBlock)target;
					return;
				case 4:
					TxblTypeClientCodeError = (global::System.Windows.Controls.TextBlock)target;
					return;
				case 5:
					CmbxTypeClientCode = (global::System.Windows.Controls.ComboBox)target;
					((CmbxTypeClientCode)).SelectionChanged += new global::System.Windows.Controls.SelectionChangedEventHandler(this.OnAccountSelectionChanged);
					return;
				case 6:
					TxblTypeRobot = (global::System.Windows.Controls.TextBlock)target;
					return;
				case 7:
					CmbxTypeRobot = (global::System.Windows.Controls.ComboBox)target;
					return;
				case 8:
					TxblTypeTorg = (global::System.Windows.Controls.TextBlock)target;
					return;
				case 9:
					CmbxTypeTorg = (global::System.Windows.Controls.ComboBox)target;
					return;
				case 10:
					TxblTypeInstrument = (global::System.Windows.Controls.TextBlock)target;
					return;
				case 11:
					TxblTypeInstrumentError = (global::System.Windows.Controls.TextBlock)target;
					return;
				case 12:
					CmbxTypeInstrument = (global::System.Windows.Controls.ComboBox)target;
					((CmbxTypeInstrument)).SelectionChanged += new global::System.Windows.Controls.SelectionChangedEventHandler(this.OnSecurityChanged);
					return;
				case 13:
					TxblPosSize = (global::System.Windows.Controls.TextBlock)target;
					return;
				case 14:
					TxbxPosSize = (global::System.Windows.Controls.TextBox)target;
					return;
				case 15:
					TxblNameRobot = (global::System.Windows.Controls.TextBlock)target;
					return;
				case 16:
					TxbxName = (global::StyleAndControls.Controls.TextBoxFiltrName)target;
					return;
				case 17:
					TxblTypeClassCode = (global::System.Windows.Controls.TextBlock)target;
					return;
				case 18:
					CmbxTypeClassCode = (global::System.Windows.Controls.ComboBox)target;
					((CmbxTypeClassCode)).SelectionChanged += new global::System.Windows.Controls.SelectionChangedEventHandler(this.LoadInstrumentList);
					return;
				case 19:
					TxblTag = (global::System.Windows.Controls.TextBlock)target;
					return;
				case 20:
					TxbxTag = (global::System.Windows.Controls.TextBox)target;
					return;
				case 21:
					TxblTypeTimeframe = (global::System.Windows.Controls.TextBlock)target;
					return;
				case 22:
					CmbxTypeTimeframe = (global::System.Windows.Controls.ComboBox)target;
					((CmbxTypeTimeframe)).SelectionChanged += new global::System.Windows.Controls.SelectionChangedEventHandler(this.OnTypeTimeframeChanged);
					return;
				case 23:
					TxblTimeframe = (global::System.Windows.Controls.TextBlock)target;
					return;
				case 24:
					TxbxTimeframe = (global::StyleAndControls.Controls.MyDitgitTexBox)target;
					((TxbxTimeframe)).TextChanged += new global::System.Windows.Controls.TextChangedEventHandler(this.OnTimeframeTextChanged);
					return;
				case 25:
					BtnSettingSizePos = (global::System.Windows.Controls.Button)target;
					((BtnSettingSizePos)).Click += new global::System.Windows.RoutedEventHandler(this.OpenPositionSizeClick);
					return;
				case 26:
					TxblPortfelName = (global::System.Windows.Controls.TextBlock)target;
					return;
				case 27:
					TxbxPortfelName = (global::System.Windows.Controls.TextBox)target;
					return;
				case 28:
					GpbxCompress = (global::System.Windows.Controls.GroupBox)target;
					return;
				case 29:
					ChbxIsCompress = (global::System.Windows.Controls.CheckBox)target;
					((ChbxIsCompress)).Checked += new global::System.Windows.RoutedEventHandler(this.ShowCompressGrid);
					((ChbxIsCompress)).Unchecked += new global::System.Windows.RoutedEventHandler(this.HideCompressGrid);
					return;
				case 30:
					GridCompress = (global::System.Windows.Controls.Grid)target;
					return;
				case 31:
					TxblTypeTimeframeCompress = (global::System.Windows.Controls.TextBlock)target;
					return;
				case 32:
					CmbxTypeTimeframeCompress = (global::System.Windows.Controls.ComboBox)target;
					((CmbxTypeTimeframeCompress)).SelectionChanged += new global::System.Windows.Controls.SelectionChangedEventHandler(this.OnCompressTypeChanged);
					return;
				case 33:
					TxblTimeframeCompress = (global::System.Windows.Controls.TextBlock)target;
					return;
				case 34:
					CmbxTimeframeCompress = (global::System.Windows.Controls.ComboBox)target;
					return;
				case 35:
					ChbxIsUseDecompressCandleForTrade = (global::System.Windows.Controls.CheckBox)target;
					return;
				case 36:
					TxblIsUseDecompressCandleForTrade = (global::System.Windows.Controls.TextBlock)target;
					return;
				case 37:
					TbiRobot = (global::System.Windows.Controls.TabItem)target;
					return;
				case 38:
					UcrobotParam = (global::ModulLevelCandle.UserControls.UcRobotParam)target;
					return;
				case 39:
					TbiPatterns = (global::System.Windows.Controls.TabItem)target;
					return;
				case 40:
					UcrobotParamPatternList = (global::ModulLevelCandle.UserControls.UcRobotParamPatternList)target;
					return;
				case 41:
					TbiOrders2 = (global::System.Windows.Controls.TabItem)target;
					return;
				case 42:
					OrdersView = (global::ModulSolution.View.UC.UcOrdersView)target;
					return;
				case 43:
					TbiStopOrders = (global::System.Windows.Controls.TabItem)target;
					return;
				case 44:
					StopsView = (global::ModulSolution.View.UC.UcStopsView)target;
					return;
				case 45:
					TbiRisk = (global::System.Windows.Controls.TabItem)target;
					return;
				case 46:
					UcRisk = (global::ModulSolution.View.UC.UcRisksView2)target;
					return;
				case 47:
					TbiTime = (global::System.Windows.Controls.TabItem)target;
					return;
				case 48:
					UcTimeTrade = (global::ModulSolution.View.UC.UcTimeTradeView)target;
					return;
				case 49:
					ButtonAccept = (global::System.Windows.Controls.Button)target;
					((ButtonAccept)).Click += new global::System.Windows.RoutedEventHandler(this.OnConfirm);
					return;
				case 50:
					ButtonCancel = (global::System.Windows.Controls.Button)target;
					((ButtonCancel)).Click += new global::System.Windows.RoutedEventHandler(this.OnWindowActionClick);
					return;
				case 51:
					ChbxNotCalculation = (global::System.Windows.Controls.CheckBox)target;
					return;
			}
			_contentLoaded = true;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetScriptRobot(object obj) {
			
			return ((BaseRobotModel)(obj)).ScriptRobot;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMainSettings(object obj) {
			
			return ((AllTerminals)(obj)).MainSettings;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSettingsOwner(object obj) {
			
			return ((MainSettingsModel)(obj)).Owner;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetOwnerWindow(object obj, object value) {
			((Window)(obj)).Owner = ((Window)(value));
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Guid GetGuidRobotItem(object obj) {
			
			return ((BaseRobotModel)(obj)).GuidRobotItem;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AreGuidsEqual(Guid left, Guid right) {
			
			return left == right;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetWindowTitle(object obj) {
			
			return ((Window)(obj)).Title;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetStrategyName(object obj) {
			
			return ((StratetgyItem)(obj)).NameStratetgy;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetStrategyVersion(object obj) {
			
			return ((StratetgyItem)(obj)).Version;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object obj) {
			
			return string.Concat(((string[])(obj)));
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetWindowTitle(object obj, object value) {
			((Window)(obj)).Title = ((string)(value));
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTimeTradeModel(object obj) {
			
			return ((BaseRobotModel)(obj)).TimeTradeModel;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetIsUse(object obj, bool value) {
			((TimeOpenPozModel)(obj)).IsUse = value;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetIsClosePoz(object obj, bool value) {
			((TimeOpenPozModel)(obj)).IsClosePoz = value;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTimeBeforeEnd(object obj, int value) {
			((TimeOpenPozModel)(obj)).TimeBeforeEnd = value;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTypeAction(object obj, object value) {
			((TimeOpenPozModel)(obj)).TypeAction = ((string)(value));
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTimeStart(object obj, DateTime value) {
			((TimeOpenPozModel)(obj)).TimeStart = value;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTimeEnd(object obj, DateTime value) {
			((TimeOpenPozModel)(obj)).TimeEnd = value;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetIsTorgFriday(object obj, bool value) {
			((TimeOpenPozModel)(obj)).IsTorgFriday = value;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetIsTorgMonday(object obj, bool value) {
			((TimeOpenPozModel)(obj)).IsTorgMonday = value;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetIsTorgSaturday(object obj, bool value) {
			((TimeOpenPozModel)(obj)).IsTorgSaturday = value;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetIsTorgSunday(object obj, bool value) {
			((TimeOpenPozModel)(obj)).IsTorgSunday = value;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetIsTorgThursday(object obj, bool value) {
			((TimeOpenPozModel)(obj)).IsTorgThursday = value;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetIsTorgTuesday(object obj, bool value) {
			((TimeOpenPozModel)(obj)).IsTorgTuesday = value;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetIsTorgWednesday(object obj, bool value) {
			((TimeOpenPozModel)(obj)).IsTorgWednesday = value;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyTradeDays(object obj) {
			((TimeOpenPozModel)(obj)).SetTradeDays();
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetListCount(object obj) {
			
			return ((List<TimeOpenPozModel>)(obj)).Count;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemsSource(object obj, object value) {
			((ItemsControl)(obj)).ItemsSource = ((IEnumerable)(value));
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSelectedIndex(object obj, int value) {
			((Selector)(obj)).SelectedIndex = value;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItems(object obj) {
			
			return ((ItemsControl)(obj)).Items;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItemAt(object obj, int i) {
			
			return ((ItemCollection)(obj))[i];
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAccount(object obj) {
			
			return ((AccountsPair)(obj)).Account;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetRobotAccount(object obj) {
			
			return ((BaseRobotModel)(obj)).Account;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AreStringsEqual(object left, object right) {
			
			return ((string)(left)) == ((string)(right));
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAccountClientCode(object obj) {
			
			return ((AccountsPair)(obj)).ClientCode;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetRobotClientCode(object obj) {
			
			return ((BaseRobotModel)(obj)).ClientCode;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetViewCount(object obj) {
			
			return ((CollectionView)(obj)).Count;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExceptionJob(object obj) {
			
			return ((BaseRobotModel)(obj)).ExceptionJob;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAccountClientCode(object obj, object value) {
			((AccountsPair)(obj)).AccountClientCode = ((string)(value));
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTypeRobot(object obj) {
			
			return ((BaseRobotModel)(obj)).TypeRobot;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSelectedValue(object obj, object value) {
			((Selector)(obj)).SelectedValue = value;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTypeTimeframe(object obj) {
			
			return ((BaseRobotModel)(obj)).TypeTimeframe;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetTimeframe(object obj) {
			
			return ((BaseRobotModel)(obj)).Timeframe;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTimeframe(object obj, int value) {
			((BaseRobotModel)(obj)).Timeframe = value;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetText(object obj, object value) {
			((TextBox)(obj)).Text = ((string)(value));
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTypeTorg(object obj) {
			
			return ((BaseRobotModel)(obj)).TypeTorg;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetRobotName(object obj) {
			
			return ((BaseRobotModel)(obj)).Name;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsStringNullOrEmpty(object obj) {
			
			return string.IsNullOrEmpty(((string)(obj)));
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetInstrument(object obj) {
			
			return ((BaseRobotModel)(obj)).Instrument;
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatObjects(object obj) {
			
			return string.Concat(((object[])(obj)));
		}
		
				
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetIsUseCompressFromForm(object obj) {
			
			return ((BaseRobotModel)(obj)).IsUseCompressFromForm;
		}
	}
}
