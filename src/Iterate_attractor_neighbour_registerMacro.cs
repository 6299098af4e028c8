/// <summary>
/// Expands the `iterate_attractor_neighbour_register(register, neighbour)` macro into two
/// statements. The first sets a counter named `__neighbour_register_i` to 0. The second is a while
/// loop that walks `register.neighbours` by that counter and binds each entry to `neighbour`. It
/// removes entries that are not attractors or whose `gameObjectCache.activeSelf` is false, and runs
/// the macro body only for the entries it keeps. The macro hands expansion to a generator whose
/// enumerator is a state machine: the first `MoveNext` checks the arguments and yields the counter
/// assignment, the second yields the loop, and later calls end the sequence.
/// </summary>
[System.Serializable()]
public sealed class Iterate_attractor_neighbour_registerMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
{
	/// <summary>
	/// Set by the enumerator to the macro statement it is expanding, so it holds the most recent
	/// invocation being expanded through this instance.
	/// </summary>
	private Boo.Lang.Compiler.Ast.MacroStatement __macro;
	
	public Iterate_attractor_neighbour_registerMacro()
	{
	}
	
	/// <summary>
	/// A null context is rejected here rather than passed on to the base class.
	/// </summary>
	public Iterate_attractor_neighbour_registerMacro(Boo.Lang.Compiler.CompilerContext context)
	: base(context)
	{
		if ((null == context))
		{
			throw new System.ArgumentNullException("context");
		}
	}
	
