/*
 * Shows six integer optimization parameters of a robot in text boxes and writes edited values
 * back. LoadRobotParam keeps the robot, registers every public ParamOptimization field of its
 * script in the robot's parameter list, then fills each box from the parameter with the matching
 * name. SaveRobotParam parses the box texts back into the matching parameters of the robot it is
 * given, not the stored one.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using ModulSolution.Model.Interface;
using DralaTec.Model;
using BelbeNor.Models;
using System.Reflection;
using DralaTec;
using StyleAndControls.Controls;

namespace ModulStops.UserControls
{
    /// <summary>
    /// Логика взаимодействия для UcRobotParam.xaml
    /// </summary>
    public partial class UcRobotParam : UserControl, IUcForModuls
    {
        #region Field

        private BaseRobotModel _robot;

        #endregion

        #region Constructor

        public UcRobotParam()
        {
            InitializeComponent();
            Tag = "Дополнительные параметры";
        }

        #endregion

        #region IUcForModuls

        public void LoadRobotParam(BaseRobotModel robot)
        {
            _robot = robot;
            // SetVariableScript reads _robot, so the assignment must come first; running it before
            // the loop lets parameters that exist only as script fields reach the boxes.
            SetVariableScript(_robot.ScriptRobot);
            foreach (ParamOptimization item in robot.ParamOptimizationsRobot)
            {
                // Names must match exactly; an unmatched box keeps its previous text, and if two
                // items share a name the later one wins.
                if (item.NameParam == "Смещение_Границы_ВверхПредел")
                    TxbxDevationUpLong.Text = item.ValueInt.ToString();
                if (item.NameParam == "Смещение_Границы_ВнизПредел")
                    TxbxDevationDownLong.Text = item.ValueInt.ToString();
                if (item.NameParam == "Смещение_Границы_ВнизСкорость")
                    TxbxDevationDownShort.Text = item.ValueInt.ToString();
                if (item.NameParam == "Смещение_Границы_ВверхСкорость")
                    TxbxDevationUpShort.Text = item.ValueInt.ToString();
                if (item.NameParam == "Порядок_Работы_Условий")
                    TxbxConditionTypeOrder.Text = item.ValueInt.ToString();
                if (item.NameParam == "Игнорируемый_Сигнал")
                    TxbxConditionIgnoreSignal.Text = item.ValueInt.ToString();
            }
        }

        public void UpdateSymbolTest(ISymbolDetailModel symbolDetail)
        {
        }

        public void SaveRobotParam(BaseRobotModel robot)
        {
            // Empty or non-numeric text makes Convert.ToInt32 throw FormatException, and items
            // handled before the failing one stay changed.
            foreach (ParamOptimization item in robot.ParamOptimizationsRobot)
            {
                if (item.NameParam == "Смещение_Границы_ВверхПредел")
                    item.ValueInt = Convert.ToInt32(TxbxDevationUpLong.Text);
                if (item.NameParam == "Смещение_Границы_ВнизПредел")
                    item.ValueInt = Convert.ToInt32(TxbxDevationDownLong.Text);
                if (item.NameParam == "Смещение_Границы_ВнизСкорость")
                    item.ValueInt = Convert.ToInt32(TxbxDevationDownShort.Text);
                if (item.NameParam == "Смещение_Границы_ВверхСкорость")
                    item.ValueInt = Convert.ToInt32(TxbxDevationUpShort.Text);
                if (item.NameParam == "Порядок_Работы_Условий")
                    item.ValueInt = Convert.ToInt32(TxbxConditionTypeOrder.Text);
                if (item.NameParam == "Игнорируемый_Сигнал")
                    item.ValueInt = Convert.ToInt32(TxbxConditionIgnoreSignal.Text);
            }
        }

        #endregion

        #region Methodes

        private void SetVariableScript(Script logic)
        {
            // GetType gives the runtime type, so public fields declared on derived script classes
            // are found too.
            Type t = logic.GetType();
            // Получить все поля.
            FieldInfo[] fi = t.GetFields();
            for (int i = 0; i < fi.Length; i++)
            {
                FieldInfo field = fi[i];
                var value = field.GetValue(logic);
                if (value is ParamOptimization)
                {
                    ParamOptimization temp = value as ParamOptimization;
                    // The script's own object is renamed even when it is not added to the list.
                    temp.NameVariable = field.Name;
                    var candidates = _robot.ParamOptimizationsRobot;
                    // Matching by field name keeps repeated loads from adding duplicates; the
                    // added item is the same instance the script field holds, so later ValueInt
                    // changes reach both.
                    if (candidates.Count(z => z.NameVariable == field.Name) == 0)
                        _robot.ParamOptimizationsRobot.Add(temp);
                }
            }
        }

        #endregion
    }
}
