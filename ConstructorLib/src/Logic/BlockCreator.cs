/*
 * Builds the ConstBlock controls of a block-based code constructor from BlockInfo templates, and
 * registers the variables, indicators, class objects, parameters and methods those blocks declare.
 * Nearly every creator starts with CreateBlockById, which finds a template by Id, then by AltId,
 * then takes the caller's directInfo, deep-clones it, wires the DataProvider's highlight and
 * drag-and-drop handlers, and colours the block. "FromUser" creators make names from the current
 * list counts, while "FromCode" creators take names and argument texts parsed from source and copy
 * them into constructor arguments, property rows and argument panels. The Save* methods share one
 * pattern: return any existing element with the same Id, otherwise build a new entry and add it to
 * a named category of the function combo box and to CurrentElements and CurrentVars (or
 * CurrentMethods). RightBlockCreate, CopyBlock and CopyArgs rebuild a block of the same kind and
 * then walk its argument panels recursively.
 */
using ConstructorLib.Config;
using ConstructorLib.Models;
using ConstructorLib.View;
using ConstructorLib.View.Contorols;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using static ConstructorLib.Config.Helper;

namespace ConstructorLib.Logic
{
    /// <summary>
    /// Создание блоков
    /// </summary>
    public class BlockCreator
    {
        /// <summary>
        /// Shared context: the ConstTab lists, the drag-and-drop handlers, the function combo box,
        /// the property panel and the row list are all reached through this provider.
        /// </summary>
        public Provider DataProvider { get; set; }
        /// <summary>
        /// These four lists are read from DataProvider.ConstTab once, in the constructor; if
        /// ConstTab later swaps in new list objects, this creator keeps using the old ones.
        /// </summary>
        public List<BlockInfo> CurrentElements { get; set; }
        public List<BlockInfo> CurrentVars { get; set; }
        public List<BlockInfo> CurrentMethods { get; set; }
        public List<BlockInfo> CurrentClasses { get; set; }

        public BlockCreator(Provider dataProvider)
        {
            // The provider must already have ConstTab set up, because the four list references are
            // copied from it right away.
            this.DataProvider = dataProvider;
            CurrentElements = DataProvider.ConstTab.CurrentElements;
            CurrentVars = DataProvider.ConstTab.CurrentVars;
            CurrentMethods = DataProvider.ConstTab.CurrentMethods;
            CurrentClasses = DataProvider.ConstTab.CurrentClasses;
        }

        /// <summary>
        /// Клонирует BlockInfo обекта по ID из общей коллекции CurrentElements  
        /// </summary>
        /// <param name="id">Id желаемого блока</param>
        /// <returns>
        /// Незаполненный BlockInfo
        /// </returns>
        public BlockInfo CloneBlockInfoById(string id)
        {
            BlockInfo blockInfo = new BlockInfo();
            // Only an exact Id match is accepted here, and AltId aliases are not searched as they
            // are in CreateBlockById; the found template is deep-cloned so callers can change the
            // result without touching CurrentElements.
            return BlockInfo.DeepCloneBlockInfo(CurrentElements.Find(x => x.Id == id));
        }

        /// <summary>
        /// Создает блок по ID. Самый простой способ создания блока, используется почти везде   
        /// </summary>
        /// <param name="id"></param>
        /// <returns>
        /// Контрол ConstBlock
        /// </returns>
        public ConstBlock CreateBlockById(string id, BlockInfo directInfo = null, bool isCloneInfo = false)
        {
            // Any failure, including an unknown id, leaves this method as an exception, so none of
            // the many creators that start here sees a half-built block.
            try
            {
                // Each new block gets the same handler set: a preview click that highlights it in
                // ConstTab, plus drag start, drag move, drop-target enter/leave and drop from
                // DataProvider.DnD.
                ConstBlock block = new ConstBlock(DataProvider);
                block.PreviewMouseLeftButtonDown += DataProvider.ConstTab.highlightClickFromBlock;
                block.MouseLeftButtonDown += DataProvider.DnD.DnD_PreviewMouseLeftButtonDownBlock;
                block.PreviewMouseLeftButtonUp += DataProvider.DnD.DnD_PreviewMouseLeftButtonUp;
                block.MouseMove += DataProvider.DnD.DnD_PreviewMouseMoveBlock;
                block.DragEnter += DataProvider.DnD.Block_DragEnter;
                block.DragLeave += DataProvider.DnD.Block_DragLeave;
                block.Drop += DataProvider.DnD.DnD_DropBlock;


                BlockInfo tmpInfo = new BlockInfo();
                // The template lookup has three tiers in a fixed order: exact Id, then AltId
                // aliases, then the caller's directInfo. For example, id "x" that is no element's
                // Id but appears in the AltId list of element "y" yields y's template, so the
                // block's BlockInformation.Id becomes "y", not "x".
                tmpInfo = CurrentElements.Find(x => x.Id == id);
                if (tmpInfo == null)
                {
                    foreach (BlockInfo block1 in CurrentElements)
                    {
                        // Templates without aliases have a null AltId, so they are skipped before
                        // Any is called on it.
                        if (block1.BlockBaseInfo.AltId == null)
                        {
                            continue;
                        }

                        // The first template in CurrentElements order whose aliases include the id
                        // wins; later templates with the same alias are never reached.
                        if (block1.BlockBaseInfo.AltId.Any(x => x.Equals(id)))
                        {
                            tmpInfo = block1;
                            break;
                        }
                    }
                }

                if (tmpInfo == null)
                {
                    // directInfo is only a fallback: when a template with this Id or alias exists,
                    // the caller's info is ignored.
                    tmpInfo = directInfo;
                }

                if (tmpInfo == null)
                {
                    // Neither the lists nor directInfo gave a template, so creation fails here and
                    // the catch below passes the exception to the caller.
                    throw new Exception();
                }


                // With isCloneInfo true the block takes the found BlockInfo object itself, so
                // later edits through the block also change the template in CurrentElements or the
                // caller's directInfo; otherwise the block gets its own deep copy.
                if (isCloneInfo)
                {
                    block.BlockInformation = tmpInfo;
                }
                else
                {
                    //блок присваивает себе информацию 
                    block.BlockInformation = BlockInfo.DeepCloneBlockInfo(tmpInfo);
                }

                // The title starts from the template's DefaultTitle; the more specific creators
                // update it later through BlockVisual.BlockUpdateTitle.
                block.Title = block.BlockInformation.BlockBaseInfo.DefaultTitle;

                // Ids such as "l_action_bracket" and "r_action_bracket", made by
                // CreateBracketsAndTabs, contain this text and get the small minimum width.
                if (block.BlockInformation.Id.Contains("action_bracket"))
                {
                    block.MinWidth = 5;
                }

                if (block.BlockInformation.Arguments != null)
                {
                    // The argument panel is shown only when at least one argument is filled in
                    // place inside the block; property-row arguments alone leave the panel as the
                    // ConstBlock default.
                    if (block.BlockInformation.Arguments.FindAll(x => x.UserInputType.Equals((int)Helper.ArgInputType.InPlaceArg)).Any())
                    {
                        block.StplForArgs.Visibility = Visibility.Visible;
                    }
                }

                // Colour is set last because it depends on the BlockInformation assigned above.
                BlockVisual.ChangeBlockColorByType(block);
                if (block == null)
                {
                    throw new Exception();
                }
                return block;
            }

            catch (Exception exp) { throw exp; }
        }

        /// <summary>
        /// Создает "пустой" блок в роли черновика(в центре не показывается)
        /// </summary>
        /// <returns>
        /// Контрол ConstBlock
        /// </returns>
        public ConstBlock CreateTabBlock()
        {
            // A hidden, non-droppable placeholder: it has no BlockInformation, no event handlers
            // and no entry in any list.
            return new ConstBlock(DataProvider)
            {
                MinWidth = 5,
                AllowDrop = false,
                Visibility = Visibility.Hidden
            };
        }


        #region Параметры индикатора при входе

        /// <summary>
        /// Создает параметры конструктора добавляемого индикатора
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateParamOptDeclareFromUser(string blockId)
        {
            try
            {
                // The name is built from CurrentVars.Count before SaveClassObj adds the new entry,
                // so with 3 variables already saved the object is named "paramOpt3" and the list
                // then grows to 4.
                ConstBlock declareVarBlock = CreateBlockById(blockId);
                BlockInfo currentInfo = declareVarBlock.BlockInformation;
                
                    BlockInfo currentConst = declareVarBlock.BlockInformation.ClassInfo.Constructor;
                    //обновление title
                    BlockLanguage.SetPropVal(declareVarBlock, "varName", $"paramOpt{CurrentVars.Count}");
                    //создание переменной
                    declareVarBlock.BlockInformation.BlockBaseInfo.VarName = $"paramOpt{CurrentVars.Count}";
                    // SaveClassObj returns an existing element unchanged when one already has this
                    // Id, and every following line then works on that existing entry.
                    BlockInfo classInfo = SaveClassObj(declareVarBlock.BlockInformation.BlockBaseInfo.VarName
                    , declareVarBlock.BlockInformation);
                    // The back link from the saved object to its declaration block's info lets the
                    // variable reach the block that declared it.
                    classInfo.BlockBaseInfo.RelatedDeclareVar = declareVarBlock.BlockInformation;

                    // The saved object is passed to VarTracker only after the back link is set.
                    VarTracker.SaveVariable(classInfo);

                    // Adds a context-menu entry to the declaration block for the new object.
                    DataProvider.ConstTab.AddContextMenuVarButton(declareVarBlock, classInfo);
                    // An "overload" selector is always added here, even when the constructor has a
                    // single overload, unlike the indicator declarations, which add it only for
                    // more than one.
                    declareVarBlock.BlockInformation.BlockProps.Add(new BlockProperty()
                    {
                        PropertyKey = "overload",
                        PropertyDisplayName = "Варианты",
                        PropertyInputType = (int)Helper.InputTypes.ListOfSimilarBlockOverloads,
                        InputCollection = declareVarBlock.BlockInformation.ClassInfo.Constructor.BlockBaseInfo.Overloads,
                    });

                    // One property row per constructor argument, keyed by the argument object's
                    // hash code and linked through RelatedArg. No ValStr is copied, so the rows
                    // start with their defaults.
                    foreach (var item in declareVarBlock.BlockInformation.ClassInfo.Constructor.Arguments)
                    {
                        declareVarBlock.BlockInformation.BlockProps.Add(new BlockProperty()
                        {
                            PropertyDisplayName = item.ArgName,
                            PropertyInputType = item.PropertyInputType,
                            InputCollection = item.InputCollection,
                            PropertyKey = item.GetHashCode().ToString(),
                            RelatedArg = item
                        });
                    }
                    
                return declareVarBlock;
            }
            catch (Exception er) { MessageBox.Show(er.Message + "\n " + er.StackTrace); return null; }
        }


