using BelbeNor;

namespace TerminalZenravo.View.MainSettingWizard.UcNoticeSetting
{
    /// <summary>
    /// Its setters raise no change notice, so the grid refreshes only when the item is replaced in
    /// the collection.
    /// </summary>
    public class Tags : ViewModelBase
    {
        private string _tag;
        private string _description;
        private string _testValue;

        public string Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string TestValue
        {
            get { return _testValue; }
            set { _testValue = value; }
        }
    }
}
