/*
 * Builds the catalogue of BlockInfo descriptions (ids, titles, descriptions, C# names, arguments
 * and properties) for control flow, values, variables, indicators, logic and math operators,
 * trade, journal and drawing functions, and classes. It can also reflect over DLLs in a "Method
 * Libs" folder to turn public instance methods into function blocks. Each SetXxxBlock factory
 * creates a new BlockInfo, stamps its block type and category, fills BlockBaseInfo, and then
 * appends properties in a fixed order, with any optional ones last. GetInitialElements calls these
 * factories in sequence, and GetGenericCategories calls SetFunctionBlock once per reflected
 * method. The static lists MathList, MathLogicList and CandlesList are passed by reference as
 * dropdown collections, and several factories resolve class descriptions through
 * ClassLibrary.GetClassInfoById.
 */
using ConstructorLib.Config;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Text;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Collections.Immutable;
using System.Windows.Interop;
using System.Windows;
using ConstructorLib;
using ConstructorLib.Models;
using static ConstructorLib.Config.Helper;
using MethodBlockAttribute;

namespace ConstructorLib.Logic
{
    /// <summary>
    /// Holds no state other than the three static lists at the bottom. Every factory returns a
    /// newly constructed BlockInfo, so two calls never return the same block object. They can still
    /// hand the same list instances, and whatever ClassLibrary returns, to many blocks.
    /// </summary>
    public static class Initialization
    {
        /// <summary>
        /// Turns every type of every DLL in the "Method Libs" folder into one category, with one
        /// function block per public instance method declared on that type. It returns an empty
        /// list when the folder holds no matching file and null when anything in the scan throws,
        /// so a caller has to handle both results.
        /// </summary>
        public static List<FunctionCategoryModel> GetGenericCategories()
        {
            try
            {
                // Categories accumulate in the order GetFiles lists the files, then type order
                // within each assembly. Nothing is sorted or de-duplicated, so two assemblies that
                // each contain a type named Calc produce two categories both titled "Класс Calc".
                List<FunctionCategoryModel> OutCat = new List<FunctionCategoryModel>() { };

                // The folder is resolved against the process's current working directory, not the
                // location of the executable. Starting the program from another working directory
                // therefore scans, and possibly creates, a different "Method Libs" folder.
                string wwwRoot = Environment.CurrentDirectory;
                string sourceFolder = Path.Combine(wwwRoot, "Method Libs");
                // CreateDirectory does nothing when the folder already exists and creates it
                // otherwise. The GetFiles call below therefore never fails on a missing folder; on
                // a first run it finds nothing and the method returns an empty list.
                System.IO.Directory.CreateDirectory(sourceFolder);

                // GetFiles lists only the top level of the folder, so DLLs placed in subfolders
                // are not picked up.
                foreach (var f in Directory.GetFiles(sourceFolder))
                {
                    // This is a substring test on the full path, not an extension check. A file
                    // such as Lib.dll.config also passes and goes to LoadFile; if loading it
                    // throws, control jumps to the outer catch and the whole method returns null.
                    if (f.Contains(".dll"))
                    {
                        // Loads the assembly from this exact path into the running process so that
                        // its types and attributes can be inspected by reflection below.
                        Assembly assembly = Assembly.LoadFile(f);

                        var ref_assemblies = assembly.GetReferencedAssemblies();

                        // GetTypes returns every type defined in the assembly, non-public and
                        // nested ones included, and each of them becomes a category. If any type
                        // cannot be loaded, GetTypes throws and the method returns null, dropping
                        // the categories already built.
                        foreach (Type type in assembly.GetTypes().ToList())
                        {

                            // The title is a fixed prefix plus the short type name with no
                            // namespace: a type Calc in namespace A.B is titled "Класс Calc". The
                            // category is created before its methods are examined and is added
                            // even if no method qualifies.
                            var catFunc = new FunctionCategoryModel()
                            {
                                Name = "Класс " + type.Name
                            };
                            // Public, Instance and DeclaredOnly together keep only public
                            // non-static methods written on this type itself. Inherited members
                            // such as ToString are left out. Property getters and setters declared
                            // on the type are public instance methods too, so they also become
                            // blocks.
                            MethodInfo[] methodInfos = type.GetMethods(BindingFlags.Public
                                 | BindingFlags.DeclaredOnly
                                 | BindingFlags.Instance
                                 );
                            foreach (System.Reflection.MethodInfo method in methodInfos)
                            {
                                var parameterInfos = method.GetParameters();
                                // Each parameter becomes an Argument carrying only a display name;
                                // every other Argument field keeps its starting value. For
                                // example, a method Add(int a, int b) produces two arguments
                                // labelled "a" and "b", with no data type recorded.
                                List<Argument> arguments = new List<Argument>();
                                foreach(ParameterInfo info in parameterInfos)
                                {
                                    arguments.Add(new Argument { BlockArgDisplayName = info.Name });
                                }

                                // These are the fallbacks when no MethodAttribute supplies values:
                                // a fixed placeholder description, and the raw method name as the
                                // visible title.
                                var text = "Описание функции";
                                var funcName = method.Name;
                                // All attributes applied to the method are fetched, but only those
                                // whose runtime type is exactly
                                // MethodBlockAttribute.MethodAttribute are read below.
                                var attributes = method.GetCustomAttributes();

                                if (attributes.Any())
                                {
                                    foreach (var attr in attributes)
                                    {
                                        // Matching uses exact type equality, so an attribute class
                                        // derived from MethodAttribute is not recognised. Name and
                                        // Description override the defaults independently and only
                                        // when non-empty. Name "Sum" with an empty Description
                                        // gives the title "Sum" with the placeholder description.
                                        // If several such attributes are read, the last one wins
                                        // for each field.
                                        if(attr.GetType().Equals(typeof(MethodBlockAttribute.MethodAttribute)))
                                        {
                                            if(!String.IsNullOrEmpty((attr as MethodBlockAttribute.MethodAttribute).Name))
                                                funcName = (attr as MethodBlockAttribute.MethodAttribute).Name;

                                            if (!String.IsNullOrEmpty((attr as MethodBlockAttribute.MethodAttribute).Description))
                                                text = (attr as MethodBlockAttribute.MethodAttribute).Description;
                                        }
                                    }
                                }

                                // Both the id and the C# name come from method.Name, never from
                                // the attribute title, so an attribute rename changes only what is
                                // displayed. Overloads of one method produce ids from the same
                                // name. No overload list is passed, so each method is a separate
                                // block.
                                var functionBlock = Initialization.SetFunctionBlock(
                                       CategoryType.Generic, BlockLanguage.GenerateId(method.Name),
                                       funcName,
                                       text,
                                       method.Name,
                                       arguments);

                                // Items is used here without being created, so
                                // FunctionCategoryModel has to supply a non-null list when it is
                                // constructed.
                                catFunc.Items.Add(functionBlock);
                            }


                            // Every type adds its category, including types that contributed no
                            // methods, so empty categories can appear in the result.
                            OutCat.Add(catFunc);
                        }
                    }
                }

                // Reached only when every file, type and method was processed without an
                // exception.
                return OutCat;
            }

            catch (Exception)
            {
            }
            // Any exception from directory access, assembly loading or reflection lands in the
            // empty catch and ends here. The caller gets null rather than a partial list, and the
            // exception itself is discarded.
            return null;
        }

        /// <summary>
        /// Builds the complete built-in block list again on every call; no block object is reused
        /// between calls. Entries are appended in source order, so inserting or removing an entry
        /// shifts the position of every later one. Blocks in the Hidden category are included like
        /// all others; this method filters nothing.
        /// </summary>
        public static List<BlockInfo> GetInitialElements()
        {
            List<BlockInfo> blocksUi = new List<BlockInfo>();

            // Conditional block: one condition argument plus an "isElse" property with input type
            // 1. The matching Else block is added further down as a separate Hidden entry with its
            // own id.
            blocksUi.Add(
             Initialization.SetLoopBlock(CategoryType.LoopConstr, LoopLanguage.If,
            "ЕСЛИ",
            "Условный оператор",
             LoopType.If,
              new List<Argument>
            {
                new Argument {
                     // ArgName is the key and BlockArgDisplayName the visible label. BlackListId
                     // lists the ids of the If block and the two counting-loop blocks; the same
                     // three ids appear on every loop argument built in this method.
                     ArgName = "cond",
                    BlockArgDisplayName = "Условие",
                    UserInputType = 0,
                    BlackListId = new List<string>() {
                        LoopLanguage.If,
                        LoopLanguage.VarInc,
                        LoopLanguage.VarDec
                    }
                },
            },
            new List<BlockProperty>{
                    new BlockProperty
                    {
                        // Input type 1 is also used for the "isField" and "is_field_input"
                        // properties in this file.
                        PropertyKey = "isElse",
                        PropertyDisplayName = "Блок ИНАЧЕ",
                        PropertyInputType = 1
                    }
                }
            ));

            // While block: it has the same single-condition argument as If, but passes an empty
            // property list rather than null, so SetLoopBlock's AddRange runs and adds nothing.
            blocksUi.Add(
              Initialization.SetLoopBlock(
                CategoryType.LoopConstr, LoopLanguage.While,
              "ПОКА",
              "Цикл выполняется, пока выполняется условие",
              LoopType.If,
              new List<Argument>
              {
                    new Argument {
                        // Same key, label and three-id BlackListId as the If condition above.
                        ArgName = "cond",
                        BlockArgDisplayName = "Условие",
                        UserInputType = 0,
                        BlackListId = new List<string>() {
                            LoopLanguage.If,
                            LoopLanguage.VarInc,
                            LoopLanguage.VarDec
                        }
                    }
                },
             new List<BlockProperty>()
            )
            );


            // Upward counting loop: three arguments (start value, maximum, step), each with
            // HasDefaultValue set, plus a "varName" property naming the loop variable. The
            // downward block that follows has the same shape.
            blocksUi.Add(
                Initialization.SetLoopBlock(CategoryType.LoopConstr, LoopLanguage.VarInc,
              "Перебор+",
              "Цикл идущий в положительную сторону",
              LoopType.VarInc,
              new List<Argument> {
                    new Argument {
                        // The three arguments are distinguished only by ArgName ("initVarVal",
                        // "limitVal", "inc"); all use input type 0 and the same BlackListId.
                        ArgName = "initVarVal",
                        BlockArgDisplayName = "Начальное значение",
                        UserInputType = 0,
                        HasDefaultValue = true,
                        BlackListId = new List<string>() {
                            LoopLanguage.If,
                            LoopLanguage.VarInc,
                            LoopLanguage.VarDec
                        }
                    },
                    new Argument {
                        ArgName = "limitVal",
                        BlockArgDisplayName = "Максимальное значение",
                        UserInputType = 0,
                        HasDefaultValue = true,
                        BlackListId = new List<string>() {
                            LoopLanguage.If,
                            LoopLanguage.VarInc,
                            LoopLanguage.VarDec
                        }
                    },
                    new Argument {
                        ArgName = "inc",
                        BlockArgDisplayName = "Шаг",
                        UserInputType = 0,
                        HasDefaultValue = true,
                        BlackListId = new List<string>() {
                            LoopLanguage.If,
                            LoopLanguage.VarInc,
                            LoopLanguage.VarDec
                        }
                    }
                },
             new List<BlockProperty> {
                    new BlockProperty
                    {
                        // The loop variable's name is a block property, not an argument, so it is
                        // entered as text rather than filled by another block.
                        PropertyKey = "varName",
                        PropertyDisplayName = "Имя переменной",
                        PropertyInputType = 0
                    }
                }
            ));

            // Downward counting loop: it differs from the upward one only in id, title, the second
            // argument's label and LoopType.VarDec. Its argument keys are identical, so code
            // reading "limitVal" handles both loops.
            blocksUi.Add(
              Initialization.SetLoopBlock(CategoryType.LoopConstr, LoopLanguage.VarDec,
            "Перебор-",
            "Цикл идущий в положительную сторону",
             LoopType.VarDec,
              new List<Argument>
            {
                new Argument {
                        // Same keys and settings as the upward loop's arguments.
                        ArgName = "initVarVal",
                        BlockArgDisplayName = "Начальное значение",
                        UserInputType = 0,
                        HasDefaultValue = true,
                        BlackListId = new List<string>() {
                            LoopLanguage.If,
                            LoopLanguage.VarInc,
                            LoopLanguage.VarDec
                        }
                    },
                    new Argument {
                        ArgName = "limitVal",
                        BlockArgDisplayName = "Минимальное значение",
                        UserInputType = 0,
                        HasDefaultValue = true,
                        BlackListId = new List<string>() {
                            LoopLanguage.If,
                            LoopLanguage.VarInc,
                            LoopLanguage.VarDec
                        }
                    },
                    new Argument {
                        ArgName = "inc",
                        BlockArgDisplayName = "Шаг",
                        UserInputType = 0,
                        HasDefaultValue = true,
                        BlackListId = new List<string>() {
                            LoopLanguage.If,
                            LoopLanguage.VarInc,
                            LoopLanguage.VarDec
                        }
                    }
            },
               new List<BlockProperty> {
                    new BlockProperty
                    {
                        // Same "varName" key as the upward loop.
                        PropertyKey = "varName",
                        PropertyDisplayName = "Имя переменной",
                        PropertyInputType = 0
                    }
                }
            ));

            // Else block, in the Hidden category, with an empty description, an empty argument
            // list and null properties. Because the properties are null, SetLoopBlock skips
            // AddRange and leaves BlockProps as BlockInfo starts it.
            blocksUi.Add(
                Initialization.SetLoopBlock(CategoryType.Hidden, LoopLanguage.Else,
              "ИНАЧЕ",
              "",
              LoopType.Else,
              new List<Argument>(),
              null
            ));

            // Declares a variable chosen from the ParamOptimization class's member list.
            // SetParamOptBlock dereferences the looked-up class info, so
            // ClassLanguage.ParamOptimization has to resolve in ClassLibrary or this call throws.
            blocksUi.Add(
                Initialization.SetParamOptBlock(CategoryType.UserParam, CreateVarFromListFunction.DeclareParamOptimization,
              "Настройки торгового робота",
              "Настройки торгового робота",
              ClassLanguage.ParamOptimization));

            // Generic indicator block, placed in UserParam. It uses the six-argument overload, so
            // VarName becomes "indi" and no constructor argument is preselected.
            blocksUi.Add(
               Initialization.SetCreateIndicatorBlock(CategoryType.UserParam, CreateVarFromListFunction.DeclareIndicatorObject,
              "Индикатор",
              "Индикатор",
              "create_inidicator"
              ));

            // Each named indicator uses the seven-argument overload. VarName becomes the indicator
            // name, and (int)IndicatorNames.Ac is written as the selected index of the class
            // constructor's first argument. Every later indicator entry repeats this pattern with
            // its own id, name and enum value, all in the Indicator category.
            blocksUi.Add(
                 Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Ac,
              "Ac",
              "Ac",
              "create_inidicator",
              "Ac",
              (int)IndicatorNames.Ac
              ));

