/*
 * Expands the def_wait_for_realtime macro into two Boo methods that the compiler receives in place
 * of the macro statement. WaitForRealtime starts a coroutine, and __WaitForRealtime yields every
 * frame until a number of real seconds has passed. ExpandGeneratorImpl hands the macro statement
 * to MacroGenerator, and its enumerator yields the two Method nodes in a fixed order:
 * WaitForRealtime first, then __WaitForRealtime. The generated code has the same shape as
 * RealtimeMonoBehaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Boo.Lang;

using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;
/// <summary>
/// Def wait for realtime macro.
/// </summary>
[System.SerializableAttribute]
public sealed class Def_wait_for_realtimeMacro : LexicalInfoPreservingGeneratorMacro
{
	/// <summary>
	/// Set to the macro statement when an enumerator runs its first step.
	/// </summary>
	private global::Boo.Lang.Compiler.Ast.MacroStatement __macro;
	public Def_wait_for_realtimeMacro()
	{
	}
	
	public Def_wait_for_realtimeMacro(global::Boo.Lang.Compiler.CompilerContext context) : 
			base(context)
	
	{
		// Rejects a null context before use; the parameterless constructor does no such check.
		if ((object)context == null) throw new global::System.ArgumentNullException("context");
	}

	/// <summary>
	/// Returns a lazy generator, so no node is built until the compiler enumerates it.
	/// </summary>
	protected override global::System.Collections.Generic.IEnumerable<Node> ExpandGeneratorImpl(global::Boo.Lang.Compiler.Ast.MacroStatement def_wait_for_realtime)
	{
		return new MacroGenerator(def_wait_for_realtime, this);
	}

	/// <summary>
	/// The single-statement expansion path is not supported here and always throws.
	/// </summary>
	protected override global::Boo.Lang.Compiler.Ast.Statement ExpandImpl(global::Boo.Lang.Compiler.Ast.MacroStatement def_wait_for_realtime)
	{
		throw new NotImplementedException("Boo installed version is older than the new macro syntax 'def_wait_for_realtime' is using. Read BOO-1077 for more info.");
	}

	[System.SerializableAttribute]
	internal sealed class MacroGenerator : GenericGenerator<Node>
	{
		internal global::Boo.Lang.Compiler.Ast.MacroStatement macro;
		internal Def_wait_for_realtimeMacro owner;

		public MacroGenerator(global::Boo.Lang.Compiler.Ast.MacroStatement def_wait_for_realtime, Def_wait_for_realtimeMacro self_)
		{
			macro = def_wait_for_realtime;
			owner = self_;
		}

		public override global::System.Collections.Generic.IEnumerator<Node> GetEnumerator()
		{
			// Each enumeration gets a new enumerator, so the method nodes are rebuilt on every
			// pass.
			return new MacroEnumerator(macro, owner);
		}

		[System.SerializableAttribute]
		internal sealed class MacroEnumerator : GenericGeneratorEnumerator<Node>
		{
			internal global::Boo.Lang.Compiler.Ast.MacroStatement macro;
			internal Def_wait_for_realtimeMacro owner;

			public MacroEnumerator(global::Boo.Lang.Compiler.Ast.MacroStatement def_wait_for_realtime, Def_wait_for_realtimeMacro self_)
			{
				macro = def_wait_for_realtime;
				owner = self_;
			}

			/// <summary>
			/// The default branch runs when _state is none of 1 to 3. It records the macro and
			/// yields WaitForRealtime with next state 2. State 2 yields __WaitForRealtime with next
			/// state 3. State 3 ends at 1, and state 1 stays finished.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1:
						return false;
					case 2:
						return Yield(3, (Node)CreateWaitForRealtimeCoroutine());
					case 3:
						YieldDefault(1);
						return false;
					default:
						// The null check waits until the first MoveNext, so a null macro fails
						// only when enumeration starts.
						if ((object)macro == null) throw new global::System.ArgumentNullException("def_wait_for_realtime");
						owner.__macro = macro;
						return Yield(2, (Node)CreateWaitForRealtime());
				}
			}

			/// <summary>
			/// Builds `def WaitForRealtime(s as single) as Coroutine: return
			/// StartCoroutine(__WaitForRealtime(s))`. The names are resolved against the receiving
			/// class, so that class needs a StartCoroutine method, as a MonoBehaviour has.
			/// </summary>
			private static Method CreateWaitForRealtime()
			{
				var m1 = new Method(LexicalInfo.Empty);
				m1.Name = "WaitForRealtime";
				m1.Parameters = ParameterDeclarationCollection.FromArray(false, new ParameterDeclaration(LexicalInfo.Empty) {
					Name = "s"
				, Type = new SimpleTypeReference(LexicalInfo.Empty) {
					IsPointer = false
				, Name = "single"
				}});
				m1.ReturnType = new SimpleTypeReference(LexicalInfo.Empty) {
					IsPointer = false
				, Name = "Coroutine"
				};
				m1.Body = new Block(LexicalInfo.Empty) {
					Statements = StatementCollection.FromArray(Statement.Lift(new ReturnStatement(LexicalInfo.Empty) {
						Expression = new MethodInvocationExpression(LexicalInfo.Empty) {
							Target = new ReferenceExpression(LexicalInfo.Empty) {
								Name = "StartCoroutine"
							},
							Arguments = ExpressionCollection.FromArray(new MethodInvocationExpression(LexicalInfo.Empty) {
								Target = new ReferenceExpression(LexicalInfo.Empty) {
									Name = "__WaitForRealtime"
								},
								Arguments = ExpressionCollection.FromArray(new ReferenceExpression(LexicalInfo.Empty) {
									Name = "s"
								})
							})
						}
					}))
				};
				return m1;
			}

			/// <summary>
			/// Builds `def __WaitForRealtime(s as single) as IEnumerator`, which sets end and then
			/// yields while real time is below it.
			/// </summary>
			private static Method CreateWaitForRealtimeCoroutine()
			{
				var m2 = new Method(LexicalInfo.Empty);
				m2.Name = "__WaitForRealtime";
				m2.Parameters = ParameterDeclarationCollection.FromArray(false, new ParameterDeclaration(LexicalInfo.Empty) {
					Name = "s"
				, Type = new SimpleTypeReference(LexicalInfo.Empty) {
					IsPointer = false
				, Name = "single"
				}});
				m2.ReturnType = new SimpleTypeReference(LexicalInfo.Empty) {
					IsPointer = false
				, Name = "IEnumerator"
				};

				// For example, s = 2 at realtime 10 gives end = 12.
				var assignEnd = new BinaryExpression(LexicalInfo.Empty) {
					Operator = BinaryOperatorType.Assign,
					Left = new ReferenceExpression(LexicalInfo.Empty) {
						Name = "end"
					},
					Right = new BinaryExpression(LexicalInfo.Empty) {
						Operator = BinaryOperatorType.Addition,
						Left = new MemberReferenceExpression(LexicalInfo.Empty) {
							Name = "realtimeSinceStartup",
							Target = new ReferenceExpression(LexicalInfo.Empty) {
								Name = "Time"
							}
						},
						Right = new ReferenceExpression(LexicalInfo.Empty) {
							Name = "s"
						}
					}
				};

				// A bare yield with a while modifier yields once per frame until
				// realtimeSinceStartup reaches end. When s <= 0 it yields nothing.
				var yieldWhile = new YieldStatement(LexicalInfo.Empty) {
					Modifier = new StatementModifier(LexicalInfo.Empty) {
						Type = StatementModifierType.While,
						Condition = new BinaryExpression(LexicalInfo.Empty) {
							Operator = BinaryOperatorType.LessThan,
							Left = new MemberReferenceExpression(LexicalInfo.Empty) {
								Name = "realtimeSinceStartup",
								Target = new ReferenceExpression(LexicalInfo.Empty) {
									Name = "Time"
								}
							},
							Right = new ReferenceExpression(LexicalInfo.Empty) {
								Name = "end"
							}
						}
					}
				};

				// The assignment must come before the loop, because the loop condition reads end.
				m2.Body = new Block(LexicalInfo.Empty) {
					Statements = StatementCollection.FromArray(Statement.Lift(assignEnd), Statement.Lift(yieldWhile))
				};
				return m2;
			}
		}
	}
}
