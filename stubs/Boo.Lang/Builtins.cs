// Stand-in for Boo.Lang.Builtins (Boo.Lang.dll): the Boo built-in functions the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Boo.Lang
{
	public static class Builtins
	{
		public static System.Version BooVersion
		{
			get { return typeof(Builtins).Assembly.GetName().Version; }
		}

		public static Array array(Type elementType, IEnumerable enumerable)
		{
			var items = new ArrayList();
			foreach (object item in enumerable) items.Add(item);
			return items.ToArray(elementType);
		}

		public static IEnumerable<object> enumerate(object enumerable)
		{
			int index = 0;
			foreach (object item in (IEnumerable)enumerable)
			{
				yield return new object[] { index, item };
				index++;
			}
		}

		public static ZipEnumerator zip(params object[] enumerables)
		{
			var enumerators = new IEnumerator[enumerables.Length];
			for (int i = 0; i < enumerables.Length; i++)
				enumerators[i] = ((IEnumerable)enumerables[i]).GetEnumerator();
			return new ZipEnumerator(enumerators);
		}

		/// <summary>
		/// No separator follows leading items that print as empty text here, so ("", "a") joined
		/// with "," gives "a". Boo.Lang's join puts the separator between every pair of items,
		/// which gives ",a".
		/// </summary>
		public static string join(IEnumerable items, string separator)
		{
			var text = new StringBuilder();
			foreach (object item in items)
			{
				if (text.Length > 0) text.Append(separator);
				text.Append(item);
			}
			return text.ToString();
		}

		public static IEnumerable<int> range(int max)
		{
			return range(0, max, 1);
		}

		public static IEnumerable<int> range(int begin, int end)
		{
			return range(begin, end, begin <= end ? 1 : -1);
		}

		public static IEnumerable<int> range(int begin, int end, int step)
		{
			if (step == 0) throw new ArgumentOutOfRangeException("step");
			for (int i = begin; step > 0 ? i < end : i > end; i += step)
				yield return i;
		}

		// Walks several sequences side by side; each item is an object[] with one element from each,
		// and the walk stops at the end of the shortest. Disposing it disposes the enumerators it walks.
		public class ZipEnumerator : IEnumerator, IEnumerable, IDisposable
		{
			readonly IEnumerator[] enumerators;

			object[] current;

			public ZipEnumerator(params IEnumerator[] enumerators)
			{
				this.enumerators = enumerators;
			}

			public object Current
			{
				get { return current; }
			}

			public bool MoveNext()
			{
				if (enumerators.Length == 0) return false;
				var next = new object[enumerators.Length];
				for (int i = 0; i < enumerators.Length; i++)
				{
					if (!enumerators[i].MoveNext()) return false;
					next[i] = enumerators[i].Current;
				}
				current = next;
				return true;
			}

			public void Reset()
			{
				foreach (IEnumerator e in enumerators) e.Reset();
				current = null;
			}

			public IEnumerator GetEnumerator()
			{
				return this;
			}

			public void Dispose()
			{
				foreach (IEnumerator e in enumerators) (e as IDisposable)?.Dispose();
			}
		}
	}
}
