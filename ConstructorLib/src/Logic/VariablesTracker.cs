/*
 * Links declaration blocks to the infos and placed blocks that refer to them, so renaming or
 * redefining a declaration reaches every reference. Each VarHelper in the shared VarTrackList is
 * keyed by a declaration's BlockInfo. SaveVariable creates an entry, SaveParam and TrackVariable
 * attach parameter infos and placed blocks, and the Update methods copy the declaration's name,
 * method properties or indicator lines into them and redraw placed blocks with BlockUpdateTitle.
 * DeleteVariable detaches the placed blocks and drops the entry. Every method wraps its work in an
 * empty catch, so a failure stops it silently and keeps any changes already made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ConstructorLib.Config;
using ConstructorLib.View.Contorols;

namespace ConstructorLib.Logic {
  /// <summary>
  /// One tracked declaration: the declaration's info, the info recorded by SaveVariable, the placed
  /// blocks that reference it and the infos of its parameters.
  /// </summary>
  public class VarHelper {
    public BlockInfo DeclareVarBlock { get; set; }
    public BlockInfo ButtonVarInfo { get; set; } 
    public List<ConstBlock> RelatedVarList { get; set; } = new List<ConstBlock>();
    public List<BlockInfo> ParamsButtonInfo { get; set; } = new List<BlockInfo>();
  }

  public static class VarTracker {
    public static List<BlockInfo> CurrentVars { get; set; } = new List<BlockInfo>();
    public static List<VarHelper> VarTrackList { get; set; } = new List<VarHelper>();

    public static void SaveVariable(BlockInfo variable) {
      try {
        // Entries are matched with Equals against the declaration this variable points to; a
        // second save for the same declaration is ignored and the first ButtonVarInfo stays.
        if (VarTrackList.Find(x => x.DeclareVarBlock.Equals(variable.BlockBaseInfo.RelatedDeclareVar)) == null) {
          VarTrackList.Add(new VarHelper() {
            DeclareVarBlock = variable.BlockBaseInfo.RelatedDeclareVar,
            ButtonVarInfo = variable
          });
        }
      }
      catch {}
    }

    public static void SaveParam(BlockInfo variable) {
      try {
        // Parameters attach only to an existing entry, so SaveVariable for the declaration must
        // run first; otherwise nothing happens.
        var varHelper = VarTrackList.Find(x => x.DeclareVarBlock.Equals(variable.BlockBaseInfo.RelatedDeclareVar));
        if (varHelper != null) {
          varHelper.ParamsButtonInfo.Add(variable);
        }
      }
      catch {}
    }
    
    public static void TrackVariable(ConstBlock variable) {
      try {
        var buttonInfo = variable.BlockInformation;
        var VarHelper =
          VarTrackList.Find(x => x.DeclareVarBlock.Equals(buttonInfo.BlockBaseInfo.RelatedDeclareVar));

        if (VarHelper != null) {
          // There is no duplicate check, so tracking the same block twice lists it twice.
          VarHelper.RelatedVarList.Add(variable);
        }
      }
      catch {}
    }

    public static void UpdateVariable(ConstBlock declareVar) {
      try {
        var declareVarInfo = declareVar.BlockInformation;
        // The lookup uses the declaring block's own info, so it finds entries whose
        // DeclareVarBlock equals that info, the value that tracked variables hold as
        // RelatedDeclareVar.
        var VarHelper = VarTrackList.Find(x => x.DeclareVarBlock.Equals(declareVarInfo));

        if (VarHelper != null) {
          // The declaration's VarName becomes the title of the tracked info; placed blocks also
          // take it as their VarName and are redrawn.
          VarHelper.ButtonVarInfo.BlockBaseInfo.DefaultTitle = declareVarInfo.BlockBaseInfo.VarName;

          foreach (var buttonVar in VarHelper.RelatedVarList) {
            buttonVar.BlockInformation.BlockBaseInfo.DefaultTitle = declareVarInfo.BlockBaseInfo.VarName;
            buttonVar.BlockInformation.BlockBaseInfo.VarName = declareVarInfo.BlockBaseInfo.VarName;
            buttonVar.BlockUpdateTitle();
          }
        }
      }
      catch {}
    }
    
    public static void UpdateMethod(ConstBlock declareVar, Provider dataProvider) {
      try {
        var declareVarInfo = declareVar.BlockInformation;
        var VarHelper = VarTrackList.Find(x => x.DeclareVarBlock.Equals(declareVarInfo));
        // param_count is parsed before the entry is checked; a missing or non-numeric value
        // throws, and the catch ends the update with nothing changed.
        var argsNum = Int32.Parse(BlockLanguage.GetProp(declareVar, "param_count").ValStr);
        if (VarHelper != null) {
          VarHelper.ButtonVarInfo.BlockBaseInfo.DefaultTitle = BlockLanguage.GetProp(declareVar, "method_name").ValStr;
          VarHelper.ButtonVarInfo.BlockBaseInfo.CSharpName = BlockLanguage.GetProp(declareVar, "method_csharp").ValStr;
          VarHelper.ButtonVarInfo.BlockBaseInfo.Description = BlockLanguage.GetProp(declareVar, "method_desc").ValStr;

          foreach (var buttonInfo in VarHelper.ParamsButtonInfo) {
            // Parameter infos carry a VarName like "param2"; stripping "param" gives 2, which
            // selects the var_name_2, var_type_2 and var_desc_2 properties.
            var paramIndex = Int32.Parse(buttonInfo.BlockBaseInfo.VarName.Replace("param", ""));
            var varName = BlockLanguage.GetProp(declareVar, $"var_name_{paramIndex}");
            var varType = BlockLanguage.GetProp(declareVar, $"var_type_{paramIndex}");
            var varDesc = BlockLanguage.GetProp(declareVar, $"var_desc_{paramIndex}");

            // The info to edit is looked up again as the first entry whose VarName contains this
            // one's.
            var buttonInfo1 = VarHelper.ParamsButtonInfo.Find(x => x.BlockBaseInfo.VarName.Contains(buttonInfo.BlockBaseInfo.VarName));
            if (varName != null) {
              buttonInfo1.BlockBaseInfo.DefaultTitle = varName.ValStr;
            }

            if (varName != null) {
              buttonInfo1.Id = BlockLanguage.GenerateId(varName.ValStr);
            }

            if (varDesc != null) {
              buttonInfo1.BlockBaseInfo.Description = varDesc.ValStr;
            }

            // DataType becomes 7 only when the selected type's Name contains "List"; other types
            // leave DataType unchanged.
            if (varType != null && varType.SelectedItem != null && (varType.SelectedItem as BaseDropDownList).Name.Contains("List")) {
              buttonInfo1.BlockBaseInfo.DataType = 7;
            }
          }

          var buttonVarInfo = VarHelper.ButtonVarInfo;

          // A negative count skips argument syncing.
          if (argsNum >= 0) {
            if (buttonVarInfo.Arguments== null) {
              buttonVarInfo.Arguments = new List<Argument>();
            }
            // Extra arguments are cut from the one named for the new count onward. For param0 to
            // param3 with argsNum 2, param2 is found at index 2 and two entries are removed,
            // leaving param0 and param1. If no such name exists, nothing is removed.
            if (buttonVarInfo.Arguments.Count > argsNum) {
              var argfind1 = buttonVarInfo.Arguments.Find(x => x.ArgName.Contains($"param{argsNum}"));

              var start = 0;
              if (argfind1 != null) {
                start = buttonVarInfo.Arguments.IndexOf(argfind1);
                buttonVarInfo.Arguments.RemoveRange(start, buttonVarInfo.Arguments.Count - start);
              }
            }

            // Each argument from param0 to one below the count is added if missing; otherwise its
            // display name is refreshed from var_name_i.
            for (var i = 0; i < argsNum; i++) {
              var varn = BlockLanguage.GetProp(declareVar, $"var_name_{i}");
              // New arguments are named "paramN", so the Contains lookups by "paramN" find them on
              // later updates.
              if (!buttonVarInfo.Arguments.Where(x => x.ArgName.Contains($"param{i}")).Any()) {
                buttonVarInfo.Arguments.Add(new Argument() {ArgName = $"param{i}", BlockArgDisplayName = varn.ValStr});
              }
              else {
                buttonVarInfo.Arguments.Find(x => x.ArgName.Contains($"param{i}")).BlockArgDisplayName = varn.ValStr;
              }
            }
          }


          // Placed blocks are updated by type. Method blocks get the same title, C# name,
          // description and argument sync as above, then BlockAddArgStpl. Parameter blocks get
          // their title, Id and description from their paramN properties. Other types are left
          // alone.
          foreach (var constBlock in VarHelper.RelatedVarList) {
            switch (constBlock.BlockInformation.BlockType) {
              case (int) Helper.BlockType.Method:

                constBlock.BlockInformation.BlockBaseInfo.DefaultTitle = BlockLanguage.GetProp(declareVar, "method_name").ValStr;
                constBlock.BlockInformation.BlockBaseInfo.CSharpName = BlockLanguage.GetProp(declareVar, "method_csharp").ValStr;
                constBlock.BlockInformation.BlockBaseInfo.Description = BlockLanguage.GetProp(declareVar, "method_desc").ValStr;
                constBlock.BlockUpdateTitle();



                if (argsNum >= 0) {
                  if (constBlock.BlockInformation.Arguments == null) {
                    constBlock.BlockInformation.Arguments = new List<Argument>();
                  }
                  if (constBlock.BlockInformation.Arguments.Count > argsNum) {
                    var argfind1  = constBlock.BlockInformation.Arguments.Find(x => x.ArgName.Contains($"param{argsNum}"));

                    var start = 0;
                    if (argfind1 != null) {
                      start = constBlock.BlockInformation.Arguments.IndexOf(argfind1);
                      constBlock.BlockInformation.Arguments.RemoveRange(start, constBlock.BlockInformation.Arguments.Count - start);
                    }
                  }

                  for (var i = 0; i < argsNum; i++) {
                    var varn = BlockLanguage.GetProp(declareVar, $"var_name_{i}");
                    if (!constBlock.BlockInformation.Arguments.Where(x => x.ArgName.Contains($"param{i}")).Any()) {
                      constBlock.BlockInformation.Arguments.Add(new Argument()
                        {ArgName = $"param{i}", BlockArgDisplayName = varn.ValStr});
                    }
                    else {
                      constBlock.BlockInformation.Arguments.Find(x => x.ArgName.Contains($"param{i}")).BlockArgDisplayName =
                        varn.ValStr;
                    }
                  }

                  // Runs once per method block, after that block's argument list has been synced.
                  constBlock.BlockAddArgStpl(dataProvider );
                }

                break;
              case (int) Helper.BlockType.DeclareVar:
                var paramIndex = Int32.Parse(constBlock.BlockInformation.BlockBaseInfo.VarName.Replace("param", ""));
                var varName = BlockLanguage.GetProp(declareVar, $"var_name_{paramIndex}");
                var varDesc = BlockLanguage.GetProp(declareVar, $"var_desc_{paramIndex}");

                constBlock.BlockInformation.BlockBaseInfo.DefaultTitle = varName.ValStr;
                // The Id is regenerated from the new parameter name with BlockLanguage.GenerateId,
                // as for the parameter infos above.
                constBlock.BlockInformation.Id = BlockLanguage.GenerateId(varName.ValStr);
                constBlock.BlockInformation.BlockBaseInfo.Description = varDesc.ValStr;
                constBlock.BlockUpdateTitle();
                break;
              default:
                break;
            }
          }
        }
      }
      catch {}
    }

    public static void UpdateVariableIndicator(ConstBlock declareVar) {
      try {
        var declareVarInfo = declareVar.BlockInformation;
        var VarHelper = VarTrackList.Find(x => x.DeclareVarBlock.Equals(declareVarInfo));
        if (VarHelper != null) {
          VarHelper.ButtonVarInfo.BlockBaseInfo.DefaultTitle = declareVarInfo.BlockBaseInfo.VarName;
          // The lineNum choices are replaced with the lines of the indicator chosen in the
          // declaration's first constructor argument. The selection resets to index 0 and ValStr
          // to that first line's name. An empty list throws, and the catch ends the update.
          VarHelper.ButtonVarInfo.BlockProps.Find(x => x.PropertyKey.Contains("lineNum")).InputCollection =
            Helper.IndicatorLines[
              ClassLibrary.Script_EnumIndicators[declareVar.BlockInformation.ClassInfo.Constructor.Arguments[0]
                .ValSelectedIndex].Name];
          VarHelper.ButtonVarInfo.BlockProps.Find(x => x.PropertyKey.Contains("lineNum")).ValSelectedIndex = 0;
          VarHelper.ButtonVarInfo.BlockProps.Find(x => x.PropertyKey.Contains("lineNum")).ValStr =
            (VarHelper.ButtonVarInfo.BlockProps.Find(x => x.PropertyKey.Contains("lineNum")).InputCollection as
              List<IndicatorDropDown>)[0].Name;

          // Each placed block gets the same lineNum reset and the declaration's VarName as its
          // title before it is redrawn.
          foreach (var buttonVar in VarHelper.RelatedVarList) {
            buttonVar.BlockInformation.BlockProps.Find(x => x.PropertyKey.Contains("lineNum")).InputCollection =
              Helper.IndicatorLines[
                ClassLibrary.Script_EnumIndicators[declareVar.BlockInformation.ClassInfo.Constructor.Arguments[0]
                  .ValSelectedIndex].Name];
            buttonVar.BlockInformation.BlockProps.Find(x => x.PropertyKey.Contains("lineNum")).ValSelectedIndex = 0;
            buttonVar.BlockInformation.BlockProps.Find(x => x.PropertyKey.Contains("lineNum")).ValStr =
              (buttonVar.BlockInformation.BlockProps.Find(x => x.PropertyKey.Contains("lineNum")).InputCollection as
                List<IndicatorDropDown>)[0].Name;

            buttonVar.BlockInformation.BlockBaseInfo.DefaultTitle = declareVarInfo.BlockBaseInfo.VarName;
            buttonVar.BlockUpdateTitle();
          }
        }
      }
      catch {}
    }

    /// <summary>
    /// buttonInfo returns the entry's ButtonVarInfo. When no entry matches, reading it throws and
    /// the catch sets buttonInfo to null, so any failure yields null.
    /// </summary>
    public static void DeleteVariable(ConstBlock declareVar, out BlockInfo buttonInfo) {
      try {
        var declareVarInfo = declareVar.BlockInformation;
        var VarHelper = VarTrackList.Find(x => x.DeclareVarBlock.Equals(declareVarInfo));
        buttonInfo = VarHelper.ButtonVarInfo;
        if (VarHelper != null) {
          foreach (var buttonVar in VarHelper.RelatedVarList) {
            // Placed blocks are removed from their StackPanel parents; blocks under any other kind
            // of parent stay where they are.
            if (buttonVar.Parent is StackPanel stackPanel) {
              stackPanel.Children.Remove(buttonVar);
            }
          }
        }

        // The whole entry is dropped, so later Update calls for this declaration find nothing.
        VarTrackList.Remove(VarHelper);
      }
      catch {
        buttonInfo = null;
      }
    }
  }
}
