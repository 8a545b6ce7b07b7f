/*
 * A user control that edits one strategy's version numbers, name, author, release and change
 * dates, and rich-text description. LoadStratetgyParam copies the model into the controls, and the
 * _isLoad flag keeps the change handlers quiet while it does. After that, every text or date
 * change goes through StratetgyChange, which writes all the fields back to the model and then
 * calls ChangeParameters. SaveChange does the same write, but only when IsChange finds that the
 * controls differ from the model.
 */
namespace ModulSolution.View.HistoryTest.UcEdit
{
    using ModulSolution.Model;
    using ModulSolution.Model.HistoryTest;
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    public partial class UcDescription : UserControl
    {
        /// <summary>
        /// The strategy being edited; it stays null until LoadStratetgyParam runs, and
        /// StratetgyChange does nothing while it is null.
        /// </summary>
        private StratetgyItem _stratetgy;
        /// <summary>
        /// True while LoadStratetgyParam is filling the controls, so the TextChanged and
        /// SelectedDateChanged events those assignments raise do not write half-loaded values back
        /// to the model.
        /// </summary>
        private bool _isLoad;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UcDescription()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Replaces the content of <paramref name="to"/> with a copy of <paramref name="from"/>;
        /// adding the blocks themselves would move them out of their document.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CopyDescription(FlowDocument from, FlowDocument to)
        {
            using (var stream = new MemoryStream())
            {
                new TextRange(from.ContentStart, from.ContentEnd).Save(stream, DataFormats.XamlPackage);
                // The stream must be rewound to the start before Load, because Save leaves it
                // positioned at the end.
                stream.Position = 0;
                new TextRange(to.ContentStart, to.ContentEnd).Load(stream, DataFormats.XamlPackage);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Dtpc_OnSelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            this.StratetgyChange();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsChange()
        {
            // Versions are compared as text, so "01" against a stored 1 counts as a change. Dates
            // are compared by their short date string only, so 10:00 and 15:00 on the same day
            // count as equal. An empty date picker is compared using its DisplayDate.
            if (!(this.TxbxVer1.Text != this._stratetgy.Stratetgy.Version1 + "") && !(this.TxbxVer2.Text != this._stratetgy.Stratetgy.Version2 + "") && (!(this.TxbxVer3.Text != this._stratetgy.Stratetgy.Version3 + "") && !(this.TxbxVer4.Text != this._stratetgy.Stratetgy.Version4 + "")) && (!(this.TxbxNameStratetgy.Text != this._stratetgy.Stratetgy.Name + "") && !(this.TxbxAuthor.Text != this._stratetgy.Stratetgy.Author + "") && (!(this._stratetgy.Stratetgy.DateRelease.ToShortDateString() != (this.DtpcDateRelease.SelectedDate ?? this.DtpcDateRelease.DisplayDate).ToShortDateString()) && !(this._stratetgy.Stratetgy.DateChange.ToShortDateString() != (this.DtpcDateChange.SelectedDate ?? this.DtpcDateChange.DisplayDate).ToShortDateString()))))
            {
                // Falls back to comparing the text of the description documents only when every
                // plain field matches.
                return (new TextRange(this.RtbxDescription.Document.ContentStart, this.RtbxDescription.Document.ContentEnd).Text != new TextRange(this._stratetgy.Stratetgy.Description.ContentStart, this._stratetgy.Stratetgy.Description.ContentEnd).Text);
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadStratetgyParam(StratetgyItem stratetgy)
        {
            try
            {
                this._isLoad = true;
                this._stratetgy = stratetgy;
                // Shows the stored date only when it is later than DateTime.MinValue and not in
                // the future; otherwise it shows today. For example, a default (MinValue) release
                // date is displayed as today's date.
                this.DtpcDateRelease.SelectedDate = this.DtpcDateRelease.DisplayDate = ((stratetgy.Stratetgy.DateRelease.Ticks <= DateTime.Now.Ticks) && (stratetgy.Stratetgy.DateRelease.Ticks > DateTime.MinValue.Ticks)) ? stratetgy.Stratetgy.DateRelease : DateTime.Now;
                this.DtpcDateChange.SelectedDate = this.DtpcDateChange.DisplayDate = ((stratetgy.Stratetgy.DateChange.Ticks <= DateTime.Now.Ticks) && (stratetgy.Stratetgy.DateChange.Ticks > DateTime.MinValue.Ticks)) ? stratetgy.Stratetgy.DateChange : DateTime.Now;
                this.TxbxVer1.Text = stratetgy.Stratetgy.Version1 + "";
                this.TxbxVer2.Text = stratetgy.Stratetgy.Version2 + "";
                this.TxbxVer3.Text = stratetgy.Stratetgy.Version3 + "";
                this.TxbxVer4.Text = stratetgy.Stratetgy.Version4 + "";
                this.TxbxNameStratetgy.Text = stratetgy.Stratetgy.Name;
                this.TxbxAuthor.Text = stratetgy.Stratetgy.Author;
                CopyDescription(stratetgy.Stratetgy.Description, this.RtbxDescription.Document);
                // The flag is cleared only after the description copy, so all the control events
                // raised during the load have already been ignored.
                this._isLoad = false;
            }
            catch (Exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveChange(StratetgyEditModel model)
        {
            try
            {
                // The write is skipped when nothing differs, so ChangeParameters is not called for
                // an unchanged strategy. Any exception, such as Convert.ToInt32 rejecting
                // non-numeric version text, is caught and discarded here.
                if (this.IsChange())
                {
                    this.StratetgyChange();
                }
            }
            catch (Exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StratetgyChange()
        {
            if ((this._stratetgy != null) && !this._isLoad)
            {
                // Convert.ToInt32 throws on non-numeric text. Convert.ToInt32 on a null string
                // returns 0.
                this._stratetgy.Stratetgy.Version1 = Convert.ToInt32(this.TxbxVer1.Text);
                this._stratetgy.Stratetgy.Version2 = Convert.ToInt32(this.TxbxVer2.Text);
                this._stratetgy.Stratetgy.Version3 = Convert.ToInt32(this.TxbxVer3.Text);
                this._stratetgy.Stratetgy.Version4 = Convert.ToInt32(this.TxbxVer4.Text);
                this._stratetgy.Stratetgy.Name = this.TxbxNameStratetgy.Text;
                this._stratetgy.Stratetgy.DateRelease = this.DtpcDateRelease.SelectedDate ?? this.DtpcDateRelease.DisplayDate;
                this._stratetgy.Stratetgy.DateChange = this.DtpcDateChange.SelectedDate ?? this.DtpcDateChange.DisplayDate;
                this._stratetgy.Stratetgy.Author = this.TxbxAuthor.Text;
                CopyDescription(this.RtbxDescription.Document, this._stratetgy.Stratetgy.Description);
                // This runs only after every field and the description have been written, so it
                // sees the fully updated strategy.
                this._stratetgy.ChangeParameters();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Txbx_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            this.StratetgyChange();
        }
    }
}
