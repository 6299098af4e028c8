// Stand-in for Boo's compiler AST (Boo.Lang.Compiler.Ast): the statement nodes, blocks and macro statements,
// each printing itself as Boo source text.
using System.Text;

namespace Boo.Lang.Compiler.Ast
{
	/// <summary>
	/// Only While is defined in this stub, while Boo's own StatementModifierType also has None, If
	/// and Unless, so a trailing `if` or `unless` modifier cannot be represented here.
	/// </summary>
	public enum StatementModifierType { While }

	public class StatementModifier : Node
	{
		Expression _condition;

		public StatementModifierType Type { get; set; }
		public Expression Condition { get { return _condition; } set { _condition = Adopt(value); } }

		public StatementModifier(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return Type.ToString().ToLowerInvariant() + " " + Condition; }
	}

	public abstract class Statement : Node
	{
		StatementModifier _modifier;

		// A trailing `while cond` that governs the statement.
		public StatementModifier Modifier { get { return _modifier; } set { _modifier = Adopt(value); } }

		protected Statement() { }
		protected Statement(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public static Statement Lift(Expression expression)
		{
			return new ExpressionStatement(expression);
		}

		public static Statement Lift(Statement statement)
		{
			return statement;
		}

		public static Statement Lift(Block block)
		{
			return block;
		}

		protected string WithModifier(string text)
		{
			return Modifier == null ? text : text + " " + Modifier;
		}
	}

	public class ExpressionStatement : Statement
	{
		Expression _expression;

		public Expression Expression { get { return _expression; } set { _expression = Adopt(value); } }

		public ExpressionStatement(Expression expression) : base(expression == null ? LexicalInfo.Empty : expression.LexicalInfo)
		{
			Expression = expression;
		}

		public override string ToString() { return WithModifier(Expression + ""); }
	}

	public class Block : Statement
	{
		StatementCollection _statements;

		public StatementCollection Statements { get { return _statements; } set { _statements = AdoptAll(value); } }

		public Block() : this(LexicalInfo.Empty) { }
		public Block(LexicalInfo lexicalInfo) : base(lexicalInfo) { Statements = new StatementCollection(); }

		public void Add(Statement statement)
		{
			Statements.Add(statement);
		}

		public void Add(Expression expression)
		{
			Statements.Add(new ExpressionStatement(expression));
		}

		public override string ToString()
		{
			if (Statements.Count == 0) return "pass";
			StringBuilder text = new StringBuilder();
			foreach (Statement statement in Statements)
				text.Append(text.Length > 0 ? "\n" : "").Append(statement);
			return text.ToString();
		}
	}

	public class MacroStatement : Statement
	{
		ExpressionCollection _arguments;
		Block _body;

		public string Name { get; set; }
		public ExpressionCollection Arguments { get { return _arguments; } set { _arguments = AdoptAll(value); } }
		public Block Body { get { return _body; } set { _body = Adopt(value); } }

		public MacroStatement(LexicalInfo lexicalInfo) : base(lexicalInfo)
		{
			Arguments = new ExpressionCollection();
			Body = new Block(lexicalInfo);
		}

		// The nearest macro statement of that name that holds this one in its body, or null.
		public MacroStatement GetParentMacroByName(string name)
		{
			for (Node node = ParentNode; node != null; node = node.ParentNode)
				if (node is MacroStatement macro && macro.Name == name) return macro;
			return null;
		}

		public override string ToString()
		{
			string head = Name + (Arguments.Count > 0 ? " " + Join(Arguments) : "");
			return Body == null || Body.Statements.Count == 0 ? WithModifier(head) : head + ":\n" + Indent(Body);
		}
	}

	public class IfStatement : Statement
	{
		Expression _condition;
		Block _trueBlock, _falseBlock;

		public Expression Condition { get { return _condition; } set { _condition = Adopt(value); } }
		public Block TrueBlock { get { return _trueBlock; } set { _trueBlock = Adopt(value); } }
		public Block FalseBlock { get { return _falseBlock; } set { _falseBlock = Adopt(value); } }

		public IfStatement() : this(LexicalInfo.Empty) { }
		public IfStatement(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString()
		{
			string text = "if " + Condition + ":\n" + Indent(TrueBlock);
			return FalseBlock == null ? text : text + "\nelse:\n" + Indent(FalseBlock);
		}
	}

	public class UnlessStatement : Statement
	{
		Expression _condition;
		Block _block;

		public Expression Condition { get { return _condition; } set { _condition = Adopt(value); } }
		public Block Block { get { return _block; } set { _block = Adopt(value); } }

		public UnlessStatement(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return "unless " + Condition + ":\n" + Indent(Block); }
	}

	public class WhileStatement : Statement
	{
		Expression _condition;
		Block _block;

		public Expression Condition { get { return _condition; } set { _condition = Adopt(value); } }
		public Block Block { get { return _block; } set { _block = Adopt(value); } }

		public WhileStatement(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return "while " + Condition + ":\n" + Indent(Block); }
	}

	public class ForStatement : Statement
	{
		DeclarationCollection _declarations;
		Expression _iterator;
		Block _block;

		public DeclarationCollection Declarations { get { return _declarations; } set { _declarations = AdoptAll(value); } }
		public Expression Iterator { get { return _iterator; } set { _iterator = Adopt(value); } }
		public Block Block { get { return _block; } set { _block = Adopt(value); } }

		public ForStatement(LexicalInfo lexicalInfo) : base(lexicalInfo) { Declarations = new DeclarationCollection(); }

		public override string ToString() { return "for " + Join(Declarations) + " in " + Iterator + ":\n" + Indent(Block); }
	}

	public class ReturnStatement : Statement
	{
		Expression _expression;

		public Expression Expression { get { return _expression; } set { _expression = Adopt(value); } }

		public ReturnStatement(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return WithModifier(Expression == null ? "return" : "return " + Expression); }
	}

	public class YieldStatement : Statement
	{
		Expression _expression;

		public Expression Expression { get { return _expression; } set { _expression = Adopt(value); } }

		public YieldStatement(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return WithModifier(Expression == null ? "yield" : "yield " + Expression); }
	}

	public class ContinueStatement : Statement
	{
		public ContinueStatement(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return WithModifier("continue"); }
	}

	// A type member (field, method, property) standing where a statement goes, as a macro's output in a class body.
	public class TypeMemberStatement : Statement
	{
		TypeMember _typeMember;

		public TypeMember TypeMember { get { return _typeMember; } set { _typeMember = Adopt(value); } }

		public TypeMemberStatement(TypeMember typeMember) : base(typeMember.LexicalInfo)
		{
			TypeMember = typeMember;
		}

		public override string ToString() { return TypeMember + ""; }
	}
}
