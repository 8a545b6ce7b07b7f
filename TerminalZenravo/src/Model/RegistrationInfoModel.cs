/*
 * Two data holders. RegistrationInfoModel carries a user's contact details and registration
 * identifier, with IsRegistration starting as true. RegModel pairs one such record with an
 * observable collection of RegInfoModulModel entries, so bound views see modules being added or
 * removed.
 */
namespace TerminalZenravo.Model
{
    class RegistrationInfoModel
    {
        public string Email { get; set; }
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public string Skype { get; set; }
        public string RegistrationUid { get; set; }
        public bool IsRegistration { get; set; } = true;
    }

    class RegModel
    {

        RegistrationInfoModel _registrationInfo;
        public RegistrationInfoModel RegistrationInfo
        {
            get { return _registrationInfo; }
            set { _registrationInfo = value; }
        }


        System.Collections.ObjectModel.ObservableCollection<RegInfoModulModel> _regInfoModul;
        public System.Collections.ObjectModel.ObservableCollection<RegInfoModulModel> RegInfoModul
        {
            get { return _regInfoModul; }
            set { _regInfoModul = value; }
        }



    }
}
