using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ModulSolution.Logic;
using ModulSolution.Model.Interface;
using DralaTec;
using DralaTec.Model;
using BelbeNor.Models;

namespace ModulRiskManager.UserControls
{
	/// <summary>
	/// Логика взаимодействия для UcRmComission.xaml
	/// </summary>
	public partial class UcRmComission : UserControl, IUcForModuls
	{
		/// <summary>
		/// Robot whose script parameters are merged; SetVariableScript reads it, so it must be
		/// assigned first.
		/// </summary>
		private BaseRobotModel _robot;

		public UcRmComission()
		{
			InitializeComponent();
			// Tag holds the localized caption text looked up by key.
			Tag = global::Language.Strings.Instance.GetByKey("UcRmComission_UcRmComission_Parameters");
		}

		public void LoadRobotParam(BaseRobotModel robot, UserModulLogic userLogic = null, bool isTest = false)
		{
			_robot = robot;
			// Runs after _robot is set because the merge adds entries to
			// _robot.ParamOptimizationsRobot.
			SetVariableScript(_robot.ScriptRobot);
			foreach (ParamOptimization item in robot.ParamOptimizationsRobot)
			{

			}
		}

		public void UpdateSymbolTest(ISymbolDetailModel symbolDetail)
		{

		}

		public void SaveRobotParam(BaseRobotModel robot)
		{
			foreach (ParamOptimization item in robot.ParamOptimizationsRobot)
			{
			}
		}
		/// <summary>
		/// Пишет параметры из скрипта в ParamOptimizationsRobot если для нет текущей таблицы оптимизации
		/// </summary>
		private void SetVariableScript(Script logic)
		{
			// GetFields without binding flags returns only public fields, so non-public script
			// parameters are not collected.
			var fields = logic.GetType().GetFields();
			{
				foreach (var item in fields)
				{
					// Fields of any other type give null and are skipped.
					var a = item.GetValue(logic) as ParamOptimization;
					if (a != null)
					{
						a.NameVariable = item.Name;
						// Adds the script's parameter only when no entry with that name exists; an
						// existing entry is kept unchanged.
						if (_robot.ParamOptimizationsRobot.Count(i => i.NameVariable == item.Name) == 0)
						{
							_robot.ParamOptimizationsRobot.Add(a);
						}
					}
				}
			}
		}
	}
}