        /// <summary>
        /// vals holds the constructor argument texts from parsed code, one per argument in order;
        /// varName is used exactly as given.
        /// </summary>
        public ConstBlock CreateParamOptDeclareFromCode(string blockId, 
            string varName, 
            List<string> vals)
        {
            try
            {
                ConstBlock declareVarBlock = CreateBlockById(blockId);
                BlockInfo currentInfo = declareVarBlock.BlockInformation;

                //обновление title
                BlockLanguage.SetPropVal(declareVarBlock, "varName", varName);
                //создание переменной
                declareVarBlock.BlockInformation.BlockBaseInfo.VarName = varName;

                //создание объекта
                BlockInfo classInfo = new BlockInfo();

                // currentConst is the declaration's constructor, whose Overloads list holds every
                // candidate constructor.
                BlockInfo currentConst = declareVarBlock.BlockInformation.ClassInfo.Constructor;
                // Overload selection runs only when there is a choice; with a single overload the
                // constructor is kept as it is (else branch).
                if (currentConst.BlockBaseInfo.Overloads.Count > 1)
                {
                    // Candidates are first narrowed to the overloads whose argument count equals
                    // the number of parsed values.
                    List<BlockInfo> tmpOverloadArgsCount = currentConst.BlockBaseInfo.Overloads.Where(x => x.Arguments.Count.Equals(vals.Count)).ToList();
                    // A single count match decides the overload. For example, 2 values with
                    // overloads of 1, 2 and 3 arguments give the 2-argument one.
                    if (tmpOverloadArgsCount.Count == 1)
                    {
                        classInfo = DealWithConst(vals, tmpOverloadArgsCount.First());
                    }
                    else if (vals[0].Contains("TimeSpan"))
                    {
                        // If no candidate fits, Find yields null, DealWithConst then fails on it,
                        // and the catch below returns null.
                        classInfo = DealWithConst(vals, tmpOverloadArgsCount.Find(x => x.Arguments[0].PropertyInputType.Equals((int)Helper.InputTypes.InputTimeframe)));
                    }
                    else if (vals.Last().Contains("true") || vals.Last().Contains("false"))
                    {
                        classInfo = DealWithConst(vals, tmpOverloadArgsCount.Find(x => x.Arguments.Last().DataType.Equals((int)Helper.DataType.Boolean)));
                    }
                    else if (vals[1].Contains("List"))
                    {
                        classInfo = DealWithConst(vals, tmpOverloadArgsCount.Find(x => x.Arguments[1].DataType.Equals((int)Helper.DataType.List)));
                    }
                    else
                    {
                        // When no text rule applies, the overload whose last argument is an
                        // lmdClass is taken.
                        classInfo = DealWithConst(vals, tmpOverloadArgsCount.Find(x => x.Arguments.Last().DataType.Equals((int)Helper.DataType.lmdClass)));
                    }
                    // DealWithConst fills the chosen overload object in place, and that same
                    // object becomes the constructor used for the property rows below.
                    declareVarBlock.BlockInformation.ClassInfo.Constructor = classInfo;

                    // Every property whose key contains "overload" is removed, so repeated calls
                    // keep exactly one selector.
                    declareVarBlock.BlockInformation.BlockProps.RemoveAll(x => x.PropertyKey.Contains("overload"));

                    // The selector is inserted at index 2 so it sits at a fixed place in the
                    // property panel; BlockProps must already hold at least two entries or Insert
                    // throws.
                    declareVarBlock.BlockInformation.BlockProps.Insert(2, new BlockProperty()
                    {
                        PropertyKey = "overload",
                        PropertyDisplayName = "Варианты",
                        PropertyInputType = (int)Helper.InputTypes.ListOfSimilarBlockOverloads,
                        InputCollection = currentConst.BlockBaseInfo.Overloads,
                    });
                }

                else
                {
                    classInfo = currentConst;
                    declareVarBlock.BlockInformation.ClassInfo.Constructor = classInfo;
                }


                // Unlike the user path, these rows copy ValStr and ValSelectedIndex, so the values
                // parsed by DealWithConst show in the panel.
                foreach (var item in declareVarBlock.BlockInformation.ClassInfo.Constructor.Arguments)
                {
                    declareVarBlock.BlockInformation.BlockProps.Add(new BlockProperty()
                    {
                        PropertyDisplayName = item.ArgName,
                        PropertyInputType = item.PropertyInputType,
                        InputCollection = item.InputCollection,
                        ValStr = item.ValStr,
                        ValSelectedIndex = item.ValSelectedIndex,
                        PropertyKey = item.GetHashCode().ToString(),
                        RelatedArg = item
                    });
                }

                // The object is saved only after the constructor and property rows are final,
                // because SaveClassObj shares the declaration's ClassInfo.
                BlockInfo saveDeclVar = SaveClassObj(declareVarBlock.BlockInformation.BlockBaseInfo.VarName
                   , declareVarBlock.BlockInformation);
                // Adds the declaration block's context-menu entry for the saved object.
                DataProvider.ConstTab.AddContextMenuVarButton(declareVarBlock, saveDeclVar);
                saveDeclVar.BlockBaseInfo.RelatedDeclareVar = declareVarBlock.BlockInformation;
                VarTracker.SaveVariable(saveDeclVar);

                // The property panel and the title are refreshed because the constructor and the
                // rows changed after the block was created.
                DataProvider.ConstTab.DisplayProps(declareVarBlock);
                BlockVisual.BlockUpdateTitle(declareVarBlock);

                return declareVarBlock;
            }
            catch (Exception er) { MessageBox.Show(er.Message + "\n " + er.StackTrace); return null; }
        }

        /// <summary>
        /// Создает схраненные назначения переменной
        /// </summary>
        /// <param name="varName"></param>
        /// <returns>
        /// Созданную объявленную переменную
        /// </returns>
        public BlockInfo SaveParamOptObj(string varName, ClassInfo classInfo)
        {
            // Ids must be unique in CurrentElements: a second call with the same name returns the
            // first entry and leaves classInfo unchanged.
            if (CurrentElements.Where(x => x.Id == varName).Any())
            {
                return CurrentElements.Find(x => x.Id == varName);
            }

            // Each method of the class object is stamped with the object's variable name before
            // the object is registered.
            foreach (var item in classInfo.VarMethodList)
            {
                item.BlockBaseInfo.ClassObjVarName = varName;
            }

            // The entry gets only the base properties; it is a ClassVar in the user category whose
            // title and VarName are the given name.
            BlockInfo declaredVar = new BlockInfo()
            {
                Id = varName,
                Category = (int)Helper.CategoryType.UserCategory,
                BlockType = (int)Helper.BlockType.ClassVar,
                BlockProps = BlockInfo.GetBaseProps(),
                ClassInfo = classInfo,
                BlockBaseInfo = new BlockBaseInformation()
                {
                    DefaultTitle = varName,
                    Description = $"Объект класа созданый пользователем",
                    VarName = varName,
                }
            };

            // The "Переменные в коде" category must exist in the combo box's items; otherwise Find
            // returns null and adding throws.
            DataProvider.ConstTab.CmbxFunctions.ItemsSource.OfType<FunctionCategoryModel>().ToList().Find(x => x.Name == "Переменные в коде").Items.Add(declaredVar);
            // Adding to both lists makes the entry findable by Id through CurrentElements, and
            // CurrentVars.Count grows, which shifts the names the FromUser creators make later.
            CurrentElements.Add(declaredVar);
            CurrentVars.Add(declaredVar);
            return declaredVar;
        }
        #endregion

        #region Объявление переменной

        /// <summary>
        /// Создает объявление переменной
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateDeclareVarFromUser(string blockId)
        {
            // Names are built as a type prefix plus CurrentVars.Count, taken before the variable
            // is saved.
            ConstBlock declareVarBlock = CreateBlockById(blockId);
            // Data types not listed in the switch keep the prefix "value".
            string varName = "value";
            // Maps the data type to a name prefix. For example, an Integer declaration with 4
            // saved variables is named "integer4".
            switch (declareVarBlock.BlockInformation.BlockBaseInfo.DataType)
            {
                case (int)Helper.DataType.DateTime:
                    {
                        varName = "dateTime"; break;
                    }
                case (int)Helper.DataType.String:
                    {
                        varName = "str"; break;
                    }
                case (int)Helper.DataType.Integer:
                    {
                        varName = "integer"; break;
                    }
                case (int)Helper.DataType.Double:
                    {
                        varName = "double"; break;
                    }
                case (int)Helper.DataType.List:
                    {
                        varName = "List"; break;
                    }
            }
            //обновление title
            BlockLanguage.SetPropVal(declareVarBlock, "varName", $"{varName}{CurrentVars.Count}");
            //создание переменной
            declareVarBlock.BlockInformation.BlockBaseInfo.VarName = $"{varName}{CurrentVars.Count}";
            // Declarations that have ClassInfo are saved as class objects and the rest as plain
            // variables; both return an existing element when the name is already taken.
            BlockInfo declaredVar;
            if (declareVarBlock.BlockInformation.ClassInfo != null)
            {
                declaredVar = SaveClassObj(declareVarBlock.BlockInformation.BlockBaseInfo.VarName
                    , declareVarBlock.BlockInformation);
            }
            else
            {
                declaredVar = SaveVariable(declareVarBlock.BlockInformation.BlockBaseInfo.VarName
                    , declareVarBlock.BlockInformation);
            }
            // Links the saved variable back to the block info that declared it.
            declaredVar.BlockBaseInfo.RelatedDeclareVar = declareVarBlock.BlockInformation;

            // The variable is registered with VarTracker only after the back link is set.
            VarTracker.SaveVariable(declaredVar);
            // Adds the declaration block's context-menu entry for the variable.
            DataProvider.ConstTab.AddContextMenuVarButton(declareVarBlock, declaredVar);

            // Numeric variables are also given the class info "obj_class", so they get that
            // class's change property.
            if (declareVarBlock.BlockInformation.BlockBaseInfo.DataType.Equals((int)Helper.DataType.Integer) || declareVarBlock.BlockInformation.BlockBaseInfo.DataType.Equals((int)Helper.DataType.Double))
            {
                declaredVar.ClassInfo = ClassLibrary.GetClassInfoById("obj_class");
                // The property is added only when "obj_class" is found in ClassLibrary.
                if (declaredVar.ClassInfo != null)
                {
                    declaredVar.BlockProps.Add(declaredVar.ClassInfo.ClassChangeProp);
                }
            }

            return declareVarBlock;
        }




        /// <summary>
        /// Создает объявление переменной
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateDeclareVarFromCode(string blockId,
            string varName,
            bool isField,
            bool isPrivate,
            string listDataType = null)
        {
            // isField goes in as bool.ToString(), that is "True" or "False".
            ConstBlock declareVarBlock = CreateBlockById(blockId);
            BlockLanguage.SetPropVal(declareVarBlock, "isField", isField.ToString());
            // Only fields get the "isPrivate" row, created first and then set with the given flag.
            if (isField)
            {
                declareVarBlock.BlockInformation.BlockProps.Add(new BlockProperty()
                {
                    PropertyKey = "isPrivate",
                    PropertyDisplayName = "Поле приватное?",
                    PropertyInputType = (int)Helper.InputTypes.TrueFalseList
                });
                BlockLanguage.SetPropVal(declareVarBlock, "isPrivate", isPrivate.ToString());
            }

            // List declarations are finished in this branch: they get a name and title but no
            // context-menu entry and no "obj_class" binding.
            if (declareVarBlock.BlockInformation.BlockBaseInfo.DataType == (int)Helper.DataType.List)
            {
                // A name whose last character is a Cyrillic letter а–я in either case is
                // transliterated; a Cyrillic name ending in a digit or a Latin letter is kept
                // unchanged.
                if (Regex.IsMatch(varName, @"[а-я]$", RegexOptions.IgnoreCase))
                {
                    varName = Translator.GetTranslit(varName);
                }
                //обновление title
                BlockLanguage.SetPropVal(declareVarBlock, "varName", varName);
                //создание переменной
                declareVarBlock.BlockInformation.BlockBaseInfo.VarName = varName;

                // The saved entry is not used further in this branch.
                SaveVariable(varName, declareVarBlock.BlockInformation);

                BlockVisual.BlockUpdateTitle(declareVarBlock);
                return declareVarBlock;
            }

            //обновление title
            if (Regex.IsMatch(varName, @"[а-я]$", RegexOptions.IgnoreCase))
            {
                // Same transliteration rule as in the List branch above.
                varName = Translator.GetTranslit(varName);
            }
            BlockLanguage.SetPropVal(declareVarBlock, "varName", varName);
            //создание переменной
            declareVarBlock.BlockInformation.BlockBaseInfo.VarName = varName;

            // The returned entry can be an existing one when the name is already taken, and the
            // lines below then change that entry.
            BlockInfo saveDeclVar = SaveVariable(varName, declareVarBlock.BlockInformation);
            // Adds the declaration block's context-menu entry for the saved variable.
            DataProvider.ConstTab.AddContextMenuVarButton(declareVarBlock, saveDeclVar);
            BlockVisual.BlockUpdateTitle(declareVarBlock);

            // Same numeric rule as CreateDeclareVarFromUser: Integer and Double variables get
            // "obj_class" and its change property.
            if (declareVarBlock.BlockInformation.BlockBaseInfo.DataType.Equals((int)Helper.DataType.Integer)
                || declareVarBlock.BlockInformation.BlockBaseInfo.DataType.Equals((int)Helper.DataType.Double))
            {
                saveDeclVar.ClassInfo = ClassLibrary.GetClassInfoById("obj_class");
                if (saveDeclVar.ClassInfo != null)
                {
                    saveDeclVar.BlockProps.Add(saveDeclVar.ClassInfo.ClassChangeProp);
                }
            }

            return declareVarBlock;
        }


