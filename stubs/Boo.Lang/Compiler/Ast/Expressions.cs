// Stand-in for Boo's compiler AST (Boo.Lang.Compiler.Ast): the expression nodes the macros build, each
// printing itself as Boo source text.
using System.Globalization;
using System.Text;

namespace Boo.Lang.Compiler.Ast
{
	public enum BinaryOperatorType { Assign, InPlaceAddition, InPlaceDivision, Addition, Subtraction, Multiply, LessThan, Equality, And }

	public enum UnaryOperatorType { LogicalNot, UnaryNegation }

	public abstract class Expression : Node
	{
		protected Expression() { }
		protected Expression(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		// A copy of the expression, so the generated code does not share the node with the macro's input.
		public static Expression Lift(Expression expression)
		{
			return expression == null ? null : (Expression)expression.CloneNode();
		}

		public static Expression Lift(string text)
		{
			return new StringLiteralExpression(text);
		}
	}

	public class ReferenceExpression : Expression
	{
		public string Name { get; set; }

		public ReferenceExpression() { }
		public ReferenceExpression(LexicalInfo lexicalInfo) : base(lexicalInfo) { }
		public ReferenceExpression(string name) { Name = name; }

		public override string ToString() { return Name; }
	}

	public class MemberReferenceExpression : ReferenceExpression
	{
		Expression _target;

		public Expression Target { get { return _target; } set { _target = Adopt(value); } }

		public MemberReferenceExpression() { }
		public MemberReferenceExpression(LexicalInfo lexicalInfo) : base(lexicalInfo) { }
		public MemberReferenceExpression(Expression target, string name) { Target = target; Name = name; }

		public override string ToString() { return Target + "." + Name; }
	}

	public class GenericReferenceExpression : Expression
	{
		Expression _target;
		TypeReferenceCollection _genericArguments;

		public Expression Target { get { return _target; } set { _target = Adopt(value); } }
		public TypeReferenceCollection GenericArguments { get { return _genericArguments; } set { _genericArguments = AdoptAll(value); } }

		public GenericReferenceExpression(LexicalInfo lexicalInfo) : base(lexicalInfo) { GenericArguments = new TypeReferenceCollection(); }

		public override string ToString() { return Target + "[of " + GenericArguments + "]"; }
	}

	public class MethodInvocationExpression : Expression
	{
		Expression _target;
		ExpressionCollection _arguments;
		ExpressionPairCollection _namedArguments;

		public Expression Target { get { return _target; } set { _target = Adopt(value); } }
		public ExpressionCollection Arguments { get { return _arguments; } set { _arguments = AdoptAll(value); } }
		public ExpressionPairCollection NamedArguments { get { return _namedArguments; } set { _namedArguments = AdoptAll(value); } }

		public MethodInvocationExpression() : this(LexicalInfo.Empty) { }

		public MethodInvocationExpression(LexicalInfo lexicalInfo) : base(lexicalInfo)
		{
			Arguments = new ExpressionCollection();
			NamedArguments = new ExpressionPairCollection();
		}

		public override string ToString()
		{
			string arguments = Join(Arguments);
			if (NamedArguments.Count > 0) arguments += (arguments.Length > 0 ? ", " : "") + Join(NamedArguments);
			return Target + "(" + arguments + ")";
		}
	}

	public class BinaryExpression : Expression
	{
		Expression _left, _right;

		public BinaryOperatorType Operator { get; set; }
		public Expression Left { get { return _left; } set { _left = Adopt(value); } }
		public Expression Right { get { return _right; } set { _right = Adopt(value); } }

		public BinaryExpression(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		static readonly string[] Symbols = { "=", "+=", "/=", "+", "-", "*", "<", "==", "and" };

		public override string ToString()
		{
			return Operand(Left) + " " + Symbols[(int)Operator] + " " + Operand(Right);
		}

		// Inside an operation (not an assignment) a nested operation is put in parentheses.
		string Operand(Expression operand)
		{
			bool assigns = Operator <= BinaryOperatorType.InPlaceDivision;
			return !assigns && operand is BinaryExpression ? "(" + operand + ")" : operand + "";
		}
	}

	public class UnaryExpression : Expression
	{
		Expression _operand;

		public UnaryOperatorType Operator { get; set; }
		public Expression Operand { get { return _operand; } set { _operand = Adopt(value); } }

