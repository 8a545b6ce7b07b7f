using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;
using ModulSolution.View.Windows;
using DralaTec.Model;
using DralaTec.View;
using System.Windows.Threading;

namespace ModulSolution.View.UC
{
    /// <summary>
    /// Interaction logic for UcInfoCommonLogs.xaml
    /// </summary>
    public partial class UcInfoCommonLogs
    {
        //—Н—В–Њ—В –Ї–ї–∞—Б—Б –љ–µ —Д–Њ—А–Љ–Є—А—Г–µ—В –њ–Њ–і–њ–Є—Б–Ї—Г –љ–∞ —Г–≤–µ–і–Њ–Љ–ї—П–µ–љ–Є—П –Њ —Б–Њ–±—Л—В–Є—П—Е –њ—А–Њ–Є—Б—Е–Њ–і—П—Й–Є—Е –≤ –Љ–Њ–і—Г–ї–µ (–њ–∞–љ–µ–ї—М –Њ–±—Й–Є—Е –ї–Њ–≥–Њ–≤) —В.–Ї. –Њ–Ї–љ–Њ –И–Ґ–° –љ–µ –њ—А–µ–і–љ–∞–Ј–љ–∞—З–µ–љ–Њ –і–ї—П —А–∞–±–Њ—В—Л —Б —А–Њ–±–Њ—В–∞–Љ–Є –≤ –∞–≤—В–Њ–Љ–∞—В–Є—З–µ—Б–Ї–Њ–Љ —А–µ–ґ–Є–Љ–µ
        public UcInfoCommonLogs()
        {
            InitializeComponent();
        }

        public void SetParam(ObservableCollection<PersonalLog> personalLog)
        {
            // The grid shows the caller's collection directly, so later adds and removes on it
            // appear in the table without another call.
            DtgdCommonLog.ItemsSource = personalLog;
        }

        //–°–Ї—А—Л—В–õ–µ—В–Њ –Ї–Њ–ї–Њ–љ–Њ–Ї —Б–≤—П–Ј–∞–љ–љ—Л—Е —Б —А–Њ–±–Њ—В–Њ–Љ –Є –µ–≥–Њ —Ж–µ–љ–Њ–є –Є —Н—В–∞–њ–Њ–Љ –≤—Л—Е–Њ–і–∞ –Є–Ј — Б–і–µ–ї–Ї–Є, —В.–Ї. –≤ —В–µ—А–Љ–Є–љ–∞–ї–µ –≤—Б–µ–≥–і–∞ –Њ–і–љ–∞ —В–Њ—А–≥—Г–µ—В—Б—П
        public void CollapseColumnForScaner()
        {
            // Columns are hidden by position, so reordering the columns in the XAML changes which
            // ones this hides; the grid must have at least thirteen columns or this throws.
            DtgdCommonLog.Columns[4].Visibility = Visibility.Collapsed; //—Б—В–Њ–њ
            DtgdCommonLog.Columns[10].Visibility = Visibility.Collapsed; //—А–Њ–±–Њ—В
            DtgdCommonLog.Columns[11].Visibility = Visibility.Collapsed; //target
            DtgdCommonLog.Columns[12].Visibility = Visibility.Collapsed; //—Н—В–∞–њ
        }
    }
}
