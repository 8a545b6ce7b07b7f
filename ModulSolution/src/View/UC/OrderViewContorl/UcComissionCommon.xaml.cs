using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Adapter;
using DralaTec.Model;

namespace ModulSolution.View.UC.OrderViewContorl
{
   /// <summary>
   /// Логика взаимодействия для UcComissionCommon.xaml
   /// </summary>
   public partial class UcComissionCommon : UserControl
   {
      #region field

      private ComissionCommonModel _comisModel;

      #endregion


      #region ctor

      public UcComissionCommon()
      {
         InitializeComponent();
      }

      #endregion


      #region public method

      public void LoadParam(AllTerminals allTerminals, ComissionCommonModel comisModel)
      {
         this._comisModel = comisModel;
         // A null model leaves the grid empty. Otherwise the grid edits the model's commission list in place,
         // so changes reach the model without a save step.
         DtgdComission.ItemsSource = comisModel != null ? comisModel.ComisModelList : null;
      }

      public void SaveParam()
      {
         
      }

      #endregion

      #region event handler

      private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
      {
         if (DtgdComission.SelectedItem != null)
         {
            // The cast assumes every grid item is a ComissionModel, which holds while ItemsSource is
            // the model's commission list.
            ComissionModel row = (ComissionModel)DtgdComission.SelectedItem;
            this._comisModel.ComisModelList.Remove(row);
         }
      }

      private void BtnAddRow_Click(object sender, RoutedEventArgs e)
      {
         // The new row goes into the same collection the grid shows; with no model loaded there
         // is no list, and nothing is added.
         this._comisModel?.ComisModelList.Add(new ComissionModel());
      }

      private void DtgdComission_MouseDoubleClick(object sender, MouseButtonEventArgs e)
      {
         // A double-click puts the current cell into edit mode.
         DtgdComission.BeginEdit();
      }

      #endregion
   }
}