            // Same pattern as Ac; only the id constant, the texts and the enum value differ.
            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Ad,
              "Ad",
              "Ad",
              "create_inidicator",
              "Ad",
              (int)IndicatorNames.Ad
              ));

            // Adx and Adx2 below are separate blocks with separate enum values and variable names.
            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Adx,
              "Adx",
              "Adx",
              "create_inidicator",
              "Adx",
              (int)IndicatorNames.Adx
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Adx2,
              "Adx2",
              "Adx2",
              "create_inidicator",
              "Adx2",
              (int)IndicatorNames.Adx2
              ));

            // All named indicators share the class id "create_inidicator"; only the enum index
            // written into the constructor's first argument tells them apart at the class level.
            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Ama,
              "Ama",
              "Ama",
              "create_inidicator",
              "Ama",
              (int)IndicatorNames.Ama
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Alligator,
              "Alligator",
              "Alligator",
              "create_inidicator",
              "Alligator",
              (int)IndicatorNames.Alligator
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Ao,
              "Ao",
              "Ao",
              "create_inidicator",
              "Ao",
              (int)IndicatorNames.Ao
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Atr,
              "Atr",
              "Atr",
              "create_inidicator",
              "Atr",
              (int)IndicatorNames.Atr
              ));

            // The name string passed here is also the enum member name cast to int, so renaming
            // the enum member requires changing both places.
            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_BollinderBands,
              "BollinderBands",
              "BollinderBands",
              "create_inidicator",
              "BollinderBands",
              (int)IndicatorNames.BollinderBands
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Cci,
              "Cci",
              "Cci",
              "create_inidicator",
              "Cci",
              (int)IndicatorNames.Cci
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_ChaikinOscillator,
              "ChaikinOscillator",
              "ChaikinOscillator",
              "create_inidicator",
              "ChaikinOscillator",
              (int)IndicatorNames.ChaikinOscillator
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_CumulVolume,
              "CumulVolume",
              "CumulVolume",
              "create_inidicator",
              "CumulVolume",
              (int)IndicatorNames.CumulVolume
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_DiPlus,
              "DiPlus",
              "DiPlus",
              "create_inidicator",
              "DiPlus",
              (int)IndicatorNames.DiPlus
              ));

            // Fractals and FractalsDotted are separate entries with separate enum values.
            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Fractals,
              "Fractals",
              "Fractals",
              "create_inidicator",
              "Fractals",
              (int)IndicatorNames.Fractals
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_FractalsDotted,
              "FractalsDotted",
              "FractalsDotted",
              "create_inidicator",
              "FractalsDotted",
              (int)IndicatorNames.FractalsDotted
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Ichimoku,
              "Ichimoku",
              "Ichimoku",
              "create_inidicator",
              "Ichimoku",
              (int)IndicatorNames.Ichimoku
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Macd,
              "Macd",
              "Macd",
              "create_inidicator",
              "Macd",
              (int)IndicatorNames.Macd
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Momentum,
              "Momentum",
              "Momentum",
              "create_inidicator",
              "Momentum",
              (int)IndicatorNames.Momentum
              ));

            // VarName, title and description are all the same text for each named indicator,
            // including this one.
            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_MovingAvarage,
              "MovingAvarage",
              "MovingAvarage",
              "create_inidicator",
              "MovingAvarage",
              (int)IndicatorNames.MovingAvarage
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Osma,
              "Osma",
              "Osma",
              "create_inidicator",
              "Osma",
              (int)IndicatorNames.Osma
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_ParabolicSar,
              "ParabolicSar",
              "ParabolicSar",
              "create_inidicator",
              "ParabolicSar",
              (int)IndicatorNames.ParabolicSar
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Pivot,
              "Pivot",
              "Pivot",
              "create_inidicator",
              "Pivot",
              (int)IndicatorNames.Pivot
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_PriceChannel,
              "PriceChannel",
              "PriceChannel",
              "create_inidicator",
              "PriceChannel",
              (int)IndicatorNames.PriceChannel
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Rsi,
              "Rsi",
              "Rsi",
              "create_inidicator",
              "Rsi",
              (int)IndicatorNames.Rsi
              ));

            // Pattern unchanged for the remaining indicators down to WilliamsPercentsR.
            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Stochastic,
              "Stochastic",
              "Stochastic",
              "create_inidicator",
              "Stochastic",
              (int)IndicatorNames.Stochastic
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Trix,
              "Trix",
              "Trix",
              "create_inidicator",
              "Trix",
              (int)IndicatorNames.Trix
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_VolBuySell,
              "VolBuySell",
              "VolBuySell",
              "create_inidicator",
              "VolBuySell",
              (int)IndicatorNames.VolBuySell
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Volume,
              "Volume",
              "Volume",
              "create_inidicator",
              "Volume",
              (int)IndicatorNames.Volume
              ));

            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_Vwap,
              "Vwap",
              "Vwap",
              "create_inidicator",
              "Vwap",
              (int)IndicatorNames.Vwap
              ));

            // Last named indicator entry; the value blocks follow.
            blocksUi.Add(
                Initialization.SetCreateIndicatorBlock(CategoryType.Indicator, CreateVarFromListFunction.DeclareIndicatorObject_WilliamsPercentsR,
              "WilliamsPercentsR",
              "WilliamsPercentsR",
              "create_inidicator",
              "WilliamsPercentsR",
              (int)IndicatorNames.WilliamsPercentsR
              ));

            // Colour value: Color is not one of the four types SetValueBlock excludes, so the
            // block receives a "val" property holding the empty default string, followed by
            // "color_prop" with input type 7.
            blocksUi.Add(
                Initialization.SetValueBlock(CategoryType.VarAction, CreateVarFromListFunction.ValueColor,
             "Значение (Цвет)",
             "Значение, цвет",
              DataType.Color,
              "",
                    new List<BlockProperty> {
                        new BlockProperty {
                            // This property is appended after "val", so it is the second property
                            // of the block.
                            PropertyKey = "color_prop",
                            PropertyInputType = 7,
                            PropertyDisplayName = "Цвет",
                        }
                    }
            ));

            // List value: List is excluded from the "val" property, so the passed null default is
            // not stored anywhere. The block gets a data-type property listing four type names,
            // plus an elements argument.
            blocksUi.Add(
                 Initialization.SetValueBlock(CategoryType.VarAction, CreateVarFromListFunction.ValueList,
                "Значение (Список)",
                "Значение, список",
                 DataType.List,
                 null,
                  new List<BlockProperty> {
                        new BlockProperty {
                            // The key is the ClassLanguage.DataType constant, not a literal. Input
                            // type 2 is always paired with an InputCollection in this file; here
                            // the collection is four ClassLanguage type names.
                            PropertyKey = ClassLanguage.DataType,
                            PropertyInputType = 2,
                            InputCollection = new List<string>
                            {
                           ClassLanguage.Integer,
                           ClassLanguage.String,
                           ClassLanguage.Double,
                           ClassLanguage.RangeBarCol},
                            PropertyDisplayName = "Тип данных"
                        }
                    },
                    new List<Argument> {
                    new Argument {
                         // Because optionalArgs is non-null, SetValueBlock replaces Arguments with
                         // a new list holding only this elements argument.
                         ArgName = ClassLanguage.Elements,
                        BlockArgDisplayName = "Элементы списка",
                    },
                    }
                    ));

            // Integer value in the UserParam category, with "val" defaulting to "0"; the string
            // value below is also in UserParam. The colour, list, date and bool values are in
            // VarAction.
            blocksUi.Add(
                  Initialization.SetValueBlock(CategoryType.UserParam, CreateVarFromListFunction.ValueNumber,
                 "Значение (Число)",
                 "Значение, целое число",
                  DataType.Int,
                  "0"
                 ));

            // String value whose "val" property starts with the text "text".
            blocksUi.Add(
                 Initialization.SetValueBlock(CategoryType.UserParam, CreateVarFromListFunction.ValueString,
                "Значение (Строка)",
                "Значение, стркоа",
                 DataType.String,
                 "text"
                ));

            // Date-time value built as a DeclareClass block rather than through SetValueBlock. Its
            // properties are therefore "is_field_input" first, then "time" (input type 5) and
            // "date" (input type 6), and ClassInfo is looked up by ClassLanguage.DateTime.
            blocksUi.Add(
               Initialization.SetDeclareClassBlock(CategoryType.VarAction, CreateVarFromListFunction.ValueDateTime,
              "Значение (Дата и время)",
              "дата и время",
              ClassLanguage.DateTime,
               DataType.DateTime,
                               new List<BlockProperty> {
                        new BlockProperty
                        {
                            // Time and date are separate properties, each with its own input type.
                            PropertyKey = "time",
                            PropertyDisplayName = "Время",
                            PropertyInputType = 5
                        },
                        new BlockProperty
                        {
                            PropertyKey = "date",
                            PropertyDisplayName = "Дата",
                            PropertyInputType = 6
                        },

                               }
                ));

            // One object is both the first entry of the dropdown collection and its SelectedItem,
            // so the preselected item is the very element stored in the list. A second, separately
            // created "false" object would be a different instance.
            BaseDropDownList NegativeList = new BaseDropDownList() { DisplayName = "False", Name = "false" };
            // Bool is excluded from the "val" property, so the only value holder is this dropdown,
            // with ValStr "false" matching the preselected entry. Passing null for optionalArgs
            // leaves Arguments as BlockInfo starts it.
            blocksUi.Add(
                  Initialization.SetValueBlock(CategoryType.VarAction, CreateVarFromListFunction.ValueBool,
                 "Значение (Булево)",
                 "Булево значение",
                  DataType.Bool,
                  "false",
                  new List<BlockProperty> {
                        new BlockProperty
                        {
                            // The collection holds two entries: "false" at index 0 and "true" at
                            // index 1.
                            PropertyKey = "bool_prop",
                            PropertyDisplayName = "Время",
                            PropertyInputType = 2,
                            InputCollection = new List<BaseDropDownList>{
                                NegativeList,
                                new BaseDropDownList() { DisplayName = "True", Name = "true"}},
                            ValStr = "false",
                            SelectedItem = NegativeList
                        }
                    },
                    null
            ));


            // The empty-named entry sits at index 0 of colorList and is reused as SelectedItem
            // together with ValSelectedIndex 0, so the index and the item agree and no colour is
            // chosen initially. The four named colours take indexes 1 to 4.
            BaseDropDownList ActiveElement = new BaseDropDownList() { DisplayName = "", Name = "" };

            List<BaseDropDownList> colorList = new List<BaseDropDownList>
            {
                ActiveElement,
                new BaseDropDownList() { DisplayName = "Красный", Name = "Red" },
                new BaseDropDownList() { DisplayName = "Синий", Name = "Blue" },
                new BaseDropDownList() { DisplayName = "Зеленый", Name = "Green" },
                new BaseDropDownList() { DisplayName = "Черный", Name = "Black" }
            };

            // Drawing parameters: a DeclareClass block for "user_chart_prop_model_class". Only the
            // "is_field_input" property is added because no optional properties are passed.
            blocksUi.Add(
                Initialization.SetDeclareClassBlock(CategoryType.ServiceParam, ClassLanguage.UserChartPropModel,
            "Параметры рисования",
            "Значение, дополнительные параметры (цвет, номер панели и т.д.)",
            "user_chart_prop_model_class",
            DataType.UserChartPropModel));

            // The range-bar value uses a literal id. RangeBarCol is excluded from "val", so its
            // only properties are the four below: a colour dropdown and three input-type-3 fields
            // for the bar number and two prices.
            blocksUi.Add(
                Initialization.SetValueBlock(CategoryType.VarAction, "range_bar_col",
              "Пользовательский RangeBar",
              "На указанном баре рисует прямоугольник с начальной и конечной точкой по оси Y",
              DataType.RangeBarCol, null,
              new List<BlockProperty> {
                  new BlockProperty
                  {
                      // The collection is the shared colorList instance, so selecting a colour
                      // reads from the same list objects built above.
                      PropertyKey = "color_range_bar",
                      PropertyDisplayName = "Цвет",
                      PropertyInputType = 2,
                      ValSelectedIndex = 0,
                      InputCollection = colorList,
                      ValStr = "",
                      SelectedItem = ActiveElement
                  },
                  new BlockProperty
                  {
                      PropertyKey = "number_bar",
                      PropertyDisplayName = "Номер свечи, на которой будет рисоваться RangeBar",
                      PropertyInputType = 3
                  },
                  new BlockProperty
                  {
                      PropertyKey = "price_point1",
                      PropertyDisplayName = "Первая точка RangeBar",
                      PropertyInputType = 3
                  },
                  new BlockProperty
                  {
                      PropertyKey = "price_point2",
                      PropertyDisplayName = "Вторая точка RangeBar",
                      PropertyInputType = 3
                  },
              }
              ));

            // Variable declarations: each one gets "varName" and "isField" from SetDeclareVarBlock
            // and differs only in id, titles and DataType. None of these passes optional
            // properties.
            blocksUi.Add(
                 Initialization.SetDeclareVarBlock(CategoryType.UserParam, BlockLanguageConstructor.DeclareVarFunc_var,
                    "Переменная Любого Типа",
                    "Пременная любого типа",
                    DataType.Var
                    ));

            // List variable; its data type is DataType.List and it has no class info.
            blocksUi.Add(
                 Initialization.SetDeclareVarBlock(CategoryType.UserParam, BlockLanguageConstructor.DeclareVarFunc_list,
                    "Переменная Список",
                    "Переменная, список",
                    DataType.List
                    ));

            // Integer variable with no class id, so ClassInfo stays as BlockInfo starts it.
            blocksUi.Add(
               Initialization.SetDeclareVarBlock(CategoryType.UserParam, BlockLanguageConstructor.DeclareVarFunc_int,
                    "Переменная Целое Число",
                    "Переменная, целое число",
                    DataType.Int
                    ));

            // Double variable; same two properties as the others.
            blocksUi.Add(
               Initialization.SetDeclareVarBlock(CategoryType.UserParam, BlockLanguageConstructor.DeclareVarFunc_double,
                    "Переменная Дробное Число",
                    "Переменная, дробное число",
                    DataType.Double
                    ));

            // String variable.
            blocksUi.Add(
                Initialization.SetDeclareVarBlock(CategoryType.UserParam, BlockLanguageConstructor.DeclareVarFunc_string,
                    "Переменная Строка",
                    "Переменная, строка",
                    DataType.String
                    ));

            // Bool variable.
            blocksUi.Add(
                 Initialization.SetDeclareVarBlock(CategoryType.UserParam, BlockLanguageConstructor.DeclareVarFunc_bool,
                    "Переменная Булева",
                    "Переменная, булево",
                    DataType.Bool
                    ));

            // Only this declaration passes a class id, so it is the only variable block here whose
            // ClassInfo comes from ClassLibrary.
            blocksUi.Add(
               Initialization.SetDeclareVarBlock(CategoryType.UserParam, BlockLanguageConstructor.DeclareVarFunc_DateTime,
                    "Переменная Дата и время",
                    "дата и время",
                    DataType.DateTime,
                    ClassLanguage.DateTime
                    ));

            // Instrument block. SetFinInfoBlock always looks up "fin_info_class"; the
            // ClassLanguage.FinInfo value passed here ends up only as the CSharpName.
            blocksUi.Add(
               Initialization.SetFinInfoBlock(CategoryType.ServiceParam, "fin_info",
                   "Инструмент",
                   "Финансовая информация по инструменту",
                   ClassLanguage.FinInfo
                   ));

            // Logic operator blocks take an id, a title, the C# text, a description and
            // MathLogicList as the alternative-symbol dropdown. LogicAnd is at index 0 of
            // MathLogicList, so this block's dropdown starts at 0. All nine logic blocks pass the
            // same list instance.
            blocksUi.Add(
                Initialization.SetCommonBlock(CategoryType.LogicOperations, BlockLanguage.LogicAnd,
                    "И",
                    BlockLanguage.LogicAnd_cs,
                    "И",
                    Initialization.MathLogicList
                    ));

            // LogicOr sits at index 1 of MathLogicList, so its dropdown starts there.
            blocksUi.Add(
                Initialization.SetCommonBlock(CategoryType.LogicOperations, BlockLanguage.LogicOr,
                    "ИЛИ",
                    BlockLanguage.LogicOr_cs,
                    "ИЛИ",
                    Initialization.MathLogicList
                    ));

            // LogicNo is at index 2.
            blocksUi.Add(
                Initialization.SetCommonBlock(CategoryType.LogicOperations, BlockLanguage.LogicNo,
                    "НЕ",
                    BlockLanguage.LogicNo_cs,
                    "НЕ",
                    Initialization.MathLogicList
                    ));

            // LogicUnequal is at index 3.
            blocksUi.Add(
                Initialization.SetCommonBlock(CategoryType.LogicOperations, BlockLanguage.LogicUnequal,
                    "!=",
                    BlockLanguage.LogicUnequal_cs,
                    "НЕ РАВНО",
                    Initialization.MathLogicList
                    ));

            // LogicEqual is at index 4.
            blocksUi.Add(
                Initialization.SetCommonBlock(CategoryType.LogicOperations, BlockLanguage.LogicEqual,
                    "==",
                    BlockLanguage.LogicEqual_cs,
                    "РАВНО",
                    Initialization.MathLogicList
                    ));

            // From here on the C# name is the literal operator text, not a BlockLanguage "_cs"
            // constant. LogicGreater is at index 5 of MathLogicList.
            blocksUi.Add(
                Initialization.SetCommonBlock(CategoryType.LogicOperations, BlockLanguage.LogicGreater,
                    ">",
                    ">",
                    "БОЛЬШЕ",
                    Initialization.MathLogicList
                    ));

            // LogicGreaterEqual is at index 6.
            blocksUi.Add(
                Initialization.SetCommonBlock(CategoryType.LogicOperations, BlockLanguage.LogicGreaterEqual,
                    ">=",
                    ">=",
                    "БОЛЬШЕ или РАВНО",
                    Initialization.MathLogicList
                    ));

            // LogicLess is at index 7.
            blocksUi.Add(
                Initialization.SetCommonBlock(CategoryType.LogicOperations, BlockLanguage.LogicLess,
                    "<",
                    "<",
                    "МЕНЬШЕ",
                    Initialization.MathLogicList
                    ));

            // LogicLessEqual is at index 8, the last entry of MathLogicList.
            blocksUi.Add(
                 Initialization.SetCommonBlock(CategoryType.LogicOperations, BlockLanguage.LogicLessEqual,
                    "<=",
                    "<=",
                    "МЕНЬШЕ или РАВНО",
                    Initialization.MathLogicList
                    ));

            // Math operators share MathList as their dropdown. MathEqual is found at index 0.
            blocksUi.Add(
                Initialization.SetCommonBlock(CategoryType.MathFunction, BlockLanguage.MathEqual,
                    "=",
                    "=",
                    "Равно",
                    Initialization.MathList
                    ));

            // MathMinusEqual is not in MathList, so FindIndex returns -1 and the dropdown starts
            // with no valid selection, though the full list is still offered.
            blocksUi.Add(
               Initialization.SetCommonBlock(CategoryType.MathFunction, BlockLanguage.MathMinusEqual,
                    "-=",
                    "-=",
                    "Минус Равно",
                    Initialization.MathList
                    ));

            // MathPlusEqual is also absent from MathList, so its index is -1 as well.
            blocksUi.Add(
               Initialization.SetCommonBlock(CategoryType.MathFunction, BlockLanguage.MathPlusEqual,
                    "+=",
                    "+=",
                    "Плюс Равно",
                    Initialization.MathList
                    ));

            // MathMinus is at index 1 of MathList.
            blocksUi.Add(
              Initialization.SetCommonBlock(CategoryType.MathFunction, BlockLanguage.MathMinus,
                    "-",
                    "-",
                    "Минус",
                    Initialization.MathList
                    ));

            // MathPlus is at index 2.
            blocksUi.Add(
            Initialization.SetCommonBlock(CategoryType.MathFunction, BlockLanguage.MathPlus,
                    "+",
                    "+",
                    "Плюс",
                    Initialization.MathList
                    ));

            // MathMultiply is at index 3.
            blocksUi.Add(
              Initialization.SetCommonBlock(CategoryType.MathFunction, BlockLanguage.MathMultiply,
                    "*",
                    "*",
                    "Умножить",
                    Initialization.MathList
                    ));

            // MathDivide is at index 4.
            blocksUi.Add(
              Initialization.SetCommonBlock(CategoryType.MathFunction, BlockLanguage.MathDivide,
                    "/",
                    "/",
                    "Делить",
                    Initialization.MathList
                    ));

            // The brackets pass no alternative list, so SetCommonBlock adds no dropdown and their
            // BlockProps gets nothing from it.
            blocksUi.Add(
               Initialization.SetCommonBlock(CategoryType.MathFunction, BlockLanguage.MathLeftBracket,
                    "(",
                    "(",
                    "Левая скобка"
                    ));

            // Right bracket; same shape as the left one.
            blocksUi.Add(
               Initialization.SetCommonBlock(CategoryType.MathFunction, BlockLanguage.MathRightBracket,
                    ")",
                    ")",
                    "Правая скобка"
                    ));

            // The brace blocks are in the Hidden category, unlike the round brackets above, which
            // are in MathFunction.
            blocksUi.Add(
              Initialization.SetCommonBlock(CategoryType.Hidden, BlockLanguage.MathLeftActionBracket,
                    "{",
                    "{",
                    "Левая операторная скобка"
                    ));

            // Closing brace; also Hidden.
            blocksUi.Add(
              Initialization.SetCommonBlock(CategoryType.Hidden, BlockLanguage.MathRightActionBracket,
                    "}",
                    "}",
                    "Правая операторная скобка"
                    ));

            // Hidden block whose C# text is the expression "CandleCount-1" rather than a single
            // name.
            blocksUi.Add(
             Initialization.SetCommonBlock(CategoryType.Hidden, BlockLanguage.CandleSeriesCount,
                   "Кол-во сформированных свечей",
                   "CandleCount-1",
                   "-"
                   ));

            // Hidden block whose C# text is the identifier "IndexBar", titled "bar".
            blocksUi.Add(
            Initialization.SetCommonBlock(CategoryType.Hidden, BlockLanguage.IndexByCandleSeries,
                   "bar",
                   "IndexBar",
                   "-"
                   ));

            // The C# text is the plain keyword "continue".
            blocksUi.Add(
            Initialization.SetCommonBlock(CategoryType.Hidden, BlockLanguage.ContinueKeyword,
                   "Продолжить",
                   "continue",
                   "Продолжить"
                   ));

            // The C# text is the plain keyword "break".
            blocksUi.Add(
            Initialization.SetCommonBlock(CategoryType.Hidden, BlockLanguage.BreakKeyword,
                   "Прервать",
                   "break",
                   "Прервать"
                   ));

            // The return block is built as a common block first and given its argument afterwards,
            // because SetCommonBlock never sets Arguments.
            var returnKeyword =  Initialization.SetCommonBlock(CategoryType.ServiceParam, BlockLanguage.ReturnKeyword,
                   "Вернуть",
                   "return",
                    "Возваращает значение метода"
                   );
            // Replaces the argument list with one argument that has only a display label and no
            // ArgName or data type.
            returnKeyword.Arguments = new List<Argument>{
                new Argument(){BlockArgDisplayName = "Значение"},
            };

            blocksUi.Add(returnKeyword);

            // Hidden block whose C# text is "MarketPosition".
            blocksUi.Add(
            Initialization.SetCommonBlock(CategoryType.Hidden, BlockLanguage.MarketPosition,
              "Позиция рынка",
              "MarketPosition",
               "Позиция рынка"
              ));

            // Logging function with one "mess" argument; the C# name is the plain text
            // "AddLogRobot".
            blocksUi.Add(
               Initialization.SetFunctionBlock(CategoryType.Function, FuncLanguage.AddLogRobot,
                 "Добавить лог",
                 "добавляет сообщение в лог робота",
                "AddLogRobot",
               new List<Argument> {
                    new Argument {
                        // This argument sets no data type.
                        ArgName = "mess",
                        BlockArgDisplayName = "Сообщение"
                    }
                }
               ));

            // Literal id in the JournalTrade category; the C# name comes from
            // ClassLanguage.ChangeParamOptimization.
            blocksUi.Add(
               Initialization.SetFunctionBlock(CategoryType.JournalTrade, "change_param_optimization",
                 "ChangeParamOptimization",
                  "-",
                   ClassLanguage.ChangeParamOptimization,
               new List<Argument> {
                    new Argument {
                        // The visible label differs from the key "Param".
                        ArgName = "Param",
                        BlockArgDisplayName = "ParamOpt"
                    }
                }
               ));

            // Math functions are emitted as the System.Math method name written as text; argument
            // types are recorded as (int)DataType values.
            blocksUi.Add(
               Initialization.SetFunctionBlock(CategoryType.Function, BlockLanguage.MathSin,
                   "Синус", "Возвращает синус от числа",
                   "Math.Sin",
                   new List<Argument> { new Argument { ArgName = "Число", DataType = (int)DataType.Int } }
                   ));

            // Absolute value with one Int argument, in the same form as Sin.
            blocksUi.Add(
               Initialization.SetFunctionBlock(CategoryType.Function, BlockLanguage.MathAbs,
                "Модуль",
                "Возвращает абсолютное значение",
                "Math.Abs",
               new List<Argument> { new Argument { ArgName = "Число", DataType = (int)DataType.Int } }
               ));

            // Round takes two arguments in order: a double value, then an integer count of digits.
            blocksUi.Add(
               Initialization.SetFunctionBlock(CategoryType.Function, BlockLanguage.MathRound,
                "Округлить",
                "Округляет значение с плавающей запятой двойной точности до указанного числа знаков после запятой; значения посередине округляются до ближайшего четного числа.",
                "Math.Round",
               new List<Argument>
               {
                    new Argument { ArgName = "Дробное число", DataType = (int)DataType.Double },
                    new Argument { ArgName = "Число", DataType = (int)DataType.Int }
               }
               ));

            // The two-argument logarithm is built first so it can be passed as an overload of the
            // one-argument block; it is never added to blocksUi by itself. Both blocks share the
            // id MathLog.
            var overloadingMathLog = new List<BlockInfo>() {
                Initialization.SetFunctionBlock(CategoryType.Function, BlockLanguage.MathLog,
                "Логарифм",
                "Возвращает натуральный логарифм числа по заданному основанию",
                "Math.Log",
                new List<Argument>
                {
                    new Argument { ArgName = "Число, логарифм которого требуется найти",
                    DataType = (int)DataType.Int },
                    new Argument { ArgName = "Основание логарифма",
                    DataType = (int)DataType.Int },
                })
            };

            // The resulting Overloads list is [this one-argument block, the two-argument block],
            // and the "Варианты" dropdown uses that list as its collection, so it offers exactly
            // two choices.
            blocksUi.Add(Initialization.SetFunctionBlock(
                    CategoryType.Function,
                    BlockLanguage.MathLog,
                    "Логарифм",
                    "Возвращает натуральный логарифм числа",
                    "Math.Log",
                    new List<Argument>
                    {
                    new Argument { ArgName = "Число, логарифм которого требуется найти",
                    DataType = (int)DataType.Int }
                    },
                    overloadingMathLog));

            // Open long at market: three arguments (bar, volume, signal). The overload variant
            // puts an Instrument argument first; the two share id and C# name and differ only in
            // their arguments.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.BuyTrade_SignalName,
                "Открыть Long по цене Open",
                "Открыть длинной позицию по цене открытия новой свечи.",
                "BuyAtMarket",
                new List<Argument>
                {
                    new Argument {
                        // The bar argument has no display label and starts with the text "bar +
                        // 1". Volume starts with the prefix "1", and both volume and signal have
                        // HasDefaultValue set.
                        ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar + 1",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Объем открытия позиции",
                        BlockArgDisplayName = "Объем",
                        DataType = (int)DataType.Double,
                        UserInputType = 0,
                        PrefixValStr = "1",
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                },
                new List<BlockInfo> { Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.BuyTrade_SignalName,
                "Открыть Long по цене Open",
                "Открыть длинной позицию по цене открытия новой свечи.",
                "BuyAtMarket",
                new List<Argument>
                {
                     new Argument {
                        // In the overload the Instrument argument comes first and has no
                        // HasDefaultValue, unlike the "Позиция" arguments of the closing blocks.
                        ArgName = "Инструмент, по которому необходимо произвести операцию",
                        BlockArgDisplayName = "Инструмент",
                        DataType = (int)DataType.Instrument,
                        UserInputType = 0
                    },
                    new Argument {
                        ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar + 1",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Объем открытия позиции",
                        BlockArgDisplayName = "Объем",
                        DataType = (int)DataType.Double,
                        UserInputType = 0,
                        PrefixValStr = "1",
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                }
                ) })
                );

            // BuyAtLimit adds a price argument after the bar; the price has no default.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.BuyTrade_SignalNameLimitPrice,
                "Открыть Long ниже чем",
                "Открыть длинной позицию по цене равной или ниже заданной",
                "BuyAtLimit",
                new List<Argument>
                {
                    new Argument {
                        // Argument order: bar, price, volume, signal.
                        ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar + 1",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Цена открытия позиции",
                        BlockArgDisplayName = "Цена",
                        DataType = (int)DataType.Double,
                        UserInputType = 0
                    },
                    new Argument {
                        ArgName = "Объем открытия позиции",
                        BlockArgDisplayName = "Объем",
                        DataType = (int)DataType.Double,
                        UserInputType = 0,
                        PrefixValStr = "1",
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                },
                new List<BlockInfo> { Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.BuyTrade_SignalNameLimitPrice,
                "Открыть Long ниже чем",
                "Открыть длинной позицию по цене равной или ниже заданной",
                "BuyAtLimit",
                new List<Argument>
                {
                    new Argument {
                        // The overload again puts the Instrument argument first, ahead of bar,
                        // price, volume and signal.
                        ArgName = "Инструмент, по которому необходимо произвести операцию",
                        BlockArgDisplayName = "Инструмент",
                        DataType = (int)DataType.Instrument,
                        UserInputType = 0
                    },
                    new Argument {
                        ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar + 1",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Цена открытия позиции",
                        BlockArgDisplayName = "Цена",
                        DataType = (int)DataType.Double,
                        UserInputType = 0
                    },
                    new Argument {
                        ArgName = "Объем открытия позиции",
                        BlockArgDisplayName = "Объем",
                        DataType = (int)DataType.Double,
                        UserInputType = 0,
                        PrefixValStr = "1",
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                }
                ) })
                );

            // BuyGreater has the same argument shape as BuyAtLimit.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.BuyTrade_SignalNameStopPrice,
                "Открыть Long выше чем",
                "Открыть длинной позицию по цене равной или выше заданной",
                "BuyGreater",
                new List<Argument>
                {
                    new Argument {
                        // Bar again starts as "bar + 1".
                        ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar + 1",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Цена открытия позиции",
                        BlockArgDisplayName = "Цена",
                        DataType = (int)DataType.Double,
                        UserInputType = 0
                    },
                    new Argument {
                        ArgName = "Объем открытия позиции",
                        BlockArgDisplayName = "Объем",
                        DataType = (int)DataType.Double,
                        UserInputType = 0,
                        PrefixValStr = "1",
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                },
                new List<BlockInfo> { Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.BuyTrade_SignalNameStopPrice,
                "Открыть Long выше чем",
                "Открыть длинной позицию по цене равной или выше заданной",
                "BuyGreater",
                new List<Argument>
                {
                     new Argument {
                        // Instrument first in the overload, as with the other long entries.
                        ArgName = "Инструмент, по которому необходимо произвести операцию",
                        BlockArgDisplayName = "Инструмент",
                        DataType = (int)DataType.Instrument,
                        UserInputType = 0
                    },
                     new Argument {
                        ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar + 1",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Цена открытия позиции",
                        BlockArgDisplayName = "Цена",
                        DataType = (int)DataType.Double,
                        UserInputType = 0
                    },
                    new Argument {
                        ArgName = "Объем открытия позиции",
                        BlockArgDisplayName = "Объем",
                        DataType = (int)DataType.Double,
                        UserInputType = 0,
                        PrefixValStr = "1",
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                }
                ) })
                );


            // The close-price variant uses "bar" instead of "bar + 1" as the starting bar text.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.BuyTrade_SignalNameClosePrice,
                "Открыть Long по цене Close",
                "Открыть длинной позицию по цене закрытия свечи или за несколько секунд до окончания ее, в зависимости от настроек.",
                "BuyAtclose",
                new List<Argument>
                {
                    new Argument {
                        // Starting text is "bar" here.
                        ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Объем открытия позиции",
                        BlockArgDisplayName = "Объем",
                        DataType = (int)DataType.Double,
                        UserInputType = 0,
                        PrefixValStr = "1",
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                },
                new List<BlockInfo> { Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.BuyTrade_SignalNameClosePrice,
                "Открыть Long по цене Close",
                "Открыть длинной позицию по цене закрытия свечи или за несколько секунд до окончания ее, в зависимости от настроек.",
                "BuyAtclose",
                 new List<Argument>
                 {
                     new Argument {
                        // The overload keeps "bar" for the bar argument.
                        ArgName = "Инструмент, по которому необходимо произвести операцию",
                        BlockArgDisplayName = "Инструмент",
                        DataType = (int)DataType.Instrument,
                        UserInputType = 0
                    },
                    new Argument {
                        ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Объем открытия позиции",
                        BlockArgDisplayName = "Объем",
                        DataType = (int)DataType.Double,
                        UserInputType = 0,
                        PrefixValStr = "1",
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                 }
                ) })
                );

            // Closing long positions has no overload list. The Instrument argument, labelled
            // "Позиция", follows the bar argument and has HasDefaultValue set.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.SellTrade_SignalName,
                   "Закрыть Long по цене Open",
                   "Закрыть длинную позицию по цене открытия новой свечи.",
                   "SellAtMarket",
                   new List<Argument>
                   {
                        new Argument {
                            // Order: bar, position, signal; there is no volume argument.
                            ArgName = "Бар закрытия позиции",
                            DataType = (int)DataType.Int,
                            UserInputType = 0,
                            ValStr = "bar + 1",
                            IsShowStplInput = false
                        },
                        new Argument {
                            ArgName = "Инструмент, по которому необходимо произвести операцию",
                            BlockArgDisplayName = "Позиция",
                            DataType = (int)DataType.Instrument,
                            UserInputType = 0,
                            HasDefaultValue = true

                        },
                        new Argument {
                            ArgName = "Название сигнала",
                            BlockArgDisplayName = "Сигнал",
                            DataType = (int)DataType.String,
                            UserInputType = 0,
                            HasDefaultValue = true
                        }
                   }
                ));

            // Close-price exit uses "bar" as the starting bar text.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.SellTrade_SignalNameClosePrice,
                   "Закрыть Long по цене Close",
                   "Закрыть длинную позицию по цене закрытия свечи или за несколько секунд до окончания ее, в зависимости от настроек.",
                   "SellAtClose",
                   new List<Argument>
                   {
                        new Argument {
                            // Order is the same as the market exit.
                            ArgName = "Бар закрытия позиции",
                            DataType = (int)DataType.Int,
                            UserInputType = 0,
                            ValStr = "bar",
                            IsShowStplInput = false
                        },
                        new Argument {
                            ArgName = "Инструмент, по которому необходимо произвести операцию",
                            BlockArgDisplayName = "Позиция",
                            DataType = (int)DataType.Instrument,
                            UserInputType = 0,
                            HasDefaultValue = true

                        },
                        new Argument {
                            ArgName = "Название сигнала",
                            BlockArgDisplayName = "Сигнал",
                            DataType = (int)DataType.String,
                            UserInputType = 0,
                            HasDefaultValue = true
                        }
                   }
                ));

            // The profit exit adds a price argument after the position argument.
            blocksUi.Add(
               Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.SellTrade_SignalNameLimitPrice,
                 "Закрыть Long по профит",
                 "Закрыть длинную позицию по цене равной или выше заданной",
                 "SellAtProfit",
                 new List<Argument>
                 {
                     new Argument {
                        // Order: bar, position, price, signal.
                        ArgName = "Бар закрытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar + 1",
                        IsShowStplInput = false
                    },
                     new Argument {
                        ArgName = "Инструмент, по которому необходимо произвести операцию",
                        BlockArgDisplayName = "Позиция",
                        DataType = (int)DataType.Instrument,
                        UserInputType = 0,
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Цена закрытия позиции",
                        BlockArgDisplayName = "Цена",
                        DataType = (int)DataType.Double,
                        UserInputType = 0
                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                 }
                ));

            // The stop exit has the same shape as the profit exit.
            blocksUi.Add(
              Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.SellTrade_SignalNameStopPrice,
                 "Закрыть Long по стоп",
                 "Закрыть длинную позицию по цене равной или ниже заданной",
                 "SellAtStop",
                 new List<Argument>
                 {
                     new Argument {
                        // Order: bar, position, price, signal.
                        ArgName = "Бар закрытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar + 1",
                        IsShowStplInput = false
                    },
                     new Argument {
                        ArgName = "Инструмент, по которому необходимо произвести операцию",
                        BlockArgDisplayName = "Позиция",
                        DataType = (int)DataType.Instrument,
                        UserInputType = 0,
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Цена закрытия позиции",
                        BlockArgDisplayName = "Цена",
                        DataType = (int)DataType.Double,
                        UserInputType = 0
                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                 }
                ));

            // Trailing exit with six arguments, including a Bool argument with UserInputType 1 and
            // no display label.
            blocksUi.Add(
            Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.SellTrade_SignalProfitLossOffset,
              "Закрыть Long по треллинг профит",
              "Закрыть длинную позицию через треллинг профит",
              "SellAtTrallingProfit",
             new List<Argument>
             {
                 new Argument {
                    // Order: bar, position, activation price, offset, percent-or-points flag,
                    // signal.
                    ArgName = "Бар закрытия позиции",
                    DataType = (int)DataType.Int,
                    UserInputType = 0,
                    ValStr = "bar + 1",
                    IsShowStplInput = false
                },
                 new Argument {
                    ArgName = "Инструмент, по которому необходимо произвести операцию",
                    BlockArgDisplayName = "Позиция",
                    DataType = (int)DataType.Instrument,
                    UserInputType = 0,
                    HasDefaultValue = true

                },
                new Argument {
                    ArgName = "Цена активации треллинг профит",
                    BlockArgDisplayName = "Цена активации",
                    DataType = (int)DataType.Double,
                    UserInputType = 0
                },
                new Argument {
                    ArgName = "Отступ от минимального/максимального значения для треллинг профит",
                    BlockArgDisplayName = "Отступ от мин/макс",
                    DataType = (int)DataType.Double,
                    UserInputType = 0
                },
                 new Argument {
                        ArgName = "Отcтуп для треллинг профит рассчитывается в процентах или пунктах",
                        DataType = (int)DataType.Bool,
                        UserInputType = 1
                },
                     new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
            }));


            // Open short at market mirrors the long version: three arguments, with Instrument
            // first in the overload.
            blocksUi.Add(
               Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.ShortTrade_SignalName,
                "Открыть Short по цене Open",
                "Открыть короткую позицию по цене открытия новой свечи.",
                "ShortAtMarket",
                new List<Argument>
                {
                    new Argument {
                        // Starting bar text is "bar + 1".
                        ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar + 1",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Объем открытия позиции",
                        BlockArgDisplayName = "Объем",
                        DataType = (int)DataType.Double,
                        UserInputType = 0,
                        PrefixValStr = "1",
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                },
                new List<BlockInfo> { Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.ShortTrade_SignalName,
                "Открыть Short по цене Open",
                "Открыть короткую позицию по цене открытия новой свечи.",
                "ShortAtMarket",
                new List<Argument>
                {
                     new Argument {
                        // The overload's Instrument argument has no default.
                        ArgName = "Инструмент, по которому необходимо произвести операцию",
                        BlockArgDisplayName = "Инструмент",
                        DataType = (int)DataType.Instrument,
                        UserInputType = 0
                    },
                    new Argument {
                         ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar + 1",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Объем открытия позиции",
                        BlockArgDisplayName = "Объем",
                        DataType = (int)DataType.Double,
                        UserInputType = 0,
                        PrefixValStr = "1",
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                }
                ) })
                );

            // The short close-price open uses "bar".
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.ShortTrade_SignalNameClosePrice,
                "Открыть Short по цене Close",
                "Открыть короткую позицию по цене закрытия свечи или за несколько секунд до окончания ее, в зависимости от настроек.",
                "ShortAtClose",
                new List<Argument>
                {
                    new Argument {
                        // Starting bar text is "bar".
                        ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Объем открытия позиции",
                        BlockArgDisplayName = "Объем",
                        DataType = (int)DataType.Double,
                        UserInputType = 0,
                        PrefixValStr = "1",
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                },
                new List<BlockInfo> { Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.ShortTrade_SignalNameClosePrice,
                "Открыть Short по цене Close",
                "Открыть короткую позицию по цене закрытия свечи или за несколько секунд до окончания ее, в зависимости от настроек.",
                "ShortAtClose",
                new List<Argument>
                {
                     new Argument {
                        // Instrument first, then bar with "bar".
                        ArgName = "Инструмент, по которому необходимо произвести операцию",
                        BlockArgDisplayName = "Инструмент",
                        DataType = (int)DataType.Instrument,
                        UserInputType = 0
                    },
                     new Argument {
                        ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Объем открытия позиции",
                        BlockArgDisplayName = "Объем",
                        DataType = (int)DataType.Double,
                        UserInputType = 0,
                        PrefixValStr = "1",
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                }
                ) })
                );

            // ShortAtLimit puts the price argument first, before the bar. This order differs from
            // the long limit entry.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.ShortTrade_SignalNameLimitPrice,
                "Открыть Short по цене выше чем",
                "Открыть короткую позицию по цене равной или выше заданной",
                "ShortAtLimit",
                new List<Argument>
                {
                     new Argument {
                        // Order: price, bar, volume, signal.
                        ArgName = "Цена открытия позиции",
                        BlockArgDisplayName = "Цена",
                        DataType = (int)DataType.Double,
                        UserInputType = 0
                    },
                     new Argument {
                        ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar + 1",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Объем открытия позиции",
                        BlockArgDisplayName = "Объем",
                        DataType = (int)DataType.Double,
                        UserInputType = 0,
                        PrefixValStr = "1",
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                },
                new List<BlockInfo> { Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.ShortTrade_SignalNameLimitPrice,
                "Открыть Short по цене выше чем",
                "Открыть короткую позицию по цене равной или выше заданной",
                "ShortAtLimit",
                new List<Argument>
                {
                    new Argument {
                        // In the overload the Instrument comes second, after price, unlike the
                        // long entries, where it is first.
                        ArgName = "Цена открытия позиции",
                        BlockArgDisplayName = "Цена",
                        DataType = (int)DataType.Double,
                        UserInputType = 0
                    },
                    new Argument {
                        ArgName = "Инструмент, по которому необходимо произвести операцию",
                        BlockArgDisplayName = "Инструмент",
                        DataType = (int)DataType.Instrument,
                        UserInputType = 0
                    },
                     new Argument {
                        ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar + 1",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Объем открытия позиции",
                        BlockArgDisplayName = "Объем",
                        DataType = (int)DataType.Double,
                        UserInputType = 0,
                        PrefixValStr = "1",
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                }
                ) })
                );

            // ShortLess has bar first and then price in its main list, but price first in its
            // overload.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.ShortTrade_SignalNameStopPrice,
                 "Открыть Short по цене ниже чем",
                 "Открыть короткую позицию по цене равной или ниже заданной",
                 "ShortLess",
                 new List<Argument>
                 {
                     new Argument {
                         // Order: bar, price, volume, signal.
                         ArgName = "Бар открытия позиции",
                         DataType = (int)DataType.Int,
                         UserInputType = 0,
                         ValStr = "bar + 1",
                         IsShowStplInput = false
                    },
                     new Argument {
                        ArgName = "Цена открытия позиции",
                        BlockArgDisplayName = "Цена",
                        DataType = (int)DataType.Double,
                        UserInputType = 0
                    },
                    new Argument {
                        ArgName = "Объем открытия позиции",
                        BlockArgDisplayName = "Объем",
                        DataType = (int)DataType.Double,
                        UserInputType = 0,
                        PrefixValStr = "1",
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                 },
                 new List<BlockInfo> { Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.ShortTrade_SignalNameStopPrice,
                 "Открыть Short по цене ниже чем",
                 "Открыть короткую позицию по цене равной или ниже заданной",
                 "ShortLess",
                 new List<Argument>
                 {
                     new Argument {
                        // Overload order: price, instrument, bar, volume, signal.
                        ArgName = "Цена открытия позиции",
                        BlockArgDisplayName = "Цена",
                        DataType = (int)DataType.Double,
                        UserInputType = 0
                    },
                     new Argument {
                        ArgName = "Инструмент, по которому необходимо произвести операцию",
                        BlockArgDisplayName = "Инструмент",
                        DataType = (int)DataType.Instrument,
                        UserInputType = 0
                    },
                     new Argument {
                         ArgName = "Бар открытия позиции",
                         DataType = (int)DataType.Int,
                         UserInputType = 0,
                         ValStr = "bar + 1",
                         IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Объем открытия позиции",
                        BlockArgDisplayName = "Объем",
                        DataType = (int)DataType.Double,
                        UserInputType = 0,
                        PrefixValStr = "1",
                        HasDefaultValue = true

                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                 }
                 ) })
                 );

            // Covering shorts mirrors the long exits: no overloads, and the position argument
            // follows the bar.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.CoverTrade_SignalName,
                  "Закрыть Short по цене Open",
                  "Закрыть короткую позицию по цене открытия новой свечи.",
                   "CoverAtMarket",
                    new List<Argument>
                    {
                        new Argument {
                            // Order: bar, position, signal.
                            ArgName = "Бар закрытия позиции",
                            DataType = (int)DataType.Int,
                            UserInputType = 0,
                            ValStr = "bar + 1",
                            IsShowStplInput = false
                        },
                        new Argument {
                            ArgName = "Инструмент, по которому необходимо произвести операцию",
                            BlockArgDisplayName = "Позиция",
                            DataType = (int)DataType.Instrument,
                            UserInputType = 0,
                            HasDefaultValue = true

                        },
                        new Argument {
                            ArgName = "Название сигнала",
                            BlockArgDisplayName = "Сигнал",
                            DataType = (int)DataType.String,
                            UserInputType = 0,
                            HasDefaultValue = true
                        }
                   }
                ));

            // The close-price cover uses "bar".
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.CoverTrade_SignalNameClosePrice,
                   "Закрыть Short по цене Close",
                   "Закрыть короткую позицию по цене закрытия свечи или за несколько секунд до окончания ее, в зависимости от настроек.",
                   "CoverAtClose",
                   new List<Argument>
                   {
                        new Argument {
                            // Starting text is "bar".
                            ArgName = "Бар закрытия позиции",
                            DataType = (int)DataType.Int,
                            UserInputType = 0,
                            ValStr = "bar",
                            IsShowStplInput = false
                        },
                        new Argument {
                            ArgName = "Инструмент, по которому необходимо произвести операцию",
                            BlockArgDisplayName = "Позиция",
                            DataType = (int)DataType.Instrument,
                            UserInputType = 0,
                            HasDefaultValue = true

                        },
                        new Argument {
                            ArgName = "Название сигнала",
                            BlockArgDisplayName = "Сигнал",
                            DataType = (int)DataType.String,
                            UserInputType = 0,
                            HasDefaultValue = true
                        }
                   }
                ));

            // The profit cover adds a price argument after the position.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.CoverTrade_SignalNameLimitPrice,
                  "Закрыть Short по профит",
                  "Закрыть короткую позицию по цене равной или ниже заданной",
                   "CoverAtProfit",
                    new List<Argument>
                    {
                        new Argument {
                            // Order: bar, position, price, signal.
                            ArgName = "Бар закрытия позиции",
                            DataType = (int)DataType.Int,
                            UserInputType = 0,
                            ValStr = "bar + 1",
                            IsShowStplInput = false
                        },
                        new Argument {
                            ArgName = "Инструмент, по которому необходимо произвести операцию",
                            BlockArgDisplayName = "Позиция",
                            DataType = (int)DataType.Instrument,
                            UserInputType = 0,
                            HasDefaultValue = true

                        },
                        new Argument {
                            ArgName = "Цена закрытия позиции",
                            BlockArgDisplayName = "Цена",
                            DataType = (int)DataType.Double,
                            UserInputType = 0
                        },
                        new Argument {
                            ArgName = "Название сигнала",
                            BlockArgDisplayName = "Сигнал",
                            DataType = (int)DataType.String,
                            UserInputType = 0,
                            HasDefaultValue = true
                        }
                   }
                ));

            // The stop cover has the same shape as the profit cover.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.CoverTrade_SignalNameStopPrice,
                  "Закрыть Short по стоп",
                  "Закрыть короткую позицию по цене равной или ниже заданной",
                   "CoverAtStop",
                    new List<Argument>
                    {
                        new Argument {
                            // Order: bar, position, price, signal.
                            ArgName = "Бар закрытия позиции",
                            DataType = (int)DataType.Int,
                            UserInputType = 0,
                            ValStr = "bar + 1",
                            IsShowStplInput = false
                        },
                        new Argument {
                            ArgName = "Инструмент, по которому необходимо произвести операцию",
                            BlockArgDisplayName = "Позиция",
                            DataType = (int)DataType.Instrument,
                            UserInputType = 0,
                            HasDefaultValue = true

                        },
                        new Argument {
                            ArgName = "Цена закрытия позиции",
                            BlockArgDisplayName = "Цена",
                            DataType = (int)DataType.Double,
                            UserInputType = 0
                        },
                        new Argument {
                            ArgName = "Название сигнала",
                            BlockArgDisplayName = "Сигнал",
                            DataType = (int)DataType.String,
                            UserInputType = 0,
                            HasDefaultValue = true
                        }
                   }
                ));

            // Trailing cover with the same six arguments as the long trailing exit.
            blocksUi.Add(
            Initialization.SetFunctionBlock(CategoryType.TradeOperations, BlockLanguage.CoverTrade_SignalProfitLossOffset,
              "Закрыть Short по треллинг профит",
              "Закрыть короткую позицию через треллинг профит",
              "CoverAtTrallingProfit",
             new List<Argument>
             {
                 new Argument {
                    // Order: bar, position, activation price, offset, flag, signal.
                    ArgName = "Бар закрытия позиции",
                    DataType = (int)DataType.Int,
                    UserInputType = 0,
                    ValStr = "bar + 1",
                    IsShowStplInput = false
                },
                 new Argument {
                    ArgName = "Инструмент, по которому необходимо произвести операцию",
                    BlockArgDisplayName = "Позиция",
                    DataType = (int)DataType.Instrument,
                    UserInputType = 0,
                    HasDefaultValue = true

                },
                new Argument {
                    ArgName = "Цена активации треллинг профит",
                    BlockArgDisplayName = "Цена активации",
                    DataType = (int)DataType.Double,
                    UserInputType = 0
                },
                new Argument {
                    ArgName = "Отступ от минимального/максимального значения для треллинг профит",
                    BlockArgDisplayName = "Отступ от мин/макс",
                    DataType = (int)DataType.Double,
                    UserInputType = 0
                },
                 new Argument {
                        ArgName = "Отcтуп для треллинг профит рассчитывается в процентах или пунктах",
                        DataType = (int)DataType.Bool,
                        UserInputType = 1
                },
                     new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
            }));

            // Form-driven exit: two arguments, with the C# name taken from
            // FuncLanguageConstructor.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.TradeOperations,
                FuncLanguage.SendStandartStopFromForm,
                "Закрытие по стопам",
                "-",
                FuncLanguageConstructor.SendStandartStopFromForm,
                 new List<Argument>
                {
                     new Argument {
                        // Bar argument followed by signal.
                        ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar + 1",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                }
                ));

            // Time-based exit with the same two arguments.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.TradeOperations,
                FuncLanguage.SendTimePosCloseFromForm,
                "Закрытие по времени",
                "-",
                FuncLanguageConstructor.SendTimePosCloseFromForm,
                 new List<Argument>
                {
                     new Argument {
                        // Bar argument followed by signal.
                        ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar + 1",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                }
                ));

            // The risk exit uses a literal id but a constant C# name.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.TradeOperations,
                "send_close_pos_on_risk_from_form",
                "Закрытие по рискам",
                "-",
                FuncLanguageConstructor.SendClosePosOnRiskFromForm,
                 new List<Argument>
                {
                     new Argument {
                        // Same two arguments as the other form-driven exits.
                        ArgName = "Бар открытия позиции",
                        DataType = (int)DataType.Int,
                        UserInputType = 0,
                        ValStr = "bar + 1",
                        IsShowStplInput = false
                    },
                    new Argument {
                        ArgName = "Название сигнала",
                        BlockArgDisplayName = "Сигнал",
                        DataType = (int)DataType.String,
                        UserInputType = 0,
                        HasDefaultValue = true
                    }
                }
                ));

            // Upward crossing: two List arguments and an Int with a default value. The two lists
            // share the same key "Список", so any lookup by ArgName alone cannot tell them apart.
            blocksUi.Add(
               Initialization.SetFunctionBlock(CategoryType.JournalTrade,
               BlockLanguage.CrossOver,
               "Пересечение снизу вверх",
               "-",
               BlockLanguage.CrossOver_cs,
                new List<Argument>
                {
                   new Argument {
                       // The two list arguments differ only by position.
                       ArgName = "Список",
                       BlockArgDisplayName = "Список",
                       DataType = (int)DataType.List,
                       UserInputType = 0,
                   },
                   new Argument {
                       ArgName = "Список",
                       BlockArgDisplayName = "Список",
                       DataType = (int)DataType.List,
                       UserInputType = 0,
                   },
                   new Argument {
                       ArgName = "Число",
                       BlockArgDisplayName = "Число",
                       DataType = (int)DataType.Int,
                       UserInputType = 0,
                       HasDefaultValue = true
                   },
               }
               ));

            // Downward crossing with the same argument shape.
            blocksUi.Add(
               Initialization.SetFunctionBlock(CategoryType.JournalTrade,
               BlockLanguage.CrossUnder,
               "Пересечение сверху вниз",
               "-",
               BlockLanguage.CrossUnder_cs,
                new List<Argument>
                {
                   new Argument {
                       // The two list arguments again differ only by position.
                       ArgName = "Список",
                       BlockArgDisplayName = "Список",
                       DataType = (int)DataType.List,
                       UserInputType = 0,
                   },
                   new Argument {
                       ArgName = "Список",
                       BlockArgDisplayName = "Список",
                       DataType = (int)DataType.List,
                       UserInputType = 0,
                   },
                   new Argument {
                       ArgName = "Число",
                       BlockArgDisplayName = "Число",
                       DataType = (int)DataType.Int,
                       UserInputType = 0,
                       HasDefaultValue = true
                   },
               }
               ));

            // Null is passed explicitly for the overload and property parameters to reach AltId,
            // which becomes BlockBaseInfo.AltId with one alternative id.
            blocksUi.Add(
               Initialization.SetFunctionBlock(CategoryType.Position,
               "get_last_position",
               "Посл. позиция",
               "Возвращает последнюю открытую позицию по основному инструменту",
               "GetLastPosition",
                new List<Argument>(),
                null,
                null,
                new List<string> { "get_last_positon" }
                ));

            // Long-position list with a single "symbol" argument that sets no data type.
            blocksUi.Add(
               Initialization.SetFunctionBlock(CategoryType.JournalTrade,
               "get_long_position",
               "Список длинных позиций",
               "_",
               "GetLongPosition",
                new List<Argument>()
                {
                    new Argument {
                       // No DataType is set, so it keeps Argument's starting value.
                       ArgName = "symbol",
                       UserInputType = 0,
                   }
                }
                ));

            // Short-position list with the same single argument.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.JournalTrade,
                "get_short_positions",
                "Список коротких позиций",
                "_",
                "GetShortPositions",
                 new List<Argument>() {
                     new Argument {
                        // Same untyped "symbol" argument.
                        ArgName = "symbol",
                        UserInputType = 0,
                    }
                 }
                ));

            // Debug output with a String argument followed by an Int argument.
            blocksUi.Add(
               Initialization.SetFunctionBlock(CategoryType.JournalTrade,
               "param_debug",
               "Вывод в отладочное окно",
               "_",
               "ParamDebug",
                new List<Argument>()
                {
                    new Argument {
                       // Neither argument sets a display label.
                       ArgName = "Строка",
                       DataType = (int)DataType.String,
                       UserInputType = 0,
                   },
                    new Argument {
                       ArgName = "Число",
                       DataType = (int)DataType.Int,
                       UserInputType = 0
                   }
                }
                ));

            // Drawing functions: a line name, the data to draw, and a trailing chartProp argument
            // of type UserChartPropModel with HasDefaultValue set.
            blocksUi.Add(
               Initialization.SetFunctionBlock(CategoryType.Draw,
               "plot_line",
               "Рисование линии",
               "Рисование горизонтальной линии",
               "PlotLine",
                new List<Argument>()
                {
                    new Argument {
                       // chartProp is last in every drawing entry here.
                       ArgName = "nameCol",
                       BlockArgDisplayName = "Название линии",
                       DataType = (int)DataType.String,
                       UserInputType = 0
                   },
                    new Argument {
                       ArgName = "value",
                       BlockArgDisplayName = "Значение, по которой строится линия",
                       DataType = (int)DataType.Double,
                       UserInputType = 0
                    },
                    new Argument {
                       ArgName = "chartProp",
                       BlockArgDisplayName = "Дополнительные параметры",
                       DataType = (int)DataType.UserChartPropModel,
                       UserInputType = 0,
                       HasDefaultValue = true
                    }
                }
                ));

            // Background fill per bar; the data argument is an Int bar number.
            blocksUi.Add(
               Initialization.SetFunctionBlock(CategoryType.Draw,
               "plot_area",
               "Закрасить задний фон на указанных барах",
               "Закрашивается задний фон на всех графиках на указанных барах",
               "PlotArea",
                new List<Argument>()
                {
                    new Argument {
                       // Order: name, bar, chartProp.
                       ArgName = "nameCol",
                       BlockArgDisplayName = "Название линии",
                       DataType = (int)DataType.String,
                       UserInputType = 0
                   },
                    new Argument {
                       ArgName = "bar",
                       BlockArgDisplayName = "Номер бара",
                       DataType = (int)DataType.Int,
                       UserInputType = 0
                    },
                    new Argument {
                       ArgName = "chartProp",
                       BlockArgDisplayName = "Дополнительные параметры",
                       DataType = (int)DataType.UserChartPropModel,
                       UserInputType = 0,
                       HasDefaultValue = true
                    }
                }
                ));

            // Series plot with a List argument.
            blocksUi.Add(
               Initialization.SetFunctionBlock(CategoryType.Draw,
               "plotseries",
               "Рис. серия данных",
               "Рисует серию данных на графике",
               "Plotseries",
                new List<Argument>()
                {
                    new Argument {
                       // Order: name, list, chartProp.
                       ArgName = "nameCol",
                       BlockArgDisplayName = "Название линии",
                       DataType = (int)DataType.String,
                       UserInputType = 0
                   },
                    new Argument {
                       ArgName = "list",
                       BlockArgDisplayName = "Серия данных",
                       DataType = (int)DataType.List,
                       UserInputType = 0
                    },
                    new Argument {
                       ArgName = "chartProp",
                       BlockArgDisplayName = "Дополнительные параметры",
                       DataType = (int)DataType.UserChartPropModel,
                       UserInputType = 0,
                       HasDefaultValue = true
                    }
                }
                ));

            // Range-bar plot with the same argument shape as the series plot.
            blocksUi.Add(
               Initialization.SetFunctionBlock(CategoryType.Draw,
               "plot_range_bar",
               "PlotRangeBar ",
               "Рисует серию данных на графике",
               "PlotRangeBar",
                new List<Argument>()
                {
                    new Argument {
                       // Order: name, list, chartProp.
                       ArgName = "nameCol",
                       BlockArgDisplayName = "Название линии",
                       DataType = (int)DataType.String,
                       UserInputType = 0
                   },
                    new Argument {
                       ArgName = "list",
                       BlockArgDisplayName = "Серия данных",
                       DataType = (int)DataType.List,
                       UserInputType = 0
                    },
                    new Argument {
                       ArgName = "chartProp",
                       BlockArgDisplayName = "Дополнительные параметры",
                       DataType = (int)DataType.UserChartPropModel,
                       UserInputType = 0,
                       HasDefaultValue = true
                    }
                }
                ));

            // Candle plot for an instrument, taking an Instrument argument.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.Draw,
                "plot_canldes",
                "Рис. свечей инструмента",
                "Рисование свечей переданного инструмента",
                "PlotCanldes",
                 new List<Argument>()
                 {
                     new Argument {
                        // Order: name, instrument, chartProp.
                        ArgName = "nameCol",
                        BlockArgDisplayName = "Название линии",
                        DataType = (int)DataType.String,
                        UserInputType = 0
                    },
                     new Argument {
                        ArgName = "finInfoInstrument",
                        BlockArgDisplayName = "Инструмент",
                        DataType = (int)DataType.Instrument,
                        UserInputType = 0
                     },
                     new Argument {
                        ArgName = "chartProp",
                        BlockArgDisplayName = "Дополнительные параметры",
                        DataType = (int)DataType.UserChartPropModel,
                        UserInputType = 0,
                        HasDefaultValue = true
                     }
                 }
                ));

            // Candle plot from four price series; six arguments in total.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.Draw,
                "plot_price_canldes",
                "Рис. свечей по сериям",
                "Рисование свечей по заданным сериям",
                "PlotPriceCanldes",
                 new List<Argument>()
                 {
                     new Argument {
                        // Order: name, open, high, low, close, chartProp.
                        ArgName = "nameCol",
                        BlockArgDisplayName = "Название линии",
                        DataType = (int)DataType.String,
                        UserInputType = 0
                    },
                     new Argument {
                        ArgName = "open",
                        BlockArgDisplayName = "Серия цен открытия",
                        DataType = (int)DataType.List,
                        UserInputType = 0
                     },
                     new Argument {
                        ArgName = "high",
                        BlockArgDisplayName = "Серия цен максимумов",
                        DataType = (int)DataType.List,
                        UserInputType = 0
                     },
                     new Argument {
                        ArgName = "low",
                        BlockArgDisplayName = "Серия цен минимумов",
                        DataType = (int)DataType.List,
                        UserInputType = 0
                     },
                     new Argument {
                        ArgName = "close",
                        BlockArgDisplayName = "Серия цен закрытия",
                        DataType = (int)DataType.List,
                        UserInputType = 0
                     },
                     new Argument {
                        ArgName = "chartProp",
                        BlockArgDisplayName = "Дополнительные параметры",
                        DataType = (int)DataType.UserChartPropModel,
                        UserInputType = 0,
                        HasDefaultValue = true
                     }
                 }
                ));

            // Candles class object. defaultIndex 6 becomes the selected index of the class's
            // change property. DataType.Class means no index argument is added.
            blocksUi.Add(
                Initialization.SetClassObjBlock(CategoryType.Candles, ClassLanguage.Candles,
              "Свечи",
              "Серии данных по свечам",
              ClassLanguage.ICandlesSeries,
              DataType.Class,
              null,
              6));

            // Long-position block from SetPositionBlock; its C# name is ClassLanguage.LongPos.
            blocksUi.Add(
                Initialization.SetPositionBlock(CategoryType.Position, "long_pos",
             "Длинные позиции",
              "Количество – преобразует в коде в число, показывает сколько элементов в данном списке. Индекс – обращается к указанному элементу списка и в коде преобразуется в значение этого элемента. Нумерация списка идет от нуля. Например, в списке два элемента, в этом случае Индекс может быть 0 или 1, а количество будет 2",
             ClassLanguage.LongPos
             ));

            // Short-position block with the same description text and ClassLanguage.ShortPos.
            blocksUi.Add(
                Initialization.SetPositionBlock(CategoryType.Position, "short_pos",
             "Короткие позиции",
              "Количество – преобразует в коде в число, показывает сколько элементов в данном списке. Индекс – обращается к указанному элементу списка и в коде преобразуется в значение этого элемента. Нумерация списка идет от нуля. Например, в списке два элемента, в этом случае Индекс может быть 0 или 1, а количество будет 2",
             ClassLanguage.ShortPos
             ));

            // Hidden function whose C# name is a method header text; it takes no arguments.
            blocksUi.Add(
                Initialization.SetFunctionBlock(CategoryType.Hidden, LogicKeyword.ExecuteFunction,
             "Основной расчет",
              "Описание",
              "public override void Execute",
              new List<Argument>()
              ));


            // A DeclareClass block for "add_info_to_order_class" that reuses
            // DataType.UserChartPropModel.
            blocksUi.Add(
                 Initialization.SetDeclareClassBlock(CategoryType.TradeOperations, ClassLanguage.AddInfoToOrder,
           "Доп. пар-ры для управления позицией",
           "Дополнительные параметры для управления позицией",
           "add_info_to_order_class",
           DataType.UserChartPropModel
           ));

            // Day statistics with selected index 0.
            blocksUi.Add(
                Initialization.SetClassObjBlock(CategoryType.Position, "statistic_day",
              "Cтатистика за день",
              "Описание",
              "statistiс_day_class",
              DataType.Class,
              null,
              0
              ));

            // Conversion class object; no properties are passed, so the default index 0 applies.
            blocksUi.Add(
                Initialization.SetClassObjBlock(CategoryType.ServiceParam, "convert",
              "Конвертировать",
              "Преобразует значение одного базового типа данных к другому базовому типу данных.",
              "convert_class",
              DataType.Class
              ));

            // All class objects below use DataType.Class, so none of them receives the index
            // argument reserved for List.
            blocksUi.Add(
               Initialization.SetClassObjBlock(CategoryType.ServiceParam, "string_obj",
             "String",
             "-",
             "string_class",
             DataType.Class
             ));

            // Same shape as the string object.
            blocksUi.Add(
               Initialization.SetClassObjBlock(CategoryType.ServiceParam, "double_obj",
             "Double",
             "-",
             "double_class",
             DataType.Class
             ));

            // Same shape, with the class id "service_class".
            blocksUi.Add(
               Initialization.SetClassObjBlock(CategoryType.ServiceParam, "service",
             "Инфо по роботу",
             "-",
             "service_class",
             DataType.Class
             ));

            // User method declaration block with no optional properties.
            blocksUi.Add(
                Initialization.SetMethodBlock(CategoryType.UserParam, BlockLanguage.DeclareMethod,
              "Метод",
              "Описание",
              null
              ));

            // Returns the list built above.
            return blocksUi;
        }




        /// <summary>
        /// Функция возвращает возвращает новый блок с парметрами и аргументами для функций
        /// </summary>
        /// <param name="categoryType">Категория блока</param>
        /// <param name="id">Идентификатор блока</param>
        /// <param name="defaultTitle">Заголовок функции</param>
        /// <param name="cSharpName">Код функции</param>
        /// <param name="description">Описание функции</param>
        /// <param name="commonAlterList">Альтернативные символы</param>
        /// <param name="optionalBlockProps">Дополнительные параметры</param>
        /// <returns>Возвращает готовый блок</returns>
        public static BlockInfo SetCommonBlock(CategoryType categoryType,
            string id,
            string defaultTitle,
            string cSharpName,
            string description,
            List<CommonBlockDropDownList> commonAlterList = null,
            List<BlockProperty> optionalBlockProps = null)
        {
            // BlockBaseInfo and BlockProps are used without being created here, so a new BlockInfo
            // has to provide both.
            var block = new BlockInfo();

            var info = block.BlockBaseInfo;

            block.BlockType = (int)BlockType.CommonBlock;
            block.Category = (int)categoryType;

            block.Id = id;

            info.DefaultTitle = defaultTitle;
            info.Description = description;
            info.CSharpName = cSharpName;


            // The dropdown preselects this block's own id: FindIndex compares each CommonBlockId
            // with id. LogicGreater in MathLogicList gives 5; an id that is missing gives -1. The
            // collection is the caller's list instance, and an entry with a null CommonBlockId
            // would make Equals throw.
            if (commonAlterList != null)
            {
                block.BlockProps.Add(
                 new BlockProperty
                 {
                     PropertyKey = "common_alter_list",
                     PropertyDisplayName = "Альтернативные символы",
                     PropertyInputType = 2,
                     InputCollection = commonAlterList,
                     ValSelectedIndex = commonAlterList.FindIndex(x => x.CommonBlockId.Equals(id))
                 }
                );
            }

            // Optional properties are appended after the alternative-symbol dropdown when that
            // dropdown exists.
            if (optionalBlockProps != null)
            {
                block.BlockProps.AddRange(optionalBlockProps);
            }

            // Arguments are never set by this factory; callers such as the return block assign
            // them afterwards.
            return block;
        }

        /// <summary>
        /// Установка базовых функций
        /// </summary>
        /// <param name="categoryType">Категория функции</param>
        /// <param name="id">Идентификатор функции</param>
        /// <param name="defaultTitle">Отображаемый заголовок</param>
        /// <param name="description">Описание</param>
        /// <param name="cSharpFunc">Пространство имен с именем функции</param>
        /// <param name="funcArgs">Аргументы функции</param>
        /// <param name="overload">Перегрузки или похожие методы</param>
        public static BlockInfo SetFunctionBlock(
            CategoryType categoryType,
            string id,
            string defaultTitle,
            string description,
            string cSharpFunc,
            List<Argument> funcArgs,
            List<BlockInfo> overload = null,
            List<BlockProperty> optionalBlockProps = null,
            List<string> AltId = null)
        {
            // BlockBaseInfo and BlockProps are used directly, as in the other factories.
            var block = new BlockInfo();
            var info = block.BlockBaseInfo;

            block.BlockType = (int)BlockType.Function;
            block.Category = (int)categoryType;

            block.Id = id;

            // Arguments gets a new list that holds the caller's Argument objects; null funcArgs
            // gives an empty list. The list is new, but the Argument instances are shared with the
            // caller.
            block.Arguments = new List<Argument>();
            if (funcArgs != null)
            {
                block.Arguments.AddRange(funcArgs);
            }

            info.DefaultTitle = defaultTitle;
            info.Description = description;
            info.CSharpName = cSharpFunc;
            // The block is added to its own Overloads before any alternatives. For Math.Log the
            // list therefore becomes [one-argument block, two-argument block].
            info.Overloads.Add(block);

            // The dropdown exists only when alternatives are given. Its InputCollection is the
            // Overloads list itself, so later changes to Overloads show in the dropdown. Each
            // alternative built by this method holds only itself in its own Overloads.
            if (overload != null)
            {
                info.Overloads.AddRange(overload);

                block.BlockProps.Add(
                   new BlockProperty
                   {
                       PropertyKey = "overload",
                       PropertyDisplayName = "Варианты",
                       PropertyInputType = 2,
                       InputCollection = info.Overloads
                   }
                );

            }

            // Optional properties follow the overload dropdown.
            if (optionalBlockProps != null)
            {
                block.BlockProps.AddRange(optionalBlockProps);
            }

            // AltId is replaced only when given; otherwise BlockBaseInfo keeps its starting value.
            if (AltId != null)
            {
                info.AltId = AltId;
            }

            return block;
        }

        /// <summary>
        /// Установка объявления класса как переменной
        /// </summary>
        /// <param name="categoryType">Категория</param>
        /// <param name="id">Идентификатор функции</param>
        /// <param name="defaultTitle">Заголовок </param>
        /// <param name="description">Описание</param>
        /// <param name="varDataType">Тип переменной объекта</param>
        /// <param name="classId">Тип обекта для декларации</param>
        public static BlockInfo SetDeclareVarBlock(
            CategoryType categoryType,
            string id,
            string defaultTitle,
            string description,
            DataType varDataType,
            string classId = null,
            List<BlockProperty> optionalBlockProps = null)
        {
            // Builds a variable-declaration block.
            var block = new BlockInfo();
            var info = block.BlockBaseInfo;

            block.BlockType = (int)BlockType.DeclareVar;
            block.Category = (int)categoryType;

            block.Id = id;

            // ClassInfo is set only when classId is given, and the lookup result is stored without
            // a null check.
            if (classId != null)
            {
                block.ClassInfo = ConstructorLib.Config.ClassLibrary.GetClassInfoById(classId);
            }

            info.DefaultTitle = defaultTitle;
            info.Description = description;
            // This factory sets DataType; ValueDataType is set by the value and candle factories
            // instead.
            info.DataType = (int)varDataType;

            // "varName" and then "isField" are always added, in that order, before any optional
            // properties.
            block.BlockProps.Add(
              new BlockProperty
              {
                  PropertyKey = "varName",
                  PropertyDisplayName = "Имя переменной",
                  PropertyInputType = 0
              }
            );

            block.BlockProps.Add(
               new BlockProperty
               {
                   PropertyKey = "isField",
                   PropertyDisplayName = "Поле класса?",
                   PropertyInputType = 1,
               }
             );

            if (optionalBlockProps != null)
            {
                block.BlockProps.AddRange(optionalBlockProps);
            }

            return block;
        }

        /// <summary>
        /// Установка циклов и операторов
        /// </summary>
        /// <param name="categoryType">Категория циклов</param>
        /// <param name="id">Идентификационный индекс</param>
        /// <param name="defaultTitle">Заголовок</param>
        /// <param name="description">Описание цикла</param>
        /// <param name="loopType">Тип цикла</param>
        /// <param name="args">Аргументы</param>
        /// <param name="optionalBlockProps">Необязательные property</param>
        public static BlockInfo SetLoopBlock(
            CategoryType categoryType,
            string id,
            string defaultTitle,
            string description,
            LoopType loopType,
            List<Argument> args,
            List<BlockProperty> optionalBlockProps = null)
        {
            // Builds loop and conditional blocks.
            var block = new BlockInfo();
            var info = block.BlockBaseInfo;

            // The caller's list is stored as is rather than copied, unlike SetFunctionBlock, so
            // the caller and the block share one list. Null args leaves Arguments null.
            block.Arguments = args;
            block.BlockType = (int)BlockType.Loop;
            block.Category = (int)categoryType;
            block.Id = id;

            info.DefaultTitle = defaultTitle;
            info.Description = description;

            // The loop kind is stored as an int.
            info.LoopType = (int)loopType;

            if (optionalBlockProps != null)
            {
                block.BlockProps.AddRange(optionalBlockProps);
            }

            return block;
        }

        /// <summary>
        /// устанавливается блок с параметрами для декларации объекта из списка ParamOptimization
        /// </summary>
        /// <param name="categoryType">категория</param>
        /// <param name="id">Идентификатор блока</param>
        /// <param name="defaultTitle">Видимый заколовок</param>
        /// <param name="description">Описание</param>
        /// <param name="classId">Вызываемый класс (ParamOptimization)</param>
        /// <param name="optionalBlockProps">Дополнительные параметры</param>
        public static BlockInfo SetParamOptBlock(CategoryType categoryType,
            string id,
            string defaultTitle,
            string description,
            string classId,
             List<BlockProperty> optionalBlockProps = null
            )
        {
            // Builds a block that declares a variable from a class's member list.
            var block = new BlockInfo();
            var info = block.BlockBaseInfo;

            block.BlockType = (int)BlockType.DeclareVarFromList;
            block.Category = (int)categoryType;
            // ClassInfo is dereferenced below without a check, so an unknown classId throws a
            // NullReferenceException.
            block.ClassInfo = ConstructorLib.Config.ClassLibrary.GetClassInfoById(classId);

            block.Id = id;

            // The selector is stored in DeclareVarToVarListProps, separately from BlockProps, and
            // lists ClassInfo.VarMethodList.
            info.DeclareVarToVarListProps = new List<BlockProperty> {
                new BlockProperty
                {
                    // Input type 2 paired with a collection, as everywhere else in this file.
                    PropertyKey = "param_opt_func",
                    PropertyDisplayName = "Выберите:",
                    PropertyInputType = 2,
                    InputCollection = block.ClassInfo.VarMethodList
                }
            };

            info.DefaultTitle = defaultTitle;
            info.Description = description;

            // "varName" is added before any optional properties.
            block.BlockProps.Add(
              new BlockProperty
              {
                  PropertyKey = "varName",
                  PropertyDisplayName = "Имя переменной",
                  PropertyInputType = 0
              });

            if (optionalBlockProps != null)
            {
                block.BlockProps.AddRange(optionalBlockProps);
            }

            

            return block;
        }

        /// <summary>
        /// устанавливается блок с параметрами для декларации объекта из списка Indicator и ParamOptimization
        /// </summary>
        /// <param name="categoryType">категория</param>
        /// <param name="id">Идентификатор блока</param>
        /// <param name="defaultTitle">Видимый заколовок</param>
        /// <param name="description">Описание</param>
        /// <param name="classId">Вызываемый класс (ParamOptimization)</param>
        /// <param name="optionalBlockProps">Дополнительные параметры</param>
        public static BlockInfo SetCreateIndicatorBlock(CategoryType categoryType,
            string id,
            string defaultTitle,
            string description,
            string classId,
             List<BlockProperty> optionalBlockProps = null
            )
        {
            // Generic indicator factory; it presets no constructor argument.
            var block = new BlockInfo();
            var info = block.BlockBaseInfo;

            block.BlockType = (int)BlockType.CreateIndicator;
            block.Category = (int)categoryType;
            // The looked-up ClassInfo is stored but not dereferenced here, so a null result does
            // not throw in this overload.
            block.ClassInfo = ConstructorLib.Config.ClassLibrary.GetClassInfoById(classId);

            block.Id = id;
            // The default variable name is "indi".
            block.BlockBaseInfo.VarName = "indi";

            info.DefaultTitle = defaultTitle;
            info.Description = description;

            block.BlockProps.Add(
              new BlockProperty
              {
                  PropertyKey = "varName",
                  PropertyDisplayName = "Имя переменной",
                  PropertyInputType = 0
              });

            if (optionalBlockProps != null)
            {
                block.BlockProps.AddRange(optionalBlockProps);
            }

            return block;
        }

        /// <summary>
        /// Same as the six-parameter overload except for name and enumIndex. A call whose sixth
        /// argument is a string resolves here; one whose sixth argument is a property list resolves
        /// to the other overload.
        /// </summary>
        public static BlockInfo SetCreateIndicatorBlock(CategoryType categoryType,
            string id,
            string defaultTitle,
            string description,
            string classId,
            string name,
            int enumIndex,
             List<BlockProperty> optionalBlockProps = null
            )
        {
            var block = new BlockInfo();
            var info = block.BlockBaseInfo;

            block.BlockType = (int)BlockType.CreateIndicator;
            block.Category = (int)categoryType;
            block.ClassInfo = ConstructorLib.Config.ClassLibrary.GetClassInfoById(classId);

            block.Id = id;
            block.BlockBaseInfo.VarName = name;

            // Writes enumIndex into the class info returned for classId. ClassInfo, its
            // Constructor and at least one constructor argument must exist or this line throws.
            // Whether separate indicator blocks share that object depends on GetClassInfoById.
            block.ClassInfo.Constructor.Arguments[0].ValSelectedIndex = enumIndex;

            info.DefaultTitle = defaultTitle;
            info.Description = description;

            block.BlockProps.Add(
              new BlockProperty
              {
                  PropertyKey = "varName",
                  PropertyDisplayName = "Имя переменной",
                  PropertyInputType = 0
              });

            if (optionalBlockProps != null)
            {
                block.BlockProps.AddRange(optionalBlockProps);
            }

            return block;
        }

        /// <summary>
        /// Установка локальных переменных
        /// </summary>
        /// <param name="categoryType">Команда используется для создания </param>
        /// <param name="id">Идентификатор</param>
        /// <param name="defaultTitle">Заголовок</param>
        /// <param name="description">Описание</param>
        /// <param name="dataType">Тип данных</param>
        /// <param name="defaultVal">Значение по умолчанию</param>
        /// <param name="optionalBlockProps">Дополнительные параметры блока</param>
        /// <param name="optionalArgs">Аргументы</param>
        /// <param name="IsValShow">Отображать значение?</param>
        public static BlockInfo SetValueBlock(
            CategoryType categoryType,
            string id,
            string defaultTitle,
            string description,
            DataType dataType,
            string defaultVal,
            List<BlockProperty> optionalBlockProps = null,
            List<Argument> optionalArgs = null,
            bool IsValShow = true)
        {
            // Builds literal value blocks.
            var block = new BlockInfo();
            var info = block.BlockBaseInfo;

            block.BlockType = (int)BlockType.CreateVarFromText;
            block.Category = (int)categoryType;
            block.Id = id;

            info.DefaultTitle = defaultTitle;
            info.Description = description;
            // The type is stored in ValueDataType, not DataType.
            info.ValueDataType = (int)dataType;

            // "val" is skipped for Bool, UserChartPropModel, RangeBarCol and List, and defaultVal
            // is then ignored. For Int with "0", "val" gets ValStr "0" and input type 0, or input
            // type 8 when IsValShow is false.
            if (!dataType.Equals(DataType.Bool)
                && !dataType.Equals(DataType.UserChartPropModel)
                && !dataType.Equals(DataType.RangeBarCol)
                && !dataType.Equals(DataType.List))
            {

                block.BlockProps.Add(
                 new BlockProperty
                 {
                     PropertyKey = "val",
                     PropertyDisplayName = "Значение",
                     PropertyInputType = IsValShow ? 0 : 8,
                     ValStr = defaultVal
                 }
               );
            }

            // Optional properties follow "val".
            if (optionalBlockProps != null)
            {
                block.BlockProps.AddRange(optionalBlockProps);
            }

            // Arguments is replaced only when optionalArgs is non-null.
            if (optionalArgs != null)
            {
                block.Arguments = new List<Argument>();
                block.Arguments.AddRange(optionalArgs);
            }

            return block;
        }

        /// <summary>
        /// Установка блока позиций
        /// </summary>
        /// <param name="categoryType">Категория</param>
        /// <param name="id">Идентификатор блока</param>
        /// <param name="defaultTitle">Заголовок</param>
        /// <param name="description">Описание</param>
        /// <param name="cSharpName">Имя в коде</param>
        public static BlockInfo SetPositionBlock(
            CategoryType categoryType,
            string id,
            string defaultTitle,
            string description,
            string cSharpName,
            List<BlockProperty> optionalBlockProps = null)
        {
            // Builds the position-list blocks.
            var block = new BlockInfo();
            var info = block.BlockBaseInfo;

            block.BlockType = (int)BlockType.PositionBlock;
            block.Category = (int)categoryType;
            block.Id = id;

            info.DefaultTitle = defaultTitle;
            info.Description = description;
            info.CSharpName = cSharpName;

            // The first property added is the list property that Helper.GetListProp returns for
            // this block type.
            block.BlockProps.Add(
               Helper.GetListProp(block.BlockType, null)
                );

            block.Arguments = new List<Argument> {
                new Argument {
                    // BlackListId holds exactly the nine logic ids that MathLogicList contains.
                    ArgName = "Индекс",
                    BlockArgDisplayName = "Количество",
                    DataType = (int)DataType.Int,
                    UserInputType = 0,
                    BlackListId = new List<string> {
                        BlockLanguage.LogicAnd,
                        BlockLanguage.LogicOr,
                        BlockLanguage.LogicNo,
                        BlockLanguage.LogicUnequal,
                        BlockLanguage.LogicEqual,
                        BlockLanguage.LogicGreater,
                        BlockLanguage.LogicGreaterEqual,
                        BlockLanguage.LogicLess,
                        BlockLanguage.LogicLessEqual
                    }
                }
            };

            // The class id is always "i_position"; the class's change property is added only when
            // the lookup succeeds.
            block.ClassInfo = Config.ClassLibrary.GetClassInfoById("i_position");

            if (block.ClassInfo != null)
            {
                block.BlockProps.Add(block.ClassInfo.ClassChangeProp);
            }

            // Optional properties come last.
            if (optionalBlockProps != null)
            {
                block.BlockProps.AddRange(optionalBlockProps);
            }

            return block;
        }

        /// <summary>
        /// Установка свойств фин информации
        /// </summary>
        /// <param name="categoryType">Категория</param>
        /// <param name="id">Индекс финансовой информации</param>
        /// <param name="defaultTitle">Заголовок</param>
        /// <param name="description">Описание</param>
        /// <param name="cSharpName">Класс информации</param>
        public static BlockInfo SetFinInfoBlock(
            CategoryType categoryType,
            string id,
            string defaultTitle,
            string description,
            string cSharpName,
            List<BlockProperty> optionalBlockProps = null)
        {
            // Builds the instrument-information block.
            var block = new BlockInfo();
            var info = block.BlockBaseInfo;

            block.BlockType = (int)BlockType.ClassInformation;
            block.Category = (int)categoryType;
            block.Id = id;

            info.DefaultTitle = defaultTitle;
            info.Description = description;
            info.CSharpName = cSharpName;

            // The class id is fixed, whatever id or cSharpName the caller passes.
            block.ClassInfo = Config.ClassLibrary.GetClassInfoById("fin_info_class");

            if (block.ClassInfo != null)
            {
                block.BlockProps.Add(block.ClassInfo.ClassChangeProp);
            }

            // Optional properties follow the class's change property.
            if (optionalBlockProps != null)
            {
                block.BlockProps.AddRange(optionalBlockProps);
            }

            return block;
        }

        /// <summary>
        /// Установка объявления класса как переменной
        /// </summary>
        /// <param name="categoryType">Категория</param>
        /// <param name="id">Идентификатор функции</param>
        /// <param name="defaultTitle">Заголовок </param>
        /// <param name="description">Описание</param>
        /// <param name="classId">Тип обекта для декларации</param>
        /// <param name="dataType">Тип переменной объекта</param>
        public static BlockInfo SetDeclareClassBlock(
            CategoryType categoryType,
            string id,
            string defaultTitle,
            string description,
            string classId,
            DataType dataType,
            List<BlockProperty> optionalBlockProps = null)
        {
            // Builds a class-declaration block.
            var block = new BlockInfo();
            var info = block.BlockBaseInfo;

            block.BlockType = (int)BlockType.DeclareClass;
            block.Category = (int)categoryType;

            block.Id = id;
            info.DefaultTitle = defaultTitle;
            info.Description = description;
            info.DataType = (int)dataType;

            // ClassInfo may be null here; this method does not dereference it.
            block.ClassInfo = Config.ClassLibrary.GetClassInfoById(classId);

            // "is_field_input" comes before any optional properties; the date-time value block
            // relies on this to get "time" and "date" after it.
            block.BlockProps.Add(new BlockProperty
            {
                PropertyDisplayName = "Задать поля",
                PropertyKey = "is_field_input",
                PropertyInputType = 1
            });

            // Optional properties are appended last.
            if (optionalBlockProps != null)
            {
                block.BlockProps.AddRange(optionalBlockProps);
            }

            return block;
        }

        /// <summary>
        /// Установка свойств класса информации
        /// </summary>
        /// <param name="categoryType">Категория</param>
        /// <param name="id">Идентификатор функции</param>
        /// <param name="defaultTitle">Заголовок</param>
        /// <param name="description">Описание</param>
        /// <param name="classId">Идентификатор класса обертки для объекта</param>
        /// <param name="dataType">Тип возвращения</param>
        public static BlockInfo SetClassObjBlock(
            CategoryType categoryType,
            string id,
            string defaultTitle,
            string description,
            string classId,
            DataType dataType,
            List<BlockProperty> optionalBlockProps = null,
            int defaultIndex = 0)
        {
            // Builds class-object blocks.
            var block = new BlockInfo();
            var info = block.BlockBaseInfo;

            block.BlockType = (int)BlockType.ClassInformation;
            block.Category = (int)categoryType;
            block.Id = id;

            info.DefaultTitle = defaultTitle;
            info.Description = description;
            info.DataType = (int)dataType;

            block.ClassInfo = Config.ClassLibrary.GetClassInfoById(classId);

            // The change property is added and then given defaultIndex; for the candles block that
            // is 6.
            if (block.ClassInfo != null)
            {
                block.BlockProps.Add(block.ClassInfo.ClassChangeProp);
                block.ClassInfo.ClassChangeProp.ValSelectedIndex = defaultIndex;
            }

            // This line reads ClassInfo outside the null check, so classId has to resolve or this
            // call throws.
            info.CSharpName = block.ClassInfo.ClassNameCSharp;

            if (optionalBlockProps != null)
            {
                block.BlockProps.AddRange(optionalBlockProps);
            }

            // Only DataType.List gets the index argument. Every call in GetInitialElements passes
            // Class, so Arguments stays unchanged for those blocks.
            if (dataType.Equals(DataType.List))
            {
                block.Arguments = new List<Argument>();

                block.Arguments.Add(
                   new Argument
                   {
                       ArgName = "Индекс",
                       BlockArgDisplayName = "Количество",
                       DataType = (int)DataType.Int,
                       UserInputType = 0,
                       BlackListId = new List<string>{
                        BlockLanguage.LogicAnd,
                        BlockLanguage.LogicOr,
                        BlockLanguage.LogicNo,
                        BlockLanguage.LogicUnequal,
                        BlockLanguage.LogicEqual,
                        BlockLanguage.LogicGreater,
                        BlockLanguage.LogicGreaterEqual,
                        BlockLanguage.LogicLess,
                        BlockLanguage.LogicLessEqual
                    }
                   }
               );
            }

            // Returns the finished block.
            return block;
        }

        /// <summary>
        /// Установка блока серии свечей
        /// </summary>
        /// <param name="categoryType">Категория</param>
        /// <param name="id">Идентификатор функции</param>
        /// <param name="defaultTitle">Заголовок </param>
        /// <param name="description">Описание</param>
        /// <param name="listValueDataType">Тип значений серии</param>
        public static BlockInfo SetCandlesBlock(CategoryType categoryType,
            string id,
            string defaultTitle,
            string cSharpName,
            string description,
            DataType listValueDataType = DataType.None,
            List<BlockProperty> optionalBlockProps = null)
        {
            // Builds a candle-series block.
            var block = new BlockInfo();
            var info = block.BlockBaseInfo;

            block.BlockType = (int)BlockType.CandlesBlock;
            block.Category = (int)categoryType;

            block.Id = id;
            info.DefaultTitle = defaultTitle;
            info.Description = description;
            info.CSharpName = cSharpName;
            info.ValueDataType = (int)listValueDataType;

            // Preselects by matching DisplayName with defaultTitle: "Close" gives 0, "High" gives
            // 2, "Объем продаж" gives 9, and any other title gives -1.
            block.BlockProps.Add(
                   new BlockProperty
                   {
                       PropertyKey = "candle_series",
                       PropertyDisplayName = "Серия данных",
                       PropertyInputType = 2,
                       InputCollection = Initialization.CandlesList,
                       ValSelectedIndex = Initialization.CandlesList.FindIndex(x => x.DisplayName.Equals(defaultTitle))
                   }
            );

            // Keeps only the first two entries of the list property's collection. The cast
            // requires a List<string> with at least two entries; otherwise listPropFake is null or
            // RemoveRange throws.
            var listProps = Helper.GetListProp(block.BlockType, null);
            var listPropFake = (listProps.InputCollection as List<string>);
            listPropFake.RemoveRange(2, listPropFake.Count - 2);
            block.BlockProps.Add(
               listProps
                );

            // The index argument is typed String and has a default value.
            block.Arguments = new List<Argument> {
                new Argument {
                    ArgName = "listIndex",
                    DataType = (int)DataType.String,
                    BlockArgDisplayName = "Индекс",
                    HasDefaultValue = true,
                    BlackListId = new List<string> {
                        BlockLanguage.LogicAnd,
                        BlockLanguage.LogicOr,
                        BlockLanguage.LogicNo,
                        BlockLanguage.LogicUnequal,
                        BlockLanguage.LogicEqual,
                        BlockLanguage.LogicGreater,
                        BlockLanguage.LogicGreaterEqual,
                        BlockLanguage.LogicLess,
                        BlockLanguage.LogicLessEqual
                    }
                }
            };

            // Only a DateTime series gets the DateTime class info and its change property, and
            // that lookup has to succeed.
            if (info.ValueDataType == (int)DataType.DateTime)
            {
                block.ClassInfo = Config.ClassLibrary.GetClassInfoById(ClassLanguage.DateTime);

                block.BlockProps.Add(block.ClassInfo.ClassChangeProp);
            }

            // Optional properties are appended last.
            if (optionalBlockProps != null)
            {
                block.BlockProps.AddRange(optionalBlockProps);
            }

            return block;
        }

        /// <summary>
        /// Eleven series in a fixed order; indexes from SetCandlesBlock depend on this order.
        /// Assigning a new list affects only blocks built afterwards.
        /// </summary>
        public static List<CandleSeriesDropDownList> CandlesList { get; set; } = new List<CandleSeriesDropDownList>
        {
            new CandleSeriesDropDownList
            {
                // Entries are matched by DisplayName, so renaming "Close" changes which block
                // finds it.
                CandleId = BlockLanguage.CandleSeries_close,
                DisplayName = "Close"
            },
            new CandleSeriesDropDownList
            {
                CandleId = BlockLanguage.CandleSeries_datetime,
                DisplayName = "Time"
            },
            new CandleSeriesDropDownList
            {
                CandleId = BlockLanguage.CandleSeries_high,
                DisplayName = "High"
            },

            new CandleSeriesDropDownList
            {
                CandleId = BlockLanguage.CandleSeries_low,
                DisplayName = "Low"
            },
            new CandleSeriesDropDownList
            {
                CandleId = BlockLanguage.CandleSeries_median,
                DisplayName = "Median"
            },
            new CandleSeriesDropDownList
            {
                CandleId = BlockLanguage.CandleSeries_oi,
                DisplayName = "Откр. интерес"
            },
            new CandleSeriesDropDownList
            {
                CandleId = BlockLanguage.CandleSeries_open,
                DisplayName = "Open"
            },
            new CandleSeriesDropDownList
            {
                CandleId = BlockLanguage.CandleSeries_typical,
                DisplayName = "Typical"
            },
            new CandleSeriesDropDownList
            {
                CandleId = BlockLanguage.CandleSeries_volbuy,
                DisplayName = "Объем покупок"
            },
            new CandleSeriesDropDownList
            {
                CandleId = BlockLanguage.CandleSeries_volsell,
                DisplayName = "Объем продаж"
            },
            new CandleSeriesDropDownList
            {
                CandleId = BlockLanguage.CandleSeries_volume,
                DisplayName = "Общий объем"
            }
        };

        /// <summary>
        /// Five entries shared by reference with every math block that receives this list. The
        /// compound-assignment ids are not in it.
        /// </summary>
        public static List<CommonBlockDropDownList> MathList = new List<CommonBlockDropDownList>()
        {
            new CommonBlockDropDownList
            {
                // Index 0; the math blocks' preselected indexes follow this order.
                CommonBlockId = BlockLanguage.MathEqual,
                DisplayName = "="
            },
            new CommonBlockDropDownList
            {
                CommonBlockId = BlockLanguage.MathMinus,
                DisplayName = "-"
            },
            new CommonBlockDropDownList
            {
                CommonBlockId = BlockLanguage.MathPlus,
                DisplayName = "+"
            },
            new CommonBlockDropDownList
            {
                CommonBlockId = BlockLanguage.MathMultiply,
                DisplayName = "*"
            },
            new CommonBlockDropDownList
            {
                CommonBlockId = BlockLanguage.MathDivide,
                DisplayName = "/"
            }
        };


        /// <summary>
        /// Nine entries in the same order as the logic blocks are added; every logic block receives
        /// this same instance.
        /// </summary>
        public static List<CommonBlockDropDownList> MathLogicList = new List<CommonBlockDropDownList>()
        {
            new CommonBlockDropDownList
            {
                // Index 0; LogicLessEqual at the end is index 8.
                CommonBlockId = BlockLanguage.LogicAnd,
                DisplayName = "&&"
            },
            new CommonBlockDropDownList
            {
                CommonBlockId = BlockLanguage.LogicOr,
                DisplayName = "||"
            },
            new CommonBlockDropDownList
            {
                CommonBlockId = BlockLanguage.LogicNo,
                DisplayName = "!"
            },
            new CommonBlockDropDownList
            {
                CommonBlockId = BlockLanguage.LogicUnequal,
                DisplayName = "!="
            },
            new CommonBlockDropDownList
            {
                CommonBlockId = BlockLanguage.LogicEqual,
                DisplayName = "=="
            },
            new CommonBlockDropDownList
            {
                CommonBlockId = BlockLanguage.LogicGreater,
                DisplayName = ">"
            },
            new CommonBlockDropDownList
            {
                CommonBlockId = BlockLanguage.LogicGreaterEqual,
                DisplayName = ">="
            },
            new CommonBlockDropDownList
            {
                CommonBlockId = BlockLanguage.LogicLess,
                DisplayName = "<"
            },
            new CommonBlockDropDownList
            {
                CommonBlockId = BlockLanguage.LogicLessEqual,
                DisplayName = "<="
            }
        };

        /// <summary>
        /// Устанавливается блок метода (который объявляется в upper элементе)
        /// </summary>
        /// <param name="id">Идентификатор блока</param>
        /// <param name="defaultTitle">Видимый заголовок блока</param>
        /// <param name="description">Описание метода</param>
        /// <param name="optionalBlockProps">Доп. параметры</param>
        public static BlockInfo SetMethodBlock(CategoryType categoryType,
            string id,
            string defaultTitle,
            string description,
            List<BlockProperty> optionalBlockProps = null)
        {
            // Builds the method-declaration block.
            var block = new BlockInfo();
            var info = block.BlockBaseInfo;

            block.BlockType = (int)BlockType.DeclareMethod;
            block.Category = (int)categoryType;

            block.Id = id;

            info.DefaultTitle = defaultTitle;
            info.Description = description;

            // Five properties in a fixed order: name, code, description, return type and parameter
            // count.
            block.BlockProps.Add(
                new BlockProperty
                {
                    PropertyDisplayName = "Имя метода",
                    PropertyKey = "method_name",
                    PropertyInputType = 0
                }
            );

            block.BlockProps.Add(
               new BlockProperty
               {
                   PropertyDisplayName = "Код метода",
                   PropertyKey = "method_csharp",
                   PropertyInputType = 0
               }
            );

            block.BlockProps.Add(
               new BlockProperty
               {
                   PropertyDisplayName = "Описание метода",
                   PropertyKey = "method_desc",
                   PropertyInputType = 0
               }
            );

            // The return-type choices come from Helper.ReturnTypeList.
            block.BlockProps.Add(
               new BlockProperty
               {
                   PropertyDisplayName = "Тип возвращаемого значения метода",
                   PropertyKey = "method_type",
                   InputCollection = Helper.ReturnTypeList,
                   PropertyInputType = 2
               }
            );

            // The parameter count uses input type 4 and starts at "0".
            block.BlockProps.Add(
              new BlockProperty
              {
                  PropertyDisplayName = "Кол-во параметров",
                  PropertyKey = "param_count",
                  PropertyInputType = 4,
                  ValStr = "0"
              }
            );

            // Optional properties follow the five fixed ones.
            if (optionalBlockProps != null)
            {
                block.BlockProps.AddRange(optionalBlockProps);
            }


            return block;
        }

        /// <summary>
        /// Устанавливается блок класса (который объявляется в upper элементе)
        /// </summary>
        /// <param name="id">Идентификатор блока</param>
        /// <param name="defaultTitle">Видимый заголовок блока</param>
        /// <param name="description">Описание метода</param>
        /// <param name="optionalBlockProps">Доп. параметры</param>
        public static BlockInfo SetClassBlock(CategoryType categoryType,
            string id,
            string defaultTitle,
            string description,
            List<BlockProperty> optionalBlockProps = null)
        {
            // Builds the user class-declaration block.
            var block = new BlockInfo();
            var info = block.BlockBaseInfo;

            block.BlockType = (int)BlockType.DeclareClassUser;
            block.Category = (int)categoryType;

            block.Id = id;

            info.DefaultTitle = defaultTitle;
            info.Description = description;

            // "class_name" is the only fixed property; optional properties follow it.
            block.BlockProps.Add(
                new BlockProperty
                {
                    PropertyDisplayName = "Имя класса",
                    PropertyKey = "class_name",
                    PropertyInputType = 0
                }
            );

            if (optionalBlockProps != null)
            {
                block.BlockProps.AddRange(optionalBlockProps);
            }

            return block;
        }
    }
}
