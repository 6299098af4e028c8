// Stand-in for Boo.Lang.List<T> and Boo.Lang.List (Boo.Lang.dll): Boo's list. Add/Push/Remove/RemoveAt/Insert/Extend
// return the list itself, and indexes below zero count from the end, as in Boo.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Boo.Lang
{
	[Serializable]
	public class List<T> : IList<T>, IList
	{
		readonly System.Collections.Generic.List<T> items;

		public List()
		{
			items = new System.Collections.Generic.List<T>();
		}

		public List(IEnumerable<T> source)
		{
			items = new System.Collections.Generic.List<T>(source);
		}

		public int Count
		{
			get { return items.Count; }
		}

		public T this[int index]
		{
			get { return items[Normalize(index)]; }
			set { items[Normalize(index)] = value; }
		}

		int Normalize(int index)
		{
			return index < 0 ? index + items.Count : index;
		}

		public List<T> Add(T item)
		{
			items.Add(item);
			return this;
		}

		public List<T> Push(T item)
		{
			return Add(item);
		}

		public List<T> Extend(IEnumerable<T> source)
		{
			items.AddRange(source);
			return this;
		}

		public List<T> Insert(int index, T item)
		{
			items.Insert(index < 0 ? index + items.Count : index, item);
			return this;
		}

		public List<T> Remove(T item)
		{
			items.Remove(item);
			return this;
		}

		public List<T> RemoveAt(int index)
		{
			items.RemoveAt(Normalize(index));
			return this;
		}

		public void Clear()
		{
			items.Clear();
		}

		public bool Contains(T item)
		{
			return items.Contains(item);
		}

		public int IndexOf(T item)
		{
			return items.IndexOf(item);
		}

		public T[] ToArray()
		{
			return items.ToArray();
		}

		public List<T> Sort()
		{
			items.Sort();
			return this;
		}

		public IEnumerator<T> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		public override string ToString()
		{
			var text = new StringBuilder("[");
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0) text.Append(", ");
				text.Append(items[i]);
			}
			return text.Append("]").ToString();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}

		bool ICollection<T>.IsReadOnly
		{
			get { return false; }
		}

		void ICollection<T>.Add(T item)
		{
			items.Add(item);
		}

		bool ICollection<T>.Remove(T item)
		{
			return items.Remove(item);
		}

		void ICollection<T>.CopyTo(T[] array, int index)
		{
			items.CopyTo(array, index);
		}

		void IList<T>.Insert(int index, T item)
		{
			Insert(index, item);
		}

		void IList<T>.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (T)value; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		int IList.Add(object value)
		{
			items.Add((T)value);
			return items.Count - 1;
		}

		bool IList.Contains(object value)
		{
			return value is T item ? items.Contains(item) : value == null && items.Contains(default(T));
		}

		int IList.IndexOf(object value)
		{
			return value is T item ? items.IndexOf(item) : -1;
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (T)value);
		}

		void IList.Remove(object value)
		{
			if (value is T item) items.Remove(item);
		}

		void IList.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)items).CopyTo(array, index);
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}
	}

	[Serializable]
	public class List : List<object>
	{
	}
}
