using System.Windows;
using System.Windows.Controls;
using Adapter;
using DralaTec.Model;
using StyleAndControls.Controls;
using StyleAndControls.Utils;
using StyleAndControls.WindowsScript;

namespace ModulSolution.View.UC.OrderViewContorl
{
    /// <summary>
    /// Логика взаимодействия для AddNewComission.xaml
    /// </summary>
    public partial class AddNewComission
    {
        /// <summary>
        /// Commission settings this dialog works with, kept for the save handler.
        /// </summary>
        private ComissionModel _comisModel;
        /// <summary>
        /// The terminal list supplies the class codes and symbols the dialog offers. When the class
        /// code changes, the symbol choices depend on the newly selected class.
        /// </summary>
        public AddNewComission(AllTerminals allTerminals, ComissionModel comisModel)
        {
           
        }
       
      /// События при нажатии на кнопку отмены
        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
         
        }
        /// <summary>
        /// Событие при нажатии на кнопку сохранить
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSave_OnClick(object sender, RoutedEventArgs e)
        {
          
        }

        /// <summary>
        /// Событие при изменении класс коды
        /// </summary>
        private void CmbxClassCode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }
    }
}
