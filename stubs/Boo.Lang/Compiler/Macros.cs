// Stand-in for Boo's compiler (Boo.Lang.Compiler): the compiler context and the macro bases the game's macros
// derive from. The compiler hands a macro its MacroStatement and puts the statement that Expand returns in its place.
using System;
using System.Collections.Generic;
using Boo.Lang.Compiler.Ast;

namespace Boo.Lang.Compiler
{
	public class CompilerContext
	{
	}

	public abstract class AbstractAstMacro
	{
		public CompilerContext Context { get; }

		protected AbstractAstMacro() { }
		protected AbstractAstMacro(CompilerContext context) { Context = context; }

		public abstract Statement Expand(MacroStatement macro);
	}

	public abstract class AbstractAstGeneratorMacro : AbstractAstMacro
	{
		protected AbstractAstGeneratorMacro() { }
		protected AbstractAstGeneratorMacro(CompilerContext context) : base(context) { }

		// The nodes that replace the macro statement, in order; a compiler expands macros in each as it comes.
		public abstract IEnumerable<Node> ExpandGenerator(MacroStatement macro);

		// All the nodes as one statement: a single one as it is, several in a Block;
		// a yielded expression becomes an ExpressionStatement, a yielded type member a TypeMemberStatement.
		public override Statement Expand(MacroStatement macro)
		{
			Block block = new Block(macro.LexicalInfo);
			foreach (Node node in ExpandGenerator(macro))
			{
				if (node == null) continue;
				if (node is Statement statement) block.Add(statement);
				else if (node is Expression expression) block.Add(expression);
				else if (node is TypeMember member) block.Add(new TypeMemberStatement(member));
				else throw new InvalidOperationException("A macro cannot expand into " + node.GetType().Name + ".");
			}
			if (block.Statements.Count != 1) return block;
			Statement single = block.Statements[0];
			single.ParentNode = null;
			return single;
		}
	}

	// The generated nodes that have no position of their own get the macro statement's, so errors point at the macro.
	public abstract class LexicalInfoPreservingMacro : AbstractAstMacro
	{
		protected LexicalInfoPreservingMacro() { }
		protected LexicalInfoPreservingMacro(CompilerContext context) : base(context) { }

		protected abstract Statement ExpandImpl(MacroStatement macro);

		public override Statement Expand(MacroStatement macro)
		{
			return LexicalInfoPreservingGeneratorMacro.Preserve(ExpandImpl(macro), macro);
		}
	}

	public abstract class LexicalInfoPreservingGeneratorMacro : AbstractAstGeneratorMacro
	{
		protected LexicalInfoPreservingGeneratorMacro() { }
		protected LexicalInfoPreservingGeneratorMacro(CompilerContext context) : base(context) { }

		protected abstract IEnumerable<Node> ExpandGeneratorImpl(MacroStatement macro);

		protected abstract Statement ExpandImpl(MacroStatement macro);

		public override IEnumerable<Node> ExpandGenerator(MacroStatement macro)
		{
			foreach (Node node in ExpandGeneratorImpl(macro))
				yield return Preserve(node, macro);
		}

		internal static T Preserve<T>(T node, MacroStatement macro) where T : Node
		{
			if (node != null && node.LexicalInfo == LexicalInfo.Empty) node.LexicalInfo = macro.LexicalInfo;
			return node;
		}
	}
}
