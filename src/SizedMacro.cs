using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Compiler.Ast;
using Boo.Lang.Compiler.TypeSystem;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.TypeSystem.Core;
using Boo.Lang.Compiler.TypeSystem.Services;

/// <summary>
/// Rewrites a `sized` macro block into an if/else chain on `_classification`; with body statements
/// a, b, c, d it yields: if Small then a, else if Medium then b, else if Large then c, else d.
/// </summary>
[Serializable]
public sealed class SizedMacro : LexicalInfoPreservingGeneratorMacro
{
    /// <summary>
    /// Holds the macro statement of the latest expansion; it is overwritten on each call.
    /// </summary>
    MacroStatement __macro;

    public SizedMacro()
    {
    }

    public SizedMacro(CompilerContext context) : base(context)
    {
        // A null context is rejected at construction rather than at expansion time.
        if ((object) context == null) throw new ArgumentNullException("context");
    }

    /// <summary>
    /// This is an iterator, so the null check and all AST building run only when the caller begins
    /// enumerating the result.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<Node> ExpandGeneratorImpl(MacroStatement sized)
    {
        if ((object) sized == null) throw new ArgumentNullException("sized");
        
__macro = sized;

// `_classification` is an unbound name reference, resolved wherever the expansion lands, not
// inside this class.
IfStatement if_0 = new IfStatement(LexicalInfo.Empty) { Condition = new BinaryExpression(LexicalInfo.Empty) { Operator = BinaryOperatorType.Equality, Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "_classification" }, Right = new MemberReferenceExpression(LexicalInfo.Empty) { Name = "Small", Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "SizeClassification" } } } };
// Body statements map by position, indices 0 to 3, so the body needs at least four statements; any
// after the fourth are ignored.
if_0.TrueBlock = new Block(LexicalInfo.Empty) { Statements = StatementCollection.FromArray(new Statement[] {
	Statement.Lift(Statement.Lift(sized.Body.Statements[0]))
}) };
// The nested if must be placed here first, because the following lines reach it through
// `Statements[0]` to attach its branches.
if_0.FalseBlock = new Block(LexicalInfo.Empty) { Statements = StatementCollection.FromArray(new Statement[] {
	Statement.Lift((Statement)(new IfStatement(LexicalInfo.Empty) { Condition = new BinaryExpression(LexicalInfo.Empty) { Operator = BinaryOperatorType.Equality, Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "_classification" }, Right = new MemberReferenceExpression(LexicalInfo.Empty) { Name = "Medium", Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "SizeClassification" } } } }))
}) };
(if_0.FalseBlock.Statements[0] as IfStatement).TrueBlock = new Block(LexicalInfo.Empty) { Statements = StatementCollection.FromArray(new Statement[] {
	Statement.Lift(Statement.Lift(sized.Body.Statements[1]))
}) };
(if_0.FalseBlock.Statements[0] as IfStatement).FalseBlock = new Block(LexicalInfo.Empty) { Statements = StatementCollection.FromArray(new Statement[] {
	Statement.Lift((Statement)(new IfStatement(LexicalInfo.Empty) { Condition = new BinaryExpression(LexicalInfo.Empty) { Operator = BinaryOperatorType.Equality, Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "_classification" }, Right = new MemberReferenceExpression(LexicalInfo.Empty) { Name = "Large", Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "SizeClassification" } } } }))
}) };
((if_0.FalseBlock.Statements[0] as IfStatement).FalseBlock.Statements[0] as IfStatement).TrueBlock = new Block(LexicalInfo.Empty) { Statements = StatementCollection.FromArray(new Statement[] {
	Statement.Lift(Statement.Lift(sized.Body.Statements[2]))
}) };
((if_0.FalseBlock.Statements[0] as IfStatement).FalseBlock.Statements[0] as IfStatement).FalseBlock = new Block(LexicalInfo.Empty) { Statements = StatementCollection.FromArray(new Statement[] {
	Statement.Lift(Statement.Lift(sized.Body.Statements[3]))
}) };
// Exactly one node, the outer if, is produced per expansion.
yield return if_0;
        yield break;
    }

    protected override Statement ExpandImpl(MacroStatement sized)
    {
        // Every call throws, so expansion works only through the generator path above.
        throw new NotImplementedException("Boo installed version is older than the new macro syntax 'sized' is using. Read BOO-1077 for more info.");
    }
}
