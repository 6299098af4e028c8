/*
 * Turns a `wait_soundgroup_charge(name, charge)` macro call in Boo source into generated code that
 * yields a WaitForSeconds on the sound matching the charge. ExpandGeneratorImpl first checks that
 * the call has exactly two arguments, the first a plain reference. It then builds an if statement
 * whose else branch nests a second if. Each branch tests that the chosen member on the name is
 * truthy before comparing the charge, so an unset member yields nothing. The one generated
 * statement is returned through an iterator, and the ExpandImpl path only throws.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;

[Serializable]
public sealed class Wait_soundgroup_chargeMacro : LexicalInfoPreservingGeneratorMacro
{
	/// <summary>
	/// Holds the invocation most recently passed to ExpandGeneratorImpl.
	/// </summary>
	private MacroStatement __macro;

	public Wait_soundgroup_chargeMacro()
	{
	}
	
	/// <summary>
	/// The null check runs after the base constructor has already received the context.
	/// </summary>
	public Wait_soundgroup_chargeMacro(CompilerContext context) : base(context)
	{
		if (null == context) { throw new ArgumentNullException("context"); }
	}
	
	protected override IEnumerable<Node> ExpandGeneratorImpl(MacroStatement wait_soundgroup_charge)
	{
		if (null == wait_soundgroup_charge) { throw new ArgumentNullException("wait_soundgroup_charge"); }
		__macro = wait_soundgroup_charge;

		// Any mismatch, such as a call with one argument or a string literal as the name, raises a
		// plain Exception instead of expanding.
		if (!(wait_soundgroup_charge.Name == "wait_soundgroup_charge")
			|| 2 != wait_soundgroup_charge.Arguments.Count
			|| !(wait_soundgroup_charge.Arguments[0] is ReferenceExpression)
			|| !(wait_soundgroup_charge.Arguments[1] is Expression))
		{
			throw new Exception("`wait_soundgroup_charge` macro invocation argument(s) did not match definition: `wait_soundgroup_charge((name as Boo.Lang.Compiler.Ast.ReferenceExpression), (charge as Boo.Lang.Compiler.Ast.Expression))`");
		}

		// These casts cannot fail once the check above has passed.
		ReferenceExpression name = (ReferenceExpression)wait_soundgroup_charge.Arguments[0];
		Expression charge = wait_soundgroup_charge.Arguments[1];

		// if name.positive and charge == Charge.Positive: yield WaitForSeconds(name.positive.length)
		IfStatement positiveIf = new IfStatement(LexicalInfo.Empty);
		// The And puts the test of name.positive first, so when it is unset the charge comparison
		// is not evaluated and no wait is emitted.
		positiveIf.Condition = new BinaryExpression(LexicalInfo.Empty)
		{
			Operator = BinaryOperatorType.And,
			Left = new MemberReferenceExpression(LexicalInfo.Empty)
			{
				Name = "positive",
				Target = Expression.Lift(name)
			},
			Right = new BinaryExpression(LexicalInfo.Empty)
			{
				Operator = BinaryOperatorType.Equality,
				Left = Expression.Lift(charge),
				Right = new MemberReferenceExpression(LexicalInfo.Empty)
				{
					Name = "Positive",
					Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "Charge" }
				}
			}
		};

		YieldStatement positiveYield = new YieldStatement(LexicalInfo.Empty);
		// The yielded value is WaitForSeconds called with name.positive.length, so a length of 1.5
		// passes 1.5.
		positiveYield.Expression = new MethodInvocationExpression(LexicalInfo.Empty)
		{
			Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "WaitForSeconds" },
			Arguments = ExpressionCollection.FromArray(new Expression[]
			{
				new MemberReferenceExpression(LexicalInfo.Empty)
				{
					Name = "length",
					Target = new MemberReferenceExpression(LexicalInfo.Empty)
					{
						Name = "positive",
						Target = Expression.Lift(name)
					}
				}
			})
		};

		// The yield is wrapped in its own Block because an IfStatement branch holds a block, not a
		// bare statement.
		Block positiveBlock = new Block(LexicalInfo.Empty);
		positiveBlock.Statements = StatementCollection.FromArray(new Statement[] { Statement.Lift(positiveYield) });
		positiveIf.TrueBlock = positiveBlock;

		// else: if name.negative and charge == Charge.Negative: yield WaitForSeconds(name.negative.length)
		Block elseBlock = new Block(LexicalInfo.Empty);

		IfStatement negativeIf = new IfStatement(LexicalInfo.Empty);
		negativeIf.Condition = new BinaryExpression(LexicalInfo.Empty)
		{
			Operator = BinaryOperatorType.And,
			Left = new MemberReferenceExpression(LexicalInfo.Empty)
			{
				Name = "negative",
				Target = Expression.Lift(name)
			},
			Right = new BinaryExpression(LexicalInfo.Empty)
			{
				Operator = BinaryOperatorType.Equality,
				Left = Expression.Lift(charge),
				Right = new MemberReferenceExpression(LexicalInfo.Empty)
				{
					Name = "Negative",
					Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "Charge" }
				}
			}
		};

		YieldStatement negativeYield = new YieldStatement(LexicalInfo.Empty);
		negativeYield.Expression = new MethodInvocationExpression(LexicalInfo.Empty)
		{
			Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "WaitForSeconds" },
			Arguments = ExpressionCollection.FromArray(new Expression[]
			{
				new MemberReferenceExpression(LexicalInfo.Empty)
				{
					Name = "length",
					Target = new MemberReferenceExpression(LexicalInfo.Empty)
					{
						Name = "negative",
						Target = Expression.Lift(name)
					}
				}
			})
		};

		Block negativeBlock = new Block(LexicalInfo.Empty);
		negativeBlock.Statements = StatementCollection.FromArray(new Statement[] { Statement.Lift(negativeYield) });
		negativeIf.TrueBlock = negativeBlock;

		// The negative test sits inside the outer else, so it runs only when the positive test
		// fails; a charge matching neither branch yields nothing.
		elseBlock.Statements = StatementCollection.FromArray(new Statement[] { Statement.Lift(negativeIf) });
		positiveIf.FalseBlock = elseBlock;

		// A single node is produced per invocation and takes the place of the macro statement.
		yield return positiveIf;
	}

	/// <summary>
	/// Expansion goes only through ExpandGeneratorImpl; calling this path throws
	/// NotImplementedException.
	/// </summary>
	protected override Statement ExpandImpl(MacroStatement wait_soundgroup_charge) => throw new NotImplementedException("Boo installed version is older than the new macro syntax 'wait_soundgroup_charge' is using. Read BOO-1077 for more info.");
}
