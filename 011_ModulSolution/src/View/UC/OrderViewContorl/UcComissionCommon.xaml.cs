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
         // A null model leaves the grid empty. Otherwise the grid edits the model's Rows in place,
         // so changes reach the model without a save step.
         DtgdComission.ItemsSource = comisModel != null ? comisModel.Rows : null;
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
            // The cast assumes every grid item is a Row, which holds while ItemsSource is the
            // model's Rows.
            Row row = (Row)DtgdComission.SelectedItem;
            this._comisModel.Rows.Remove(row);
         }
      }

      private void BtnAddRow_Click(object sender, RoutedEventArgs e)
      {
         // The new row goes into the same collection the grid shows.
         this._comisModel.Rows.Add(new Row());
      }

      private void DtgdComission_MouseDoubleClick(object sender, MouseButtonEventArgs e)
      {
         // A double-click puts the current cell into edit mode.
         DtgdComission.BeginEdit();
      }

      #endregion
   }
}
