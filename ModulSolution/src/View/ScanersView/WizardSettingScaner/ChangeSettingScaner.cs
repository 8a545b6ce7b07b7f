using DralaTec.ScanerModel;

namespace ModulSolution.View.ScanersView.WizardSettingScaner
{
    /// <summary>
    /// Применение изменённых в мастере настроек сканера: сканер помечается изменённым и оповещает
    /// своих подписчиков
    /// </summary>
    public class ChangeSettingScaner
    {
        private readonly BaseScanerModel _bsm;

        public ChangeSettingScaner(BaseScanerModel bsm)
        {
            _bsm = bsm;
        }

        public void Save()
        {
            _bsm.IsChangeApplay = true;
            _bsm.Raise_UpdateSetting();
        }
    }
}