        /// <summary>
        /// Создает сохраненную переменную
        /// </summary>
        /// <param name="varName"></param>
        /// <param name="declareVar"></param>
        /// <returns></returns>
        public BlockInfo SaveVariable(string varName, BlockInfo declareVar)
        {
            // Duplicate names return the existing element, so the data type and properties of
            // declareVar are not applied again.
            if (CurrentElements.Where(x => x.Id == varName).Any())
            {
                return CurrentElements.Find(x => x.Id == varName);
            }

            // The data type is taken from the declaration; the entry starts with only the base
            // properties.
            BlockInfo declaredVar = new BlockInfo()
            {
                Id = varName,
                Category = (int)Helper.CategoryType.UserCategory,
                BlockType = (int)Helper.BlockType.UserVariable,
                BlockProps = BlockInfo.GetBaseProps(),
                BlockBaseInfo = new BlockBaseInformation()
                {
                    DefaultTitle = varName,
                    DataType = declareVar.BlockBaseInfo.DataType,
                    Description = $"Переменная созданая пользователем",
                    VarName = varName
                }
            };
            // The name "bar" gets an extra integer offset property, "bar_inc", and a description
            // of the bar indexing.
            if (varName.Equals("bar"))
            {
                declaredVar.BlockProps.Add(new BlockProperty()
                {
                    PropertyKey = "bar_inc",
                    PropertyInputType = (int)Helper.InputTypes.InputInt,
                    PropertyDisplayName = "Смещение"
                });
                declaredVar.BlockBaseInfo.Description =
                    "bar - номер последней сформированной свечи, bar+1 – текущая формирующаяся свеча, bar-1, bar-2 и т.д. предыдущие сформированные свечи";
            }

            // Properties the declaration gives its variables are added to the variable's own
            // property list.
            if (declareVar.BlockBaseInfo.DeclareVarToVarListProps != null)
            {
                foreach (var item in declareVar.BlockBaseInfo.DeclareVarToVarListProps)
                {
                    declaredVar.BlockProps.Add(item);
                }
            }

            // Registered under "Переменные в коде" in the combo box and in both lists; that
            // category must exist.
            DataProvider.ConstTab.CmbxFunctions.ItemsSource.OfType<FunctionCategoryModel>().ToList().Find(x => x.Name == "Переменные в коде").Items.Add(declaredVar);
            CurrentElements.Add(declaredVar);
            CurrentVars.Add(declaredVar);
            return declaredVar;
        }

        #endregion

        #region Индикаторы

        /// <summary>
        /// Создает параметры конструктора добавляемого индикатора
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateIndicatorDeclareFromUser(string blockId)
        {
            try
            {
                // The name is the template's VarName followed by CurrentVars.Count, taken before
                // SaveIndicator adds the new entry.
                ConstBlock declareVarBlock = CreateBlockById(blockId);
                BlockInfo currentInfo = declareVarBlock.BlockInformation;
                //обновление title
                string varName = $"{currentInfo.BlockBaseInfo.VarName}{CurrentVars.Count}";
                BlockLanguage.SetPropVal(declareVarBlock, "varName", varName);
                //создание переменной
                declareVarBlock.BlockInformation.BlockBaseInfo.VarName = varName;
                // SaveIndicator is called without listIndex, so the index argument starts with a
                // null ValStr.
                BlockInfo saveDeclVar = SaveIndicator(varName);
                // Links the saved indicator back to the declaration's block info.
                saveDeclVar.BlockBaseInfo.RelatedDeclareVar = declareVarBlock.BlockInformation;

                // The indicator is registered with VarTracker after the back link is set.
                VarTracker.SaveVariable(saveDeclVar);

                // Adds the declaration block's context-menu entry for the indicator.
                DataProvider.ConstTab.AddContextMenuVarButton(declareVarBlock, saveDeclVar);

                // The "lineNum" options come from a chain: the selected index of constructor
                // argument 0 picks an entry of Script_EnumIndicators, and that entry's Name is the
                // key into Helper.IndicatorLines.
                saveDeclVar.BlockProps.Find(x => x.PropertyKey.Contains("lineNum")).InputCollection = Helper.IndicatorLines[
                    ClassLibrary.Script_EnumIndicators[declareVarBlock.BlockInformation.ClassInfo.Constructor.Arguments[0].ValSelectedIndex].Name];
                // The default line is the first line listed for that indicator.
                saveDeclVar.BlockProps.Find(x => x.PropertyKey.Contains("lineNum")).ValStr =
                    Helper.IndicatorLines[ClassLibrary.Script_EnumIndicators[declareVarBlock.BlockInformation.ClassInfo.Constructor.Arguments[0].ValSelectedIndex].Name][0].Name;
                // The overload selector is added only when the constructor has more than one
                // overload.
                if (declareVarBlock.block.BlockInformation.ClassInfo.Constructor.BlockBaseInfo.Overloads.Count > 1)
                {
                    declareVarBlock.BlockInformation.BlockProps.Add(new BlockProperty()
                    {
                        PropertyKey = "overload",
                        PropertyDisplayName = "Варианты",
                        PropertyInputType = (int)Helper.InputTypes.ListOfSimilarBlockOverloads,
                        InputCollection = declareVarBlock.BlockInformation.ClassInfo.Constructor.BlockBaseInfo.Overloads,
                    });
                }

                // Property rows copy each argument's current value and link back through
                // RelatedArg.
                foreach (var item in declareVarBlock.BlockInformation.ClassInfo.Constructor.Arguments)
                {
                    declareVarBlock.BlockInformation.BlockProps.Add(new BlockProperty()
                    {
                        PropertyDisplayName = item.ArgName,
                        PropertyInputType = item.PropertyInputType,
                        InputCollection = item.InputCollection,
                        ValStr = item.ValStr,
                        ValSelectedIndex = item.ValSelectedIndex,
                        PropertyKey = item.GetHashCode().ToString(),
                        RelatedArg = item
                    });
                }

                // Argument 0's text is set after the rows were built, so the row keeps its earlier
                // ValStr copy while RelatedArg points to the argument that holds this name;
                // InputCollection must be a List<EnumHelper>.
                declareVarBlock.BlockInformation.ClassInfo.Constructor.Arguments[0].ValStr = (declareVarBlock.BlockInformation.ClassInfo.Constructor.Arguments[0].InputCollection as
                                                                                        List<EnumHelper>)[declareVarBlock.BlockInformation.ClassInfo.Constructor.Arguments[0].ValSelectedIndex].Name;

                // Refreshes the title after the argument value is set.
                BlockVisual.BlockUpdateTitle(declareVarBlock);

                return declareVarBlock;
            }
            catch (Exception er) { MessageBox.Show(er.Message + "\n " + er.StackTrace); return null; }
        }



        /// <summary>
        /// Создает объявление переменной индикатора из кода
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateIndicatorDeclareFromCode(string blockId,
            string varName,
            List<string> vals)
        {
            // On any error the catch shows a message box and returns null.
            try
            {
                ConstBlock declareVarBlock = CreateBlockById(blockId);
                BlockInfo currentInfo = declareVarBlock.BlockInformation;

                // currentConst is the declaration's constructor; its overloads decide whether the
                // selector below is added.
                BlockInfo currentConst = declareVarBlock.BlockInformation.ClassInfo.Constructor;
                //обновление title
                BlockLanguage.SetPropVal(declareVarBlock, "varName", varName);
                //создание переменной
                declareVarBlock.BlockInformation.BlockBaseInfo.VarName = varName;
                // The overload selector is added only when the constructor has more than one
                // overload.
                if (declareVarBlock.block.BlockInformation.ClassInfo.Constructor.BlockBaseInfo.Overloads.Count > 1)
                {
                    declareVarBlock.BlockInformation.BlockProps.Add(new BlockProperty()
                    {
                        PropertyKey = "overload",
                        PropertyDisplayName = "Варианты",
                        PropertyInputType = (int)Helper.InputTypes.ListOfSimilarBlockOverloads,
                        InputCollection = declareVarBlock.BlockInformation.ClassInfo.Constructor.BlockBaseInfo.Overloads,
                    });
                }

                // Only a three-value constructor call is parsed; any other count keeps the
                // template's defaults.
                if (vals.Count.Equals(3))
                {
                    // The indicator key is the text after the first dot, so "A.B" gives "B"; a
                    // value without a dot makes Split('.')[1] throw.
                    string enumIndicatorKey = vals[0].Split('.')[1].Trim();
                    string lineNum = vals[1].Trim();
                    string lineSign = vals[2].Trim();

                    // FindIndex gives -1 when no enum entry has that name.
                    declareVarBlock.BlockInformation.ClassInfo.Constructor.Arguments[0].ValSelectedIndex = (declareVarBlock.BlockInformation.ClassInfo.Constructor.Arguments[0].InputCollection as
                        List<EnumHelper>).FindIndex(x => x.Name.Equals(enumIndicatorKey));
                    declareVarBlock.BlockInformation.ClassInfo.Constructor.Arguments[0].ValStr = enumIndicatorKey;
                    declareVarBlock.BlockInformation.ClassInfo.Constructor.Arguments[1].ValStr = lineNum;
                    // Surrounding quotes are trimmed and added again, so both abc and "abc" become
                    // "abc".
                    declareVarBlock.BlockInformation.ClassInfo.Constructor.Arguments[2].ValStr = "\"" + lineSign.Trim('"') + "\"";
                }



                // The rows are built after the parsed values are set, so they show them.
                foreach (var item in declareVarBlock.BlockInformation.ClassInfo.Constructor.Arguments)
                {
                    declareVarBlock.BlockInformation.BlockProps.Add(new BlockProperty()
                    {
                        PropertyDisplayName = item.ArgName,
                        PropertyInputType = item.PropertyInputType,
                        InputCollection = item.InputCollection,
                        ValStr = item.ValStr,
                        ValSelectedIndex = item.ValSelectedIndex,
                        PropertyKey = item.GetHashCode().ToString(),
                        RelatedArg = item
                    });
                }
                //объявление переменной
                BlockInfo saveDeclVar = SaveIndicator(varName);
                // Adds the declaration block's context-menu entry for the indicator.
                DataProvider.ConstTab.AddContextMenuVarButton(declareVarBlock, saveDeclVar);
                // Links the saved indicator back to the declaration's block info.
                saveDeclVar.BlockBaseInfo.RelatedDeclareVar = declareVarBlock.BlockInformation;

                // The indicator is registered with VarTracker after the back link is set.
                VarTracker.SaveVariable(saveDeclVar);

                // Same lineNum lookup chain as the user path: the selected index of argument 0,
                // then the Script_EnumIndicators name, then the IndicatorLines entry, with the
                // first line as default.
                saveDeclVar.BlockProps.Find(x => x.PropertyKey.Contains("lineNum")).InputCollection = Helper.IndicatorLines[
                        ClassLibrary.Script_EnumIndicators[declareVarBlock.BlockInformation.ClassInfo.Constructor.Arguments[0].ValSelectedIndex].Name];
                saveDeclVar.BlockProps.Find(x => x.PropertyKey.Contains("lineNum")).ValStr =
                    Helper.IndicatorLines[ClassLibrary.Script_EnumIndicators[declareVarBlock.BlockInformation.ClassInfo.Constructor.Arguments[0].ValSelectedIndex].Name][0].Name;

                return declareVarBlock;
            }
            catch (Exception er) { MessageBox.Show(er.Message + "\n " + er.StackTrace); return null; }
        }


