/*
 * Edits one block property through a combo box. Its items, display path and starting selection
 * depend on the runtime type of the property's input collection and, for lists of BlockInfo, on
 * the block's type. The constructor tries the cases in order and returns at the first that
 * applies; if none applies, the collection is treated as a sequence of BaseDropDownList. Every
 * branch sets the starting selection before attaching the selection handler, so only user changes
 * go through PropValUpdate.UpdateValDropDown and the redisplay that follows. For constructor
 * blocks, a helper also trims the later properties and rebuilds the block's argument panel.
 */
using ConstructorLib.Config;
using ConstructorLib.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ConstructorLib.View.Contorols
{
    public partial class PropertyRowComboBox : UserControl
    {

        public ConstBlock InitialBlock { get; set; }
        public BlockProperty CurrentProp { get; set; }
        public Provider DataProvider { get; set; }


        public PropertyRowComboBox(ConstBlock initialBlock, BlockProperty currentProp, Provider provider)
        {
            InitializeComponent();

            DataProvider = provider;

            InitialBlock = initialBlock;
            CurrentProp = currentProp;

            // GetType() compares the exact runtime type, so a subclass of List<BlockInfo> skips
            // these five branches.
            if (currentProp.InputCollection.GetType() == typeof(List<BlockInfo>))
            {
                if (initialBlock.BlockInformation.BlockType.Equals((int)Helper.BlockType.FUNCTION_INVOCATIONS))
                {

                    List<BlockInfo> abstractItems = (currentProp.InputCollection as List<BlockInfo>);
                    this.CmbxProp.ItemsSource = abstractItems;
                    this.CmbxProp.DisplayMemberPath = "BlockBaseInfo.DefaultTitle";
                    // Function-invocation blocks preselect the entry equal to their own
                    // BlockInformation. If that entry is not in the list, IndexOf gives -1 and
                    // nothing is selected.
                    this.CmbxProp.SelectedIndex = abstractItems.IndexOf(initialBlock.BlockInformation);
                    this.CmbxProp.SelectionChanged += cmbBox_SelectionChanged;
                    return;
                }
            }
            if (currentProp.InputCollection.GetType() == typeof(List<BlockInfo>))
            {
                if (initialBlock.BlockInformation.BlockType.Equals((int)Helper.BlockType.CLASS_CREATION))
                {

                    List<BlockInfo> abstractItems = (currentProp.InputCollection as List<BlockInfo>);
                    this.CmbxProp.ItemsSource = abstractItems;
                    this.CmbxProp.DisplayMemberPath = "BlockBaseInfo.DefaultTitle";
                    // Class-creation blocks preselect their class's current constructor.
                    this.CmbxProp.SelectedIndex = abstractItems.IndexOf(initialBlock.BlockInformation.ClassInfo.Constructor);
                    this.CmbxProp.SelectionChanged += cmbBox_SelectionChanged;
                    return;
                }
            }
            if (currentProp.InputCollection.GetType() == typeof(List<BlockInfo>))
            {
                if (initialBlock.BlockInformation.BlockType.Equals((int)Helper.BlockType.VARIABLE_PROPERTY))
                {

                    List<BlockInfo> abstractItems = (currentProp.InputCollection as List<BlockInfo>);
                    this.CmbxProp.ItemsSource = abstractItems;
                    this.CmbxProp.DisplayMemberPath = "BlockBaseInfo.DefaultTitle";
                    // Variable-property blocks restore the index stored on the property.
                    this.CmbxProp.SelectedIndex = CurrentProp.ValSelectedIndex;
                    this.CmbxProp.SelectionChanged += cmbBox_SelectionChanged;
                    return;
                }
            }
            if (currentProp.InputCollection.GetType() == typeof(List<BlockInfo>))
            {
                if (initialBlock.BlockInformation.BlockType.Equals((int)Helper.BlockType.VARIABLE_CREATION) ||
                    initialBlock.BlockInformation.BlockType.Equals((int)Helper.BlockType.VARIABLE_CREATION_NUGET) ||
                    initialBlock.BlockInformation.BlockType.Equals((int)Helper.BlockType.FIELD))
                {

                    List<BlockInfo> abstractItems = (currentProp.InputCollection as List<BlockInfo>);
                    this.CmbxProp.ItemsSource = abstractItems;
                    this.CmbxProp.SelectedIndex = CurrentProp.ValSelectedIndex;
                    // When the related class has no current choice yet, the preselected item is
                    // pushed into the model right away. The handler attached below does not fire
                    // for this initial selection.
                    if (currentProp.RelatedClass != null && currentProp.RelatedClass.CurrentChoice == null)
                    {
                        PropValUpdate.UpdateValDropDown(CurrentProp, CmbxProp.SelectedItem, initialBlock);
                    }
                    this.CmbxProp.SelectionChanged += cmbBox_SelectionChanged;
                    this.CmbxProp.DisplayMemberPath = "BlockBaseInfo.DefaultTitle";
                    return;
                }
            }
            if (currentProp.InputCollection.GetType() == typeof(List<BlockInfo>))
            {
                if (initialBlock.BlockInformation.BlockType.Equals((int)Helper.BlockType.CONSTRUCTOR))
                {
                    List<BlockInfo> abstractItems = (currentProp.InputCollection as List<BlockInfo>);
                    this.CmbxProp.ItemsSource = abstractItems;
                    this.CmbxProp.SelectedIndex = CurrentProp.ValSelectedIndex;
                    // The argument panel is built only when the block has no additional controls
                    // yet, so reopening the row keeps the existing panel and its argument
                    // controls.
                    if (InitialBlock.stplForAdditionals.Children.Count < 1)
                    {
                        ClassChangedListMethod();
                    }
                    this.CmbxProp.DisplayMemberPath = "BlockBaseInfo.DefaultTitle";
                    this.CmbxProp.SelectionChanged += cmbBox_SelectionChanged;
                    return;
                }
            }
            // String lists show the strings themselves, so no display path is set.
            if (CurrentProp.InputCollection.GetType() == typeof(List<String>))
            {
                List<String> stringItems = (currentProp.InputCollection as List<String>);
                this.CmbxProp.ItemsSource = stringItems;
                this.CmbxProp.SelectedIndex = CurrentProp.ValSelectedIndex;
                this.CmbxProp.SelectionChanged += cmbBox_SelectionChanged;
                BlockVisual.BlockUpdateTitle(initialBlock);
                return;
            }
            

            // The as-cast relies on IEnumerable covariance, so a list of any BaseDropDownList
            // subtype passes.
            IEnumerable<BaseDropDownList> convertedOptionargs = (currentProp.InputCollection as IEnumerable<BaseDropDownList>).Cast<BaseDropDownList>();
            this.CmbxProp.ItemsSource = convertedOptionargs;
            this.CmbxProp.DisplayMemberPath = "DisplayName";
            this.CmbxProp.SelectedIndex = CurrentProp.ValSelectedIndex;
            // The selected item is stored on the property directly, without UpdateValDropDown, so
            // the model holds the object at the stored index from the start.
            this.CurrentProp.SelectedItem = this.CmbxProp.SelectedItem;

            this.CmbxProp.SelectionChanged += cmbBox_SelectionChanged;

            // These two item types are shown by their Name member instead of DisplayName.
            if (currentProp.InputCollection.GetType() == typeof(List<IndicatorDropDown>) ||
                currentProp.InputCollection.GetType() == typeof(List<EnumHelper>))
            {
                this.CmbxProp.DisplayMemberPath = "Name";
            }

            BlockVisual.BlockUpdateTitle(initialBlock);

        }

        /// <summary>
        /// Records the selection on the property and on the class info, then drops every property
        /// after this one. For example, with six properties and this one at index 2, RemoveRange(3,
        /// 3) removes indices 3 to 5; if this property is not in the list, IndexOf yields -1 and
        /// all properties are removed. A BlockAddition titled after the selected constructor then
        /// gets one control per argument and replaces whatever the additionals panel held.
        /// </summary>
        private void ClassChangedListMethod()
        {
            this.CurrentProp.ValSelectedIndex = this.CmbxProp.SelectedIndex;
            this.CurrentProp.SelectedItem = this.CmbxProp.SelectedItem;

            BlockInfo SelectedBlockInfo = this.CmbxProp.SelectedItem as BlockInfo;
            InitialBlock.BlockInformation.ClassInfo.CurrentChoice = SelectedBlockInfo;
            var IndexOfPropWithClass = (InitialBlock.BlockInformation.BlockProps.IndexOf(this.CurrentProp));

            InitialBlock.BlockInformation.BlockProps.RemoveRange(IndexOfPropWithClass + 1, InitialBlock.BlockInformation.BlockProps.Count - (IndexOfPropWithClass + 1));

            BlockAddition blockAddition = new BlockAddition();
            blockAddition.forText.Text = SelectedBlockInfo.BlockBaseInfo.DefaultTitle;


            if (SelectedBlockInfo.Arguments != null && SelectedBlockInfo.Arguments.Any())
            {
                foreach (Argument selectedBlockInfoArg in SelectedBlockInfo.Arguments)
                {
                    var argCtrl = BlockVisual.CreateArg(DataProvider, selectedBlockInfoArg);
                    blockAddition.StplForArgs.Children.Add(argCtrl);

                }
                blockAddition.StplForArgs.Visibility = Visibility.Visible;
            }
            else
            {
                // Constructors without arguments collapse the argument area, so only the title
                // shows.
                blockAddition.StplForArgs.Visibility = Visibility.Collapsed;
            }

            // Clearing first keeps exactly one BlockAddition in the panel.
            InitialBlock.stplForAdditionals.Children.Clear();
            InitialBlock.stplForAdditionals.Children.Add(blockAddition);
        }



        private void ClassChangedMethod()
        {

        }

        /// <summary>
        /// Any failure while updating or redisplaying is shown in a message box with its stack
        /// trace and does not propagate out of the event.
        /// </summary>
        private void cmbBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                PropValUpdate.UpdateValDropDown(CurrentProp, CmbxProp.SelectedItem, InitialBlock);

                this.DataProvider.ConstTab.DisplayProps(this.InitialBlock);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message + "\n " + ex.StackTrace);
            }
            
        }
    }
}
