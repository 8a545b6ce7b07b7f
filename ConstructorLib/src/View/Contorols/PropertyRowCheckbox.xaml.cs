/*
 * Shows the boolean properties of one block as check boxes. Each click writes the box's checked
 * state into the BlockProperty bound as its data context, then asks the constructor tab to
 * redisplay the block's properties.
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
    /// Interaction logic for PropertyRowCheckbox.xaml
    /// </summary>
    public partial class PropertyRowCheckbox : UserControl
    {

        public Provider DataProvider { get; set; }
        public ConstBlock InitialBlock { get; set; }

        public List<BlockProperty> InitialBlockProps { get; set; }
        public BlockCreator BlockCreator { get; set; }

        public PropertyRowCheckbox(ConstBlock initialBlock, Provider provider)
        {
            InitializeComponent();

            DataProvider = provider;
            BlockCreator = new BlockCreator(DataProvider);
            InitialBlock = initialBlock;
            // Holds the same list object as the block's own properties, not a copy, so a change
            // made through either reference shows in both.
            InitialBlockProps = initialBlock.BlockInformation.BlockProps;
        }

        public void chkBox_Click(Object sender, RoutedEventArgs e)
        {
            var open = (CheckBox)sender;
            // The clicked check box's DataContext must be the BlockProperty it edits.
            // IsChecked.Value assumes a two-state box whose state is not null.
            PropValUpdate.UpdateBoolVal((open.DataContext as BlockProperty), open.IsChecked.Value, InitialBlock);
            DataProvider.ConstTab.DisplayProps(InitialBlock);
        }


    }
}