        /// <summary>
        /// Создает сохраненную переменную индикатор
        /// </summary>
        /// <param name="varName"></param>
        /// <returns></returns>
        public BlockInfo SaveIndicator(string varName, string listIndex = null)
        {
            // An existing element with this Id is returned as is, without the indicator properties
            // added below.
            if (CurrentElements.Where(x => x.Id == varName).Any())
            {
                return CurrentElements.Find(x => x.Id == varName);
            }

            // A new Indicator entry in the user category, titled by its name and starting from the
            // base properties.
            BlockInfo declaredVar = new BlockInfo()
            {
                Id = varName,
                Category = (int)Helper.CategoryType.UserCategory,
                BlockType = (int)Helper.BlockType.Indicator,
                BlockProps = BlockInfo.GetBaseProps(),
                BlockBaseInfo = new BlockBaseInformation()
                {
                    DefaultTitle = varName,
                    Description = "Переменная " + varName + " созданая пользователем",
                    VarName = varName
                }
            };

            // One optional index argument; listIndex becomes its initial text.
            declaredVar.Arguments = new List<Argument> { new Argument()
            {
                ArgName = "listIndex",
                DataType = (int)Helper.DataType.lmdMathObject,
                ValStr = listIndex,
                BlockArgDisplayName = "Индекс",
                HasDefaultValue = true
            }};

            // The two fields an indicator reference can read; both are marked as line-indicator
            // lists.
            FieldDropDownList priceSeries = new FieldDropDownList()
            {
                DisplayName = "Серия значений",
                Name = "PriceSeries",
                DataType = (int)Helper.DataType.List,
                IsLinesIndicators = true
            };
            // Second field choice: the line parameter.
            FieldDropDownList priceValue = new FieldDropDownList()
            {
                DisplayName = "Параметр линии",
                Name = "LineParam",
                DataType = (int)Helper.DataType.List,
                IsLinesIndicators = true
            };
            // The "selectedField" selector starts on the first choice, PriceSeries, at index 0.
            declaredVar.BlockProps.Add(new BlockProperty()
            {
                PropertyInputType = (int)Helper.InputTypes.ComboBox,
                InputCollection = new List<FieldDropDownList>()
                { priceSeries, priceValue},
                SelectedItem = priceSeries,
                PropertyDisplayName = "Выбраное поле",
                ValSelectedIndex = 0,
                ValStr = "PriceSeries",
                PropertyKey = "selectedField"

            });

            // "lineNum" starts with no options; the declaration creators fill its InputCollection
            // and ValStr afterwards.
            declaredVar.BlockProps.Add(new BlockProperty()
            {
                PropertyInputType = (int)Helper.InputTypes.ComboBox,
                PropertyDisplayName = "Номер линии",
                PropertyKey = "lineNum",
            });
            // The list-operation selector for this block type. The line after this one removes
            // every operation whose text contains delete, add or insert, so an indicator only
            // offers read operations.
            BlockProperty listProp = Helper.GetListProp(declaredVar.BlockType);

            (listProp.InputCollection as List<string>).RemoveAll(x => x.Contains("Удалить") || x.Contains("Добавить") || x.Contains("Вставить"));
            // Added after the two selectors, so it comes last in the property list.
            declaredVar.BlockProps.Add(listProp);

            // Registered under "Переменные в коде" in the combo box and in both lists.
            DataProvider.ConstTab.CmbxFunctions.ItemsSource.OfType<FunctionCategoryModel>().ToList().Find(x => x.Name == "Переменные в коде").Items.Add(declaredVar);
            CurrentElements.Add(declaredVar);
            CurrentVars.Add(declaredVar);
            return declaredVar;
        }

        /// <summary>
        /// Создает индикатор-список 
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateIndicatorObjFromCode(string blockId,
            string listProp = "index",
            List<ConstBlock> indexBlocks = null,
            string lineNum = null,
            int selectedFieldIndex = 0)
        {
            ConstBlock declareVarBlock = CreateBlockById(blockId);
            BlockInfo currentInfo = declareVarBlock.BlockInformation;
            // Runs only for blocks that have a "listProp" selector.
            if (BlockLanguage.GetProp(declareVarBlock, "listProp") != null)
            {
                List<string> propListProp = currentInfo.BlockProps.Find(x => x.PropertyKey.Equals("listProp")).InputCollection as List<string>;
                // s is null when listProp is not one of the options; IndexOf then stores -1 as the
                // selected index.
                string s = propListProp.Find(x => x.Equals(listProp));

                currentInfo.BlockProps.Find(x => x.PropertyKey.Equals("listProp")).SelectedItem = s;
                currentInfo.BlockProps.Find(x => x.PropertyKey.Equals("listProp")).ValSelectedIndex = propListProp.IndexOf(s);
                currentInfo.BlockProps.Find(x => x.PropertyKey.Equals("listProp")).ValStr = s;
            }

            // lineNum is a position in the List<IndicatorDropDown> options; "1" selects the second
            // line, and non-numeric text makes int.Parse throw.
            if (BlockLanguage.GetProp(declareVarBlock, "lineNum") != null && lineNum != null)
            {
                BlockLanguage.GetProp(declareVarBlock, "lineNum").SelectedItem = (BlockLanguage.GetProp(declareVarBlock, "lineNum").InputCollection as List<IndicatorDropDown>)[int.Parse(lineNum)];
                BlockLanguage.GetProp(declareVarBlock, "lineNum").ValStr = (BlockLanguage.GetProp(declareVarBlock, "lineNum").SelectedItem as IndicatorDropDown).Name;
                BlockLanguage.GetProp(declareVarBlock, "lineNum").ValSelectedIndex = int.Parse(lineNum);
            }

            // selectedFieldIndex picks from the FieldDropDownList options; the default 0 is the
            // first option.
            if (BlockLanguage.GetProp(declareVarBlock, "selectedField") != null)
            {
                BlockLanguage.GetProp(declareVarBlock, "selectedField").SelectedItem = (BlockLanguage.GetProp(declareVarBlock, "selectedField").InputCollection as List<FieldDropDownList>)[selectedFieldIndex];
                BlockLanguage.GetProp(declareVarBlock, "selectedField").ValStr = (BlockLanguage.GetProp(declareVarBlock, "selectedField").SelectedItem as FieldDropDownList).Name;
                BlockLanguage.GetProp(declareVarBlock, "selectedField").ValSelectedIndex = selectedFieldIndex;
            }

            // The argument panel is built after the properties are set.
            BlockVisual.BlockAddArgStpl(declareVarBlock, DataProvider, null);

            // Given index blocks replace everything in the first argument panel, its default
            // content included.
            if (indexBlocks != null)
            {
                ArgumentControl arg = declareVarBlock.StplForArgs.Children[0] as ArgumentControl;
                CustomStackPanel sp = arg.customStpl;
                sp.Children.Clear();
                indexBlocks.ForEach(x => sp.Children.Add(x));
            }

            BlockVisual.BlockUpdateTitle(declareVarBlock);

            return declareVarBlock;
        }



        #endregion

        #region Объект класса

        /// <summary>
        /// Создает объекты классов
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateIndicatorObjFromUser(string blockId)
        {
            // Indicator references from the user take template defaults and get only their
            // argument panel.
            ConstBlock declareVarBlock = CreateBlockById(blockId);
            BlockInfo currentInfo = declareVarBlock.BlockInformation;


            BlockVisual.BlockAddArgStpl(declareVarBlock, DataProvider, null);
            return declareVarBlock;
        }

        /// <summary>
        /// Создает Candle
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateCandle(string blockId,
            string list = null,
            List<ConstBlock> indexBlocks = null)
        {
            // The argument panel is built before the series is chosen.
            ConstBlock declareVarBlock = CreateBlockById(blockId);
            BlockInfo currentInfo = declareVarBlock.BlockInformation;

            BlockVisual.BlockAddArgStpl(declareVarBlock, DataProvider, null);
            // The series is chosen as the first option whose CandleId contains the id
            // BlockLanguage.GenerateId makes from the list text.
            if (list != null)
            {
                BlockProperty prop = BlockLanguage.GetProp(declareVarBlock, "candle_series");
                CandleSeriesDropDownList candle = (prop.InputCollection as List<CandleSeriesDropDownList>)
                    .Find(x => x.CandleId.Contains(BlockLanguage.GenerateId(list)));

                // The chosen series is applied through PropValUpdate.UpdateValDropDown.
                PropValUpdate.UpdateValDropDown(prop, candle, declareVarBlock);
            }
            // Given index blocks replace the contents of the first argument panel.
            if (indexBlocks != null)
            {
                ArgumentControl arg = declareVarBlock.StplForArgs.Children[0] as ArgumentControl;
                CustomStackPanel sp = arg.customStpl;
                sp.Children.Clear();
                indexBlocks.ForEach(x => sp.Children.Add(x));
            }
            return declareVarBlock;
        }


        /// <summary>
        /// Создает сохраненный объект
        /// </summary>
        /// <param name="varName"></param>
        /// <param name="declareVar"></param>
        /// <returns></returns>
        public BlockInfo SaveClassObj(string varName, BlockInfo declareVar)
        {
            // The duplicate-name rule of the other Save* methods applies here too.
            if (CurrentElements.Where(x => x.Id == varName).Any())
            {
                return CurrentElements.Find(x => x.Id == varName);
            }

            // The saved object shares the declaration's ClassInfo object, so changes to that class
            // info through either one are seen by both.
            BlockInfo declaredVar = new BlockInfo()
            {
                Id = varName,
                ClassInfo = declareVar.ClassInfo,
                Category = (int)Helper.CategoryType.UserCategory,
                BlockType = (int)Helper.BlockType.ClassVar,
                BlockProps = BlockInfo.GetBaseProps(),
                BlockBaseInfo = new BlockBaseInformation()
                {
                    DefaultTitle = varName,
                    DataType = declareVar.BlockBaseInfo.DataType,
                    Description = $"Переменная созданая пользователем",
                    VarName = varName
                }
            };

            // Objects with a class get that class's change property after the base properties.
            if (declareVar.ClassInfo != null)
            {
                declaredVar.BlockProps.Add(declareVar.ClassInfo.ClassChangeProp);
            }


            // Registered under "Переменные в коде" in the combo box and in both lists.
            DataProvider.ConstTab.CmbxFunctions.ItemsSource.OfType<FunctionCategoryModel>().ToList().Find(x => x.Name == "Переменные в коде").Items.Add(declaredVar);
            CurrentElements.Add(declaredVar);
            CurrentVars.Add(declaredVar);
            return declaredVar;
        }


