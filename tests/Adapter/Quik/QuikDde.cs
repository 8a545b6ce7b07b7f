using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Adapter.Quik;
using NDde.Client;

/// <summary>
/// Таблицы QUIK, которые терминал экспортирует по DDE: тест их присылает, как присылает QUIK
/// </summary>
internal static class QuikDde
{
    // Таблица в формате XlTable: размеры, затем ячейки по строкам
    public static void Poke(string topic, params object[][] rows)
    {
        var data = new List<byte>();
        void Block(int type, byte[] bytes)
        {
            data.AddRange(BitConverter.GetBytes((ushort)type));
            data.AddRange(BitConverter.GetBytes((ushort)bytes.Length));
            data.AddRange(bytes);
        }
        // The first block holds the row count, then the column count taken from rows[0]. All rows
        // must have that length, and an empty call throws on rows[0].
        Block(16, BitConverter.GetBytes((ushort)rows.Length).Concat(BitConverter.GetBytes((ushort)rows[0].Length)).ToArray());
        foreach (var cell in rows.SelectMany(row => row))
        {
            // A null cell is written as a block with count 1, so the columns stay aligned.
            if (cell == null)
                Block(5, BitConverter.GetBytes((ushort)1));
            else if (cell is string text)
                Block(2, new[] { (byte)text.Length }.Concat(Encoding.ASCII.GetBytes(text)).ToArray());
            else
                Block(1, BitConverter.GetBytes(Convert.ToDouble(cell)));
        }
        // The client is disposed after every call, so each table goes over its own connection.
        using (var client = new DdeClient(Cfg.DdeServer, topic))
        {
            client.Connect();
            client.Poke("R1C1", data.ToArray(), 1);
        }
    }
}
