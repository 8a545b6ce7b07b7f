/*
 * Edits one block property through one of several inputs: a plain text box, a numeric text box, a
 * number picker or a color button, chosen by the property's input type. The constructor loads the
 * starting value and wires handlers. Every later edit is written back with
 * PropValUpdate.UpdateValStr against the owning block. When the property is linked to an argument,
 * the starting text comes from that argument instead of the property. Number-picker edits also
 * make the constructor tab redisplay the block's properties, and plain-text edits refresh the
 * block title.
 */
using ConstructorLib.Config;
using ConstructorLib.Logic;
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ConstructorLib.View.Contorols
{
    /// <summary>
    /// Interaction logic for PropertyRow.xaml
    /// </summary>
    public partial class PropertyRow : UserControl
    {
        public Provider DataProvider { get; set; }
        public ConstBlock InitialBlock { get; set; }
        public BlockProperty CurrentProperty { get; set; }
        public PropertyRow(ConstBlock initialBlock, BlockProperty blockProp, Provider provider)
        {
            InitializeComponent();
            CurrentProperty = blockProp;
            DataProvider = provider;
            InitialBlock = initialBlock;

            txtBox.DataContext = this.CurrentProperty;
            // Properties keyed "varName" or "method_csharp" get a keystroke filter that lets
            // through only ASCII letters and digits. Underscores, spaces and dots cannot be typed
            // there.
            if(CurrentProperty.PropertyKey == "varName" || CurrentProperty.PropertyKey == "method_csharp")
            {
                txtBox.PreviewTextInput += new TextCompositionEventHandler(txtBox_PreviewTextInput);
            }
            if (CurrentProperty.RelatedArg != null)
            {
                // A linked argument seeds the inputs only when its user input type is TEXT;
                // otherwise every input keeps its default content.
                if (CurrentProperty.RelatedArg.UserInputType.Equals((int)Helper.DataType.TEXT))
                {
                    if (CurrentProperty.PropertyInputType.Equals((int)Helper.InputTypes.TEXT))
                    {
                        txtBox.Text = CurrentProperty.RelatedArg.ValStr;
                    }
                    if (CurrentProperty.PropertyInputType.Equals((int)Helper.InputTypes.NUMERIC))
                    {
                        digitTxtBox.Text = CurrentProperty.RelatedArg.ValStr;
                    }
                    if (CurrentProperty.PropertyInputType.Equals((int)Helper.InputTypes.COMBO_TO_NUD))
                    {
                        numberpicker.NUDTextBox.Text = CurrentProperty.RelatedArg.ValStr;
                    }
                }
            }
            else
            {
                if (CurrentProperty.PropertyInputType.Equals((int)Helper.InputTypes.TEXT))
                {
                    txtBox.Text = blockProp.ValStr;
                }
                if (CurrentProperty.PropertyInputType.Equals((int)Helper.InputTypes.NUMERIC))
                {
                    // Numeric inputs on blocks whose base data type is NUMERIC accept decimals; on
                    // other blocks the digit box keeps its default mode.
                    if (InitialBlock.BlockInformation.BlockBaseInfo.DataType.Equals((int)Helper.DataType.NUMERIC))
                    {
                        digitTxtBox.IsDouble = true;
                    }
                    // Null or empty stored values are skipped, so the control keeps its own
                    // default text.
                    if(blockProp.ValStr != null && blockProp.ValStr != "")
                    {
                        digitTxtBox.Text = blockProp.ValStr;
                    }
                }
                if (CurrentProperty.PropertyInputType.Equals((int)Helper.InputTypes.COMBO_TO_NUD))
                {
                    if (blockProp.ValStr != null && blockProp.ValStr != "")
                    {
                        numberpicker.NUDTextBox.Text = blockProp.ValStr;
                    }
                }
            }

            // The picker's handler is attached after its text was seeded, so loading the stored
            // value does not trigger an update and redisplay.
            if (CurrentProperty.PropertyInputType.Equals((int)Helper.InputTypes.COMBO_TO_NUD))
            {
                numberpicker.NUDTextBox.TextChanged += NUDTextBox_TextChanged;
            }
            if (CurrentProperty.PropertyInputType.Equals((int)Helper.InputTypes.COLOR))
            {
                btnDisplayColorDialog.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Writes the picker text back, then has the constructor tab redisplay every property of
        /// the block.
        /// </summary>
        private void NUDTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            PropValUpdate.UpdateValStr(CurrentProperty, numberpicker.NUDTextBox.Text, InitialBlock);
            this.DataProvider.ConstTab.DisplayProps(this.InitialBlock);
        }

        private void txtBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PropValUpdate.UpdateValStr(CurrentProperty, txtBox.Text, InitialBlock);

                BlockVisual.BlockUpdateTitle(InitialBlock);
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Unlike the plain text box, numeric edits update the value without refreshing the block
        /// title.
        /// </summary>
        private void digitTxtBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            PropValUpdate.UpdateValStr(CurrentProperty, digitTxtBox.Text, InitialBlock);
        }

        private void txtBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any character outside A-Z, a-z and 0-9. IsTextAllowed is true
            // only when no such character occurs, so "a" passes, while "_" is swallowed by setting
            // Handled.
            e.Handled = !IsTextAllowed(e.Text,"[^a-zA-Z0-9]");
        }

        public void txtBox_PreviewTextInputRestrictedSymbols(object sender, TextCompositionEventArgs e)
        {

            // Here the pattern describes the allowed set: letters, digits and the dot.
            // IsTextAllowed returns true when the text does not fully match it, so Handled blocks
            // text such as "-" while "a.1" passes.
            e.Handled = IsTextAllowed(e.Text,"^[a-zA-Z0-9.]*$");
        }

        public static void txtBox_PreviewTextInputRestrictedSymbolsStatic(object sender, TextCompositionEventArgs e)
        {

            // Static twin of the method above, for attaching to text boxes outside this row; it
            // uses the same pattern and gives the same outcome.
            e.Handled = IsTextAllowed(e.Text, "^[a-zA-Z0-9.]*$");
        }

        /// <summary>
        /// Returns the negation of a match, so each caller's pattern decides whether a match means
        /// allowed or blocked. A pattern that fails to parse yields true.
        /// </summary>
        private static bool IsTextAllowed(string Text, string AllowedRegex)
        {
            try
            {
                Regex regex = new Regex(AllowedRegex);
                return !regex.IsMatch(Text);
            }
            catch
            {
                // Syntax error in the regular expression
                return true;
            }
        }

        private void btnDisplayColorDialog_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();
            if(colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The chosen color is stored as its HTML color string, such as #FF8000. The block
                // is not redisplayed or retitled.
                PropValUpdate.UpdateValStr(CurrentProperty, ColorTranslator.ToHtml(colorDialog.Color), InitialBlock);

            }

        }
    }
}
