// Stand-in for Boo's compiler AST (Boo.Lang.Compiler.Ast): the node base with its parent and annotations,
// lexical info, the node collections and CodeSerializer.LiftName, as the game's macros use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Boo.Lang.Compiler.Ast
{
	public class LexicalInfo
	{
		public static readonly LexicalInfo Empty = new LexicalInfo(null, -1, -1);

		public readonly string FileName;
		public readonly int Line;
		public readonly int Column;

		public LexicalInfo(string fileName, int line, int column)
		{
			FileName = fileName;
			Line = line;
			Column = column;
		}

		public override string ToString()
		{
			return FileName + "(" + Line + "," + Column + ")";
		}
	}

	public abstract class Node
	{
		System.Collections.Generic.Dictionary<object, object> _annotations;

		public LexicalInfo LexicalInfo { get; set; }

		public Node ParentNode { get; internal set; }

		protected Node() : this(LexicalInfo.Empty)
		{
		}

		protected Node(LexicalInfo lexicalInfo)
		{
			LexicalInfo = lexicalInfo ?? LexicalInfo.Empty;
		}

		// Annotations: any value a macro or the compiler keeps on the node under a key.
		public object this[object key]
		{
			get
			{
				object value = null;
				if (_annotations != null) _annotations.TryGetValue(key, out value);
				return value;
			}
			set
			{
				if (_annotations == null) _annotations = new System.Collections.Generic.Dictionary<object, object>();
				_annotations[key] = value;
			}
		}

		internal T Adopt<T>(T child) where T : Node
		{
			if (child != null) child.ParentNode = this;
			return child;
		}

		internal C AdoptAll<C>(C children) where C : class, INodeCollection
		{
			if (children != null) children.SetParent(this);
			return children;
		}

		// A deep copy: child nodes and collections are copied too; the copy has no parent and no annotations.
		internal Node CloneNode()
		{
			Node copy = (Node)MemberwiseClone();
			copy.ParentNode = null;
			copy._annotations = null;
			for (Type type = GetType(); type != typeof(Node); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(copy);
					if (value is Node child) field.SetValue(copy, copy.Adopt(child.CloneNode()));
					else if (value is INodeCollection children) field.SetValue(copy, copy.AdoptAll(children.Clone()));
				}
			return copy;
		}

		internal static string Join(IEnumerable items)
		{
			return items == null ? "" : string.Join(", ", ToStrings(items));
		}

		static IEnumerable<string> ToStrings(IEnumerable items)
		{
			foreach (object item in items) yield return item.ToString();
		}

		internal static string Indent(Node body)
		{
			return "\t" + (body == null ? "pass" : body.ToString()).Replace("\n", "\n\t");
		}
	}

	internal interface INodeCollection
	{
		void SetParent(Node parent);
		INodeCollection Clone();
	}

	public class NodeCollection<T> : IEnumerable<T>, INodeCollection where T : Node
	{
		System.Collections.Generic.List<T> _items = new System.Collections.Generic.List<T>();
		Node _parent;

		public int Count
		{
			get { return _items.Count; }
		}

		public T this[int index]
		{
			get { return _items[index]; }
			set { _items[index] = Own(value); }
		}

		public void Add(T item)
		{
			_items.Add(Own(item));
		}

		T Own(T item)
		{
			return _parent == null ? item : _parent.Adopt(item);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		void INodeCollection.SetParent(Node parent)
		{
			_parent = parent;
			foreach (T item in _items) parent.Adopt(item);
		}

		INodeCollection INodeCollection.Clone()
		{
			NodeCollection<T> copy = (NodeCollection<T>)MemberwiseClone();
			copy._parent = null;
			copy._items = new System.Collections.Generic.List<T>();
			foreach (T item in _items) copy._items.Add((T)item.CloneNode());
			return copy;
		}

		protected static C Fill<C>(C collection, T[] items) where C : NodeCollection<T>
		{
			foreach (T item in items) collection.Add(item);
			return collection;
		}

		public override string ToString()
		{
			return Node.Join(_items);
		}
	}

	public class ExpressionCollection : NodeCollection<Expression>
	{
		public static ExpressionCollection FromArray(params Expression[] items) { return Fill(new ExpressionCollection(), items); }
	}

	public class StatementCollection : NodeCollection<Statement>
	{
		public static StatementCollection FromArray(params Statement[] items) { return Fill(new StatementCollection(), items); }
	}

	public class SliceCollection : NodeCollection<Slice>
	{
		public static SliceCollection FromArray(params Slice[] items) { return Fill(new SliceCollection(), items); }
	}

	public class ExpressionPairCollection : NodeCollection<ExpressionPair>
	{
		public static ExpressionPairCollection FromArray(params ExpressionPair[] items) { return Fill(new ExpressionPairCollection(), items); }
	}

	public class TypeReferenceCollection : NodeCollection<TypeReference>
	{
		public static TypeReferenceCollection FromArray(params TypeReference[] items) { return Fill(new TypeReferenceCollection(), items); }
	}

	public class DeclarationCollection : NodeCollection<Declaration>
	{
		public static DeclarationCollection FromArray(params Declaration[] items) { return Fill(new DeclarationCollection(), items); }
	}

	public class AttributeCollection : NodeCollection<Attribute>
	{
		public static AttributeCollection FromArray(params Attribute[] items) { return Fill(new AttributeCollection(), items); }
	}

	public class ParameterDeclarationCollection : NodeCollection<ParameterDeclaration>
	{
		// The last parameter takes the rest of the arguments as an array (Boo's `*args`).
		public bool HasParamArray { get; set; }

		public static ParameterDeclarationCollection FromArray(bool hasParamArray, params ParameterDeclaration[] items)
		{
			ParameterDeclarationCollection collection = Fill(new ParameterDeclarationCollection(), items);
			collection.HasParamArray = hasParamArray;
			return collection;
		}
	}

	// Turns a name from the macro's input into the name text of a generated node.
	public static class CodeSerializer
	{
		public static string LiftName(string name)
		{
			return name;
		}

		public static string LiftName(ReferenceExpression name)
		{
			return name.Name;
		}
	}
}
