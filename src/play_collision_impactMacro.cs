/*
 * Expands a `play_collision_impact(name, sceneSounds)` Boo macro call into one guarded statement
 * that picks an impact sound by collision speed. The generator checks the two name arguments, then
 * builds nested if statements from small AST helper methods, innermost first, and yields the outer
 * guard. Sound is attempted only when `usesAudioSources` is true and `audioSources.Busy()` is
 * false. Each sound branch is emitted as a nested `play_sized_volume` macro statement.
 */
using System;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;

[Serializable]
public sealed class Play_collision_impactMacro : LexicalInfoPreservingGeneratorMacro
{
	private MacroStatement __macro;

	public Play_collision_impactMacro()
	{
	}

	public Play_collision_impactMacro(CompilerContext context)
		: base(context)
	{
		if (context == null)
		{
			throw new ArgumentNullException("context");
		}
	}

	protected override IEnumerable<Node> ExpandGeneratorImpl(MacroStatement play_collision_impact)
	{
		return new ExpansionGenerator(play_collision_impact, this);
	}

	protected override Statement ExpandImpl(MacroStatement play_collision_impact)
	{
		// Only the generator path builds code; a call to this path raises the error below.
		throw new NotImplementedException("Boo installed version is older than the new macro syntax 'play_collision_impact' is using. Read BOO-1077 for more info.");
	}

	[Serializable]
	internal sealed class ExpansionGenerator : GenericGenerator<Node>
	{
		internal MacroStatement macro;

		internal Play_collision_impactMacro self;

		public ExpansionGenerator(MacroStatement play_collision_impact, Play_collision_impactMacro self_)
		{
			macro = play_collision_impact;
			self = self_;
		}

		public override IEnumerator<Node> GetEnumerator()
		{
			if (macro == null)
			{
				throw new ArgumentNullException("play_collision_impact");
			}
			// Stores the invocation being expanded on the owning macro instance, so it is state
			// shared with that instance.
			self.__macro = macro;
			// Both arguments must be bare names: `play_collision_impact(Wood, sounds)` passes,
			// while a literal or member access in either position throws.
			if (macro.Name != "play_collision_impact" || macro.Arguments.Count != 2 || !(macro.Arguments[0] is ReferenceExpression) || !(macro.Arguments[1] is ReferenceExpression))
			{
				throw new Exception("`play_collision_impact` macro invocation argument(s) did not match definition: `play_collision_impact((name as Boo.Lang.Compiler.Ast.ReferenceExpression), (sceneSounds as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
			}
			ReferenceExpression name = (ReferenceExpression)macro.Arguments[0];
			ReferenceExpression sceneSounds = (ReferenceExpression)macro.Arguments[1];
			// A name argument `Wood` yields a reference to `impactWood`.
			ReferenceExpression impactName = new ReferenceExpression("impact" + name.Name);

			// Built innermost first because this check becomes the false branch of `lowCheck`.
			// Speed is compared with `noSpeed`, then `lowSpeed`, then `mediumSpeed`. With
			// thresholds 1, 3 and 6, a speed of 4 plays the medium sound and 7 plays the high
			// sound.
			IfStatement mediumCheck = NewIf(
				LessThan(ImpactSpeed(), BoxSetting("mediumSpeed")),
				BlockOf(PlaySizedVolume(impactName, "impactMediumSound", sceneSounds)),
				BlockOf(PlaySizedVolume(impactName, "impactHighSound", sceneSounds)));

			IfStatement lowCheck = NewIf(
				LessThan(ImpactSpeed(), BoxSetting("lowSpeed")),
				BlockOf(PlaySizedVolume(impactName, "impactLowSound", sceneSounds)),
				BlockOf(mediumCheck));

			IfStatement noSpeedCheck = NewIf(
				LessThan(ImpactSpeed(), BoxSetting("noSpeed")),
				new Block(LexicalInfo.Empty),
				BlockOf(lowCheck));

			BinaryExpression canPlay = new BinaryExpression(LexicalInfo.Empty)
			{
				Operator = BinaryOperatorType.And,
				Left = Reference("usesAudioSources"),
				Right = new UnaryExpression(LexicalInfo.Empty)
				{
					Operator = UnaryOperatorType.LogicalNot,
					Operand = new MethodInvocationExpression(LexicalInfo.Empty)
					{
						Target = Member(Reference("audioSources"), "Busy")
					}
				}
			};

			// Has no false block, so a busy or disabled audio setup skips all sound.
			IfStatement busyCheck = new IfStatement(LexicalInfo.Empty);
			busyCheck.Condition = canPlay;
			busyCheck.TrueBlock = BlockOf(noSpeedCheck);

			yield return busyCheck;
		}

		private static ReferenceExpression Reference(string name)
		{
			return new ReferenceExpression(LexicalInfo.Empty) { Name = name };
		}

		private static MemberReferenceExpression Member(Expression target, string name)
		{
			return new MemberReferenceExpression(LexicalInfo.Empty) { Name = name, Target = target };
		}

		private static Expression ImpactSpeed()
		{
			return Member(Member(Reference("collision"), "relativeVelocity"), "magnitude");
		}

		private static Expression BoxSetting(string name)
		{
			// Reads `SoundConfig.config.globalConfig.box.<name>`. Each call builds fresh nodes, so
			// every comparison gets its own expression.
			return Member(Member(Member(Member(Reference("SoundConfig"), "config"), "globalConfig"), "box"), name);
		}

		private static BinaryExpression LessThan(Expression left, Expression right)
		{
			return new BinaryExpression(LexicalInfo.Empty)
			{
				Operator = BinaryOperatorType.LessThan,
				Left = left,
				Right = right
			};
		}

		private static IfStatement NewIf(Expression condition, Block trueBlock, Block falseBlock)
		{
			IfStatement statement = new IfStatement(LexicalInfo.Empty);
			statement.Condition = condition;
			statement.TrueBlock = trueBlock;
			statement.FalseBlock = falseBlock;
			return statement;
		}

		private static Block BlockOf(Statement statement)
		{
			Block block = new Block(LexicalInfo.Empty);
			// Wraps the single statement in a new block so it can serve as an if branch.
			block.Statements = StatementCollection.FromArray(new Statement[] { Statement.Lift(statement) });
			return block;
		}

		private static MacroStatement PlaySizedVolume(ReferenceExpression impactName, string soundName, ReferenceExpression sceneSounds)
		{
			MethodInvocationExpression priority = new MethodInvocationExpression(LexicalInfo.Empty);
			priority.Target = Member(Reference("SoundPriority"), "Impact");
			// Builds `SoundPriority.Impact(transform.position)` for the nested macro.
			priority.Arguments = ExpressionCollection.FromArray(new Expression[] { Member(Reference("transform"), "position") });

			MacroStatement statement = new MacroStatement(LexicalInfo.Empty);
			statement.Name = "play_sized_volume";
			// Argument order is the impact name, the box sound setting, the priority and then the
			// scene sounds.
			statement.Arguments = ExpressionCollection.FromArray(new Expression[]
			{
				Expression.Lift(impactName),
				BoxSetting(soundName),
				priority,
				Expression.Lift(sceneSounds)
			});
			// Gives the nested macro an empty body.
			statement.Body = new Block(LexicalInfo.Empty);
			return statement;
		}
	}
}
