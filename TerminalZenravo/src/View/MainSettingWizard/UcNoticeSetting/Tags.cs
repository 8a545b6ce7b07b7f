/*
 * Row model for notice tags, plus conversion to and from the notice settings. The settings keep
 * tag, description and test value as three parallel lists matched by index.
 */
using System.Collections.ObjectModel;
using System.Linq;
using BelbeNor;
using BelbeNor.CommonSettings.Notice;

namespace TerminalZenravo.View.MainSettingWizard.UcNoticeSetting
{
    public class Tags : ViewModelBase
    {
        private string _tag;
        private string _description;
        private string _testValue;

        /// <summary>
        /// The setters raise no property-change notification, so a change to a row is seen only by
        /// code that reads it again.
        /// </summary>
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

        /// <summary>
        /// Теги файла сигналов из настроек уведомлений
        /// </summary>
        public static ObservableCollection<Tags> FromSetting(TxtxNoticeModel setting)
        {
            // The tag list sets the row count, and a null tag list gives no rows. A shorter or
            // null description or test-value list gives null at the missing positions: tags a and
            // b with one description give b a null description.
            var tags = setting.Tag ?? new System.Collections.Generic.List<string>();
            return new ObservableCollection<Tags>(tags.Select((tag, i) => new Tags
            {
                Tag = tag,
                Description = setting.Description?.ElementAtOrDefault(i),
                TestValue = setting.TestValue?.ElementAtOrDefault(i)
            }));
        }

        /// <summary>
        /// Теги в настройки уведомлений
        /// </summary>
        public static void ToSetting(ObservableCollection<Tags> tags, TxtxNoticeModel setting)
        {
            // Replaces all three lists with new ones of equal length, in collection order.
            setting.Tag = tags.Select(t => t.Tag).ToList();
            setting.Description = tags.Select(t => t.Description).ToList();
            setting.TestValue = tags.Select(t => t.TestValue).ToList();
        }
    }
}