        /// <summary>
        /// Создает объявление объекта класса
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateClassObj(string blockId, BlockInfo declareVar)
        {
            // Only the declaration's class change property is added to the template block.
            ConstBlock declareVarBlock = CreateBlockById(blockId);
            BlockInfo currentInfo = declareVarBlock.BlockInformation;

            if (declareVar.ClassInfo != null)
            {
                declareVarBlock.BlockInformation.BlockProps.Add(declareVar.ClassInfo.ClassChangeProp);
            }



            return declareVarBlock;
        }
        #endregion

        #region Переменная-значение

        /// <summary>
        /// Заполняет аргументы подходящего конструктора значениями из кода
        /// </summary>
        /// <param name="vals"></param>
        /// <param name="matchConst"></param>
        private BlockInfo DealWithConst(List<string> vals, BlockInfo matchConst)
        {
            // Fills the given overload in place and returns that same object; nothing is copied.
            BlockInfo matchBlock = matchConst;
            List<Argument> matchBlockArgs = matchBlock.Arguments;
            // Arguments and vals are matched by position, so vals needs at least as many entries
            // as the overload has arguments.
            for (int i = 0; i < matchBlockArgs.Count; i++)
            {
                // List arguments keep only the text BlockLanguage.GetStrBetweenStr takes between
                // "{" and "}".
                if (matchBlockArgs[i].DataType.Equals((int)Helper.DataType.List))
                {
                    string listVal = BlockLanguage.GetStrBetweenStr(vals[i], "{", "}");
                    matchBlockArgs[i].ValStr = listVal;
                    continue;
                }

                // lmdEnum values are looked up by exact text in a List<string>; an unknown value
                // gives index -1 but its text is still stored.
                if (matchBlockArgs[i].DataType.Equals((int)Helper.DataType.lmdEnum))
                {
                    matchBlockArgs[i].ValSelectedIndex = (matchBlockArgs[i].InputCollection as List<string>).IndexOf(vals[i]);
                    matchBlockArgs[i].ValStr = vals[i];
                    continue;
                }

                // EnumHelp values are matched on the part after the first dot, so "A.B" is found
                // by name "B", while ValStr keeps the full "A.B".
                if (matchBlockArgs[i].DataType.Equals((int)Helper.DataType.EnumHelp))
                {
                    matchBlockArgs[i].ValSelectedIndex = (matchBlockArgs[i].InputCollection as List<EnumHelper>).FindIndex(x=>x.Name.Equals(vals[i].Split('.')[1]));
                    matchBlockArgs[i].ValStr = vals[i];
                    continue;
                }

                // String arguments drop the quotes around them, so "abc" becomes abc.
                if (matchBlockArgs[i].DataType.Equals((int)Helper.DataType.lmdString))
                {
                    matchBlockArgs[i].ValStr = vals[i].Trim('"') ?? "";
                    continue;
                }

                // Time arguments read three comma-separated integers between parentheses as hours,
                // minutes and seconds. For example "(9, 30, 0)" becomes 9:30:00 on the fixed date
                // in the DateTime call; fewer parts or non-numbers throw.
                if (matchBlockArgs[i].DataType.Equals((int)Helper.DataType.Time))
                {
                    string[] times = BlockLanguage.GetStrBetweenStr(vals[i], "(", ")").Split(',');
                    matchBlockArgs[i].TimeOnly = new DateTime(1800, 1, 1, int.Parse(times[0].Trim()), int.Parse(times[1].Trim()), int.Parse(times[2].Trim()));
                    continue;
                }


                // Any other data type keeps the raw text.
                matchBlockArgs[i].ValStr = vals[i];

            }
            return matchBlock;
        }




        /// <summary>
        /// Создает значение 
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateValueFromUser(string blockId)
        {
            ConstBlock valueBlock = CreateBlockById(blockId);
            BlockInfo currentInfo = valueBlock.BlockInformation;
            // Time, Double, Integer, String and every unlisted type share the editable text path;
            // List gets an argument panel and DateTime gets nothing extra.
            switch (valueBlock.BlockInformation.BlockBaseInfo.ValueDataType)
            {
                case (int)Helper.DataType.Time:
                case (int)Helper.DataType.Double:
                case (int)Helper.DataType.Integer:
                case (int)Helper.DataType.String:
                default:
                    {
                        // Double-clicking the block makes its text box editable
                        // (Block_MouseDoubleClick).
                        valueBlock.MouseDoubleClick += Block_MouseDoubleClick;


                        // The plain title text is hidden and the argument panel shown, so the
                        // value box takes the title's place.
                        valueBlock.forText.Visibility = Visibility.Collapsed;
                        valueBlock.StplForArgs.Visibility = Visibility.Visible;

                        // The box is bound to the "val" property; Boolean values get no box and
                        // edit only through their properties.
                        TextBox val = CreateTxtBoxForVal(valueBlock);
                        if (!valueBlock.BlockInformation.BlockBaseInfo.ValueDataType.Equals((int)Helper.DataType.Boolean)
                           )
                        {
                            valueBlock.StplForArgs.Children.Add(val);
                        }

                        // Adds an "Редактировать" item to the block's "cmForBlock" context menu;
                        // FindResource throws if that resource is missing.
                        MenuItem menuItem = new MenuItem()
                        {
                            Name = "menuItem",
                            Header = "Редактировать"
                        };

                        // Clicking the menu item makes the text box editable (EnableEditing).
                        menuItem.Click += EnableEditing;
                        (valueBlock.FindResource("cmForBlock") as ContextMenu).Items.Add(menuItem);

                        break;
                    }
                case(int)Helper.DataType.List:
                    {
                        // List values get an argument panel built by BlockVisual instead of a text
                        // box.
                        BlockVisual.BlockAddArgStpl(valueBlock, DataProvider,null);
                        break;
                    }
                case (int)Helper.DataType.DateTime:
                    {
                        break;
                    }
                    
            }

            // The title is refreshed after the editing controls are set up.
            BlockVisual.BlockUpdateTitle(valueBlock);
            return valueBlock;
        }


     

        /// <summary>
        /// Unlike CreateValueFromUser, every type takes the text-box path here; the template must
        /// have a "val" property.
        /// </summary>
        public ConstBlock CreateValueFromCode(string blockId, string val)
        {
            ConstBlock valueBlock = CreateBlockById(blockId);

            // Double-clicking makes the text box editable, as in the user path.
            valueBlock.MouseDoubleClick += Block_MouseDoubleClick;
            BlockInfo currentInfo = valueBlock.BlockInformation;

               valueBlock.forText.Visibility = Visibility.Collapsed;

               // The parsed value is stored before the box is built, so the binding shows it
               // straight away.
               BlockLanguage.GetProp(valueBlock, "val").ValStr = val;

               valueBlock.StplForArgs.Visibility = Visibility.Visible;

               // As in the user path, Boolean values get no text box.
               TextBox txtForVal = CreateTxtBoxForVal(valueBlock);

                if (!valueBlock.BlockInformation.BlockBaseInfo.ValueDataType.Equals((int)Helper.DataType.Boolean))
                {
                    valueBlock.StplForArgs.Children.Add(txtForVal);
                }
            

            MenuItem menuItem = new MenuItem()
            {
                Name = "menuItem",
                Header = "Редактировать"
            };

            // The edit item is inserted at the top of the context menu here, while
            // CreateValueFromUser appends it.
            menuItem.Click += EnableEditing;
            (valueBlock.FindResource("cmForBlock") as ContextMenu).Items.Insert(0, menuItem);
            

            return valueBlock;
        }

        private TextBox CreateTxtBoxForVal(ConstBlock block)
        {
            // The box starts hit-test invisible so clicks reach the block for dragging and
            // selection; double-click or the menu item turn it on.
            TextBox valTextBlock = new TextBox()
            {
                FontSize = block.InitialFontSize,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(3, 0, 3, 0),
                IsHitTestVisible = false
            };
            // Restricts the characters that can be typed, using PropertyRow's static handler.
            valTextBlock.PreviewTextInput += View.Contorols.PropertyRow.txtBox_PreviewTextInputRestrictedSymbolsStatic;
            // Leaving the box makes it hit-test invisible again.
            valTextBlock.LostFocus += TxtBoxVal_LostFocus;
            // Two-way binding to the "val" property's ValStr, updated on every keystroke, so the
            // stored value follows the typing.
            Binding b = new Binding();
            b.Path = new PropertyPath("ValStr");
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            b.Source = BlockLanguage.GetProp(block, "val");

            valTextBlock.SetBinding(TextBox.TextProperty, b);
            // The argument panel's margin is cleared so the box sits tight inside the block.
            block.StplForArgs.Margin = new Thickness(0);

            // The caller adds the box to the panel; nothing here adds it.
            return valTextBlock;
        }


        private void EnableEditing(object sender, RoutedEventArgs e)
        {
            // The sender is the "Редактировать" menu item; its ContextMenu's PlacementTarget is
            // the block that was right-clicked.
            MenuItem menu = sender as MenuItem;

            ConstBlock callingBlock = new ConstBlock(DataProvider);
            if (menu != null)
            {
                callingBlock = (menu.Parent as ContextMenu).PlacementTarget as ConstBlock;
            }

            // Child 0 of the argument panel is the value text box added by the value creators; it
            // is enabled and focused for typing.
            callingBlock.StplForArgs.Children[0].IsHitTestVisible = true;
            callingBlock.StplForArgs.Children[0].Focus();
        }

        /// <summary>
        /// Same as EnableEditing, but the block comes straight from the double-click sender.
        /// </summary>
        private void Block_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            (sender as ConstBlock).StplForArgs.Children[0].IsHitTestVisible = true;
            (sender as ConstBlock).StplForArgs.Children[0].Focus();
        }

