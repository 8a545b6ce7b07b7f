using System.Windows;
using System.Windows.Controls;
using Adapter;
using DralaTec.Model;

namespace ModulSolution.View.UC.OrderViewContorl
{
   /// <summary>
   /// Логика взаимодействия для UcComissionTrading.xaml
   /// </summary>
   public partial class UcComissionTrading : UserControl
   {
      #region field

      private OrderOpenCloseTypeModel model;

      private UcOrdersView _ucUcOrdersView;

      #endregion


      #region ctor

      /// <summary>
      /// Только для XAML
      /// </summary>
      public UcComissionTrading()
      {
         this.InitializeComponent();

         // The XAML-only constructor makes a default model so that LoadInitialSettings has
         // something to read.
         this.model = new OrderOpenCloseTypeModel();

         //--------------------привязки---------------------------

         this.UcComisCommon.DataContext = this;
      }

      public UcComissionTrading(AllTerminals allTerminals, OrderOpenCloseTypeModel mod, UcOrdersView ucOrdersView)
      {
         // The model is assigned before the UI is built, and LoadParam below reads its
         // ComissionModel.
         this.model = mod;
         this.InitializeComponent();

         this._ucUcOrdersView = ucOrdersView;
         // The subscription to form close keeps this panel attached to the orders view, but the
         // handler does nothing.
         this._ucUcOrdersView.OnCloseForm += this.ucOrdersView_OnCloseForm;

         //---Привязки данных---

         this.UcComisCommon.DataContext = this;

         //--------------------привязки---------------------------

         this.UcComisCommon.LoadParam(allTerminals, this.model.ComissionCommon);
      }

      #endregion


      #region Event handler

      private void ucOrdersView_OnCloseForm()
      {
      }

      #endregion

      // Вызов метода выполяется при открытии формы открытия/закрытия
      // Форма перед открытием создаёт клон модели, если настройки были созданы в виде модели, 
      // то в неё(форму) будет передана клон модели. Если настроек(модели) не будет(первый вызов формы), 
      // то _model будет иметь по умолчанию настройки безумолчанию(с анлим. лимитом времени и т.д.) Они будут записаны в модель OrderOpenCloseTypeModel
      // при первом нажатии кнопки LOAD
      #region public method

      public void LoadInitialSettings()
      {
         // LoadParam ignores the terminals argument and only rebinds the grid to the current
         // model's commission list.
         this.UcComisCommon.LoadParam(null, this.model.ComissionCommon);
      }

      // Обновление модели. То есть, если я не хочу чтобы модель обновлялась с каждым мат. действием
      // то я её не обновляю до тех пор, пока этот метод будет вызван
      public void SaveInitialSettings()
      {
         // Grid edits already write into the model's rows, so this call has nothing to copy back.
         this.UcComisCommon.SaveParam();
      }
      #endregion
   }
}
