/*
 * Holds one compile error's number, row, column and description as plain settable values.
 */
namespace ModulSolution.Model
{
    class ErrorCompile
    {
        public int Number { get; set; }
        public int Row { get; set; }
        public int Column { get; set; }
        public string Description { get; set; }
    }
}
