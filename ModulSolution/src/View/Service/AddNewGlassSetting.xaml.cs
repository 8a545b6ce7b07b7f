/*
 * Dialog that creates or edits one glass setting entry in the robot data. The constructor fills
 * the symbol list from the terminal's securities table. When the robot data already holds an entry
 * for the edited setting, it prefills symbol, volume and stop offset from that entry. Saving
 * builds a fresh model from the form and swaps it in for any entry with the same Setting in
 * GlassListSetting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Adapter;
using ModulSolution.Model;
using DralaTec.Model.ModelsForRobots;
using StyleAndControls.Controls;
using BelbeNor.Table;

namespace ModulSolution.View.Service
{
    /// <summary>
    /// Логика взаимодействия для AddNewGlassSetting.xaml
    /// </summary>
    public partial class AddNewGlassSetting
    {
        /// <summary>
        /// Редактируемая настройка стакана
        /// </summary>
        private GlassSettingModel _glassSettingModel;
        private DataRobots _dataRobots;

        public AddNewGlassSetting(AllTerminals term, DataRobots dataRobots,GlassSettingModel glassSettingModel)
        {
            try
            {
                _dataRobots = dataRobots;
                // Only Setting is taken from the caller's model. The lookup in the constructor and
                // the replace step in BtnSave_Click both work on this copy.
                _glassSettingModel = new GlassSettingModel() ;
                _glassSettingModel.Setting = glassSettingModel.Setting;
                var securities = term.SecuritiesWorkingProperty.GetAllRows().Cast<ISecurities>().ToList();
                InitializeComponent();
                // загрузка данных инструментов
                CmbxSymbol.ItemsSource = securities;

                // A non-null result means an entry already exists for this Setting. The form is
                // then prefilled from it, and the security is matched on both ClassCode and
                // SecCode.
                var index=_dataRobots.GetIndexShortSettingInGlassListViewModel(_glassSettingModel);
                if (index != null)
                {
                    CmbxSymbol.SelectedItem = securities.Find(x => x.ClassCode == index.ClassCode && x.SecCode == index.SecCode);
                    TxbxVolTrade.Text = $"{index.Volume}";
                    TxbxSlOtstup.Text = $"{index.OffsetSl}";
                }
                else
                {
                   
                    if (CmbxSymbol.SelectedItem == null)
                    {
                        CmbxSymbol.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception err)
            {
                // Any failure is only logged, so the dialog still opens, possibly with an empty or
                // partly filled form.
                var _log = new ProtocolPrint();
                _log.Message(0, ExitCode.Error, $"AddNewGlassSetting {err}");
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {

            var error = false;
            try
            {
                GlassSettingModel ns;
                if (_glassSettingModel.Setting != null)
                {
                    ns = new GlassSettingModel() { Setting = _glassSettingModel.Setting };
                }
                else
                {
                    ns = new GlassSettingModel();
                }

                // With no symbol selected the cast gives null and the next line throws, which ends
                // in the catch below.
                var param = (ISecurities)CmbxSymbol.SelectedItem;
                ns._ClassCode = param.ClassCode;
                ns._Seccode = param.SecCode;
                ns._SecInfoString = param.ToString();


                // Volume is required. An empty box sets error, so nothing is saved and
                // DialogResult stays unset, which keeps the dialog open. A filled box also
                // switches the entry on.
                if (TxbxVolTrade.Text != null && TxbxVolTrade.Text.Length > 0)
                {
                    ns._IsOn = true;
                    ns.StringVolume = TxbxVolTrade.Text;
                }
                else
                {
                    error = true;
                }

                if (TxbxSlOtstup.Text != null && TxbxSlOtstup.Text.Length > 0)
                {
                    // int.Parse throws on text such as "abc", and the catch then closes the dialog
                    // with false. An empty box gives an offset of 0.
                    ns.OffsetSl = int.Parse(TxbxSlOtstup.Text);
                }
                else
                {
                    ns.OffsetSl = 0;
                }



                if (error==false)
                {
                    // An existing entry with the same Setting is removed first, so saving replaces
                    // it rather than adding a second entry.
                    if (_dataRobots.GlassListSetting.Any(x =>x.Setting==_glassSettingModel.Setting))
                    {
                        _dataRobots.GlassListSetting.Remove(_dataRobots.GetIndexShortSettingInGlassList(_glassSettingModel));
                    }
                    _dataRobots.AddSettingToGlassList(ns);
                    DialogResult = true;
                }
            }
            catch (Exception err)
            {
                var _log = new ProtocolPrint();
                _log.Message(0, ExitCode.Error, $"\nClassSettingGlass {err}");
                DialogResult = false;
            }

        }

    }
}
