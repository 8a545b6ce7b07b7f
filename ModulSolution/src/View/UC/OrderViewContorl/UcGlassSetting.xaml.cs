using System;
using System.Windows;
using System.Windows.Controls;
using Adapter;
using DralaTec.Model;
using DralaTec.Model.ModelsForRobots;

namespace ModulSolution.View.UC.OrderViewContorl
{
    /// <summary>
    /// Логика взаимодействия для UcGlassSetting.xaml
    /// </summary>
    public partial class UcGlassSetting : UserControl
    {
        #region field

        private GlassSettingModel _model;

        private UcOrdersView _ucUcOrdersView;

        #endregion

        #region ctor

        /// <summary>
        /// Только для XAML
        /// </summary>
        public UcGlassSetting()
        {
            this.InitializeComponent();
            // This default model supplies the initial text of both boxes when the control is
            // created from XAML.
            this._model = new GlassSettingModel();
            //--------------------привязки---------------------------
            this.TxbxMinVolIceberg.Text = this._model.MinVolIceberg.ToString();
            this.TxbxIcebergX.Text = this._model.VolIcebergDeals.ToString();
            //--------------------привязки---------------------------
            
        }

        public UcGlassSetting(GlassSettingModel mod,
                              UcOrdersView ucOrdersView)
        {
            // The model is set before InitializeComponent, and the text boxes are filled from it
            // right after.
            this._model = mod;
            this.InitializeComponent();

            this._ucUcOrdersView = ucOrdersView;
            this._ucUcOrdersView.OnCloseForm += this.ucOrdersView_OnCloseForm;
            // SaveForTest from the orders view writes the boxes back into the model, so a test run
            // sees the values currently typed.
            this._ucUcOrdersView.OnSaveForTest += this.ucOrdersView_SaveForTest;
            //-------Привязки данных-----------------
            this.TxbxMinVolIceberg.Text = this._model.MinVolIceberg.ToString();
            this.TxbxIcebergX.Text = this._model.VolIcebergDeals.ToString();
            //--------------------привязки---------------------------
        }

        #endregion

        #region Event

        #region EventHandler

        private void ucOrdersView_OnCloseForm()
        {
            this.SaveInitialSettings();
        }

        private void ucOrdersView_SaveForTest()
        {
            // This is the same write-back as an explicit save, so both paths give the model
            // identical values.
            this.SaveInitialSettings();
        }

        #endregion

        #endregion

        // Вызов метода выполяется при открытии формы открытия/закрытия
        // Форма перед открытием создаёт клон модели, если настройки были созданы в виде модели, 
        // то в неё(форму) будет передана клон модели. Если настроек(модели) не будет(первый вызов формы), 
        // то _model будет иметь по умолчанию настройки безумолчанию(с анлим. лимитом времени и т.д.) Они будут записаны в модель OrderOpenCloseTypeModel
        // при первом нажатии кнопки LOAD
        #region public method

        public void LoadInitialSettings()
        {
            // This re-reads the model and overwrites anything typed but not yet saved.
            this.TxbxMinVolIceberg.Text = this._model.MinVolIceberg.ToString();
            this.TxbxIcebergX.Text = this._model.VolIcebergDeals.ToString();
        }

        // Обновление модели. То есть, если я не хочу чтобы модель обновлялась с каждым мат. действием
        // то я её не обновляю до тех пор, пока этот метод будет вызван
        public void SaveInitialSettings()
        {
            // The model changes only here, not on each edit. The cast to int drops any fraction,
            // so 12.7 becomes 12.
            this._model.MinVolIceberg = (int)this.TxbxMinVolIceberg.LastNumericValue;
            this._model.VolIcebergDeals = (int)this.TxbxIcebergX.LastNumericValue;
        }

        #endregion
    }
}
