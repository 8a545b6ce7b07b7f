/*
 * Handles settings for a WPF user control through three groups of overloads: one for a robot
 * Script, one for a Scaner and one for a PortfelScript, each with load, save and field-listing
 * entry points. For a robot, LoadInitialSettings gives the Script callbacks bound to this view and
 * then refreshes symbols and fields once. SaveInitialSettings repeats that refresh. For a scanner,
 * LoadInitialSettings stores the symbol and class-code lists in instance fields.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DralaTec.Model;
using DralaTec.Model.Portfels;
using DralaTec.Model.SystemClass;
using DralaTec.Repositories;
using DralaTec;
using DralaTec.Services.GeneratorCode;
using DralaTec.Services.GeneratorCode.Blocks;
using StyleAndControls.Enum;
using Adapter.Interface;
using Adapter;
using Adapter.View;
using StyleAndControls;
using BelbeNor.Actions;
using BelbeNor.Models;
using BelbeNor.StaticModel;
using OperationSystem;
using DralaTec.ScanerModel;

namespace ModulSolution.View.UC
{
	public partial class UcRobotsView
	{
		/// <summary>
		/// Set by the scanner overload of LoadInitialSettings. It holds the caller's list
		/// reference, not a copy, so later changes the caller makes to the list are seen here.
		/// </summary>
		List<string> _symbolList;
		List<string> _classCodeList;
		PortfelRobotModel _portfel;

		public UcRobotsView()
		{
			// Builds the elements declared in the XAML part of this partial class; it must run
			// before any of them are used.
			InitializeComponent();
		}

		#region Робот

		public void LoadInitialSettings(Script logic, BaseRobotModel brm, AllTerminals abstractTerminal, Storages storage = null)
		{
			// Binds this view's methods to the script's delegate members, so the script can call
			// back into the view later.
			logic.ResetStrategyRobot = ResetStratetgy;
			logic.UpdateSymbol = UpdateSymbols;
			logic.UpdateVariableScript = ListFields;

			// The callbacks only fire when the script invokes them, so the view refreshes itself
			// once right after wiring.
			UpdateSymbols();
			ListFields(logic);
		}

		public void LoadOptimSetting(BaseRobotModel brm)
		{

		}

		public void SaveInitialSettings(Script logic, BaseRobotModel brm, AllTerminals abstractTerminal)
		{
			// Runs the same refresh as loading, so the view reflects the script after a save.
			UpdateSymbols();
			ListFields(logic);
		}

		void ResetStratetgy(string robot, string control)
		{
		}

		void ResetStratetgy(bool robot, bool control)
		{
		}

		public void UpdateSymbols()
		{
		}

		public void ListFields(Script logic)
		{
		}

		void SetVariableScript(Script logic)
		{
		}

		public void SetVariableScriptOnLoad(BaseRobotModel brm, Script logic)
		{
		}

		#endregion

		#region Сканер

		public void LoadInitialSettings(Scaner logic, BaseScanerModel scaner, AllTerminals abstractTerminal, List<string> symbolList, List<string> classCodeList)
		{
			_symbolList = symbolList;
			_classCodeList = classCodeList;
		}

		public void LoadOptimSettingScaner(BaseScanerModel brm)
		{

		}

		public void AddInstrumentScaner(BaseScanerModel bsm, string symbol, string classCode)
		{
			
		}

		public void DelInstrumentScaner(string symbol, string classCode)
		{

		}

		public void SaveInitialSettings(Scaner logic, BaseScanerModel brm, AllTerminals abstractTerminal)
		{
			
		}

		public void ListFields(Scaner logic)
		{

		}

		void SetVariableScript(Scaner logic)
		{
		}

		public void SetVariableScriptOnLoad(BaseScanerModel scaner, Scaner logic)
		{
		}
		#endregion

		#region Портфель

		public void LoadInitialSettings(PortfelScript logic, PortfelRobotModel portfel, AllTerminals abstractTerminal)
		{

		}

		public void SaveInitialSettings(PortfelScript logic, PortfelRobotModel portfel, AllTerminals abstractTerminal)
		{

		}

		public void ListFields(PortfelScript logic, PortfelRobotModel portfel)
		{

		}

		void SetVariableScript(PortfelScript logic, PortfelRobotModel portfel)
		{
		}

		public void SetVariableScriptOnLoad(PortfelRobotModel portfel, PortfelScript logic)
		{

		}
		#endregion

	}
}
