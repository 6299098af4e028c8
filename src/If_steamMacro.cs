/*
 * Boo compiler macro that rewrites an if_steam block into two ifdef macro statements. The first is
 * guarded by STEAM and carries the block's statements; the second is guarded by not STEAM and has
 * an empty body. Expansion runs through the generator override, and the plain ExpandImpl override
 * only throws.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;

[Serializable]
public sealed class If_steamMacro : LexicalInfoPreservingGeneratorMacro
{
	/// <summary>
	/// Holds the macro statement being expanded and is reassigned at the start of each expansion.
	/// </summary>
	private MacroStatement __macro;

	public If_steamMacro()
	{
	}

	public If_steamMacro(CompilerContext context) : base(context)
	{
		if (context == null)
		{
			throw new ArgumentNullException("context");
		}
	}

	/// <summary>
	/// This is an iterator, so the null check and the __macro assignment run only once the caller
	/// starts enumerating the result.
	/// </summary>
	protected override IEnumerable<Node> ExpandGeneratorImpl(MacroStatement if_steam)
	{
		if (if_steam == null)
		{
			throw new ArgumentNullException("if_steam");
		}
		__macro = if_steam;

		MacroStatement steamBlock = new MacroStatement(LexicalInfo.Empty);
		steamBlock.Name = "ifdef";
		ReferenceExpression steamDefine = new ReferenceExpression(LexicalInfo.Empty);
		steamDefine.Name = "STEAM";
		steamBlock.Arguments = ExpressionCollection.FromArray(new Expression[] { steamDefine });
		Block steamBody = new Block(LexicalInfo.Empty);
		// The original body is passed through Statement.Lift twice and becomes the only statement
		// of the new block under the STEAM guard.
		steamBody.Statements = StatementCollection.FromArray(new Statement[] { Statement.Lift(Statement.Lift(if_steam.Body)) });
		steamBlock.Body = steamBody;
		yield return steamBlock;

		MacroStatement noSteamBlock = new MacroStatement(LexicalInfo.Empty);
		noSteamBlock.Name = "ifdef";
		ReferenceExpression noSteamDefine = new ReferenceExpression(LexicalInfo.Empty);
		noSteamDefine.Name = "STEAM";
		// The second guard is the logical negation of the same STEAM reference. Its body is left
		// empty, so this branch adds no statements of its own.
		UnaryExpression notSteam = new UnaryExpression(LexicalInfo.Empty);
		notSteam.Operator = UnaryOperatorType.LogicalNot;
		notSteam.Operand = noSteamDefine;
		noSteamBlock.Arguments = ExpressionCollection.FromArray(new Expression[] { notSteam });
		noSteamBlock.Body = new Block(LexicalInfo.Empty);
		yield return noSteamBlock;
	}

	protected override Statement ExpandImpl(MacroStatement if_steam)
	{
		throw new NotImplementedException("Boo installed version is older than the new macro syntax 'if_steam' is using. Read BOO-1077 for more info.");
	}
}
