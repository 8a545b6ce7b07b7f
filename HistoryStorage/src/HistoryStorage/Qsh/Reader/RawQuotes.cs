/*
 * Sorted dictionary of int keys to int values, kept in ascending key order by default.
 */
using System.Collections.Generic;

namespace HistoryStorage.Qsh.Reader
{
	internal sealed class RawQuotes : SortedDictionary<int, int>
	{
		private sealed class PriceComparer : IComparer<int>
		{
			int IComparer<int>.Compare(int x, int y)
			{
                return 0;
			}
		}
	}
}
