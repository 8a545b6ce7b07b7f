using System;
using System.Threading;
using Adapter;
using DralaTec;
using DralaTec.Model;

// Общее для тестов подключений: робот, чьи команды скрипта идут в AllTerminals, и ожидание
// потоков коннекторов
static class TerminalTestHelpers
{
    public static ModulScriptModel Robot(AllTerminals all, string account, out BaseRobotModel robot)
    {
        robot = new BaseRobotModel { Name = "R" + account, Account = account, ClientCode = account };
        robot.EventBaseScript.OnSomething += all.SendTransaction;
        return new ModulScriptModel { RobotModel = robot };
    }

    // ждет, пока done не выполнится (не дольше 20 с; первый запуск бывает медленным)
    public static void WaitFor(Func<bool> done) => SpinWait.SpinUntil(done, 20000);
}