		public UnaryExpression(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return (Operator == UnaryOperatorType.LogicalNot ? "not " : "-") + Operand; }
	}

	public class SlicingExpression : Expression
	{
		Expression _target;
		SliceCollection _indices;

		public Expression Target { get { return _target; } set { _target = Adopt(value); } }
		public SliceCollection Indices { get { return _indices; } set { _indices = AdoptAll(value); } }

		public SlicingExpression(LexicalInfo lexicalInfo) : base(lexicalInfo) { Indices = new SliceCollection(); }

		public override string ToString() { return Target + "[" + Indices + "]"; }
	}

	public class Slice : Node
	{
		Expression _begin;

		public Expression Begin { get { return _begin; } set { _begin = Adopt(value); } }

		public Slice(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return Begin + ""; }
	}

	public class ExpressionPair : Node
	{
		Expression _first, _second;

		public Expression First { get { return _first; } set { _first = Adopt(value); } }
		public Expression Second { get { return _second; } set { _second = Adopt(value); } }

		public ExpressionPair(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return First + ": " + Second; }
	}

	public class ExpressionInterpolationExpression : Expression
	{
		ExpressionCollection _expressions;

		public ExpressionCollection Expressions { get { return _expressions; } set { _expressions = AdoptAll(value); } }

		public ExpressionInterpolationExpression() : this(LexicalInfo.Empty) { }
		public ExpressionInterpolationExpression(LexicalInfo lexicalInfo) : base(lexicalInfo) { Expressions = new ExpressionCollection(); }

		public override string ToString()
		{
			StringBuilder text = new StringBuilder("\"");
			foreach (Expression part in Expressions)
				text.Append(part is StringLiteralExpression literal ? literal.Value : "$(" + part + ")");
			return text.Append('"').ToString();
		}
	}

	public class SelfLiteralExpression : Expression
	{
		public SelfLiteralExpression(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return "self"; }
	}

	public abstract class LiteralExpression : Expression
	{
		protected LiteralExpression() { }
		protected LiteralExpression(LexicalInfo lexicalInfo) : base(lexicalInfo) { }
	}

	public class IntegerLiteralExpression : LiteralExpression
	{
		public long Value { get; set; }
		public bool IsLong { get; set; }

		public IntegerLiteralExpression(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return Value + (IsLong ? "L" : ""); }
	}

	public class DoubleLiteralExpression : LiteralExpression
	{
		public double Value { get; set; }
		public bool IsSingle { get; set; }

		public DoubleLiteralExpression(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString()
		{
			string text = Value.ToString("R", CultureInfo.InvariantCulture);
			if (text.IndexOfAny(new[] { '.', 'E' }) < 0) text += ".0";
			return text + (IsSingle ? "F" : "");
		}
	}

	public class StringLiteralExpression : LiteralExpression
	{
		public string Value { get; set; }

		public StringLiteralExpression(LexicalInfo lexicalInfo) : base(lexicalInfo) { }
		public StringLiteralExpression(string value) { Value = value; }

		/// <summary>
		/// The value is wrapped in single quotes without escaping, so a quote or backslash inside
		/// it is printed as it stands. Boo's own printer escapes such characters in string
		/// literals.
		/// </summary>
		public override string ToString() { return "'" + Value + "'"; }
	}

	public class BoolLiteralExpression : LiteralExpression
	{
		public bool Value { get; set; }

		public BoolLiteralExpression(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return Value ? "true" : "false"; }
	}

	public class ArrayLiteralExpression : LiteralExpression
	{
		ExpressionCollection _items;

		public ExpressionCollection Items { get { return _items; } set { _items = AdoptAll(value); } }

		public ArrayLiteralExpression(LexicalInfo lexicalInfo) : base(lexicalInfo) { Items = new ExpressionCollection(); }

		public override string ToString() { return "(" + Join(Items) + (Items.Count == 1 ? ",)" : ")"); }
	}

	public class HashLiteralExpression : LiteralExpression
	{
		ExpressionPairCollection _items;

		public ExpressionPairCollection Items { get { return _items; } set { _items = AdoptAll(value); } }

		public HashLiteralExpression() { Items = new ExpressionPairCollection(); }

		public override string ToString() { return "{" + Join(Items) + "}"; }
	}
}
