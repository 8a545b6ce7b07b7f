/*
 * Handles edits made in a block's property editor: a typed value, a dropdown choice or a checkbox
 * toggle. Each of the three public entry points first stores the new value in the BlockProperty.
 * Depending on the block type, the property key or the exact runtime type of the dropdown's item
 * list, it then reshapes the block's property list, arguments or visual children, and keeps
 * VarTracker in step. Most paths end by refreshing the title through BlockVisual. Many steps drop
 * every property after the edited one, so properties listed later are treated as depending on
 * earlier ones. The static DataProvider is shared by all calls and must be set before any path
 * that reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using System.Windows.Media;
using ConstructorLib.View.Contorols;
using ConstructorLib.Models;
using ConstructorLib.Config;


namespace ConstructorLib.Logic
{
    /// <summary>
    /// Stateless apart from DataProvider; all work is done on the ConstBlock and BlockProperty
    /// objects passed in.
    /// </summary>
    public static class PropValUpdate
    {
        /// <summary>
        /// Gives access to the constructor tab: its block creator, function combo, element and
        /// variable lists, and the initial-load flag. It is dereferenced without a null check by
        /// the method-parameter, ifControl and overload paths.
        /// </summary>
        public static Provider DataProvider { get; set; }

        /// <summary>
        /// Entry point for text input. It stores the text, then runs every branch whose condition
        /// matches. Only the RelatedArg, invalid parameter count and varVal branches return early;
        /// the others fall through to the title refresh at the end.
        /// </summary>
        public static void UpdateValStr(BlockProperty blockProp, string value, ConstBlock block)
        {
            blockProp.ValStr = value;

            // For blocks whose value type is a color, the text is read as an HTML color, e.g.
            // "#FF0000" for opaque red. Malformed text makes FromHtml throw, and nothing here
            // catches it.
            if (block.BlockInformation.BlockBaseInfo.ValueDataType.Equals((int)Helper.DataType.color))
            {
                var col =  System.Drawing.ColorTranslator.FromHtml(value);
                // The System.Drawing color is rebuilt channel by channel as a WPF Media color,
                // because a WPF SolidColorBrush needs the WPF type.
                var color = Color.FromArgb(col.A, col.R, col.G, col.B);
                block.border.Background = new SolidColorBrush(color);
            }

            // A property linked to a constructor argument (these are created in OverloadChange)
            // only mirrors the text into that argument. The early return skips the variable and
            // method updates and the title refresh.
            if (blockProp.RelatedArg != null)
            {
                
                blockProp.RelatedArg.ValStr = value;
                return;
            }

            if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.method))
            {
                // A method block's parameter-count editor. Parameter properties come in sets keyed
                // var_name_N, var_desc_N and var_type_N. Shrinking the count cuts the list at
                // var_name_{new count}; growing it adds the missing sets.
                if (blockProp.PropertyInputType.Equals((int)Helper.InputTypes.COMBO_TO_NUD))
                {
                    // A cleared or non-numeric entry is dropped: the count goes back to the number of
                    // parameters the block has, so param_count always holds a number.
                    if (!int.TryParse(blockProp.ValStr, out var newParamsCount))
                    {
                        blockProp.ValStr = block.BlockInformation.BlockProps.Count(x => x.PropertyKey.Contains("var_name_")).ToString();
                        return;
                    }
                    BlockProperty startVar = null;
                    // The property named after the new count marks where the surplus parameters
                    // begin. For example, with parameters 0 to 3 and a new count of 2, var_name_2
                    // is found. If no such property exists, the count did not shrink and nothing
                    // is removed.
                    startVar = block.BlockInformation.BlockProps.Find(x => x.PropertyKey.Contains("var_name_" + blockProp.ValStr));
                    var beginIndex = 0;
                    if (startVar != null)
                    {
                        beginIndex = block.BlockInformation.BlockProps.IndexOf(startVar);
                        // Everything from var_name_{count} to the end of the list is removed,
                        // which relies on the parameter sets being the last properties of the
                        // block.
                        var proeprtiesToRemove = block.BlockInformation.BlockProps.GetRange(beginIndex, block.BlockInformation.BlockProps.Count - beginIndex);
                        block.BlockInformation.BlockProps.RemoveRange(beginIndex, block.BlockInformation.BlockProps.Count - beginIndex);

                        // The tracked declaration entry for this method is the one whose
                        // DeclareVarBlock is this block's info. It must exist here, since it is
                        // dereferenced inside the loop.
                        var currentDeclareVar = VarTracker.VarTrackList.Find(x => x.DeclareVarBlock.Equals(block.BlockInformation));
                        // Runs once per removed parameter. In the example above, that is
                        // var_name_2 and var_name_3, giving indexes "2" and "3".
                        foreach (var item in proeprtiesToRemove.FindAll(x => x.PropertyKey.Contains("var_name_")))
                        {
                            var indexToRemove = item.PropertyKey.Replace("var_name_", "");
                            // The parameter variable named "param" plus the index is taken off the
                            // method's parameter buttons, off the "Переменные в коде" category of
                            // the function combo and off CurrentElements, and is then added to
                            // CurrentVars.
                            var removeVar = currentDeclareVar.ParamsButtonInfo.Find(x => x.BlockBaseInfo.VarName.Contains("param" + indexToRemove));
                            currentDeclareVar.ParamsButtonInfo.Remove(removeVar);
                            DataProvider.ConstTab.CmbxFunctions.ItemsSource.OfType<FunctionCategoryModel>().ToList().Find(x => x.Name == "Переменные в коде").Items.Remove(removeVar);
                            DataProvider.ConstTab.CurrentElements.Remove(removeVar);
                            DataProvider.ConstTab.CurrentVars.Add(removeVar);

                            // Variable blocks that use the removed parameter are detached from
                            // their StackPanel and collected first. They are deleted from
                            // RelatedVarList only after the loop, because removing from a list
                            // while enumerating it with foreach throws.
                            var blocksToRemove = new List<ConstBlock>();
                            foreach (var blockToRemove in currentDeclareVar.RelatedVarList)
                            {
                                if (blockToRemove.BlockInformation.BlockType.Equals((int) Helper.BlockType.variable) &&
                                    blockToRemove.BlockInformation.BlockBaseInfo.VarName.Contains("param" + indexToRemove))
                                {
                                    blocksToRemove.Add(blockToRemove);
                                    var stp = blockToRemove.Parent as StackPanel;
                                    if (stp != null)
                                        stp.Children.Remove(blockToRemove);
                                }
                            }
                            blocksToRemove.ForEach(x => currentDeclareVar.RelatedVarList.Remove(x));
                        }
                    }
                    // Walks every index below the new count and adds only what is missing. Growing
                    // from 2 to 4 leaves sets 0 and 1 untouched and adds three properties each for
                    // indexes 2 and 3.
                    for (int i = 0; i < newParamsCount; i++)
                    {
                        if (BlockLanguage.GetProp(block, string.Format("var_name_{0}", i)) == null)
                        {
                            // A tracked parameter variable "param{i}" is created and registered
                            // only once the tab reports initial load complete. During loading,
                            // only the properties are added.
                            if (block.ActualHeight >= 0 && DataProvider.ConstTab.IsIntialLoadComplete)
                            {
                                var variable = DataProvider.ConstTab.BlockCreator.SaveVariable(string.Format("param{0}", i), block.BlockInformation);
                                variable.BlockBaseInfo.Description = string.Format("Описание param{0}", i);
                                variable.BlockBaseInfo.RelatedDeclareVar = block.BlockInformation;
                                VarTracker.SaveParam(variable);
                                // The new parameter variable takes the method's own SuggestCode.
                                variable.BlockBaseInfo.SuggestCode = block.BlockInformation.BlockBaseInfo.SuggestCode;
                            }
                            // Each new parameter gets default values: name "param{i}" and a
                            // matching description, both as text boxes.
                            block.BlockInformation.BlockProps.Add(new BlockProperty { PropertyDisplayName = string.Format("Имя переменной {0}", i), PropertyKey = string.Format("var_name_{0}", i), ValStr = string.Format("param{0}", i), PropertyInputType = (int)Helper.InputTypes.TextBox });
                            block.BlockInformation.BlockProps.Add(new BlockProperty { PropertyDisplayName = string.Format("Описание переменной {0}", i), PropertyKey = string.Format("var_desc_{0}", i), ValStr = string.Format("Описание param{0}", i), PropertyInputType = (int)Helper.InputTypes.TextBox });
                        }
                        // The type dropdown is checked separately, so a set that already has a
                        // name but no type still gets a type property built from Helper.TypeList.
                        if (BlockLanguage.GetProp(block, string.Format("var_type_{0}", i)) == null)
                        {
                            block.BlockInformation.BlockProps.Add(new BlockProperty { PropertyDisplayName = string.Format("Тип данных переменной {0}", i), PropertyKey = string.Format("var_type_{0}", i), InputCollection = Helper.TypeList, PropertyInputType = (int)Helper.InputTypes.DropDown });
                        }
                    }
                    // Regenerates the method's tracked signature once, after all removals and
                    // additions.
                    VarTracker.UpdateMethod(block, DataProvider);
                }
            }

            // Renaming a variable block copies the text into VarName before VarTracker is told, so
            // the tracker reads the new name.
            if (blockProp.PropertyKey == "varName")
            {
                block.BlockInformation.BlockBaseInfo.VarName = blockProp.ValStr;
                VarTracker.UpdateVariable(block);
            }
            // Any edit to the method's name, C# text, description or a parameter's name or
            // description refreshes the tracked method. A parameter-count edit has already done
            // this above.
            if (blockProp.PropertyKey == "method_name" || blockProp.PropertyKey.Contains("var_name_") || blockProp.PropertyKey.Contains("var_desc_") || blockProp.PropertyKey == "method_csharp" || blockProp.PropertyKey == "method_desc")
            {
                VarTracker.UpdateMethod(block, DataProvider);
            }
            // A variable's value only changes the title; returning here skips the "bar" formatting
            // below.
            if (blockProp.PropertyKey == "varVal")
            {
                blockProp.ValStr = value;
                BlockVisual.BlockUpdateTitle(block);
                return;
            }
            // Blocks whose VarName is "bar" store a sign: "3" becomes "+3", "-2" stays as typed,
            // and "" or "0" are kept unchanged. Any minus anywhere in the text suppresses the
            // added "+".
            if (block.BlockInformation.BlockBaseInfo.VarName == "bar")
            {
                if (string.IsNullOrEmpty(value) || value == "0")
                {
                    blockProp.ValStr = value;
                    BlockVisual.BlockUpdateTitle(block);
                    return;
                }
                if (!value.Contains('-'))
                {
                    blockProp.ValStr = "+" + value;
                }
                else
                {
                    blockProp.ValStr = value;
                }
                BlockVisual.BlockUpdateTitle(block);
            }
            BlockVisual.BlockUpdateTitle(block);
        }

        /// <summary>
        /// Entry point for dropdown choices. Branches are picked by the exact runtime type of
        /// InputCollection, so a List of a derived type would match none of them. Several branches
        /// can run for one call; for example, a List&lt;string&gt; on a listGeneral block runs
        /// LogicForList and then LogicForStringDropDownList.
        /// </summary>
        public static void UpdateValDropDown(BlockProperty blockProp, object selectedItem, ConstBlock block)
        {
            blockProp.SelectedItem = selectedItem;

            // Position found with Equals over the item list; an item not in the list gives -1.
            var selectedIndex = (blockProp.InputCollection as IEnumerable<object>).Cast<object>().ToList().IndexOf(selectedItem);

            blockProp.ValSelectedIndex = selectedIndex;

            // The choice and its index are already stored before this check, so a null selection
            // leaves SelectedItem null and ValSelectedIndex at -1 when the exception propagates.
            if (selectedItem == null)
            {
                throw new Exception();
            }

            // For finInfoCall, dsCreateCall and action blocks, a BlockInfo list holds overloads,
            // and picking one goes through OverloadChange.
            if (blockProp.InputCollection.GetType() == typeof(List<BlockInfo>))
            {
                if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.finInfoCall))
                {
                    OverloadChange(selectedItem, block);
                }
            }
            if (blockProp.InputCollection.GetType() == typeof(List<BlockInfo>))
            {
                if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.dsCreateCall))
                {
                    OverloadChange(selectedItem, block);
                }
            }
            if (blockProp.InputCollection.GetType() == typeof(List<BlockInfo>))
            {
                if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.action))
                {
                    OverloadChange(selectedItem, block);
                }
            }

            // For class, variable and indot blocks, a BlockInfo list is a member chooser, so a
            // pick rebuilds the member chain after this property.
            if (blockProp.InputCollection.GetType() == typeof(List<BlockInfo>))
            {
                if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.classType) || block.BlockInformation.BlockType.Equals((int)Helper.BlockType.variable) || block.BlockInformation.BlockType.Equals((int)Helper.BlockType.indot))
                {
                    ClassChangedMethod(blockProp, selectedItem, block);
                }
            }

            if (blockProp.InputCollection.GetType() == typeof(List<BlockInfo>))
            {
                if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.listGeneral))
                {
                    ClassChangedListMethod(blockProp, selectedItem, block);
                }
            }
            
            // The choice is read through BaseDropDownList for all three list types, and its Name
            // becomes the stored text. Changing such a value on a method block regenerates the
            // tracked method.
            if (blockProp.InputCollection.GetType() == typeof(List<BaseDropDownList>) || blockProp.InputCollection.GetType() == typeof(List<IndicatorDropDown>) || blockProp.InputCollection.GetType() == typeof(List<EnumHelper>))
            {
                blockProp.ValStr = (selectedItem as BaseDropDownList).Name;
                if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.method))
                {
                    VarTracker.UpdateMethod(block, DataProvider);
                }
            }

            // Runs after ValStr may have been set above, so a linked constructor argument gets the
            // newest text and the new index. For list types that do not set ValStr here, the
            // earlier text is copied.
            if (blockProp.RelatedArg != null)
            {
                blockProp.RelatedArg.ValStr = blockProp.ValStr;
                blockProp.RelatedArg.ValSelectedIndex = selectedIndex;
            }

            if (blockProp.InputCollection.GetType() == typeof(List<CommonBlockDropDownList>))
            {
                LogicForCommonBlock(blockProp, selectedItem, block);
            }

            if (blockProp.InputCollection.GetType() == typeof(List<CandleSeriesDropDownList>))
            {
                LogicForCandles(blockProp, selectedItem, block);
            }

            if (blockProp.InputCollection.GetType() == typeof(List<FinInfoDropDownList>))
            {
                LogicForFinInfoDropDownList(blockProp, selectedItem, block);
            }

            if (blockProp.InputCollection.GetType() == typeof(List<string>))
            {
                if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.listCall) || block.BlockInformation.BlockType.Equals((int)Helper.BlockType.listGeneral) || block.BlockInformation.BlockType.Equals((int)Helper.BlockType.indot) || block.BlockInformation.BlockType.Equals((int)Helper.BlockType.variable))
                {
                    LogicForList(blockProp, selectedItem, block);
                }
            }

            if (blockProp.InputCollection.GetType() == typeof(List<FieldDropDownList>))
            {
                LogicForFieldsDropDownList(blockProp, selectedItem, block);
            }

            // On indicator blocks, any dropdown change refreshes the tracked indicator variable,
            // whatever the list type.
            if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.indicator))
            {
                VarTracker.UpdateVariableIndicator(block);
            }

            // Plain string lists reach this step on every block type. On list blocks it repeats
            // what LogicForList already stored.
            if (blockProp.InputCollection.GetType() == typeof(List<string>))
            {
                LogicForStringDropDownList(blockProp, selectedItem, block);
            }
            BlockVisual.BlockUpdateTitle(block);

        }

        /// <summary>
        /// Entry point for checkboxes. The flag is also kept as text through bool.ToString, i.e.
        /// "True" or "False". A null property throws before anything changes.
        /// </summary>
        public static void UpdateBoolVal(BlockProperty blockProp, bool boolVal, ConstBlock block)
        {
            if (blockProp == null)
            {
                throw new Exception();
            }
            blockProp.ValIsChecked = boolVal;
            blockProp.ValStr = boolVal.ToString();

            if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.ifControl))
            {
                // Checking adds an else branch. A new row is inserted after the if's last bracket
                // row, and its AppliedLoops is set one below that of the if's original row, e.g. 2
                // gives 1. The else block is placed in it and gets its own brackets and tabs.
                if (boolVal)
                {
                    var rowC = DataProvider.ConstTab.AddRow(block.Brackets.Last().RowIndex + 1);
                    rowC.AppliedLoops = block.OriginalRow.AppliedLoops - 1;

                    var elseBlk = DataProvider.ConstTab.BlockCreator.CreateBlockById("else");

                    ConstructorTab.AddBlockToRow(elseBlk, rowC, -1);

                    // The else row is marked as a loop row that accepts no other blocks.
                    rowC.IsCanAdd = false;
                    rowC.IsLoop = true;
                    DataProvider.ConstTab.BlockCreator.CreateBracketsAndTabs(elseBlk);
                    // Remembering the else block here is what lets the unchecked path find it
                    // again.
                    block.RelatedBlockList.Add(elseBlk);
                }
                else
                {
                    var elseBlk = new ConstBlock(DataProvider);

                    // Unchecking deletes the first related block, which the checked path recorded
                    // as the else block, and then forgets all related blocks.
                    elseBlk.DeleteBlock(block.RelatedBlockList.FirstOrDefault(), false);
                    block.RelatedBlockList.Clear();
                }
            }
            
            if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.declareVar))
            {
                // On a variable declaration, marking it a field adds an "isPrivate" checkbox.
                // Unmarking removes every property with that key.
                if (boolVal && blockProp.PropertyKey == "isField")
                {
                    block.BlockInformation.BlockProps.Add(new BlockProperty
                    {
                        PropertyKey = "isPrivate",
                        PropertyDisplayName = "Поле приватное?",
                        PropertyInputType = (int)Helper.InputTypes.CheckBox
                    });
                }

                if (!boolVal && blockProp.PropertyKey == "isField")
                {
                    block.BlockInformation.BlockProps.RemoveAll(x => x.PropertyKey.Equals("isPrivate"));
                }
            }

            // An action's "is_field_input" switch flips between two argument modes, and the
            // argument panel is rebuilt at the end in both cases.
            if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.action) && blockProp.PropertyKey == "is_field_input")
            {
                if (boolVal)
                {
                    // Field mode drops the overload chooser and all arguments. It then adds one
                    // "is_display_" + CSharpName checkbox per class member that has a title and is
                    // not a finInfoCall.
                    block.BlockInformation.BlockProps.RemoveAll(x => x.PropertyKey.Contains("overload"));
                    block.BlockInformation.Arguments = new List<Argument>();
                    foreach (var item in block.BlockInformation.ClassInfo.VarMethodList)
                    {
                        if (!item.BlockType.Equals((int)Helper.BlockType.finInfoCall) && !string.IsNullOrEmpty(item.BlockBaseInfo.DefaultTitle))
                        {
                            block.BlockInformation.BlockProps.Add(new BlockProperty
                            {
                                PropertyDisplayName = item.BlockBaseInfo.DefaultTitle,
                                PropertyInputType = (int)Helper.InputTypes.CheckBox,
                                PropertyKey = "is_display_" + item.BlockBaseInfo.CSharpName
                            });
                        }
                    }

                }
                else
                {
                    // Leaving field mode removes those checkboxes and restores an "overload"
                    // dropdown built from the class constructor's overloads. The argument list
                    // stays as it was when field mode started.
                    block.BlockInformation.BlockProps.RemoveAll(x => x.PropertyKey.Contains("is_display_"));
                    block.BlockInformation.BlockProps.Add(new BlockProperty
                    {
                        PropertyKey = "overload",
                        PropertyDisplayName = "Варианты",
                        PropertyInputType = (int)Helper.InputTypes.DropDown,
                        InputCollection = block.BlockInformation.ClassInfo.Constructor.BlockBaseInfo.Overloads
                    });
                }
                BlockVisual.BlockAddArgStpl(block, DataProvider);
            }

            // Each display checkbox adds or removes an argument named after the key's suffix. For
            // example, "is_display_Price" checked adds an argument shown as "Price", and
            // unchecking it removes every argument with that name.
            if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.action) && blockProp.PropertyKey.Contains("is_display_"))
            {
                var argName = blockProp.PropertyKey.Replace("is_display_", "");
                if (boolVal)
                {
                    block.BlockInformation.Arguments.Add(new Argument { BlockArgDisplayName = argName});
                }
                else
                {
                    block.BlockInformation.Arguments.RemoveAll(x => x.BlockArgDisplayName == argName);
                }
                BlockVisual.BlockAddArgStpl(block, DataProvider);
            }
        }

        /// <summary>
        /// Applies a chosen overload. Any exception is caught and shown to the user, which can
        /// leave the block half updated.
        /// </summary>
        private static void OverloadChange(object selectedItem, ConstBlock block)
        {
            try
            {
                // For finInfoCall blocks, the chosen overload's BlockInfo replaces the block's
                // info entirely. It first takes over the current overload list, before the
                // reassignment makes the old info unreachable through the block, so the chooser
                // keeps offering every overload.
                if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.finInfoCall))
                {
                    (selectedItem as BlockInfo).BlockBaseInfo.Overloads = block.BlockInformation.BlockBaseInfo.Overloads;

                    // The checks below read the BlockType of this replaced info, not of the one
                    // the call started with.
                    block.BlockInformation = selectedItem as BlockInfo;
                    
                    (selectedItem as BlockInfo).BlockProps.RemoveAll(x => x.PropertyKey.Contains("overload"));
                    (selectedItem as BlockInfo).BlockProps.Add(new BlockProperty
                    {
                        PropertyKey = "overload",
                        PropertyDisplayName = "Варианты",
                        PropertyInputType = (int)Helper.InputTypes.DropDown,
                        InputCollection = (selectedItem as BlockInfo).BlockBaseInfo.Overloads
                    });

                    // The replacement info gets a fresh "overload" dropdown over the inherited
                    // list, and the argument panel is rebuilt from it.
                    BlockVisual.BlockAddArgStpl(block, DataProvider);
                }

                if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.action))
                {
                    // Action blocks keep their own info and only take the overload's argument
                    // list. This assigns the same list object, not a copy.
                    block.BlockInformation.Arguments = (selectedItem as BlockInfo).Arguments;
                    BlockVisual.BlockAddArgStpl(block, DataProvider);
                }
                // For dsCreateCall and indicator blocks, the chosen overload becomes the class
                // constructor and inherits the existing overload list.
                if (block.BlockInformation.BlockType.Equals((int)Helper.BlockType.dsCreateCall) || block.BlockInformation.BlockType.Equals((int)Helper.BlockType.indicator))
                {
                    (selectedItem as BlockInfo).BlockBaseInfo.Overloads = block.BlockInformation.ClassInfo.Constructor.BlockBaseInfo.Overloads;

                    block.BlockInformation.ClassInfo.Constructor = selectedItem as BlockInfo;

                    (selectedItem as BlockInfo).BlockProps.RemoveAll(x => x.PropertyKey.Contains("overload"));
                    (selectedItem as BlockInfo).BlockProps.Add(new BlockProperty
                    {
                        PropertyKey = "overload",
                        PropertyDisplayName = "Варианты",
                        PropertyInputType = (int)Helper.InputTypes.DropDown,
                        InputCollection = (selectedItem as BlockInfo).BlockBaseInfo.Overloads
                    });
                    // Every property tied to an argument of the previous constructor is removed.
                    // Then one property per argument of the new constructor is added, so the
                    // editor matches the chosen overload.
                    block.BlockInformation.BlockProps.RemoveAll(x => x.RelatedArg != null);
                    foreach (var arg in block.BlockInformation.ClassInfo.Constructor.Arguments)
                    {
                        // Each property is keyed by the argument's hash code and linked through
                        // RelatedArg. Later text and dropdown edits on it are then copied back
                        // into the argument by the RelatedArg steps above.
                        block.BlockInformation.BlockProps.Add(new BlockProperty
                        {
                            PropertyDisplayName = arg.ArgName,
                            PropertyInputType = arg.PropertyInputType,
                            InputCollection = arg.InputCollection,
                            ValStr = arg.ValStr,
                            ValSelectedIndex = arg.ValSelectedIndex,
                            PropertyKey = arg.GetHashCode().ToString(),
                            RelatedArg = arg
                        });
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors are shown to the user with message and stack trace instead of
                // propagating.
                MessageBox.Show(ex.Message + "\n " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Replaces the block's info with a fresh clone of the chosen common block, looked up by
        /// its id.
        /// </summary>
        private static void LogicForCommonBlock(BlockProperty blockProp, object selectedItem, ConstBlock block)
        {
            try
            {
                var commonBlock = selectedItem as CommonBlockDropDownList;
                var blockCreator = new BlockCreator(DataProvider);

                block.BlockInformation = blockCreator.CloneBlockInfoById(commonBlock.CommonBlockId);

                // The clone starts with its own default selection, so the index just chosen is
                // written into its "common_alter_list" property. A clone without that property
                // throws, and the error is shown by the handler.
                block.BlockInformation.BlockProps.Find(x => x.PropertyKey.Equals("common_alter_list")).ValSelectedIndex = blockProp.ValSelectedIndex;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message + "\n " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Same pattern as the common-block case for candle series. The extra visual children are
        /// cleared first, because the new info replaces whatever they showed.
        /// </summary>
        private static void LogicForCandles(BlockProperty blockProp, object selectedItem, ConstBlock block)
        {
            try
            {
                block.stplForAdditionals.Children.Clear();

                var candleBlock = selectedItem as CandleSeriesDropDownList;
                var blockCreator = new BlockCreator(DataProvider);

                block.BlockInformation = blockCreator.CloneBlockInfoById(candleBlock.CandleId);

                // Carries the chosen index into the clone's "candle_series" property so the
                // dropdown keeps showing the user's choice.
                block.BlockInformation.BlockProps.Find(x => x.PropertyKey.Equals("candle_series")).ValSelectedIndex = blockProp.ValSelectedIndex;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Handles one level of the nested financial-info chooser. It drops deeper levels, adds the
        /// next level if the choice has one, and rebuilds the generated C# path and the title from
        /// every level that is still present.
        /// </summary>
        public static void LogicForFinInfoDropDownList(BlockProperty blockProp, object selectedItem, ConstBlock block)
        {
            try
            {
                var info = selectedItem as FinInfoDropDownList;

                blockProp.ValSelectedIndex = blockProp.ValSelectedIndex;
                blockProp.ValStr = info.Name;
                blockProp.SelectedItem = info;

                // Later properties belong to deeper levels of the old choice. For example, with 6
                // properties and this one at index 3, the two at indexes 4 and 5 are removed.
                var currentIndex = block.BlockInformation.BlockProps.IndexOf(blockProp);

                if (block.BlockInformation.BlockProps.Count > currentIndex + 1)
                {
                    block.BlockInformation.BlockProps.RemoveRange(currentIndex + 1, block.BlockInformation.BlockProps.Count - (currentIndex + 1));
                }

                BlockLanguage.GetProp(block, "desc").ValStr = info.Desc;

                // A choice with an inner level appends one new dropdown for that level, right
                // after this property.
                if (info.InnerLevel != null)
                {
                    FinInfoLoop(info, currentIndex, block);
                }

                // Levels are found by the "finInfoInner" key prefix, in list order, which is the
                // order they were chosen in.
                var finInfoInnerProps = block.BlockInformation.BlockProps.FindAll(x => x.PropertyKey.Contains("finInfoInner"));

                // The deepest level supplies the block's description.
                var lastFinInfo = finInfoInnerProps.Last().SelectedItem as FinInfoDropDownList;

                block.BlockInformation.BlockBaseInfo.Description = lastFinInfo.Desc;
                BlockLanguage.GetProp(block, "desc").ValStr = lastFinInfo.Desc;

                StringBuilder sbCSharp = new StringBuilder();
                StringBuilder sbDisplay = new StringBuilder();

                // Builds a dotted path. For example, with "Security" at the top level and "Bid"
                // below it, sbCSharp ends as "Security.Bid." and sbDisplay as the two display
                // names joined the same way. Levels with an empty Name are skipped.
                foreach (var prop in finInfoInnerProps)
                {
                    var localInfo = prop.SelectedItem as FinInfoDropDownList;

                    if (!string.IsNullOrEmpty(localInfo.Name))
                    {
                        sbCSharp.Append(localInfo.Name);
                        sbCSharp.Append('.');
                        sbDisplay.Append(localInfo.DisplayName);
                        sbDisplay.Append('.');
                    }
                }
                if (!string.IsNullOrEmpty(sbDisplay.ToString()))
                {
                    // The path is prefixed with the block's CSharpName and stored in the argument
                    // whose name contains "cSharpVal", e.g. CSharpName + ".Security.Bid". The
                    // title follows the same pattern with DefaultTitle and the display names.
                    block.BlockInformation.Arguments.Find(x => x.ArgName.Contains("cSharpVal")).ValStr = block.BlockInformation.BlockBaseInfo.CSharpName + "." + sbCSharp.ToString().Trim('.');
                    block.Title = block.BlockInformation.BlockBaseInfo.DefaultTitle + "." + sbDisplay.ToString().Trim('.');
                }
                else
                {
                    // With no named level, the bare CSharpName and DefaultTitle are used, with
                    // null turned into "".
                    block.BlockInformation.Arguments.Find(x => x.ArgName.Contains("cSharpVal")).ValStr = block.BlockInformation.BlockBaseInfo.CSharpName ?? "";
                    block.Title = block.BlockInformation.BlockBaseInfo.DefaultTitle ?? "";
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Matches the chosen list operation to an argument layout. Operations that need one
        /// argument keep only the last argument and rename it. Insert-at-index needs two arguments,
        /// and "Список" shows none.
        /// </summary>
        private static void LogicForList(BlockProperty blockProp, object selectedItem, ConstBlock block)
        {
            try
            {
                blockProp.ValSelectedIndex = blockProp.ValSelectedIndex;
                blockProp.ValStr = (selectedItem as string);

                blockProp.SelectedItem = selectedItem;

                if (blockProp.RelatedArg != null)
                {
                    blockProp.RelatedArg.ValStr = blockProp.ValStr;
                    blockProp.RelatedArg.ValSelectedIndex = blockProp.ValSelectedIndex;
                }

                if (blockProp.ValStr == "Количество")
                {
                    block.StplForArgs.Visibility = Visibility.Visible;
                    // With two arguments, removing the first leaves the second, so switching from
                    // insert-at-index back to a one-argument operation keeps the object argument.
                    // An empty argument list makes Arguments[0] throw, and the handler shows the
                    // error.
                    if (block.BlockInformation.Arguments.Count > 1)
                    {
                        block.BlockInformation.Arguments.RemoveAt(0);
                    }
                    block.BlockInformation.Arguments[0].BlockArgDisplayName = "Кол-во";
                }

                if (blockProp.ValStr == "Индекс" || blockProp.ValStr == "Значение по индексу" || blockProp.ValStr == "Удалить объект по индексу")
                {
                    block.StplForArgs.Visibility = Visibility.Visible;
                    if (block.BlockInformation.Arguments.Count > 1)
                    {
                        block.BlockInformation.Arguments.RemoveAt(0);
                    }
                    block.BlockInformation.Arguments[0].BlockArgDisplayName = "Индекс";
                }

                if (blockProp.ValStr == "Добавить объект" || blockProp.ValStr == "Удалить объект")
                {
                    block.StplForArgs.Visibility = Visibility.Visible;
                    if (block.BlockInformation.Arguments.Count > 1)
                    {
                        block.BlockInformation.Arguments.RemoveAt(0);
                    }
                    block.BlockInformation.Arguments[0].BlockArgDisplayName = "Объект";
                }


                if (blockProp.ValStr == "Вставить объект по индексу")
                {
                    block.StplForArgs.Visibility = Visibility.Visible;
                    // An "index" argument is added and the list is reversed, so the index comes
                    // first. For example, [object] becomes [object, index] and then [index,
                    // object].
                    if (block.BlockInformation.Arguments.Count < 2)
                    {
                        block.BlockInformation.Arguments.Add(new Argument { ArgName = "index", BlockArgDisplayName = "Индекс" });
                        block.BlockInformation.Arguments.Reverse();
                    }
                }
                // The argument panel is rebuilt from the list before the "Список" case trims it;
                // that case collapses the panel instead.
                BlockVisual.BlockAddArgStpl(block, DataProvider);

                if (blockProp.ValStr == "Список")
                {
                    block.StplForArgs.Visibility = Visibility.Collapsed;
                    if (block.BlockInformation.Arguments.Count > 1)
                    {
                        block.BlockInformation.Arguments.RemoveAt(0);
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message + "\n " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Shows or hides follow-up properties for the chosen field. Line-indicator fields need a
        /// "lineNum" text box, and LIST_TYPE fields need a "listProp" property. Each one is added
        /// only when absent, so picking the same kind of field again creates no duplicates.
        /// </summary>
        private static void LogicForFieldsDropDownList(BlockProperty blockProp, object selectedItem, ConstBlock block)
        {
            try
            {
                if ((selectedItem as FieldDropDownList).IsLinesIndicators)
                {
                    if (!block.BlockInformation.BlockProps.FindAll(x => x.PropertyKey.Equals("lineNum")).Any())
                    {
                        block.BlockInformation.BlockProps.Add(new BlockProperty
                        {
                            PropertyInputType = (int)Helper.InputTypes.TextBox,
                            PropertyDisplayName = "Номер линии",
                            PropertyKey = "lineNum"
                        });
                    }
                }
                else
                {
                    block.BlockInformation.BlockProps.RemoveAll(x => x.PropertyKey.Equals("lineNum"));
                }
                if ((selectedItem as FieldDropDownList).DataType.Equals((int)Helper.DataType.LIST_TYPE))
                {
                    if (!block.BlockInformation.BlockProps.FindAll(x => x.PropertyKey.Equals("listProp")).Any())
                    {
                        block.BlockInformation.BlockProps.Add(Helper.GetListProp(block.BlockInformation.BlockType,null));
                    }
                }
                else
                {
                    block.BlockInformation.BlockProps.RemoveAll(x => x.PropertyKey.Equals("listProp"));
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message + "\n " + ex.StackTrace);
            }
        }

        /// <summary>
        /// For plain string choices, stores the text and mirrors it and the stored index into a
        /// linked constructor argument.
        /// </summary>
        private static void LogicForStringDropDownList(BlockProperty blockProp, object selectedItem, ConstBlock block)
        {
            try
            {
                blockProp.ValStr = (selectedItem as string);

                blockProp.SelectedItem = selectedItem;

                if (blockProp.RelatedArg != null)
                {
                    blockProp.RelatedArg.ValStr = blockProp.ValStr;
                    blockProp.RelatedArg.ValSelectedIndex = blockProp.ValSelectedIndex;
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message + "\n " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Appends the dropdown for the next financial-info level. Its key is "finInfoInner" plus
        /// the parent's Name, e.g. "finInfoInnerSecurity", which LogicForFinInfoDropDownList then
        /// finds by prefix.
        /// </summary>
        private static void FinInfoLoop(FinInfoDropDownList selected, int index, ConstBlock block)
        {
            var fundProp = new BlockProperty
            {
                PropertyKey = "finInfoInner" + selected.Name,
                PropertyDisplayName = "Выберите:",
                PropertyInputType = (int)Helper.InputTypes.DropDown,
                InputCollection = selected.InnerLevel,
            };

            block.BlockInformation.BlockProps.Add(fundProp);

            // A combo-box row is built for the new property, and only its label text is set here.
            new PropertyRowComboBox(block,fundProp,DataProvider).TxblNameText.Text = fundProp.PropertyDisplayName;
        }

        /// <summary>
        /// Rebuilds a class member chain after the edited chooser. It records the choice, drops the
        /// properties and visual additions that follow it, appends a new addition for the chosen
        /// member and adds whatever property lets the chain continue.
        /// </summary>
        private static void ClassChangedMethod(BlockProperty blockProp, object selectedItem, ConstBlock block)
        {
            blockProp.RelatedClass.CurrentChoice = selectedItem as BlockInfo;
            var currentIndex = block.BlockInformation.BlockProps.IndexOf(blockProp);
            // Removes everything after the edited property. When it is the last property, the
            // count is 0 and nothing is removed.
            block.BlockInformation.BlockProps.RemoveRange(currentIndex + 1, block.BlockInformation.BlockProps.Count - (currentIndex + 1));

            var innerstpl = block.BlockInformation.BlockProps.FindAll(x => x.PropertyKey.Contains("class_change_"));
            // Position of this chooser among the "class_change_" properties. It must carry that
            // key; otherwise the index is -1 and the RemoveRange call below throws.
            var innerIndex = innerstpl.IndexOf(blockProp);

            // Visual additions are assumed to line up one-to-one with the class_change_ choosers.
            // Editing the second of three (index 1) removes additions 1 and 2, and the new one
            // then lands at index 1.
            block.stplForAdditionals.Children.RemoveRange(innerIndex, block.stplForAdditionals.Children.Count - innerIndex);

            // The addition is bound to the chosen member and labelled "." plus its title, so the
            // chain reads as dotted access; the block's description follows the member.
            var blkAddition = new BlockAddition();
            blkAddition.DataContext = blockProp.RelatedClass.CurrentChoice;
            if (!string.IsNullOrEmpty(blockProp.RelatedClass.CurrentChoice.BlockBaseInfo.DefaultTitle))
            {
                blkAddition.forText.Text = "." + blockProp.RelatedClass.CurrentChoice.BlockBaseInfo.DefaultTitle;
            }
            block.BlockInformation.BlockBaseInfo.Description = blockProp.RelatedClass.CurrentChoice.BlockBaseInfo.Description;

            // The chosen member's type decides what follows it. Types not listed here get only the
            // visual addition.
            switch (blockProp.RelatedClass.CurrentChoice.BlockType)
            {
                case (int)Helper.BlockType.indot:
                    {
                        // An indexed member gets a list property and a single int "Индекс"
                        // argument named "listIndex_" plus the member's Id. That argument is shown
                        // inside the addition, and a member with class info also gets its next
                        // class chooser.
                        block.BlockInformation.BlockProps.Add(Helper.GetListProp(blockProp.RelatedClass.CurrentChoice.BlockType, blockProp.RelatedClass.CurrentChoice.Id));
                        block.BlockInformation.Arguments = new List<Argument>() { new Argument { ArgName = "listIndex_" + blockProp.RelatedClass.CurrentChoice.Id, DataType = (int)Helper.DataType.INT, BlockArgDisplayName = "Индекс", HasDefaultValue = false } };
                        BlockVisual.BlockAdditionAddArgStpl(blkAddition, block.BlockInformation, DataProvider);
                        if (blockProp.RelatedClass.CurrentChoice.ClassInfo != null)
                        {
                            block.BlockInformation.BlockProps.Add(blockProp.RelatedClass.CurrentChoice.ClassInfo.ClassChangeProp);
                        }
                        break;
                    }

                case (int)Helper.BlockType.finInfoCall:
                    {
                        // A finInfoCall member shows its own arguments inside the addition and
                        // adds no property.
                        BlockVisual.BlockAdditionAddArgStpl(blkAddition, blockProp.RelatedClass.CurrentChoice, DataProvider);
                        break;
                    }
                case (int)Helper.BlockType.finInfoClass:
                    {
                        // The hidden "cSharpVal" argument receives the dotted path that
                        // LogicForFinInfoDropDownList builds from the catalogue below. Entries
                        // with InnerLevel, here "Comission" and "Security", open a second dropdown
                        // through FinInfoLoop.
                        block.BlockInformation.Arguments = new List<Argument> { new Argument { ArgName = "cSharpVal", IsShowStplInput = false } };
                        block.BlockInformation.BlockProps.Add(new BlockProperty
                        {
                            PropertyKey = "finInfoInner",
                            PropertyDisplayName = "Выберите:",
                            PropertyInputType = (int)Helper.InputTypes.DropDown,
                            InputCollection = new List<FinInfoDropDownList>
                            {
                                new FinInfoDropDownList { Name = "Account", DisplayName = "Cчет",  Desc = "Cчет"} ,
                                new FinInfoDropDownList { Name = "ClassCode", DisplayName = "Код класса",  Desc = "Код класса"},
                                new FinInfoDropDownList { Name = "ClientCode", DisplayName = "Код клиента",  Desc = "Код клиента"},
                                new FinInfoDropDownList { Name = "Comission", DisplayName = "Комиссия",  Desc = "Комиссия по инструменту",
                                    InnerLevel = new List<FinInfoDropDownList>
                                    {
                                        new FinInfoDropDownList {  Name = "Accuracy", DisplayName = "Точность",  Desc = "Точность расчета комиссии"},
                                        new FinInfoDropDownList { Name = "Comission", DisplayName = "Комиссия",  Desc = "Комиссия"},
                                        new FinInfoDropDownList { Name = "MaxComis", DisplayName = "Макс. комиссия",  Desc = "Максимальная комиссия"},
                                        new FinInfoDropDownList { Name = "MaxTypeComis", DisplayName = "Тип макс. комиссия",  Desc = "Тип максимальной комиссии (не использовать, процент от сделки)"},
                                        new FinInfoDropDownList { Name = "MinComis", DisplayName = "Мин. комиссия",  Desc = "Минимальная комиссия"},
                                        new FinInfoDropDownList { Name = "TypeComis", DisplayName = "Тип комиссии",  Desc = "Тип комиссии (проценты, фиксированная)"}
                                    }},
                                new FinInfoDropDownList { Name = "Seccode", DisplayName = "Код инструмента",  Desc = "Код инструмента"},
                                new FinInfoDropDownList { Name = "Security", DisplayName = "Спецификация",  Desc = "Финансовая информация по инструменту из таблицы текущих параметров",
                                    InnerLevel = new List<FinInfoDropDownList>
                                    {
                                        new FinInfoDropDownList {  Name = "Accuedint", DisplayName = "НКД",  Desc = "НКД"},
                                        new FinInfoDropDownList { Name = "Accuracy", DisplayName = "Точность",  Desc = "Точность, количество знаков после запятой"},
                                        new FinInfoDropDownList { Name = "BaseActive", DisplayName = "Базовый актив",  Desc = "Базовый актив"},
                                        new FinInfoDropDownList { Name = "Bid", DisplayName = "Лучшая цена покупки",  Desc = "Лучшая цена покупки"},
                                        new FinInfoDropDownList { Name = "ClassCode", DisplayName = "Класс бумаги",  Desc = "Класс бумаги"},
                                        new FinInfoDropDownList { Name = "ClosePrice", DisplayName = "Цена закрытия",  Desc = "Цена закрытия"},
                                        new FinInfoDropDownList { Name = "CouponPeriod", DisplayName = "Длительность купона",  Desc = "Длительность купона"},
                                        new FinInfoDropDownList { Name = "CouponValue", DisplayName = "Размер купона",  Desc = "Размер купона"},
                                        new FinInfoDropDownList { Name = "DateExpire", DisplayName = "Дата экспирации",  Desc = "Дата экспирации"},
                                        new FinInfoDropDownList { Name = "DaysToMatDateBond", DisplayName = "Дней до погашения облигации",  Desc = "Дней до погашения облигации"},
                                        new FinInfoDropDownList { Name = "Duration", DisplayName = "Дюрация",  Desc = "Дюрация"},
                                        new FinInfoDropDownList { Name = "GoBuy", DisplayName = "Обеспечение покупателя",  Desc = "Гарантийное обеспечение покупателя"},
                                        new FinInfoDropDownList { Name = "GoSell", DisplayName = "Обеспечение продавца",  Desc = "Гарантийное обеспечение продавца"},
                                        new FinInfoDropDownList { Name = "IsTrade", DisplayName = "Разрешена тор-ля по инс-ту",  Desc = "Разрешена торговля по инструменту"},
                                        new FinInfoDropDownList { Name = "LastChangePercent", DisplayName = "Изменение в % от цены закрытия",  Desc = "Изменение в процентах от цены закрытия предыдущей сессии"},
                                        new FinInfoDropDownList { Name = "LastPrice", DisplayName = "Цена последней сделки",  Desc = "Цена последней сделки"},
                                        new FinInfoDropDownList { Name = "LotSize", DisplayName = "Величина лота",  Desc = "Величина лота"},
                                        new FinInfoDropDownList { Name = "MatDate", DisplayName = "Дата погашения",  Desc = "Дата погашения"},
                                        new FinInfoDropDownList { Name = "MaxAmount", DisplayName = "Макс. объем",  Desc = "Максимальный объем"},
                                        new FinInfoDropDownList { Name = "MaxPrice", DisplayName = "Макс. возможная цена по инс-ту",  Desc = "Максимально возможная цена по инструменту, для выставлении заявки"},
                                        new FinInfoDropDownList { Name = "MinAmount", DisplayName = "Мин. объем",  Desc = "Минимальный объем"},
                                        new FinInfoDropDownList { Name = "MinNational", DisplayName = "Мин. сумма сделки",  Desc = "Минимальная сумма сделки"},
                                        new FinInfoDropDownList { Name = "MinPrice", DisplayName = "Мин. возможная цена по инс-ту",  Desc = "Минимально возможная цена по инструменту, для выставлении заявки"},
                                        new FinInfoDropDownList { Name = "MinStep", DisplayName = "Шаг цены",  Desc = "Шаг цены"},
                                        new FinInfoDropDownList { Name = "NextCoupon", DisplayName = "Дата выплаты след. купона",  Desc = "Дата выплаты следующего купона"},
                                        new FinInfoDropDownList { Name = "NumBids", DisplayName = "Заявок на покупку",  Desc = "Заявок на покупку"},
                                        new FinInfoDropDownList { Name = "NumOffers", DisplayName = "Заявок на продажу",  Desc = "Заявок на продажу"},
                                        new FinInfoDropDownList { Name = "Offer", DisplayName = "Лучшая цена продажи",  Desc = "Лучшая цена продажи"},
                                        new FinInfoDropDownList { Name = "OpenPrice", DisplayName = "Цена открытия",  Desc = "Цена открытия"},
                                        new FinInfoDropDownList { Name = "PointCost", DisplayName = "Стоимость шага цены",  Desc = "Стоимость шага цены"},
                                        new FinInfoDropDownList { Name = "Seccode", DisplayName = "Код инструмента",  Desc = "Код инструмента"},
                                        new FinInfoDropDownList { Name = "SecFaceValue", DisplayName = "Номинал облигации",  Desc = "Номинал облигации"},
                                        new FinInfoDropDownList { Name = "SecType", DisplayName = "Тип инс-та",  Desc = "Тип инструмента"},
                                        new FinInfoDropDownList { Name = "ShortName", DisplayName = "Краткое название инс-та",  Desc = "Краткое название инструмента"},
                                        new FinInfoDropDownList { Name = "Status", DisplayName = "Статус сессии",  Desc = "Статус сессии"},
                                        new FinInfoDropDownList { Name = "Strike", DisplayName = "Страйк по опциону",  Desc = "Страйк по опциону"},
                                        new FinInfoDropDownList { Name = "TheorPrice", DisplayName = "Теор. цена опциона",  Desc = "Теоретическая цена опциона"},
                                        new FinInfoDropDownList { Name = "TimeLastChange", DisplayName = "Время последнего изменения",  Desc = "Время последнего изменения"},
                                        new FinInfoDropDownList { Name = "TradingStatus", DisplayName = "Статус торговли",  Desc = "Статус торговли"},
                                        new FinInfoDropDownList { Name = "TypeOption", DisplayName = "Тип опциона",  Desc = "Тип опциона"},
                                        new FinInfoDropDownList { Name = "TypePriceBond", DisplayName = "Тип цены облигации",  Desc = "Тип цены облигации"},
                                        new FinInfoDropDownList { Name = "Volatility", DisplayName = "Волатильность опциона",  Desc = "Волатильность опциона"},
                                        new FinInfoDropDownList { Name = "VolatToday", DisplayName = "Оборот в деньгах",  Desc = "Оборот в деньгах"},
                                        new FinInfoDropDownList { Name = "Yield", DisplayName = "Доходность",  Desc = "Доходность"},
                                    }},
                                    new FinInfoDropDownList { Name = "TypeTimeFrameDecompress", DisplayName = "Тип таймфрейма сжатия",  Desc = "Тип таймфрейма сжатия" },
                                    new FinInfoDropDownList { Name = "TypeTimeFrameSource", DisplayName = "Тип таймфрейма источника",  Desc = "Тип таймфрейма источника" },
                            }
                        }
                        );
                        break;
                    }
                case (int)Helper.BlockType.classType:
                    {
                        // A class-typed member appends its class chooser so the chain can go one
                        // step further.
                        if (blockProp.RelatedClass.CurrentChoice.ClassInfo != null)
                        {
                            block.BlockInformation.BlockProps.Add(blockProp.RelatedClass.CurrentChoice.ClassInfo.ClassChangeProp);
                        }
                        break;
                    }
            }
            // Appended last, so the addition sits at the position freed by the trim above.
            block.stplForAdditionals.Children.Add(blkAddition);
        }

        private static void ClassChangedListMethod(BlockProperty blockProp, object selectedItem, ConstBlock block)
        {
        }
    }
}
