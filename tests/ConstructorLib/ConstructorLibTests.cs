using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ConstructorLib.Config;
using ConstructorLib.Logic;
using ConstructorLib.Models;
using Xunit;

namespace Tests.ConstructorLibTests
{
    // Blocks, rows and BlockLanguage are WPF controls or hold them: under Mono only the palette,
    // the undo stack and the user-method file run.
    public class ConstructorLibTests
    {
        [Fact]
        public void Palette_HasEveryBlockTheCodeParserAsksFor()
        {
            // Only ids matter here; block contents are checked in the next test.
            var ids = Initialization.GetInitialElements().Select(x => x.Id).ToList();
            var asked = new[] { "for+", "else", "logic_and", "logic_or", "less", "more", "less_eqal", "more_eqal",
                "logic_equal", "logic_not_equal", "plus", "minus", "multiply", "divide", "equal", "continue", "break",
                "l_action_bracket", "r_action_bracket", "index_bar", "сandle_сount", "num", "str", "bool_val", "lst", "execute" };
            // Except leaves the ids that are asked for but absent from the palette. The "с"
            // letters in сandle_сount are Cyrillic and must match character for character.
            Assert.Empty(asked.Except(ids));
        }

        [Fact]
        public void Palette_BlocksCarryTheirKindAndCode()
        {
            var blocks = Initialization.GetInitialElements();
            var ifBlock = blocks.Find(x => x.Id == LoopLanguage.If);
            // BlockType and LoopType are held as int, so the enums are cast for the comparison.
            Assert.Equal((int)Helper.BlockType.Loop, ifBlock.BlockType);
            Assert.Equal((int)Helper.LoopType.IfWhile, ifBlock.BlockBaseInfo.LoopType);
            // The If block's first argument refuses a VarInc block.
            Assert.Contains(LoopLanguage.VarInc, ifBlock.Arguments[0].BlackListId);

            var buy = blocks.Find(x => x.Id == BlockLanguage.BuyTrade_SignalName);
            Assert.Equal("BuyAtMarket", buy.BlockBaseInfo.CSharpName);
            Assert.Equal((int)Helper.BlockType.Function, buy.BlockType);

            var ac = blocks.Find(x => x.Id == CreateVarFromListFunction.DeclareIndicatorObject_Ac);
            var indicators = ac.ClassInfo.Constructor.Arguments[0];
            // ValSelectedIndex indexes Script_EnumIndicators; for the Ac block it selects the
            // entry named Ac.
            Assert.Equal("Ac", (ClassLibrary.Script_EnumIndicators[indicators.ValSelectedIndex]).Name);
        }

        [Fact]
        public void UndoStack_DropsOldestAtCapacityAndPopsNewestFirst()
        {
            var stack = new HistoryStack<string>(2);
            stack.Push("a");
            stack.Push("b");
            stack.Push("c");
            // With capacity 2, the third push drops "a", the oldest; Items keeps push order.
            Assert.Equal(new List<string> { "b", "c" }, stack.Items);
            Assert.Equal("c", stack.Pop());
            Assert.Equal("b", stack.Pop());
            // Popping an empty stack gives null rather than throwing.
            Assert.Null(stack.Pop());
        }

        [Fact]
        public void UserMethods_SavedAndReadBack()
        {
            // JsonData works against the current directory, so in a fresh temp directory
            // ReadMethodsInfo finds no file and returns null.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            var old = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                Assert.Null(JsonData.ReadMethodsInfo());
                var json = new JsonData(null);
                json.GetMethodsInfo().methods.Add(new Method { methodName = "Метод 0", methodCSharp = "method_0", returnType = "double",
                    methodParams = new List<MethodParam> { new MethodParam { paramName = "x", paramType = "int" } }, methodBody = "return x;" });
                // SetMethodsInfo is non-public and found by name; if it is renamed, GetMethod
                // returns null and Invoke throws.
                typeof(JsonData).GetMethod("SetMethodsInfo", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(json, null);

                var read = JsonData.ReadMethodsInfo().methods.Single();
                Assert.Equal("method_0", read.methodCSharp);
                Assert.Equal("int", read.methodParams.Single().paramType);
                Assert.Equal("return x;", read.methodBody);
            }
            finally
            {
                // The old directory is restored before the delete, since Windows cannot remove a
                // directory that is current.
                Environment.CurrentDirectory = old;
                Directory.Delete(dir, true);
            }
        }
    }
}
