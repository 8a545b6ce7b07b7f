/*
 * Binds a trading robot's optimization parameters to the controls of a WPF settings panel and
 * writes edited values back. LoadRobotParam first merges the ParamOptimization objects held in
 * public fields of the robot's script into the robot's parameter list. It then fills combo boxes
 * and text boxes by matching each parameter's NameParam text, and SaveRobotParam reads the same
 * controls back into the matching parameters. Class-code choices live at positions 0 (limit order)
 * and 1 (market order) of the parameter list, and the symbol lists are filtered by them. Changing
 * either class-code combo box reloads its symbol list through a SelectionChanged handler that uses
 * the terminal stored by LoadRobotParam.
 */
using System;
using System.Reflection;
using System.Windows.Controls;
using Adapter;
using DralaTec;
using DralaTec.Model;
using System.Linq;

namespace ModulArbitrage.UserControl
{
	/// <summary>
	/// Логика взаимодействия для UcRobotPositionParam.xaml
	/// </summary>
	public partial class UcRobotPositionParam
	{
		#region ПОЛЯ

		/// <summary>
		/// Set only by LoadRobotParam; SaveRobotParam writes class codes through this field, not
		/// through its robot argument, so LoadRobotParam has to run first.
		/// </summary>
		private BaseRobotModel _robot;
		/// <summary>
		/// Source of the class-code and symbol lists; both SelectionChanged handlers read it, so it
		/// must be set before any combo box selection changes.
		/// </summary>
		private AllTerminals _absTerminal;
		#endregion

		#region КОНСТРУКТОР
		public UcRobotPositionParam()
		{
			InitializeComponent();
			Tag = "Параметры робота";
		}
		#endregion

