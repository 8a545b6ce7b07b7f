/*
 * Edits the date part of a block property. It merges that date with the block's "time" property
 * into the first six arguments of the class constructor, as year, month, day, hour, minute and
 * second strings. The constructor seeds either the picker or the property from the other. Each
 * date change repeats the merge, and both paths refresh the block title afterwards.
 */
using ConstructorLib.Config;
using ConstructorLib.Logic;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ConstructorLib.View.Contorols
{
    /// <summary>
    /// Interaction logic for PropertyRowDatePicker.xaml
    /// </summary>
    public partial class PropertyRowDatePicker : UserControl
    {
        public Provider DataProvider { get; set; }
        public ConstBlock InitialBlock { get; set; }
        public DateTime TimeOnly { get; set; }
        public DateTime DateOnly { get; set; }
        public BlockProperty CurrentProperty { get; set; }

        public PropertyRowDatePicker(ConstBlock initialBlock, BlockProperty blockProp, Provider provider)
        {
            InitializeComponent();
            CurrentProperty = blockProp;
            DataProvider = provider;
            InitialBlock = initialBlock;

            // DateTime.MinValue marks an unset date; in that case the picker's current value
            // becomes the stored date.
            if (CurrentProperty.DateOnly != DateTime.MinValue)
            {
                DatePicker.Value = CurrentProperty.DateOnly;
            }
            else
            {
                CurrentProperty.DateOnly = DatePicker.Value;
            }
            // The block must have a "time" property. Its value is read here and again on each
            // date change.
            TimeOnly = BlockLanguage.GetProp(InitialBlock, "time").TimeOnly;
            DateOnly = CurrentProperty.DateOnly;

            // The merge is skipped while the time is unset (MinValue), which leaves the
            // constructor arguments as they were.
            if (TimeOnly != DateTime.MinValue)
            {
                // Only the date part of the picker value and the time of day of the time property
                // are kept. For example, a time of 9:05:30 yields "9", "5" and "30" for the last
                // three arguments, with no leading zeros. The constructor must have at least six
                // arguments.
                DateTime resultDate = DateOnly.Date + TimeOnly.TimeOfDay;
                List<Argument> args = InitialBlock.BlockInformation.ClassInfo.Constructor.Arguments;
                args[0].ValStr = resultDate.Year.ToString();
                args[1].ValStr = resultDate.Month.ToString();
                args[2].ValStr = resultDate.Day.ToString();
                args[3].ValStr = resultDate.Hour.ToString();
                args[4].ValStr = resultDate.Minute.ToString();
                args[5].ValStr = resultDate.Second.ToString();
            }

            BlockVisual.BlockUpdateTitle(InitialBlock);
        }
        

        /// <summary>
        /// Runs the same merge as the constructor on each change. The time is read again here, so
        /// an edited time is picked up.
        /// </summary>
        private void DatePicker_TextChanged(object sender, EventArgs e)
        {
            CurrentProperty.DateOnly = DatePicker.Value;
            DateOnly = CurrentProperty.DateOnly;
            TimeOnly = BlockLanguage.GetProp(InitialBlock, "time").TimeOnly;

            if (TimeOnly != DateTime.MinValue)
            {
                DateTime resultDate = DateOnly.Date + TimeOnly.TimeOfDay;
                List<Argument> args = InitialBlock.BlockInformation.ClassInfo.Constructor.Arguments;
                args[0].ValStr = resultDate.Year.ToString();
                args[1].ValStr = resultDate.Month.ToString();
                args[2].ValStr = resultDate.Day.ToString();
                args[3].ValStr = resultDate.Hour.ToString();
                args[4].ValStr = resultDate.Minute.ToString();
                args[5].ValStr = resultDate.Second.ToString();
            }
            BlockVisual.BlockUpdateTitle(InitialBlock);
        }

    }
}