        /// <summary>
        /// Switching hit testing off again gives mouse input back to the block.
        /// </summary>
        private void TxtBoxVal_LostFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).IsHitTestVisible = false;
        }

        #endregion

        #region Функции и методы


        /// <summary>
        /// Созадет блок-функцию
        /// </summary>
        /// <param name="blockId"></param>
        /// <param name="blockInfo"></param>
        public ConstBlock CreateFunctionFromUser(string blockId, BlockInfo blockInfo = null)
        {
            try
            {
                // blockInfo is used only when no template matches blockId.
                ConstBlock function = CreateBlockById(blockId, blockInfo);
                BlockInfo currentInfo = function.BlockInformation;

                // Arguments that are not filled in place become property rows keyed by the
                // transliterated argument name; in-place ones are shown in the argument panel
                // built below.
                foreach (var item in function.BlockInformation.Arguments)
                {
                    if (!item.UserInputType.Equals((int)Helper.ArgInputType.InPlaceArg))
                    {
                        function.BlockInformation.BlockProps.Add(new BlockProperty()
                        {
                            PropertyDisplayName = item.ArgName,
                            PropertyInputType = item.PropertyInputType,
                            InputCollection = item.InputCollection,
                            ValStr = item.ValStr,
                            ValSelectedIndex = item.ValSelectedIndex,
                            PropertyKey = Translator.GetTranslit(item.ArgName),
                            RelatedArg = item
                        });
                    }
                }
                // The panel is built after the rows exist.
                BlockVisual.BlockAddArgStpl(function, DataProvider, null);

                return function;
            }

            catch (Exception exp) { MessageBox.Show(exp.Message + "\n " + exp.StackTrace); return null; }
        }


        /// <summary>
        /// Созадет блок-функцию
        /// </summary>
        /// <param name="blockId"></param>
        /// <param name="argBlocks"></param>
        /// <param name="strArgs"></param>
        /// <param name="blockInfo"></param>
        public ConstBlock CreateFunctionFromCode(string blockId,
            List<List<ConstBlock>> argBlocks = null,
            List<string> strArgs = null,
            BlockInfo blockInfo = null)
        {
            // blockInfo is the fallback template, as in CreateFunctionFromUser.
            ConstBlock function = CreateBlockById(blockId, blockInfo);

            if (function == null)
            {
                return null;
            }
            BlockInfo currentInfo = null;
            currentInfo = function.BlockInformation;
            // Without argument blocks the function gets its default argument panel and a refreshed
            // title.
            if (argBlocks == null)
            {
                BlockVisual.BlockAddArgStpl(function, DataProvider, null);
                BlockVisual.BlockUpdateTitle(function);
                return function;
            }
            else
            {
                // With several overloads, the first one whose argument count equals the number of
                // argument groups replaces the block's info. For example, 2 groups with overloads
                // of 1 and 2 arguments choose the 2-argument one.
                if (currentInfo.BlockBaseInfo.Overloads.Count > 1)
                {
                    function.BlockInformation = currentInfo.BlockBaseInfo.Overloads.Find(
                       x => x.Arguments.Count == argBlocks.Count);
                    currentInfo = function.BlockInformation;
                    // Property rows are built from the chosen overload's arguments that are not
                    // filled in place.
                    foreach (var item in function.BlockInformation.Arguments)
                    {
                        if (!item.UserInputType.Equals((int)Helper.ArgInputType.InPlaceArg))
                        {
                            function.BlockInformation.BlockProps.Add(new BlockProperty()
                            {
                                PropertyDisplayName = item.ArgName,
                                PropertyInputType = item.PropertyInputType,
                                InputCollection = item.InputCollection,
                                ValStr = item.ValStr,
                                ValSelectedIndex = item.ValSelectedIndex,
                                PropertyKey = Translator.GetTranslit(item.ArgName),
                                RelatedArg = item
                            });
                        }
                    }
                    // The parsed argument blocks fill the panel in order.
                    BlockVisual.BlockAddArgStpl(function, DataProvider, argBlocks);

                    // strArgs lines up with Arguments by index; empty entries are skipped. String
                    // arguments are re-quoted, so abc and "abc" both become "abc"; other types
                    // keep the text.
                    if (strArgs != null)
                        for (int i = 0; i < strArgs.Count; i++)
                        {
                            if (!string.IsNullOrEmpty(strArgs[i]))
                            {
                                if (currentInfo.Arguments[i].DataType.Equals((int)Helper.DataType.String))
                                {
                                    currentInfo.Arguments[i].PrefixValStr = "\"" + strArgs[i].Trim('"') + "\"";
                                }
                                else
                                {
                                    currentInfo.Arguments[i].PrefixValStr = strArgs[i];
                                }

                            }
                        }

                    return function;
                }
                else
                {
                    // With a single overload no property rows are added; only the panel and the
                    // prefix texts are set.
                    BlockVisual.BlockAddArgStpl(function, DataProvider, argBlocks);
                    if (strArgs != null)
                        for (int i = 0; i < strArgs.Count; i++)
                        {
                            if (!string.IsNullOrEmpty(strArgs[i]))
                            {
                                if (currentInfo.Arguments[i].DataType.Equals((int)Helper.DataType.String))
                                {
                                    currentInfo.Arguments[i].PrefixValStr = "\"" + strArgs[i].Trim('"') + "\"";
                                }
                                else
                                {
                                    currentInfo.Arguments[i].PrefixValStr = strArgs[i];
                                }
                            }
                        }
                    BlockVisual.BlockUpdateTitle(function);
                    return function;
                }

            }
        }
        #endregion

        #region Прочее

        /// <summary>
        /// Создает enum-подобный блок
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateEnum(string blockId)
        {
            // An enum block needs no setup beyond the template.
            ConstBlock enumBlock = CreateBlockById(blockId);

            BlockInfo currentInfo = enumBlock.BlockInformation;

            return enumBlock;
        }

        /// <summary>
        /// Создает декларацию класса
        /// </summary>
        /// <param name="blockId"></param>
        /// <param name="isField">Создать с параметров полей</param>
        /// <param name="argList">Аргументы конструктора</param>
        /// <param name="fieldNameList">Отображаемые поля</param>
        public ConstBlock CreateDeclareClass(string blockId,
            bool isField = false,
            List<List<ConstBlock>> argList = null,
            List<string> fieldNameList = null)
        {
            ConstBlock classDeclaration = CreateBlockById(blockId);

            BlockInfo currentInfo = new BlockInfo();
            currentInfo = classDeclaration.BlockInformation;

            // LambadaList declarations skip the constructor setup; all others take the
            // constructor's argument list as the block's own before the panel is built.
            if (!currentInfo.BlockBaseInfo.DataType.Equals((int)Helper.DataType.LambadaList))
            {
                currentInfo.Arguments = currentInfo.ClassInfo.Constructor.Arguments;
                BlockVisual.BlockAddArgStpl(classDeclaration, DataProvider, null);

                // The overload selector is added whenever Overloads is non-null, even with a
                // single entry.
                if (currentInfo.ClassInfo.Constructor.BlockBaseInfo.Overloads != null)
                {
                    classDeclaration.BlockInformation.BlockProps.Add(new BlockProperty()
                    {
                        PropertyKey = "overload",
                        PropertyDisplayName = "Варианты",
                        PropertyInputType = (int)Helper.InputTypes.ListOfSimilarBlockOverloads,
                        InputCollection = currentInfo.ClassInfo.Constructor.BlockBaseInfo.Overloads,
                    });
                }
            }

            // Argument groups are placed only when the caller parsed some.
            if (argList != null)
            {
                if (isField)
                {
                    // Field mode: "is_field_input" is switched on, then one "is_display_<name>"
                    // flag per field. For example, fields "a" and "b" set is_display_a and
                    // is_display_b, then panels 0 and 1 get argList[0] and argList[1].
                    PropValUpdate.UpdateBoolVal(
                        BlockLanguage.GetProp(classDeclaration, "is_field_input"),
                        true, classDeclaration);
                    for (int i = 0; i < fieldNameList.Count; i++)
                    {
                        string item = fieldNameList[i];
                        PropValUpdate.UpdateBoolVal(
                            BlockLanguage.GetProp(classDeclaration, "is_display_" + item),
                            true, classDeclaration);
                    }
                    // The panels are read by index only after all flags are set; fieldNameList
                    // must not be null and argList needs at least as many groups.
                    for (int i = 0; i < fieldNameList.Count; i++)
                    {
                        List<ConstBlock> nestedArgList = argList[i];
                        ArgumentControl argControl = classDeclaration.StplForArgs.Children[i] as ArgumentControl;
                        nestedArgList.ForEach(x => argControl.customStpl.Children.Add(x));
                    }
                }
                else
                {

                    // Constructor mode: the first overload with as many arguments as there are
                    // groups is selected, then its panels are filled.
                    BlockInfo currentConst = currentInfo.ClassInfo.Constructor.BlockBaseInfo.Overloads.Find(x=>x.Arguments.Count==argList.Count);
                    PropValUpdate.UpdateValDropDown(BlockLanguage.GetProp(classDeclaration, "overload"), currentConst, classDeclaration);
                    for (int i = 0; i < argList.Count; i++)
                    {
                    

                        // Blocks are added to whatever each panel already holds; unlike the
                        // indicator and position creators, nothing is cleared first.
                        ArgumentControl argControl = classDeclaration.StplForArgs.Children[i] as ArgumentControl;
                        argList[i].ForEach(x => argControl.customStpl.Children.Add(x));
                    }
                }
            }
            return classDeclaration;
        }


        /// <summary>
        /// Создает метод класса
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateMethod(string blockId, string methodCode = null)
        {
            // The method's code name, display name, parameters and save-menu item all come from
            // this block's properties.
            ConstBlock methodBlock = CreateBlockById(blockId);

            BlockInfo currentInfo = methodBlock.BlockInformation;
            BlockProperty nameMethodProp = BlockLanguage.GetProp(methodBlock, "method_name");

            BlockProperty methodCodeProp = BlockLanguage.GetProp(methodBlock, "method_csharp");
            //обновление title
            string methodName = methodCodeProp.ValStr ?? $"method_{CurrentMethods.Count}";
            // A given methodCode is used as the code name; otherwise it is "method_" plus
            // CurrentMethods.Count, so with 2 methods saved it is "method_2".
            methodName = methodCode ?? $"method_{CurrentMethods.Count}";
            methodCodeProp.ValStr = methodName;

            string varName = $"Метод {CurrentMethods.Count}";
            // The display name keeps the property's existing text; otherwise it is "Метод" plus
            // the method count.
            varName = nameMethodProp.ValStr ?? $"Метод {CurrentMethods.Count}";
            nameMethodProp.ValStr = varName;
            currentInfo.BlockBaseInfo.SuggestCode = $"method_{CurrentMethods.Count}";
            // Registers a function block with an id made from the code name, the display name, the
            // description (empty if unset), the code name as its code and no arguments.
            BlockInfo declaredMethod = Initialization.SetFunctionBlock(Helper.CategoryType.UserCategory,
                BlockLanguage.GenerateId(methodName), varName, BlockLanguage.GetProp(methodBlock, "method_desc").ValStr ?? "", methodName, new List<Argument>());

            // Methods go in the "Методы в коде" category, which must exist.
            DataProvider.ConstTab.CmbxFunctions.ItemsSource.OfType<FunctionCategoryModel>().ToList().Find(x => x.Name == "Методы в коде").Items.Add(declaredMethod);
            // Marks the registered function as a method function.
            declaredMethod.BlockBaseInfo.isMethodFunc = true;
            // CurrentMethods grows here, which changes the default names of later methods.
            CurrentElements.Add(declaredMethod);
            CurrentMethods.Add(declaredMethod);

            // Links the method back to its declaration block's info.
            declaredMethod.BlockBaseInfo.RelatedDeclareVar = methodBlock.BlockInformation;

            // The method is registered with VarTracker after the back link is set.
            VarTracker.SaveVariable(declaredMethod);

            // An unset "param_count" counts as 0; non-numeric text makes int.Parse throw.
            int countMethodParam = int.Parse(BlockLanguage.GetProp(methodBlock, "param_count").ValStr ?? "0");
            if (countMethodParam > 0)
            {

                // Each parameter i is saved as a variable under the text of "var_name_i" and then
                // given VarName "param{i}". For example, names "x" and "y" become entries x and y
                // with VarNames param0 and param1; an existing Id returns that element, which is
                // then changed.
                for (int i = 0; i < countMethodParam; i++)
                {

                    BlockProperty prop = BlockLanguage.GetProp(methodBlock, string.Format("var_name_{0}", i));

                    BlockInfo decParam = DataProvider.ConstTab.BlockCreator.SaveVariable(prop.ValStr ?? "", methodBlock.BlockInformation);
                    decParam.BlockBaseInfo.VarName = $"param{i}";
                    decParam.BlockBaseInfo.DefaultTitle = prop.ValStr;
                    decParam.BlockBaseInfo.RelatedDeclareVar = methodBlock.BlockInformation;
                    // Parameters are registered through VarTracker.SaveParam, not SaveVariable.
                    VarTracker.SaveParam(decParam);
                }
            }

            //контекстное меню для сохранения метода
            MenuItem menuItemSaveMethod = new MenuItem()
            {
                Name = "menuItemSaveMethod",
                Header = "Сохранить шаблон метода"
            };

            // The save item stores the method body as a template (MenuItemSaveMethod_Click).
            menuItemSaveMethod.Click += MenuItemSaveMethod_Click;

            (methodBlock.FindResource("cmForBlock") as ContextMenu).Items.Add(menuItemSaveMethod);
            return methodBlock;
        }


        /// <summary>
        /// Создает класс
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateClass(string blockId)
        {
            ConstBlock classBlock = CreateBlockById(blockId);

            BlockInfo currentInfo = classBlock.BlockInformation;
            // The class is added before its default name is made, so the first class is named
            // "class1", while methods count before adding.
            CurrentClasses.Add(currentInfo);


            BlockProperty classNameProp = BlockLanguage.GetProp(classBlock, "class_name");
            //обновление title

            string varName = $"class{CurrentClasses.Count}";
            // An existing "class_name" text is kept; only an unset name gets the default.
            varName = classNameProp.ValStr ?? $"class{CurrentClasses.Count}";
            classNameProp.ValStr = varName;

            return classBlock;
        }

        /// <summary>
        /// Сохраняем блочное представление метода в  ДатаФабрике
        /// </summary>
        private void MenuItemSaveMethod_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menu = sender as MenuItem;
            if (menu != null)
            {
                // The method block is the right-clicked target of the menu.
                ConstBlock methodBlock = (menu.Parent as ContextMenu).PlacementTarget as ConstBlock;

                // Brackets holds the left bracket first and the right one last
                // (CreateBracketsAndTabs), so the loop takes the rows strictly between them. For
                // example, brackets in rows 5 and 9 give rows 6, 7 and 8.
                int lastRowIndex = methodBlock.Brackets.First().RowIndex + 1;
                int firstRowIndex = methodBlock.Brackets.Last().RowIndex;
                List<StackPanel> rows = new List<StackPanel>();

                for (int i = lastRowIndex; i < firstRowIndex; i++)
                {
                    // Each ConstTab item is turned into its row control so that its block panel
                    // can be collected.
                    UcRowConstructor row = Helper.RowFromItem(DataProvider.ConstTab.StplConstructorBlocks.Items[i]);
                    rows.Add(row.StplRow);
                }

                // The collected rows and a fixed string argument go to
                // DataProvider.BL.DecryptFromBlocks, and the text it returns is stored with the
                // method.
                string str = DataProvider.BL.DecryptFromBlocks(rows, "-TB)F5qs~@)B4^h&N9[w$Q;HZj&}kUU");
                // The method block and the text are added to ConstTab.JsonDataObj.
                DataProvider.ConstTab.JsonDataObj.AddMethodInfo(methodBlock, str);

            }
        }
        #endregion

        #region Цыкл

        /// <summary>
        /// Создает цыкл 
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateLoopFromUser(string blockId)
        {
            ConstBlock loopBlock = CreateBlockById(blockId);

            BlockInfo currentInfo = loopBlock.BlockInformation;
            // For and ForEach loops get an argument panel and a loop variable; While loops (below)
            // get only the panel.
            if (loopBlock.BlockInformation.BlockBaseInfo.LoopType.Equals((int)Helper.LoopType.For) ||
                loopBlock.BlockInformation.BlockBaseInfo.LoopType.Equals((int)Helper.LoopType.ForEach))
            {
                BlockVisual.BlockAddArgStpl(loopBlock, DataProvider, null);
                // The variable name is a letter counted from 'a' by CurrentVars.Count: 2 variables
                // give "c" and 25 give "z", while 26 or more go past 'z' and give "exampleVal26"
                // and on.
                string varName = ((char)('a' + CurrentVars.Count)).ToString();

                if ((char)('a' + CurrentVars.Count) > 'z')
                {
                    varName = "exampleVal" + CurrentVars.Count;
                }

                //обновление title
                BlockLanguage.SetPropVal(loopBlock, "varName", varName);
                //создание переменной
                loopBlock.BlockInformation.BlockBaseInfo.VarName = varName;
                // The loop variable is saved with the loop block's own data type.
                BlockInfo declaredVar = SaveVariable(varName, currentInfo);

                // Links the loop variable back to the loop's info before it is passed to
                // VarTracker.
                declaredVar.BlockBaseInfo.RelatedDeclareVar = currentInfo;

                VarTracker.SaveVariable(declaredVar);
            }

            if (loopBlock.BlockInformation.BlockBaseInfo.LoopType.Equals((int)Helper.LoopType.While))
            {
                // While loops need only the condition panel.
                BlockVisual.BlockAddArgStpl(loopBlock, DataProvider, null);
            }

            return loopBlock;
        }


        /// <summary>
        /// Создает цыкл, указанный в коде
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateForFromCode(string blockId, List<List<ConstBlock>> args,
            string initVarName)
        {
            // The parsed argument blocks fill the panel; the variable name comes from code.
            ConstBlock loopBlock = CreateBlockById(blockId);

            BlockInfo currentInfo = loopBlock.BlockInformation;
            BlockVisual.BlockAddArgStpl(loopBlock, DataProvider, args);

            string varName = initVarName;


            //обновление title
            BlockLanguage.SetPropVal(loopBlock, "varName", varName);
            //создание переменной
            loopBlock.BlockInformation.BlockBaseInfo.VarName = varName;
            // A null name is saved under the Id "", while the property and VarName keep null.
            BlockInfo declaredVar = SaveVariable(varName ?? "", currentInfo);

            // Links the loop variable back to the loop's info before it is passed to VarTracker.
            declaredVar.BlockBaseInfo.RelatedDeclareVar = currentInfo;

            VarTracker.SaveVariable(declaredVar);

            return loopBlock;
        }
        #endregion

        #region Ветвление


        /// <summary>
        /// Создает ветвление, указанное в коде
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateIfFromCode(string blockId, List<List<ConstBlock>> argBlocks)
        {
            // The condition blocks fill the panel and the title is refreshed.
            ConstBlock ifBlock = CreateBlockById(blockId);

            BlockInfo currentInfo = ifBlock.BlockInformation;

            BlockVisual.BlockAddArgStpl(ifBlock, DataProvider, argBlocks);
            BlockVisual.BlockUpdateTitle(ifBlock);

            return ifBlock;
        }
        #endregion

        /// <summary>
        /// Добавляет блоки {} в контрол
        /// </summary>
        /// <param name="block"></param>
        /// <param name="innerSuggestCode"></param>
        public void CreateBracketsAndTabs(ConstBlock block,
            string innerSuggestCode = null,
            List<int> listNoSuggest = null)
        {
            // The depth before the increment is kept so the three new rows are set one level
            // deeper than the block's row was.
            int originalLoops = block.OriginalRow.AppliedLoops;
            // Marks the block's row as a loop row and adds one level to its depth.
            block.OriginalRow.IsLoop = true;
            block.OriginalRow.AppliedLoops += 1;
            //создание блоков
            List<ConstBlock> brackets = new List<ConstBlock>();
            // Both brackets come from fixed template ids, which also gives them the small MinWidth
            // set in CreateBlockById.
            ConstBlock lbracket = CreateBlockById("l_action_bracket");
            ConstBlock rbracket = CreateBlockById("r_action_bracket");

            // Brackets cannot be deleted on their own.
            lbracket.IsDeletable = false;
            rbracket.IsDeletable = false;

            // The rows are inserted at block row +1, +2 and +3 in this order, giving "{", the
            // inner row, then "}" right under the block; RowIndex must be current.
            int cursor = block.RowIndex;
            UcRowConstructor lbracketPanel = DataProvider.ConstTab.AddRow(cursor + 1);
            UcRowConstructor stplInner = DataProvider.ConstTab.AddRow(cursor + 2);
            UcRowConstructor rbracketPanel = DataProvider.ConstTab.AddRow(cursor + 3);

            // Nothing can be added to the bracket rows.
            lbracketPanel.IsCanAdd = false;
            rbracketPanel.IsCanAdd = false;

            brackets.Add(lbracket);
            brackets.Add(rbracket);

            // The order left then right matters: MenuItemSaveMethod_Click reads First and Last to
            // find the body rows.
            block.Brackets = brackets;

            // Each bracket row is protected from deletion and flagged as left or right.
            ConstructorTab.AddBlockToRow(lbracket, lbracketPanel);

            lbracketPanel.IsDeletable = false;
            lbracketPanel.IsLeftBracket = true;

            ConstructorTab.AddBlockToRow(rbracket, rbracketPanel);
            rbracketPanel.IsDeletable = false;
            rbracketPanel.IsRightBracket = true;

            // Brackets cannot be dragged.
            lbracket.MakeNotDragable();
            rbracket.MakeNotDragable();

            // For a block row at depth 1, the block row becomes 2 and the three new rows are set
            // to 2.
            lbracketPanel.AppliedLoops = originalLoops + 1;
            stplInner.AppliedLoops = originalLoops + 1;
            rbracketPanel.AppliedLoops = originalLoops + 1;
            // 16 is added to the inner row's block-suggestion exclusions, but a given
            // listNoSuggest replaces the whole list, 16 included.
            stplInner.NoSuggestBlockList.Add(16);
            if (innerSuggestCode != null)
            {
                stplInner.SuggestCode = innerSuggestCode;
            }
            if (listNoSuggest != null)
            {
                stplInner.NoSuggestBlockList = listNoSuggest;
            }
        }



        public ConstBlock CreatePositionFromUser(string blockId)
        {
            // Position blocks from the user get only their argument panel.
            ConstBlock positionBlock = CreateBlockById(blockId);

            BlockInfo currentInfo = positionBlock.BlockInformation;

            BlockVisual.BlockAddArgStpl(positionBlock, DataProvider, null);
            return positionBlock;
        }

        public ConstBlock CreatePositionFromCode(string blockId,
            string listProp,
            List<ConstBlock> indexBlocks = null)
        {
            ConstBlock positionBlock = CreateBlockById(blockId);

            BlockInfo currentInfo = positionBlock.BlockInformation;



            // The panel is built first, then the first "listProp" option containing the given text
            // is selected through PropValUpdate.UpdateValDropDown.
            BlockVisual.BlockAddArgStpl(positionBlock, DataProvider, null);
            var b = BlockLanguage.GetProp(positionBlock, "listProp");
            var k =( b.InputCollection
                    as List<string>)
                .Find(c => c.Contains(listProp));

            PropValUpdate
                .UpdateValDropDown(b, k, positionBlock);
            // Given index blocks replace the contents of the first argument panel.
            if (indexBlocks != null)
            {
                ArgumentControl arg = positionBlock.StplForArgs.Children[0] as ArgumentControl;
                CustomStackPanel sp = arg.customStpl;
                sp.Children.Clear();
                indexBlocks.ForEach(x => sp.Children.Add(x));
            }

            return positionBlock;
        }

        /// <summary>
        /// Создает динамическую переменную-список 
        /// </summary>
        /// <param name="blockId"></param>
        public ConstBlock CreateListVariable(string blockId,
            List<ConstBlock> indexBlocks = null,
            string listProp = null)
        {
            ConstBlock declareListVarBlock = CreateBlockById(blockId);
            // Returns null if the block could not be created.
            if (declareListVarBlock == null)
            {
                return null;
            }
            BlockInfo currentInfo = declareListVarBlock.BlockInformation;
            // Replaces the template's arguments with one index argument without a default, which
            // the panel built below displays.
            currentInfo.Arguments = new List<Argument>();
            currentInfo.Arguments.Add(new Argument
            {
                ArgName = "listIndex",
                DataType = (int)Helper.DataType.lmdMathObject,
                BlockArgDisplayName = "Индекс",
                HasDefaultValue = false
            });


            // Used only to turn listProp into an index; the order must match the options from
            // Helper.GetListProp. For example "Количество" gives 1, and unknown text gives -1.
            List<string> opers = new List<string>() {"Индекс","Количество","Список","Значение по индексу","Добавить объект",
            "Вставить объект по индексу", "Удалить объект", "Удалить объект по индексу" };

            // The full operation selector is added here; SaveIndicator removes some operations for
            // indicators.
            currentInfo.BlockProps.Add(Helper.GetListProp(currentInfo.BlockType));
            if (listProp != null)
            {
                BlockLanguage.GetProp(declareListVarBlock, "listProp").ValStr = listProp;
                BlockLanguage.GetProp(declareListVarBlock, "listProp").SelectedItem = listProp;
                BlockLanguage.GetProp(declareListVarBlock, "listProp").ValSelectedIndex = opers.IndexOf(listProp);
            }

            // The panel is built after the arguments are replaced, so it shows the index slot.
            BlockVisual.BlockAddArgStpl(declareListVarBlock, DataProvider, null);

            // Given index blocks replace the contents of the first argument panel.
            if (indexBlocks != null)
            {
                ArgumentControl arg = declareListVarBlock.StplForArgs.Children[0] as ArgumentControl;
                CustomStackPanel sp = arg.customStpl;
                sp.Children.Clear();
                indexBlocks.ForEach(x => sp.Children.Add(x));
            }
            return declareListVarBlock;
        }


        /// <summary>
        /// Creates a new block of the same kind from the source block's Id through the creator for
        /// its BlockType, so declarations get new generated names and registrations rather than
        /// copies.
        /// </summary>
        public ConstBlock RightBlockCreate(ConstBlock tmpBlock)
        {
            ConstBlock block;
            switch (tmpBlock.BlockInformation.BlockType)
            {
                case ((int)Helper.BlockType.WorkingFunction):
                    {
                        block = CreateFunctionFromUser(tmpBlock.BlockInformation.Id);
                        break;
                    }

                case ((int)Helper.BlockType.EditableValue):
                    {
                        block = CreateValueFromUser(tmpBlock.BlockInformation.Id);
                        break;
                    }

                case ((int)Helper.BlockType.UserVariableDeclaration):
                    {
                        block = DataProvider.ConstTab.BlockCreator.CreateDeclareVarFromUser(tmpBlock.BlockInformation.Id);
                        break;
                    }
                case ((int)Helper.BlockType.ClassVarDeclaration):
                    {
                        block = DataProvider.ConstTab.BlockCreator.CreateParamOptDeclareFromUser(tmpBlock.BlockInformation.Id);
                        break;
                    }

                case ((int)Helper.BlockType.IndicatorDeclaration):
                    {
                        block = DataProvider.ConstTab.BlockCreator.CreateIndicatorDeclareFromUser(tmpBlock.BlockInformation.Id);
                        break;
                    }
                case ((int)Helper.BlockType.WorkingCycle):
                    {
                        block = CreateLoopFromUser(tmpBlock.BlockInformation.Id);
                        break;
                    }
                case ((int)Helper.BlockType.DeclareMethod):
                    {
                        block = CreateMethod(tmpBlock.BlockInformation.Id);
                        break;
                    }
                case ((int)Helper.BlockType.Indicator):
                    {
                        block = CreateIndicatorObjFromUser(tmpBlock.BlockInformation.Id);
                        // VarTracker.TrackVariable gets the source block here, not the new one.
                        VarTracker.TrackVariable(tmpBlock);
                        break;
                    }

                case ((int)Helper.BlockType.GetPosition):
                    {
                        block = CreatePositionFromUser(tmpBlock.BlockInformation.Id);
                        break;
                    }

                case ((int)Helper.BlockType.CandleBlueprint):
                    {
                        block = CreateCandle(tmpBlock.BlockInformation.Id);
                        break;
                    }

                case ((int)Helper.BlockType.UserVariable):
                    {
                        block = CreateBlockById(tmpBlock.BlockInformation.Id);
                        VarTracker.TrackVariable(tmpBlock);
                        break;
                    }

                default:
                    {
                        block = CreateBlockById(tmpBlock.BlockInformation.Id);
                        break;
                    }
            }

            // The new block copies the source's argument-panel visibility, which may have been
            // changed after creation.
            block.StplForArgs.Visibility = tmpBlock.StplForArgs.Visibility;
            return block;
        }

        /// <summary>
        /// Копирование блоков и аргументов
        /// </summary>
        /// <param name="originalBlock"></param>
        /// <returns></returns>
        public ConstBlock CopyBlock(ConstBlock originalBlock)
        {
            // A fresh block of the original's kind is built first.
            ConstBlock addBlock = RightBlockCreate(originalBlock);

            // A block with arguments gets an argument panel before its info is replaced.
            if (addBlock.BlockInformation.Arguments != null)
            {
                BlockVisual.BlockAddArgStpl(addBlock, DataProvider, null);
            }

            // Apart from declarations and editable values, the fresh info is replaced by a deep
            // clone of the original's, so properties and arguments carry over; those four keep the
            // fresh info with their new variable registration and value binding.
            if (!addBlock.BlockInformation.BlockType.Equals((int)Helper.BlockType.IndicatorDeclaration)
                && !addBlock.BlockInformation.BlockType.Equals((int)Helper.BlockType.ClassVarDeclaration)
                  && !addBlock.BlockInformation.BlockType.Equals((int)Helper.BlockType.EditableValue)
                  && !addBlock.BlockInformation.BlockType.Equals((int)Helper.BlockType.UserVariableDeclaration)
                )
            {
                addBlock.BlockInformation = BlockInfo.DeepCloneBlockInfo(originalBlock.BlockInformation);
            }

            // An editable value keeps its own info, so its text box binding still points at its
            // own "val" property; only the text is copied.
            if (addBlock.BlockInformation.BlockType.Equals((int)Helper.BlockType.EditableValue))
            {
                BlockLanguage.GetProp(addBlock, "val").ValStr = BlockLanguage.GetProp(originalBlock, "val").ValStr;
            }

            // Copies that refer to a variable or class object are tracked as uses.
            if (addBlock.BlockInformation.BlockType.Equals((int)Helper.BlockType.UserVariable)
               || addBlock.BlockInformation.BlockType.Equals((int)Helper.BlockType.ClassVar))
            {
                VarTracker.TrackVariable(addBlock);
            }

            // DisplayProps builds the property rows of the copy, which the loop below changes.
            BlockVisual.BlockUpdateTitle(addBlock);
            Highlighting.Highlight(addBlock);
            DataProvider.ConstTab.DisplayProps(addBlock);
            // The loop starts at property 1 and uses row i-1, so row i-1 shows property i. Each
            // combo box is set to 0 first, so the second assignment changes the selection whenever
            // the target index is not 0.
            for (int i = 1; i < originalBlock.BlockInformation.BlockProps.Count; i++)
            {
                BlockProperty pr = originalBlock.BlockInformation.BlockProps[i];
                if (pr.PropertyInputType.Equals((int)Helper.InputTypes.ComboBox))
                {
                    (DataProvider.ConstTab.PropsControl.CurrentProperties.Children[i - 1] as View.Contorols.PropertyRowComboBox).CmbxProp.SelectedIndex = 0;
                    (DataProvider.ConstTab.PropsControl.CurrentProperties.Children[i - 1] as View.Contorols.PropertyRowComboBox).CmbxProp.SelectedIndex = pr.ValSelectedIndex;
                }
            }


            // Nested argument blocks are copied last.
            CopyArgs(originalBlock, addBlock);

            return addBlock;
        }


        public void CopyArgs(ConstBlock originalBlock, ConstBlock addBlock)
        {
            // The copy's property rows are rebuilt before its nested blocks are copied.
            DataProvider.ConstTab.DisplayProps(addBlock);
            // Argument panels are matched by position: child j of the original goes into child j
            // of the copy, so both must have panels at the same indexes.
            if (originalBlock.StplForArgs.Children.Count > 0)
            {
                for (int j = 0; j < originalBlock.StplForArgs.Children.Count; j++)
                {
                    if (originalBlock.StplForArgs.Children[j].GetType().Equals(typeof(ArgumentControl)))
                    {
                        foreach (var child in (originalBlock.StplForArgs.Children[j] as ArgumentControl).customStpl.Children)
                        {
                            ConstBlock origBlock = child as ConstBlock;
                            // Default placeholder blocks are skipped because the new panel already
                            // has its own.
                            if (!origBlock.BlockInformation.BlockBaseInfo.IsDefaultBlock)
                            {
                                // Each nested block is rebuilt by kind and then given a deep clone
                                // of the original's info.
                                ConstBlock addArgBlock = RightBlockCreate(origBlock);
                                addArgBlock.BlockInformation = BlockInfo.DeepCloneBlockInfo(origBlock.BlockInformation);
                                (addBlock.StplForArgs.Children[j] as ArgumentControl).customStpl.Children.Add(addArgBlock);
                                BlockVisual.BlockUpdateTitle(addArgBlock);
                                // The copy goes as deep as the nesting: blocks with their own
                                // argument panels are copied through the same method.
                                if (origBlock.StplForArgs.Children.Count > 0)
                                {
                                    CopyArgs(origBlock, addArgBlock);
                                }
                            }
                        }
                    }
                }
            }



            // Attached BlockAddition parts get the same treatment; positions where either side
            // lacks a BlockAddition are skipped.
            if (originalBlock.stplForAdditionals.Children.Count > 0)
            {
                for (int j = 0; j < originalBlock.stplForAdditionals.Children.Count; j++)
                {
                    {
                        if (originalBlock.stplForAdditionals.Children.Count > j
                            && originalBlock.stplForAdditionals.Children[j].GetType().Equals(typeof(BlockAddition)))
                        {
                            BlockAddition originalBlockAdd = originalBlock.stplForAdditionals.Children[j] as BlockAddition;

                            if (addBlock.stplForAdditionals.Children.Count > j
                            && addBlock.stplForAdditionals.Children[j].GetType().Equals(typeof(BlockAddition)))
                            {
                                BlockAddition addBlockAdd = addBlock.stplForAdditionals.Children[j] as BlockAddition;
                                // Addition argument panels are matched by index and copied the
                                // same way, skipping default blocks.
                                if (originalBlockAdd.StplForArgs.Children.Count > 0)
                                {
                                    for (int l = 0; l < originalBlockAdd.StplForArgs.Children.Count; l++)
                                    {
                                        if (originalBlockAdd.StplForArgs.Children[l].GetType().Equals(typeof(ArgumentControl)))
                                        {
                                            foreach (var child in (originalBlockAdd.StplForArgs.Children[l] as ArgumentControl).customStpl.Children)
                                            {
                                                ConstBlock origBlock = child as ConstBlock;
                                                if (!origBlock.BlockInformation.BlockBaseInfo.IsDefaultBlock)
                                                {
                                                    // Each nested block is rebuilt by kind, given a deep
                                                    // clone of the original's info, and copied further
                                                    // when it has its own argument panels.
                                                    ConstBlock addArgBlock = RightBlockCreate(origBlock);
                                                    addArgBlock.BlockInformation = BlockInfo.DeepCloneBlockInfo(origBlock.BlockInformation);
                                                    (addBlockAdd.StplForArgs.Children[l] as ArgumentControl).customStpl.Children.Add(addArgBlock);
                                                    BlockVisual.BlockUpdateTitle(addArgBlock);
                                                    if (origBlock.StplForArgs.Children.Count > 0)
                                                    {
                                                        CopyArgs(origBlock, addArgBlock);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