	/// <summary>
	/// Expansion is lazy: argument checks and node building run only when the returned sequence is
	/// enumerated, not when this method is called.
	/// </summary>
	protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement iterate_attractor_neighbour_register)
	{
		return new Iterate_attractor_neighbour_registerMacro.ExpansionGenerator(iterate_attractor_neighbour_register, this);
	}
	
	/// <summary>
	/// This statement-returning path is not supported, so expansion has to go through the generator
	/// path above.
	/// </summary>
	protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement iterate_attractor_neighbour_register)
	{
		throw new System.NotImplementedException("Boo installed version is older than the new macro syntax \'iterate_attractor_neighbour_register\' is using. Read BOO-1077 for more info.");
	}
	
	[System.Serializable()]
	internal sealed class ExpansionGenerator : Boo.Lang.GenericGenerator<Boo.Lang.Compiler.Ast.Node>
	{
		/// <summary>
		/// The macro invocation to expand; it is passed unchanged to every enumerator this
		/// generator creates.
		/// </summary>
		internal Boo.Lang.Compiler.Ast.MacroStatement macro;
		
		/// <summary>
		/// The macro instance whose `__macro` field each enumerator writes when it starts.
		/// </summary>
		internal Iterate_attractor_neighbour_registerMacro owner;
		
		public ExpansionGenerator(Boo.Lang.Compiler.Ast.MacroStatement iterate_attractor_neighbour_register, Iterate_attractor_neighbour_registerMacro self_)
		{
			this.macro = iterate_attractor_neighbour_register;
			this.owner = self_;
		}
		
		/// <summary>
		/// Each enumeration gets a new enumerator, so enumerating twice rebuilds every node from
		/// scratch instead of reusing the earlier ones.
		/// </summary>
		public override System.Collections.Generic.IEnumerator<Boo.Lang.Compiler.Ast.Node> GetEnumerator()
		{
			return new Iterate_attractor_neighbour_registerMacro.ExpansionGenerator.ExpansionEnumerator(this.macro, this.owner);
		}
		
		[System.Serializable()]
		internal sealed class ExpansionEnumerator : Boo.Lang.GenericGeneratorEnumerator<Boo.Lang.Compiler.Ast.Node>, System.Collections.IEnumerator
		{
			/// <summary>
			/// The invocation as the pattern match sees it; it is the same reference as `macro`.
			/// </summary>
			internal Boo.Lang.Compiler.Ast.MacroStatement matchedNode;
			
			internal Boo.Lang.Compiler.Ast.MacroStatement macroStatement;
			
			/// <summary>
			/// The first macro argument, which must be a plain reference. It is set in the first
			/// `MoveNext` call and read in the second, so it has to live in a field rather than a
			/// local.
			/// </summary>
			internal Boo.Lang.Compiler.Ast.ReferenceExpression registerReference;
			
			/// <summary>
			/// The second macro argument, which the loop assigns each list entry to. Like
			/// `registerReference`, it carries over from the first `MoveNext` call to the second.
			/// </summary>
			internal Boo.Lang.Compiler.Ast.ReferenceExpression neighbourReference;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression counterInitTarget;
			
			internal Boo.Lang.Compiler.Ast.IntegerLiteralExpression counterInitValue;
			
			internal Boo.Lang.Compiler.Ast.BinaryExpression counterInit;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression loopConditionCounter;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression loopConditionNeighbours;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression loopConditionCount;
			
			internal Boo.Lang.Compiler.Ast.BinaryExpression loopCondition;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression slicedNeighbours;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression sliceCounter;
			
			internal Boo.Lang.Compiler.Ast.Slice slice;
			
			internal Boo.Lang.Compiler.Ast.SlicingExpression neighbourAtCounter;
			
			internal Boo.Lang.Compiler.Ast.BinaryExpression neighbourAssignment;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression attractorCheck;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression gameObjectCacheReference;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression activeSelfCheck;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression incrementTarget;
			
			internal Boo.Lang.Compiler.Ast.IntegerLiteralExpression incrementValue;
			
			internal Boo.Lang.Compiler.Ast.BinaryExpression increment;
			
			internal Boo.Lang.Compiler.Ast.Block activeBlock;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression inactiveRemoveNeighbours;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression inactiveRemoveAt;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression inactiveRemoveCounter;
			
			internal Boo.Lang.Compiler.Ast.MethodInvocationExpression inactiveRemoveCall;
			
			internal Boo.Lang.Compiler.Ast.Block inactiveBlock;
			
			internal Boo.Lang.Compiler.Ast.IfStatement activeIf;
			
			internal Boo.Lang.Compiler.Ast.Block attractorBlock;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression nonAttractorRemoveNeighbours;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression nonAttractorRemoveAt;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression nonAttractorRemoveCounter;
			
			internal Boo.Lang.Compiler.Ast.MethodInvocationExpression nonAttractorRemoveCall;
			
			internal Boo.Lang.Compiler.Ast.Block nonAttractorBlock;
			
			internal Boo.Lang.Compiler.Ast.IfStatement attractorIf;
			
			internal Boo.Lang.Compiler.Ast.Block loopBody;
			
			internal Boo.Lang.Compiler.Ast.WhileStatement loop;
			
			internal Boo.Lang.Compiler.Ast.MacroStatement macro;
			
			internal Iterate_attractor_neighbour_registerMacro owner;
			
			public ExpansionEnumerator(Boo.Lang.Compiler.Ast.MacroStatement iterate_attractor_neighbour_register, Iterate_attractor_neighbour_registerMacro self_)
			{
				this.macro = iterate_attractor_neighbour_register;
				this.owner = self_;
			}
			
			/// <summary>
			/// Steps through `_state`. The first call validates the invocation and yields the
			/// counter initialisation, then moves to state 2. State 2 yields the loop and moves to
			/// state 3. State 3 finishes, and state 1 always returns false.
			/// </summary>
			public override bool MoveNext()
			{
				switch (this._state)
				{
					// The sequence is exhausted, so any further call yields nothing.
					case 1:
						return false;
					// Second step: builds the whole while loop from the references that were
					// captured in the first step.
					case 2:
					{
						// The loop condition is `__neighbour_register_i <
						// register.neighbours.Count`. `Count` is read again on every pass, so
						// removals inside the loop shrink the bound.
						this.loop = new Boo.Lang.Compiler.Ast.WhileStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.loopCondition = new Boo.Lang.Compiler.Ast.BinaryExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.loopCondition.Operator = Boo.Lang.Compiler.Ast.BinaryOperatorType.LessThan;
						this.loopConditionCounter = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.loopConditionCounter.Name = "__neighbour_register_i";
						this.loopCondition.Left = this.loopConditionCounter;
						this.loopConditionCount = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.loopConditionCount.Name = "Count";
						this.loopConditionNeighbours = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.loopConditionNeighbours.Name = "neighbours";
						this.loopConditionNeighbours.Target = Boo.Lang.Compiler.Ast.Expression.Lift(((Boo.Lang.Compiler.Ast.Expression)(this.registerReference)));
						this.loopConditionCount.Target = this.loopConditionNeighbours;
						this.loopCondition.Right = this.loopConditionCount;
						this.loop.Condition = this.loopCondition;
						
						// The loop body holds three statements in order: the neighbour assignment,
						// the attractor/active filter, and the macro's own body.
						this.loopBody = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						Boo.Lang.Compiler.Ast.Statement[] loopStatements = new Boo.Lang.Compiler.Ast.Statement[3];
						
						// Builds `neighbour = register.neighbours[__neighbour_register_i]`, which
						// fetches the entry at the current counter.
						this.neighbourAssignment = new Boo.Lang.Compiler.Ast.BinaryExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.neighbourAssignment.Operator = Boo.Lang.Compiler.Ast.BinaryOperatorType.Assign;
						this.neighbourAssignment.Left = Boo.Lang.Compiler.Ast.Expression.Lift(((Boo.Lang.Compiler.Ast.Expression)(this.neighbourReference)));
						this.neighbourAtCounter = new Boo.Lang.Compiler.Ast.SlicingExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.slicedNeighbours = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.slicedNeighbours.Name = "neighbours";
						this.slicedNeighbours.Target = Boo.Lang.Compiler.Ast.Expression.Lift(((Boo.Lang.Compiler.Ast.Expression)(this.registerReference)));
						this.neighbourAtCounter.Target = this.slicedNeighbours;
						Boo.Lang.Compiler.Ast.Slice[] indices = new Boo.Lang.Compiler.Ast.Slice[1];
						// Only `Begin` is set on the slice, which makes it a single index rather
						// than a range.
						this.slice = new Boo.Lang.Compiler.Ast.Slice(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.sliceCounter = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.sliceCounter.Name = "__neighbour_register_i";
						this.slice.Begin = this.sliceCounter;
						indices[0] = this.slice;
						this.neighbourAtCounter.Indices = Boo.Lang.Compiler.Ast.SliceCollection.FromArray(indices);
						this.neighbourAssignment.Right = this.neighbourAtCounter;
						loopStatements[0] = Boo.Lang.Compiler.Ast.Statement.Lift(((Boo.Lang.Compiler.Ast.Expression)(this.neighbourAssignment)));
						
						// Outer test: `neighbour.attractor` decides whether the entry can be kept
						// at all.
						this.attractorIf = new Boo.Lang.Compiler.Ast.IfStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.attractorCheck = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.attractorCheck.Name = "attractor";
						this.attractorCheck.Target = Boo.Lang.Compiler.Ast.Expression.Lift(((Boo.Lang.Compiler.Ast.Expression)(this.neighbourReference)));
						this.attractorIf.Condition = this.attractorCheck;
						
						this.attractorBlock = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						Boo.Lang.Compiler.Ast.Statement[] attractorStatements = new Boo.Lang.Compiler.Ast.Statement[1];
						// Inner test, reached only for attractors:
						// `neighbour.gameObjectCache.activeSelf`.
						this.activeIf = new Boo.Lang.Compiler.Ast.IfStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.activeSelfCheck = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.activeSelfCheck.Name = "activeSelf";
						this.gameObjectCacheReference = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.gameObjectCacheReference.Name = "gameObjectCache";
						this.gameObjectCacheReference.Target = Boo.Lang.Compiler.Ast.Expression.Lift(((Boo.Lang.Compiler.Ast.Expression)(this.neighbourReference)));
						this.activeSelfCheck.Target = this.gameObjectCacheReference;
						this.activeIf.Condition = this.activeSelfCheck;
						
						this.activeBlock = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						Boo.Lang.Compiler.Ast.Statement[] activeStatements = new Boo.Lang.Compiler.Ast.Statement[1];
						// The counter moves forward only when an entry is kept, that is, when it
						// is an attractor and active.
						this.increment = new Boo.Lang.Compiler.Ast.BinaryExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.increment.Operator = Boo.Lang.Compiler.Ast.BinaryOperatorType.InPlaceAddition;
						this.incrementTarget = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.incrementTarget.Name = "__neighbour_register_i";
						this.increment.Left = this.incrementTarget;
						this.incrementValue = new Boo.Lang.Compiler.Ast.IntegerLiteralExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.incrementValue.Value = 1L;
						this.incrementValue.IsLong = false;
						this.increment.Right = this.incrementValue;
						activeStatements[0] = Boo.Lang.Compiler.Ast.Statement.Lift(((Boo.Lang.Compiler.Ast.Expression)(this.increment)));
						this.activeBlock.Statements = Boo.Lang.Compiler.Ast.StatementCollection.FromArray(activeStatements);
						this.activeIf.TrueBlock = this.activeBlock;
						
						// An inactive attractor is removed at the current index and the counter is
						// left unchanged. For example, with neighbours [A, B, C] and the counter
						// at 1, an inactive B is removed, leaving [A, C], and the next pass checks
						// C at index 1.
						this.inactiveBlock = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						Boo.Lang.Compiler.Ast.Statement[] inactiveStatements = new Boo.Lang.Compiler.Ast.Statement[2];
						this.inactiveRemoveCall = new Boo.Lang.Compiler.Ast.MethodInvocationExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.inactiveRemoveAt = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.inactiveRemoveAt.Name = "RemoveAt";
						this.inactiveRemoveNeighbours = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.inactiveRemoveNeighbours.Name = "neighbours";
						this.inactiveRemoveNeighbours.Target = Boo.Lang.Compiler.Ast.Expression.Lift(((Boo.Lang.Compiler.Ast.Expression)(this.registerReference)));
						this.inactiveRemoveAt.Target = this.inactiveRemoveNeighbours;
						this.inactiveRemoveCall.Target = this.inactiveRemoveAt;
						Boo.Lang.Compiler.Ast.Expression[] inactiveArguments = new Boo.Lang.Compiler.Ast.Expression[1];
						this.inactiveRemoveCounter = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.inactiveRemoveCounter.Name = "__neighbour_register_i";
						inactiveArguments[0] = this.inactiveRemoveCounter;
						this.inactiveRemoveCall.Arguments = Boo.Lang.Compiler.Ast.ExpressionCollection.FromArray(inactiveArguments);
						inactiveStatements[0] = Boo.Lang.Compiler.Ast.Statement.Lift(((Boo.Lang.Compiler.Ast.Expression)(this.inactiveRemoveCall)));
						// `continue` skips the macro body for the removed entry and goes straight
						// back to the condition, which rereads the smaller `Count`.
						inactiveStatements[1] = Boo.Lang.Compiler.Ast.Statement.Lift(((Boo.Lang.Compiler.Ast.Statement)(new Boo.Lang.Compiler.Ast.ContinueStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty))));
						this.inactiveBlock.Statements = Boo.Lang.Compiler.Ast.StatementCollection.FromArray(inactiveStatements);
						this.activeIf.FalseBlock = this.inactiveBlock;
						
						attractorStatements[0] = Boo.Lang.Compiler.Ast.Statement.Lift(((Boo.Lang.Compiler.Ast.Statement)(this.activeIf)));
						this.attractorBlock.Statements = Boo.Lang.Compiler.Ast.StatementCollection.FromArray(attractorStatements);
						this.attractorIf.TrueBlock = this.attractorBlock;
						
						// A non-attractor is dropped the same way as an inactive attractor:
						// removed at the current index, with no increment, followed by `continue`.
						this.nonAttractorBlock = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						Boo.Lang.Compiler.Ast.Statement[] nonAttractorStatements = new Boo.Lang.Compiler.Ast.Statement[2];
						this.nonAttractorRemoveCall = new Boo.Lang.Compiler.Ast.MethodInvocationExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.nonAttractorRemoveAt = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.nonAttractorRemoveAt.Name = "RemoveAt";
						this.nonAttractorRemoveNeighbours = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.nonAttractorRemoveNeighbours.Name = "neighbours";
						this.nonAttractorRemoveNeighbours.Target = Boo.Lang.Compiler.Ast.Expression.Lift(((Boo.Lang.Compiler.Ast.Expression)(this.registerReference)));
						this.nonAttractorRemoveAt.Target = this.nonAttractorRemoveNeighbours;
						this.nonAttractorRemoveCall.Target = this.nonAttractorRemoveAt;
						Boo.Lang.Compiler.Ast.Expression[] nonAttractorArguments = new Boo.Lang.Compiler.Ast.Expression[1];
						this.nonAttractorRemoveCounter = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.nonAttractorRemoveCounter.Name = "__neighbour_register_i";
						nonAttractorArguments[0] = this.nonAttractorRemoveCounter;
						this.nonAttractorRemoveCall.Arguments = Boo.Lang.Compiler.Ast.ExpressionCollection.FromArray(nonAttractorArguments);
						nonAttractorStatements[0] = Boo.Lang.Compiler.Ast.Statement.Lift(((Boo.Lang.Compiler.Ast.Expression)(this.nonAttractorRemoveCall)));
						nonAttractorStatements[1] = Boo.Lang.Compiler.Ast.Statement.Lift(((Boo.Lang.Compiler.Ast.Statement)(new Boo.Lang.Compiler.Ast.ContinueStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty))));
						this.nonAttractorBlock.Statements = Boo.Lang.Compiler.Ast.StatementCollection.FromArray(nonAttractorStatements);
						this.attractorIf.FalseBlock = this.nonAttractorBlock;
						
						loopStatements[1] = Boo.Lang.Compiler.Ast.Statement.Lift(((Boo.Lang.Compiler.Ast.Statement)(this.attractorIf)));
						// The user's body comes last, after the increment, so inside it the
						// counter is already one past the neighbour's index. For example, a kept
						// first entry at index 0 runs the body with the counter at 1.
						loopStatements[2] = Boo.Lang.Compiler.Ast.Statement.Lift(Boo.Lang.Compiler.Ast.Statement.Lift(((Boo.Lang.Compiler.Ast.Statement)(this.macro.Body))));
						this.loopBody.Statements = Boo.Lang.Compiler.Ast.StatementCollection.FromArray(loopStatements);
						this.loop.Block = this.loopBody;
						// Yields the loop as the second node and sets the next state to 3.
						return this.Yield(3, ((Boo.Lang.Compiler.Ast.Node)(this.loop)));
					}
					// Third call: stores the default value as the current item, marks the
					// enumerator finished (state 1), and reports the end of the sequence.
					case 3:
						this.YieldDefault(1);
						return false;
					default:
					{
						// The first call, and any state other than 1, 2 or 3, comes here. The
						// invocation is validated before anything is built.
						if ((null == this.macro))
						{
							throw new System.ArgumentNullException("iterate_attractor_neighbour_register");
						}
						// Records the invocation on the owning macro before matching, so the field
						// is updated even when the match then fails.
						this.owner.__macro = this.macro;
						this.matchedNode = this.macro;
						bool matches = false;
						// A match needs the name `iterate_attractor_neighbour_register`, exactly
						// two arguments, and both arguments to be reference expressions. For
						// example, `register.x` as an argument is a member reference, not a plain
						// reference, so it is rejected.
						if ((this.matchedNode is Boo.Lang.Compiler.Ast.MacroStatement))
						{
							this.macroStatement = this.matchedNode;
							if ((((this.macroStatement.Name == "iterate_attractor_neighbour_register") 
										&& (2 == this.macroStatement.Arguments.Count)) 
										&& (this.macroStatement.Arguments[0] is Boo.Lang.Compiler.Ast.ReferenceExpression)))
							{
								this.registerReference = ((Boo.Lang.Compiler.Ast.ReferenceExpression)(this.macroStatement.Arguments[0]));
								if ((this.macroStatement.Arguments[1] is Boo.Lang.Compiler.Ast.ReferenceExpression))
								{
									this.neighbourReference = ((Boo.Lang.Compiler.Ast.ReferenceExpression)(this.macroStatement.Arguments[1]));
									matches = true;
								}
							}
						}
						// Any mismatch stops expansion with an exception that spells out the
						// expected signature; no nodes have been yielded by this point.
						if (!matches)
						{
							throw new System.Exception("`iterate_attractor_neighbour_register` macro invocation argument(s) did not match definition: `iterate_attractor_neighbour_register((register as Boo.Lang.Compiler.Ast.ReferenceExpression), (neighbour as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
						}
						
						// Builds `__neighbour_register_i = 0` as an int literal, since `IsLong` is
						// false. It is yielded before the loop so the counter exists and starts at
						// 0 when the condition is first tested. Every expansion uses this same
						// fixed name.
						this.counterInit = new Boo.Lang.Compiler.Ast.BinaryExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.counterInit.Operator = Boo.Lang.Compiler.Ast.BinaryOperatorType.Assign;
						this.counterInitTarget = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.counterInitTarget.Name = "__neighbour_register_i";
						this.counterInit.Left = this.counterInitTarget;
						this.counterInitValue = new Boo.Lang.Compiler.Ast.IntegerLiteralExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
						this.counterInitValue.Value = 0L;
						this.counterInitValue.IsLong = false;
						this.counterInit.Right = this.counterInitValue;
						// Yields the counter initialisation as the first node and sets the next
						// state to 2.
						return this.Yield(2, ((Boo.Lang.Compiler.Ast.Node)(this.counterInit)));
					}
				}
			}
		}
	}
}
