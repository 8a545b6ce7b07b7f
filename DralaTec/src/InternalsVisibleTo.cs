using System.Runtime.CompilerServices;

// Бар скрипта, его робот и свечи задает движок, исполняющий роботов (ModulSolution: тест на истории)
[assembly: InternalsVisibleTo("ModulSolution")]
