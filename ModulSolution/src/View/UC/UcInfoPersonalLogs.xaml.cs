using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using ModulSolution.View.Windows;
using DralaTec.Model;
using DralaTec.View;
using System.Windows.Threading;

namespace ModulSolution.View.UC
{
    /// <summary>
    /// Interaction logic for UcInfoPersonalLogs.xaml
    /// </summary>
    public partial class UcInfoPersonalLogs
    {
        //—В–Њ—В –Ї–ї–∞—Б—Б –љ–µ —Д–Њ—А–Љ–Є—А—Г–µ—В –њ–Њ–і–њ–Є—Б–Ї—Г –љ–∞ —Г–≤–µ–і–Њ–Љ–ї—П–µ–љ–Є—П –Њ —Б–Њ–±—Л—В–Є—П—Е –њ—А–Њ–Є—Б—Е–Њ–і—П—Й–Є—Е –≤ –Љ–Њ–і—Г–ї–µ (–њ–∞–љ–µ–ї—М –њ–µ—А—Б–Њ–љ–∞–ї—М–љ—Л—Е –ї–Њ–≥–Њ–≤) —В.–Ї. –Њ–Ї–љ–Њ –И–Ґ–° –љ–µ –њ—А–µ–і–љ–∞–Ј–љ–∞—З–µ–љ–Њ –і–ї—П —А–∞–±–Њ—В—Л —Б —А–Њ–±–Њ—В–∞–Љ–Є –≤ –∞–≤—В–Њ–Љ–∞—В–Є—З–µ—Б–Ї–Њ–Љ —А–µ–ґ–Є–Љ–µ
        public UcInfoPersonalLogs()
        {
            InitializeComponent();
        }

        public void SetParam(ObservableCollection<PersonalLog> personalLog)
        {
            // The grid binds directly to the caller's collection, so later changes to it show
            // without another call.
            DtgdPersonalLog.ItemsSource = personalLog;
        }

      
    }
}