		#region ПРИВАТНЫЕ МЕТОДЫ
		/// <summary>
		/// Загрузка параметров роботаы
		/// </summary>
		/// <param name="robot">Робот у которого будут обновлены параметры</param>
		/// <param name="absTerminal">Параметры биржи</param>
		public void LoadRobotParam(BaseRobotModel robot, AllTerminals absTerminal)
		{
			_robot = robot;
			// Stored before the combo boxes are filled, because setting their SelectedIndex below
			// raises the SelectionChanged handlers that call this terminal.
			_absTerminal = absTerminal;
			// Runs before the loop, so parameters that exist only as script fields are appended
			// first and are also shown.
			InetScriptWrite(_robot.ScriptRobot);
			foreach (var i in robot.ParamOptimizationsRobot)
			{
				switch (i.NameParam)
				{
					case "Инструмент лимитного ордера":
						// The list is filtered by the class code at position 0 only when that code
						// is already an entry of the class-code combo box; if the class-code
						// parameter comes later in the list, that combo box is still empty here
						// and the unfiltered list is used.
						var symbolsLimit
							= (!string.IsNullOrEmpty(_robot.ParamOptimizationsRobot[0].ValueString)
								&& CmbxClassCodeLimOrder.Items.Contains(_robot.ParamOptimizationsRobot[0].ValueString))
							? absTerminal.GetSeccodeList(_robot.ParamOptimizationsRobot[0].ValueString)
							: absTerminal.GetSeccodeList();
						if (symbolsLimit == null)
							break;
						CmbxSymbolLimitOrder.ItemsSource = symbolsLimit.OrderBy(s => s);
						// The first sorted symbol is a default, replaced below by the stored
						// symbol when the list contains it.
						CmbxSymbolLimitOrder.SelectedIndex = 0;
						if (i.ValueString != null && CmbxSymbolLimitOrder.Items.Contains(i.ValueString))
							CmbxSymbolLimitOrder.SelectedValue = i.ValueString;
						break;

					case "Класс кода лимитного ордера":
						CmbxClassCodeLimOrder.ItemsSource = absTerminal.GetClasscodeList();
						// Setting SelectedIndex raises CmbxClassCodeLimOrder_SelectionChanged,
						// which reloads the limit symbol list and resets its selection.
						CmbxClassCodeLimOrder.SelectedIndex = 0;
						if (!string.IsNullOrEmpty(i.ValueString)
							&& CmbxClassCodeLimOrder.Items.Contains(_robot.ParamOptimizationsRobot[0].ValueString))
							CmbxClassCodeLimOrder.SelectedValue = _robot.ParamOptimizationsRobot[0].ValueString;
						// Example: with an empty stored class code, index 0 of the list is
						// selected and its text becomes the value at position 0, so a later symbol
						// case and SaveRobotParam find a class code.
						if (CmbxClassCodeLimOrder.SelectedItem != null
							&& string.IsNullOrEmpty(_robot.ParamOptimizationsRobot[0].ValueString))
							_robot.ParamOptimizationsRobot[0].ValueString = CmbxClassCodeLimOrder.SelectedItem.ToString();
						break;

					case "Класс кода рыночного ордера":
						// Same steps as the limit case, using position 1 of the list and the
						// market combo boxes.
						CmbxClassCodeMarketOrder.ItemsSource = absTerminal.GetClasscodeList();
						CmbxClassCodeMarketOrder.SelectedIndex = 0;
						if (!string.IsNullOrEmpty(i.ValueString)
							&& CmbxClassCodeMarketOrder.Items.Contains(_robot.ParamOptimizationsRobot[1].ValueString))
							CmbxClassCodeMarketOrder.SelectedValue = _robot.ParamOptimizationsRobot[1].ValueString;
						if (CmbxClassCodeMarketOrder.SelectedItem != null
							&& string.IsNullOrEmpty(_robot.ParamOptimizationsRobot[1].ValueString))
							_robot.ParamOptimizationsRobot[1].ValueString = CmbxClassCodeMarketOrder.SelectedItem.ToString();
						break;

					case "Инструмент рыночного ордера":
						// Mirrors the limit symbol case, filtering by the class code at position
						// 1.
						var symbolsMarket
							= (!string.IsNullOrEmpty(_robot.ParamOptimizationsRobot[1].ValueString)
								&& CmbxClassCodeMarketOrder.Items.Contains(_robot.ParamOptimizationsRobot[1].ValueString))
							? absTerminal.GetSeccodeList(_robot.ParamOptimizationsRobot[1].ValueString)
							: absTerminal.GetSeccodeList();
						if (symbolsMarket == null)
							break;
						CmbxSymbolMarketOrder.ItemsSource = symbolsMarket.OrderBy(s => s);
						CmbxSymbolMarketOrder.SelectedIndex = 0;
						if (i.ValueString != null && CmbxSymbolMarketOrder.Items.Contains(i.ValueString))
							CmbxSymbolMarketOrder.SelectedValue = i.ValueString;
						break;

					case "Время выставления лимитного ордера в открытие":
						// Numeric parameters are shown as the text of ValueInt; SaveRobotParam
						// parses them back.
						TxbxTimeCheckPriceOpen.Text = i.ValueInt.ToString();
						break;

					case "Время выставления лимитного ордера в закрытие":
						TxbxTimeCheckPriceClose.Text = i.ValueInt.ToString();
						break;

					case "Отклонение выставления лимитного ордера от текущей цены в открытие":
						TxbxDevationBidOfferOpen.Text = i.ValueInt.ToString();
						break;

					case "Отклонение выставления лимитного ордера от текущей цены в закрытие":
						TxbxDevationBidOfferClose.Text = i.ValueInt.ToString();
						break;

					case "Проскальзывание рыночного ордера":
						TxbxSlippageMarket.Text = i.ValueInt.ToString();
						break;

					case "Объем лонг на лимитный ордер":
						TxbxVolLong.Text = i.ValueInt.ToString();
						break;

					case "Объем шорт на лимитный ордер":
						TxbxVolShort.Text = i.ValueInt.ToString();
						break;

					case "Объем лонг на рыночный ордер":
						TxbxVolLongMarket.Text = i.ValueInt.ToString();
						break;

					case "Объем шорт на рыночный ордер":
						TxbxVolShortMarket.Text = i.ValueInt.ToString();
						break;
				}
			}
		}

