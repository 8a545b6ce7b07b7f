/*
 * Lets the user view and edit a trading robot's optimisation parameters in text boxes and a
 * checkbox. LoadRobotParam first uses reflection to add any ParamOptimization fields from the
 * robot's script to the robot's parameter list, then copies matching values into the inputs.
 * SaveRobotParam writes the inputs back into the same list, and CheckParam validates one ordering
 * rule. The false-breakout checkbox switches between two groups of inputs, enabling one group and
 * disabling the other.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ClassControlsAndStyle.Dialogs;
using ModulSolution.Logic;
using ModulSolution.Model.Interface;
using DralaTec.Model;
using DralaTec;
 
using StyleAndControls.Controls;

using BelbeNor.Models;
using System.Windows.Controls.Primitives;
namespace ModulLevelCandle.UserControls
{
  /// <summary>
  /// Класс управления параметрами робота-скрипта.
  /// </summary>
  public partial class UcRobotParam : UserControl, IUcForModuls
  {
    /// <summary>
    /// Ссылка на робота.
    /// </summary>
    private BaseRobotModel _robot;

    /// <summary>
    /// Инициализация класса.
    /// </summary>
    public UcRobotParam()
    {
      InitializeComponent();
      // Tags the control with its enum kind.
      Tag = EnumUserControlType.UcRobotParam;
    }

    /// <summary>
    /// Загрузка параметров управления робота.
    /// </summary>
    public void LoadRobotParam(BaseRobotModel robot, UserModulLogic userLogic = null, bool isTest = false)
    {
      _robot = robot;
      // Runs before the loop so that parameters declared on the script but not yet in the robot's
      // list get added and then filled into the inputs.
      UpdateRobotParam(_robot.ScriptRobot);

      foreach (var item in robot.ParamOptimizationsRobot)
      {
        // Matching is an exact string comparison on NameParam, so the double spaces and trailing
        // space in some of these keys must match the parameter names exactly. A parameter with no
        // matching key leaves its input unchanged.
        if (item.NameParam == "Отскок на условия лонг")
          TxbxDevationUpLong.Text = item.ValueInt.ToString();

        if (item.NameParam == "Отскок на условия шорт")
          TxbxDevationUpShort.Text = item.ValueInt.ToString();

        if (item.NameParam == "Отскок от вершины/впадины  лонг")
          TxbxDevationDownLong.Text = item.ValueInt.ToString();

        if (item.NameParam == "Отскок от вершины/впадины  шорт")
          TxbxDevationDownShort.Text = item.ValueInt.ToString();

        if (item.NameParam == "Тип условия открытия через свечу")
        {
          TxbxConditionTypeOrder.Text = item.ValueInt.ToString();
        }

        if (item.NameParam == "Условия открытия через N свечей")
        {
          TxbxConditionIgnoreSignal.Text = item.ValueInt.ToString();
        }

        if (item.NameParam == "Проверять ложные пробои")
        {
          ChbxIsFalseProboy.IsChecked = item.ValueBool;
          // Applies the enabled/disabled layout that matches the loaded flag.
          SetFalseProboyEnabled(item.ValueBool);
        }

        if (item.NameParam == "Максимальный отскок при пробое")
        {
          TxbxMaxDeepProboy.Text = item.ValueInt.ToString();
        }

        if (item.NameParam == "Максимальный отскок от вершины/впадины  при ложном пробое")
        {
          TxbxMaxDeepFalseProboy.Text = item.ValueInt.ToString();
        }

        if (item.NameParam == "Отскок от вершины/впадины ")
        {
          TxbxDeepOtskok.Text = item.ValueInt.ToString();
        }

        if (item.NameParam == "Порог длины ложного тренда")
          TxbxFaleProboy.Text = item.ValueInt.ToString();
      }
    }

    /// <summary>
    /// Empty body that does nothing.
    /// </summary>
    public void UpdateSymbolTest(ISymbolDetailModel symbolDetail) { }

    /// <summary>
    /// Обновление параметров управления контроллером/скриптом.
    /// </summary>
    private void UpdateRobotParam(Script script)
    {
      // Reads only public fields of the runtime script type, and only those whose current value is
      // a ParamOptimization.
      foreach (FieldInfo field in script.GetType().GetFields())
      {
        if (field.GetValue(script) is ParamOptimization)
        {
          var param = field.GetValue(script) as ParamOptimization;
          // The field name is stamped onto the script's object even when that object is not added
          // below.
          param.NameVariable = field.Name;

          // Adds the parameter only if no entry already has this NameVariable. If one exists, the
          // existing entry and its values are kept and the script's object is ignored.
          if (_robot.ParamOptimizationsRobot.Count(a => a.NameVariable == field.Name) == 0)
            _robot.ParamOptimizationsRobot.Add(param);
        }
      }
    }

    /// <summary>
    /// Сохранение параметров.
    /// </summary>
    /// <param name="robot">Робот.</param>
    public void SaveRobotParam(BaseRobotModel robot)
    {
      // Convert.ToInt32 throws a FormatException for non-numeric text, so an invalid entry aborts
      // the save partway through. Items processed earlier keep their new values.
      foreach (var item in robot.ParamOptimizationsRobot)
      {
        if (item.NameParam == "Отскок на условия лонг")
          item.ValueInt = Convert.ToInt32(TxbxDevationUpLong.Text);

        if (item.NameParam == "Отскок на условия шорт")
          item.ValueInt = Convert.ToInt32(TxbxDevationUpShort.Text);

        if (item.NameParam == "Отскок от вершины/впадины  лонг")
          item.ValueInt = Convert.ToInt32(TxbxDevationDownLong.Text);

        if (item.NameParam == "Отскок от вершины/впадины  шорт")
          item.ValueInt = Convert.ToInt32(TxbxDevationDownShort.Text);

        if (item.NameParam == "Тип условия открытия через свечу")
          item.ValueInt = Convert.ToInt32(TxbxConditionTypeOrder.Text);

        if (item.NameParam == "Условия открытия через N свечей")
          item.ValueInt = Convert.ToInt32(TxbxConditionIgnoreSignal.Text);

        // IsChecked is a nullable bool, and Convert.ToBoolean turns a null (indeterminate) state
        // into false.
        if (item.NameParam == "Проверять ложные пробои")
          item.ValueBool = Convert.ToBoolean(ChbxIsFalseProboy.IsChecked);

        if (item.NameParam == "Максимальный отскок при пробое")
          item.ValueInt = Convert.ToInt32(TxbxMaxDeepProboy.Text);

        if (item.NameParam == "Максимальный отскок от вершины/впадины  при ложном пробое")
          item.ValueInt = Convert.ToInt32(TxbxMaxDeepFalseProboy.Text);
        
        if (item.NameParam == "Отскок от вершины/впадины ")
          item.ValueInt = Convert.ToInt32(TxbxDeepOtskok.Text);

        if (item.NameParam == "Порог длины ложного тренда")
          item.ValueInt = Convert.ToInt32(TxbxFaleProboy.Text);
      }
    }
    public bool CheckParam()
    {
      // Fails when the N-candles value is less than the condition-type value. For example, 2
      // against 3 fails, while 3 against 3 passes. Non-numeric text throws instead of returning
      // false.
      if (Convert.ToInt32(this.TxbxConditionIgnoreSignal.Text) < Convert.ToInt32(this.TxbxConditionTypeOrder.Text))
      {
        new DialogMessage("Ошибка!", "Введите допустимое значение для параметра \"Условия открытия через N свечей\"");
        return false;
      }
      return true;
    }

    private void OnCheckBoxCheked(object sender, RoutedEventArgs e)
    {
      // Works with any CheckBox sender, and an indeterminate state disables the false-breakout
      // group.
      var check = sender as CheckBox;
      if (check != null)
        SetFalseProboyEnabled(Convert.ToBoolean(check.IsChecked));
    }
    private void SetFalseProboyEnabled(bool isEnabled)
    {

      // The false-breakout labels and boxes follow the flag, while the N-candles label and box
      // take the opposite state, so only one group is editable at a time.
      TxblMaxDeepProboy.IsEnabled = isEnabled;
      TxblMaxDeepFalseProboy.IsEnabled = isEnabled;
      TxblDeepOtskok.IsEnabled = isEnabled;
      TxblFaleProboy.IsEnabled = isEnabled;
      TxblConditionIgnoreSignal.IsEnabled = !isEnabled;
      TxbxDeepOtskok.IsEnabled = isEnabled;
      TxbxFaleProboy.IsEnabled = isEnabled;
      TxbxMaxDeepProboy.IsEnabled = isEnabled;
      TxbxMaxDeepFalseProboy.IsEnabled = isEnabled;
      TxblMaxDeepProboy.IsEnabled = isEnabled;
      TxbxConditionIgnoreSignal.IsEnabled = !isEnabled;
    }
  }
}
