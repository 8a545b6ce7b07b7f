/*
 * A WPF control that shows and edits a grid of per-instrument long and short limits kept in an
 * observable collection bound to the grid, so adding or removing rows updates the view at once.
 * LoadParam reads parallel lists from a robot's parameters, matched by NameParam, and builds one
 * row per symbol. SaveParam flattens the rows back into those lists by index. The add and edit
 * dialogs receive the terminal stored by LoadParam.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Adapter;
using ClassControlsAndStyle.Dialogs;
using DralaTec.Model;
using ModulRiskManager.Models;
using ModulRiskManager.View;

	namespace ModulRiskManager.UserControls
	{
    /// <summary>
    /// Логика взаимодействия для UcRmInstrumentsLimits.xaml
    /// </summary>
    public partial class UcRmInstrumentsLimits
    {
        #region fields

        /// <summary>
        /// Монитор лимитов по инструменту
        /// </summary>
        private ObservableCollection<RmLimitInstrModel> _limitModels;
        /// <summary>
        /// Текущий терминал
        /// </summary>
        private AllTerminals _terminal;

        #endregion

        #region constructor

        public UcRmInstrumentsLimits()
        {
            // The collection exists before InitializeComponent, but it can be bound only
            // afterwards, since DtgdInstrLimits is created there.
            _limitModels = new ObservableCollection<RmLimitInstrModel>();

            InitializeComponent();
            DtgdInstrLimits.ItemsSource = _limitModels;
        }

        #endregion

        #region Events

        /// <summary>
        /// Двойной клик -> открытие окна для изменения лимита
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DtgdInstrLimits_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var grd = sender as DataGrid;
            if (grd == null) return;
            // When no row is selected the model is null, and it is passed to the dialog as is.
            var model = grd.SelectedItem as RmLimitInstrModel;

            // The dialog result is ignored, and no row is added or removed here.
            var _ = new AddNewInstrToRm(_terminal, model);
            _.ShowDialog();
        }

        /// <summary>
        /// Кнопка создания новой "строки лимитов"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_AddRow_Click(object sender, RoutedEventArgs e)
        {
            var model = new RmLimitInstrModel();

            // ShowDialog returns bool?, so only an explicit true adds the row. False or null
            // (window closed) discards the new model.
            var error = new AddNewInstrToRm(_terminal, model).ShowDialog();
            if(error != true) return;

            _limitModels.Add(model);
        }

        /// <summary>
        /// Удаление строки лимита
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (DtgdInstrLimits.SelectedItems.Count <= 0) return;
            // Nothing is deleted unless the confirmation returns OK.
            if (new DialogOkCancel("", "").Result != MessageBoxResult.OK) return;

            // Counting down from the last selected index keeps lower indices pointing at rows not
            // yet removed if removal also drops items from SelectedItems. With three selected,
            // indices 2, 1 and 0 are visited in that order.
            int numer = DtgdInstrLimits.SelectedItems.Count -1;

            while (numer >= 0)
            {
                _limitModels.Remove(DtgdInstrLimits.SelectedItems[numer] as RmLimitInstrModel);
                numer--;
            }
            
        }
        #endregion

        #region Methods

        public void LoadParam(AllTerminals terminal, BaseRobotModel robot)
        {
            // The lists default to empty, so a missing parameter yields no rows or unset limits
            // instead of a null reference.
            var StrDic = new List<string>();
            var listIntLong = new List<int>();
            var listIntShort = new List<int>();

            // Kept for the dialogs opened by the add and double-click handlers.
            _terminal = terminal;
            foreach (var item in robot.ParamOptimizationsRobot)
            {
                switch (item.NameParam)
                {
                    case @"list.lstBorderRm":
                    {
                        var _ = item.ListString;
                        break;
                    }

                    case @"list.lstLimVol":
                    {
                        var _ = item.ListInt;
                        break;
                    }

                    case @"list.Long":
                    {
                        listIntLong = item.ListInt;
                        break;
                    }

                    case @"list.Short":
                    {
                        listIntShort = item.ListInt;
                        break;
                    }

                    case @"chbxLimOn.IsChecked":
                    {
                        ChbxUseRmLimitInstr.IsChecked = item.ValueBool;
                        break;
                    }

                    case @"lstDicStr":
                    {
                        StrDic = item.ListString;
                        break;
                    }

                }
            }

            // The symbol list alone sets the row count, and the long and short lists are matched
            // to it by index. With three symbols and two Long values, the third row keeps its
            // default LimitLong.
            for(var i = 0; i < StrDic.Count; i++)
            {
                var model = new RmLimitInstrModel();
                model.Symbol = StrDic[i];
                if (listIntShort.Count > i) model.LimitShort = listIntShort[i];
                if (listIntLong.Count > i) model.LimitLong = listIntLong[i];
                _limitModels.Add(model);
            }
        }

        public void SaveParam(BaseRobotModel robot)
        {
            var lstDicStr = new List<string>();

            var listIntLong = new List<int>();
            var listIntShort = new List<int>();

            var listStrAdd = new List<string>();
            var listIntAdd = new List<int>();
            var listStrUser = new List<string>();

            // The three lists are filled in collection order, so index i in each describes the
            // same row, matching how LoadParam reads them back.
            foreach (var param in _limitModels)
            {
                lstDicStr.Add(param.Symbol);
                listIntLong.Add(param.LimitLong);
                listIntShort.Add(param.LimitShort);
            }
            

            // Only parameters whose names match a case are overwritten, and all others are left
            // untouched. A list with no matching entry is not saved.
            foreach (var item in robot.ParamOptimizationsRobot)
            {
                switch (item.NameParam)
                {
                    case @"list.lstBorderRm":
                    {
                        // This case, along with lstLimVol and listStrUser, receives a fresh empty
                        // list.
                        item.ListString = listStrAdd;
                        break;
                    }

                    case @"list.lstLimVol":
                    {
                        item.ListInt = listIntAdd;
                        break;
                    }

                    case @"list.Long":
                    {
                        item.ListInt = listIntLong;
                        break;
                    }

                    case @"list.Short":
                    {
                        item.ListInt = listIntShort;
                        break;
                    }

                    case @"chbxLimOn.IsChecked":
                    {
                        // IsChecked is bool?, and Convert.ToBoolean turns a null (indeterminate)
                        // state into false.
                        item.ValueBool = Convert.ToBoolean( ChbxUseRmLimitInstr.IsChecked);
                        break;
                    }

                    case @"lstDicStr":
                    {
                        item.ListString = lstDicStr;
                        break;
                    }

                    case @"listStrUser":
                    {
                        item.ListString = listStrUser;
                        break;
                    }

                    

                }
            }
        }
        #endregion
    }
}
