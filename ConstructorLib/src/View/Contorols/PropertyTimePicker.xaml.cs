/*
 * An editor row for the time part of a block property. It loads a stored time into the picker, or
 * seeds the property from the picker's default, then keeps the owning block's constructor
 * arguments and title in step. When the block's "date" property is set, the date and time are
 * merged into one DateTime and written as strings to the first six constructor arguments. The
 * constructor and the text-change handler run the same merge, so both the first load and every
 * edit leave the arguments current.
 */
using ConstructorLib.Config;
using ConstructorLib.Logic;
using System;
using System.Windows.Controls;

namespace ConstructorLib.View.Contorols
{
    /// <summary>
    /// Interaction logic for PropertyTimePicker.xaml
    /// </summary>
    public partial class PropertyTimePicker : UserControl
    {

        public PropertyTimePicker(ConstBlock initialBlock, BlockProperty blockProp, Provider provider)
        {
            InitializeComponent();
            CurrentProperty = blockProp;
            DataProvider = provider;
            InitialBlock = initialBlock;
            // A time stored on the related argument takes precedence and is copied into this
            // property before anything else reads it; the "time" property of the date-and-time
            // value block has no related argument.
            if(CurrentProperty.RelatedArg != null && CurrentProperty.RelatedArg.TimeOnly != DateTime.MinValue)
            {
                TimePicker.Value = CurrentProperty.RelatedArg.TimeOnly;
                CurrentProperty.TimeOnly = CurrentProperty.RelatedArg.TimeOnly;
                BlockVisual.BlockUpdateTitle(InitialBlock);
            }
            // Blocks of type 8 skip the sync below. DateOnly then stays at its default, so later
            // edits only store the time and refresh the title.
            if (!InitialBlock.BlockInformation.BlockType.Equals(8))
            {
                if (CurrentProperty.TimeOnly != DateTime.MinValue)
                {
                    TimePicker.Value = CurrentProperty.TimeOnly;
                }
                else
                {
                    // With no stored time, the picker's initial value is written back, so the
                    // property holds whatever the picker shows.
                    CurrentProperty.TimeOnly = TimePicker.Value;
                }
                TimeOnly = CurrentProperty.TimeOnly;
                DateOnly = BlockLanguage.GetProp(InitialBlock, "date").DateOnly;
                // DateTime.MinValue marks an unset date, and in that case the arguments are left
                // untouched.
                if (DateOnly != DateTime.MinValue)
                {
                    // Worked example: day 3 with a time of 14:30:05 gives "3", "14", "30" and "5".
                    // ToString adds no zero padding.
                    var dateTime = ((DateOnly).Date).Add(TimeOnly.TimeOfDay);
                    // The block's constructor must have at least six arguments, ordered year,
                    // month, day, hour, minute, second.
                    var argsCreateTimeSpan = InitialBlock.BlockInformation.ClassInfo.Constructor.Arguments;
                    argsCreateTimeSpan[0].ValStr = dateTime.Year.ToString();
                    argsCreateTimeSpan[1].ValStr = dateTime.Month.ToString();
                    argsCreateTimeSpan[2].ValStr = dateTime.Day.ToString();
                    argsCreateTimeSpan[3].ValStr = dateTime.Hour.ToString();
                    argsCreateTimeSpan[4].ValStr = dateTime.Minute.ToString();
                    argsCreateTimeSpan[5].ValStr = dateTime.Second.ToString();
                }
                BlockVisual.BlockUpdateTitle(InitialBlock);
            }            
        }

        public Provider DataProvider { get; set; }

        public ConstBlock InitialBlock { get; set; }

        public DateTime TimeOnly { get; set; }

        public DateTime DateOnly { get; set; }

        public BlockProperty CurrentProperty { get; set; }

        private void TimePicker_TextChanged(object sender, EventArgs e)
        {
            // Runs on every picker edit, so the property always holds the latest shown time.
            CurrentProperty.TimeOnly = TimePicker.Value;
            TimeOnly = CurrentProperty.TimeOnly;
            // The date is read again on each change, so a date chosen after this row was built is
            // used; blocks of type 8 keep no date, as in the constructor.
            if (!InitialBlock.BlockInformation.BlockType.Equals(8))
                DateOnly = BlockLanguage.GetProp(InitialBlock, "date").DateOnly;
            if (DateOnly != DateTime.MinValue)
            {
                var dateTime = ((DateOnly).Date).Add(TimeOnly.TimeOfDay);
                var argsCreateTimeSpan = InitialBlock.BlockInformation.ClassInfo.Constructor.Arguments;
                argsCreateTimeSpan[0].ValStr = dateTime.Year.ToString();
                argsCreateTimeSpan[1].ValStr = dateTime.Month.ToString();
                argsCreateTimeSpan[2].ValStr = dateTime.Day.ToString();
                argsCreateTimeSpan[3].ValStr = dateTime.Hour.ToString();
                argsCreateTimeSpan[4].ValStr = dateTime.Minute.ToString();
                argsCreateTimeSpan[5].ValStr = dateTime.Second.ToString();
            }
            // The title is refreshed even when no date is set.
            BlockVisual.BlockUpdateTitle(InitialBlock);
        }
    }
}
