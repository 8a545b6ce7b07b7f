using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Adapter.Quik.Providers.XlDde
{
    /// <summary>
    /// Таблица, которую QUIK передает по DDE в формате XlTable: блок размеров таблицы, затем блоки
    /// значений ячеек подряд по строкам (числа, строки, логические, пропуски)
    /// </summary>
    internal class XlTable
    {
        /// <summary>
        /// Codes 1 to 7 and 16 come from the data. Row, BlankRow, EndRow and Eod (17 to 20) are
        /// produced only by Read.
        /// </summary>
        public enum BlockType
        {
            Float = 1,
            String = 2,
            Bool = 3,
            Error = 4,
            Blank = 5,
            Int = 6,
            Skip = 7,
            Table = 16,
            Row,
            BlankRow,
            EndRow,
            Eod
        }

        /// <summary>
        /// Блок, прочитанный Read: ячейка (Column с 1) или граница строки
        /// </summary>
        public class Block
        {
            public BlockType Type;
            public int Column;
            public object Value;

            /// <summary>
            /// Numbers are formatted with the invariant culture; a null Value gives an empty
            /// string.
            /// </summary>
            public string StringValue => Value as string ?? Convert.ToString(Value, CultureInfo.InvariantCulture);

            public double? NumValue => Value is double d ? d : (double?)null;

            /// <summary>
            /// Strings and null count as false; any non-zero number counts as true.
            /// </summary>
            public bool BoolValue => Value is bool b ? b : NumValue.GetValueOrDefault() != 0;

            public DateTime? DateValue
            {
                get
                {
                    // Numbers are read as OLE Automation dates, so a fraction of .5 is noon.
                    // Strings are parsed in the ru-RU day.month.year order.
                    if (Value is double d) return DateTime.FromOADate(d);
                    DateTime date;
                    return Value is string s && DateTime.TryParse(s, CultureInfo.GetCultureInfo("ru-RU"), DateTimeStyles.None, out date)
                        ? date
                        : (DateTime?)null;
                }
            }
        }

        public int HRows;
        public int WCols;

        /// <summary>
        /// Значения ячеек [столбец, строка]: double, string, bool или null для пустой ячейки
        /// </summary>
        public object[,] Value;

        /// <summary>
        /// Значения по диапазону ячеек (элементу DDE), в котором они пришли
        /// </summary>
        public Dictionary<string, object[,]> ValuesPerCellRange = new Dictionary<string, object[,]>();

        private readonly BlockType[,] _types;
        private int _readRow;
        private int _readColumn = -1;

        public XlTable(byte[] data, string item)
        {
            int pos = 0;
            // The data must open with a Table block. Its 2-byte length is skipped, then the row
            // count and column count follow.
            if (ReadUShort(data, ref pos) != (int)BlockType.Table) throw new FormatException("XlTable: нет блока размеров таблицы");
            pos += 2;
            HRows = ReadUShort(data, ref pos);
            WCols = ReadUShort(data, ref pos);
            Value = new object[WCols, HRows];
            _types = new BlockType[WCols, HRows];

            var encoding = Encoding.GetEncoding(1251);
            int cell = 0;
            while (pos < data.Length)
            {
                var type = (BlockType)ReadUShort(data, ref pos);
                // The block length counts bytes, so end is the offset just past the block's data.
                int end = ReadUShort(data, ref pos) + pos;
                while (pos < end)
                {
                    switch (type)
                    {
                        case BlockType.Float:
                            Set(ref cell, type, BitConverter.ToDouble(data, pos));
                            pos += 8;
                            break;
                        case BlockType.String:
                            // The length prefix is a single byte, so one string holds at most 255
                            // bytes.
                            int length = data[pos++];
                            Set(ref cell, type, encoding.GetString(data, pos, length));
                            pos += length;
                            break;
                        case BlockType.Bool:
                            Set(ref cell, type, ReadUShort(data, ref pos) != 0);
                            break;
                        case BlockType.Int:
                            // Stored as double so that NumValue and DateValue treat Int and Float
                            // cells alike.
                            Set(ref cell, type, (double)ReadUShort(data, ref pos));
                            break;
                        case BlockType.Error:
                            pos += 2;
                            // The 2-byte error code is dropped; the resulting null cell later
                            // reports Blank.
                            Set(ref cell, type, null);
                            break;
                        default:
                            // Blank и Skip: число пропущенных ячеек
                            cell += ReadUShort(data, ref pos);
                            break;
                    }
                }
            }
            ValuesPerCellRange[item ?? ""] = Value;
        }

        private static int ReadUShort(byte[] data, ref int pos)
        {
            // If fewer than 2 bytes remain at pos, BitConverter throws, so truncated data fails
            // here.
            int value = BitConverter.ToUInt16(data, pos);
            pos += 2;
            return value;
        }

        private void Set(ref int cell, BlockType type, object value)
        {
            // Cells fill row by row: cell 7 in a 3-column table lands in column 1, row 2.
            _types[cell % WCols, cell / WCols] = type;
            Value[cell % WCols, cell / WCols] = value;
            cell++;
        }

        public BlockType GetBlockType(int column, int row)
        {
            return Value[column, row] == null ? BlockType.Blank : _types[column, row];
        }

        /// <summary>
        /// Следующий блок: каждая строка начинается блоком BlankRow (новая пустая запись), за ним,
        /// если в строке есть значения, идут Row, ячейки и EndRow; после последней строки - Eod
        /// </summary>
        public Block Read()
        {
            if (_readRow >= HRows) return new Block { Type = BlockType.Eod };
            // -1 means the row has not begun; 0 means BlankRow was sent; 1 and up is the next
            // 1-based column to scan.
            if (_readColumn == -1)
            {
                _readColumn = 0;
                return new Block { Type = BlockType.BlankRow };
            }
            if (_readColumn == 0)
            {
                bool empty = true;
                for (int j = 0; j < WCols; j++) empty &= Value[j, _readRow] == null;
                // An empty row gets no Row or EndRow; the next row's BlankRow (or Eod) follows at
                // once.
                if (empty) return NextRow(BlockType.BlankRow);
                _readColumn = 1;
                return new Block { Type = BlockType.Row };
            }
            while (_readColumn <= WCols && Value[_readColumn - 1, _readRow] == null) _readColumn++;
            if (_readColumn > WCols) return NextRow(BlockType.EndRow);
            var column = _readColumn++;
            return new Block { Type = _types[column - 1, _readRow], Column = column, Value = Value[column - 1, _readRow] };
        }

        private Block NextRow(BlockType type)
        {
            _readRow++;
            _readColumn = -1;
            return type == BlockType.BlankRow ? Read() : new Block { Type = type };
        }
    }
}