		/// <summary>
		/// Сохранение параметров робота
		/// </summary>
		/// <param name="robot">Робот у которого параметры будут сохранены</param>
		public void SaveRobotParam(BaseRobotModel robot)
		{
			int value;
			foreach (var i in robot.ParamOptimizationsRobot)
			{
				switch (i.NameParam)
				{
					case "Инструмент лимитного ордера":
						// SelectedItem is null when the list is empty; the stored value is then kept,
						// here and for every combo box read below.
						if (CmbxSymbolLimitOrder.SelectedItem != null)
							i.ValueString = CmbxSymbolLimitOrder.SelectedItem.ToString();
						break;

					case "Класс кода лимитного ордера":
						if (CmbxClassCodeLimOrder.SelectedItem != null)
							i.ValueString = _robot.ParamOptimizationsRobot[0].ValueString = CmbxClassCodeLimOrder.SelectedItem.ToString();
						break;

					case "Класс кода рыночного ордера":
						if (CmbxClassCodeMarketOrder.SelectedItem != null)
							i.ValueString = _robot.ParamOptimizationsRobot[1].ValueString = CmbxClassCodeMarketOrder.SelectedItem.ToString();
						break;

					case "Инструмент рыночного ордера":
						if (CmbxSymbolMarketOrder.SelectedItem != null)
							i.ValueString = CmbxSymbolMarketOrder.SelectedItem.ToString();
						break;

					case "Время выставления лимитного ордера в открытие":
						// Empty or non-numeric text, or a value outside the Int32 range, keeps the
						// stored value, here and for every text box read below.
						if (int.TryParse(TxbxTimeCheckPriceOpen.Text, out value))
							i.ValueInt = value;
						break;

					case "Время выставления лимитного ордера в закрытие":
						if (int.TryParse(TxbxTimeCheckPriceClose.Text, out value))
							i.ValueInt = value;
						break;

					case "Отклонение выставления лимитного ордера от текущей цены в открытие":
						if (int.TryParse(TxbxDevationBidOfferOpen.Text, out value))
							i.ValueInt = value;
						break;

					case "Отклонение выставления лимитного ордера от текущей цены в закрытие":
						if (int.TryParse(TxbxDevationBidOfferClose.Text, out value))
							i.ValueInt = value;
						break;

					case "Проскальзывание рыночного ордера":
						if (int.TryParse(TxbxSlippageMarket.Text, out value))
							i.ValueInt = value;
						break;

					case "Объем лонг на лимитный ордер":
						if (int.TryParse(TxbxVolLong.Text, out value))
							i.ValueInt = value;
						break;

					case "Объем шорт на лимитный ордер":
						if (int.TryParse(TxbxVolShort.Text, out value))
							i.ValueInt = value;
						break;

					case "Объем лонг на рыночный ордер":
						if (int.TryParse(TxbxVolLongMarket.Text, out value))
							i.ValueInt = value;
						break;

					case "Объем шорт на рыночный ордер":
						if (int.TryParse(TxbxVolShortMarket.Text, out value))
							i.ValueInt = value;
						break;

					// A parameter with this name also receives the market symbol, in the same way
					// as the "Инструмент рыночного ордера" case.
					case "SymbolMarketOrder":
						if (CmbxSymbolMarketOrder.SelectedItem != null)
							i.ValueString = CmbxSymbolMarketOrder.SelectedItem.ToString();
						break;
				}
			}
		}

		//загрузка параметров робота из полей скрипта
		private void InetScriptWrite(Script script)
		{
			// GetFields without arguments returns only the public fields, instance and static, of
			// the script's runtime type.
			var fieldNames = script.GetType().GetFields();
			for (int i = 0; i < fieldNames.Length; i++)
			{
				var field = fieldNames[i];
				var value = field.GetValue(script);
				if (value is ParamOptimization)
				{
					var param = value as ParamOptimization;
					// NameVariable is set to the field name even when the object is not added
					// below.
					param.NameVariable = field.Name;
					// A field is appended only if no entry already has its name. For example,
					// three ParamOptimization fields with one name already present add two
					// entries. Add appends, so positions 0 and 1 stay where they were.
					if (_robot.ParamOptimizationsRobot.Count(h => h.NameVariable == field.Name) == 0)
						_robot.ParamOptimizationsRobot.Add(param);
				}
			}
		}

		//При изменении класскода рыночного ордера
		private void CmbxClassCodeMarketOrder_SelectionChanged(object sender, 
			SelectionChangedEventArgs e)
		{
			var comboBox = sender as ComboBox;
			// SelectedItem becomes null when the items are replaced or nothing is chosen; the
			// symbol list is then left as it is.
			if (comboBox != null && comboBox.SelectedItem != null)
			{
				var g = _absTerminal.GetSeccodeList(comboBox.SelectedItem.ToString());
				// Replaces the symbol list with the class's symbols in sorted order, and index 0
				// discards any earlier symbol choice. LoadRobotParam restores a stored symbol only
				// when the symbol case is processed after the class case.
				CmbxSymbolMarketOrder.ItemsSource = g.OrderBy(i => i);
				CmbxSymbolMarketOrder.SelectedIndex = 0;
			}
		}

		//При изменении класскода лимитного ордера
		private void CmbxClassCodeLimOrder_SelectionChanged(object sender, 
			SelectionChangedEventArgs e)
		{
			var comboBox = sender as ComboBox;
			if (comboBox != null && comboBox.SelectedItem != null)
			{
				var g = _absTerminal.GetSeccodeList(comboBox.SelectedItem.ToString());
				// Same reload for the limit-order symbols; the earlier symbol choice is dropped as
				// well.
				CmbxSymbolLimitOrder.ItemsSource = g.OrderBy(i => i);
				CmbxSymbolLimitOrder.SelectedIndex = 0;
			}
		}
		#endregion
	}
}
