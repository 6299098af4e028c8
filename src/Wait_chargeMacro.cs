/*
 * Defines a Boo compiler macro, wait_charge, that rewrites a statement `wait_charge name, charge`
 * into one if/else tree. That tree yields a WaitForSeconds call for either the positive or the
 * negative entry of a sound-config member. Expansion goes through ExpandGeneratorImpl, which
 * returns a generator object. Enumerating it creates an enumerator whose first MoveNext validates
 * the macro statement, builds the tree from new AST nodes and hands it out as the single produced
 * node. The enumerator keeps every built node in its own fields and also writes the incoming
 * statement into the macro's __macro field. ExpandImpl only throws, so the generator path is the
 * only one that produces output.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;

/// <summary>
/// Holds the statement most recently being expanded in __macro and leaves all actual expansion to
/// the nested generator.
/// </summary>
[System.Serializable()]
public sealed class Wait_chargeMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro {
	
	/// <summary>
	/// Written by an enumerator's first MoveNext, before argument validation. With several
	/// expansions it holds the one that started most recently.
	/// </summary>
	private Boo.Lang.Compiler.Ast.MacroStatement __macro;
	
	public Wait_chargeMacro() {
	}
	
	/// <summary>
	/// base(context) runs before the null test, so a null context reaches the base constructor
	/// first and only then is the ArgumentNullException thrown here.
	/// </summary>
	public Wait_chargeMacro(Boo.Lang.Compiler.CompilerContext context) : 
			base(context) {
		if ((context == null)) {
			throw new System.ArgumentNullException("context");
		}
	}
	
	/// <summary>
	/// Does no work itself: it returns a generator that captures the statement and this macro. The
	/// null check and the argument matching in MoveNext run only when the result is enumerated, and
	/// again for each new enumeration.
	/// </summary>
	protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement wait_charge) {
		return new GeneratorWait_chargeMacro_9E99C869047B4DE996BA5504B347D986(wait_charge, this);
	}
	
	/// <summary>
	/// Always throws, so callers must expand through ExpandGeneratorImpl.
	/// </summary>
	protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement wait_charge) {
		throw new System.NotImplementedException("Boo installed version is older than the new macro syntax \'wait_charge\' is using. Read BOO-1077 for more info.");
	}
	
	/// <summary>
	/// Enumerable wrapper: each GetEnumerator call starts a new enumerator at state 0 with the same
	/// statement and macro, so enumerating twice rebuilds the tree from new nodes.
	/// </summary>
	[System.Serializable()]
	internal sealed class GeneratorWait_chargeMacro_9E99C869047B4DE996BA5504B347D986 : Boo.Lang.GenericGenerator<Boo.Lang.Compiler.Ast.Node> {
		
		internal Boo.Lang.Compiler.Ast.MacroStatement _24wait_charge_24;
		
		internal Wait_chargeMacro _24self__24;
		
		public GeneratorWait_chargeMacro_9E99C869047B4DE996BA5504B347D986(Boo.Lang.Compiler.Ast.MacroStatement wait_charge, Wait_chargeMacro self_) {
			this._24wait_charge_24 = wait_charge;
			this._24self__24 = self_;
		}
		
		public override System.Collections.Generic.IEnumerator<Boo.Lang.Compiler.Ast.Node> GetEnumerator() {
			return new GeneratorEnumeratorWait_chargeMacro_9E99C869047B4DE996BA5504B347D986(_24wait_charge_24, _24self__24);
		}
		
		/// <summary>
		/// State machine over _state: 0 is the start, 2 is after the tree was produced, and 1 is
		/// finished.
		/// </summary>
		[System.Serializable()]
		internal sealed class GeneratorEnumeratorWait_chargeMacro_9E99C869047B4DE996BA5504B347D986 : Boo.Lang.GenericGeneratorEnumerator<Boo.Lang.Compiler.Ast.Node>, System.Collections.IEnumerator {
			
			/// <summary>
			/// This field and _24_check_invocation_24 both hold the incoming statement during
			/// matching. _24_check_invocation_24a and _24_check_invocation_24b hold its first and
			/// second arguments once each passes the ReferenceExpression test.
			/// </summary>
			internal Boo.Lang.Compiler.Ast.MacroStatement _24_check_invocation_24556_24;
			
			internal Boo.Lang.Compiler.Ast.MacroStatement _24_check_invocation_24;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression _24_check_invocation_24a;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression _24_check_invocation_24b;
			
			/// <summary>
			/// Member name read in every branch: the first argument's name plus "Charge". For
			/// example, `wait_charge jump, c` gives "jumpCharge".
			/// </summary>
			internal string _24_24wait_charge_Temp0;
			
			/// <summary>
			/// The quasiReference fields hold the nodes of the produced tree: 28 is the outer if,
			/// 26 is the nested if inside its else block, and the lower numbers are the conditions
			/// and yield bodies under them.
			/// </summary>
			internal Boo.Lang.Compiler.Ast.ReferenceExpression _24_24wait_charge_quasiReference0;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression _24_24wait_charge_quasiReference1;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression _24_24wait_charge_quasiReference2;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression _24_24wait_charge_quasiReference3;
			
			internal Boo.Lang.Compiler.Ast.BinaryExpression _24_24wait_charge_quasiReference4;
			
			internal Boo.Lang.Compiler.Ast.BinaryExpression _24_24wait_charge_quasiReference5;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression _24_24wait_charge_quasiReference6;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression _24_24wait_charge_quasiReference7;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression _24_24wait_charge_quasiReference8;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression _24_24wait_charge_quasiReference9;
			
			internal Boo.Lang.Compiler.Ast.MethodInvocationExpression _24_24wait_charge_quasiReference10;
			
			internal Boo.Lang.Compiler.Ast.YieldStatement _24_24wait_charge_quasiReference11;
			
			internal Boo.Lang.Compiler.Ast.Block _24_24wait_charge_quasiReference12;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression _24_24wait_charge_quasiReference13;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression _24_24wait_charge_quasiReference14;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression _24_24wait_charge_quasiReference15;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression _24_24wait_charge_quasiReference16;
			
			internal Boo.Lang.Compiler.Ast.BinaryExpression _24_24wait_charge_quasiReference17;
			
			internal Boo.Lang.Compiler.Ast.BinaryExpression _24_24wait_charge_quasiReference18;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression _24_24wait_charge_quasiReference19;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression _24_24wait_charge_quasiReference20;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression _24_24wait_charge_quasiReference21;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression _24_24wait_charge_quasiReference22;
			
			internal Boo.Lang.Compiler.Ast.MethodInvocationExpression _24_24wait_charge_quasiReference23;
			
			internal Boo.Lang.Compiler.Ast.YieldStatement _24_24wait_charge_quasiReference24;
			
			internal Boo.Lang.Compiler.Ast.Block _24_24wait_charge_quasiReference25;
			
			internal Boo.Lang.Compiler.Ast.IfStatement _24_24wait_charge_quasiReference26;
			
			internal Boo.Lang.Compiler.Ast.Block _24_24wait_charge_quasiReference27;
			
			internal Boo.Lang.Compiler.Ast.IfStatement _24_24wait_charge_quasiReference28;
			
			/// <summary>
			/// The generator's captured statement and macro, given at construction and read by
			/// MoveNext.
			/// </summary>
			internal Boo.Lang.Compiler.Ast.MacroStatement _24wait_charge_24;
			
			internal Wait_chargeMacro _24self__24;
			
			public GeneratorEnumeratorWait_chargeMacro_9E99C869047B4DE996BA5504B347D986(Boo.Lang.Compiler.Ast.MacroStatement wait_charge, Wait_chargeMacro self_) {
				this._24wait_charge_24 = wait_charge;
				this._24self__24 = self_;
			}
			
			/// <summary>
			/// Does its work in at most two steps. The first call returns true with the outer if as
			/// Current, the second returns false, and later calls also return false.
			/// </summary>
			public override bool MoveNext() {
				switch (this._state) {
					case 0:
					{
						// The null check sits here rather than in ExpandGeneratorImpl, so a null
						// statement is only reported on the first MoveNext.
						if ((this._24wait_charge_24 == null)) {
							throw new System.ArgumentNullException("wait_charge");
						}
						// This side effect on the shared macro instance happens before validation,
						// so __macro is updated even when the arguments then fail to match.
						this._24self__24.__macro = this._24wait_charge_24;
						this._24_check_invocation_24556_24 = this._24wait_charge_24;
						if ((this._24_check_invocation_24556_24 is Boo.Lang.Compiler.Ast.MacroStatement)) {
							Boo.Lang.Compiler.Ast.MacroStatement _24_check_invocation_24555_24;
							this._24_check_invocation_24 = _24_check_invocation_24555_24 = this._24_check_invocation_24556_24;
							// Accepts only a statement named wait_charge with exactly two
							// arguments whose first is a ReferenceExpression. For example,
							// `wait_charge a` or `wait_charge a, b, c` falls to the exception at
							// the matching else.
							if ((((_24_check_invocation_24555_24.Name == "wait_charge") 
										&& (2 == _24_check_invocation_24555_24.Arguments.Count)) 
										&& (_24_check_invocation_24555_24.Arguments[0] is Boo.Lang.Compiler.Ast.ReferenceExpression))) {
								Boo.Lang.Compiler.Ast.ReferenceExpression _24_check_invocation_24554_24;
								this._24_check_invocation_24a = _24_check_invocation_24554_24 = ((Boo.Lang.Compiler.Ast.ReferenceExpression)(_24_check_invocation_24555_24.Arguments[0]));
								// The second argument must also be a reference, as in `wait_charge
								// jump, c`; a literal or a call there goes to the exception below.
								if ((_24_check_invocation_24555_24.Arguments[1] is Boo.Lang.Compiler.Ast.ReferenceExpression)) {
									this._24_check_invocation_24b = ((Boo.Lang.Compiler.Ast.ReferenceExpression)(_24_check_invocation_24555_24.Arguments[1]));
									// Computed once and reused by all four config lookups below,
									// so every branch reads the same member.
									this._24_24wait_charge_Temp0 = (_24_check_invocation_24554_24.Name + "Charge");
									
									// Outer if condition: localSoundConfig.<Temp0>.positive and
									// charge == Charge.Positive, with the positive entry as the
									// left operand of And, ahead of the charge comparison.
									this._24_24wait_charge_quasiReference28 = new Boo.Lang.Compiler.Ast.IfStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference5 = new Boo.Lang.Compiler.Ast.BinaryExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference5.Operator = Boo.Lang.Compiler.Ast.BinaryOperatorType.And;
									this._24_24wait_charge_quasiReference1 = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference1.Name = "positive";
									this._24_24wait_charge_quasiReference0 = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference0.Name = "localSoundConfig";
									// LiftName supplies the Temp0 string as the member name. In
									// the example the target becomes localSoundConfig.jumpCharge
									// and this whole node localSoundConfig.jumpCharge.positive.
									this._24_24wait_charge_quasiReference1.Target = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(this._24_24wait_charge_quasiReference0, Boo.Lang.Compiler.Ast.CodeSerializer.LiftName(this._24_24wait_charge_Temp0));
									this._24_24wait_charge_quasiReference5.Left = this._24_24wait_charge_quasiReference1;
									this._24_24wait_charge_quasiReference4 = new Boo.Lang.Compiler.Ast.BinaryExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference4.Operator = Boo.Lang.Compiler.Ast.BinaryOperatorType.Equality;
									// The caller's second argument goes on the left of the
									// equality, giving `c == Charge.Positive` for `wait_charge
									// jump, c`.
									this._24_24wait_charge_quasiReference4.Left = Boo.Lang.Compiler.Ast.Expression.Lift(this._24_check_invocation_24b);
									this._24_24wait_charge_quasiReference3 = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference3.Name = "Positive";
									this._24_24wait_charge_quasiReference2 = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference2.Name = "Charge";
									this._24_24wait_charge_quasiReference3.Target = this._24_24wait_charge_quasiReference2;
									this._24_24wait_charge_quasiReference4.Right = this._24_24wait_charge_quasiReference3;
									this._24_24wait_charge_quasiReference5.Right = this._24_24wait_charge_quasiReference4;
									this._24_24wait_charge_quasiReference28.Condition = this._24_24wait_charge_quasiReference5;
									
									// True branch: a single yield of
									// WaitForSeconds(localSoundConfig.<Temp0>.positive.length).
									// Each config lookup gets its own new localSoundConfig
									// reference node rather than sharing quasiReference0.
									this._24_24wait_charge_quasiReference12 = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference11 = new Boo.Lang.Compiler.Ast.YieldStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference10 = new Boo.Lang.Compiler.Ast.MethodInvocationExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference6 = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference6.Name = "WaitForSeconds";
									this._24_24wait_charge_quasiReference10.Target = this._24_24wait_charge_quasiReference6;
									this._24_24wait_charge_quasiReference9 = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference9.Name = "length";
									this._24_24wait_charge_quasiReference8 = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference8.Name = "positive";
									this._24_24wait_charge_quasiReference7 = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference7.Name = "localSoundConfig";
									this._24_24wait_charge_quasiReference8.Target = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(this._24_24wait_charge_quasiReference7, Boo.Lang.Compiler.Ast.CodeSerializer.LiftName(this._24_24wait_charge_Temp0));
									this._24_24wait_charge_quasiReference9.Target = this._24_24wait_charge_quasiReference8;
									// FromArray wraps the single length expression as the call's
									// only argument.
									this._24_24wait_charge_quasiReference10.Arguments = Boo.Lang.Compiler.Ast.ExpressionCollection.FromArray(new Boo.Lang.Compiler.Ast.Expression[] {
												this._24_24wait_charge_quasiReference9});
									this._24_24wait_charge_quasiReference11.Expression = this._24_24wait_charge_quasiReference10;
									this._24_24wait_charge_quasiReference12.Statements = Boo.Lang.Compiler.Ast.StatementCollection.FromArray(new Boo.Lang.Compiler.Ast.Statement[] {
												Boo.Lang.Compiler.Ast.Statement.Lift(this._24_24wait_charge_quasiReference11)});
									this._24_24wait_charge_quasiReference28.TrueBlock = this._24_24wait_charge_quasiReference12;
									
									// Else branch: a block holding one nested if that mirrors the
									// positive case with negative and Charge.Negative. No else is
									// attached to the inner if, so a charge matching neither test
									// yields nothing.
									this._24_24wait_charge_quasiReference27 = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference26 = new Boo.Lang.Compiler.Ast.IfStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference18 = new Boo.Lang.Compiler.Ast.BinaryExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference18.Operator = Boo.Lang.Compiler.Ast.BinaryOperatorType.And;
									this._24_24wait_charge_quasiReference14 = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference14.Name = "negative";
									this._24_24wait_charge_quasiReference13 = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference13.Name = "localSoundConfig";
									this._24_24wait_charge_quasiReference14.Target = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(this._24_24wait_charge_quasiReference13, Boo.Lang.Compiler.Ast.CodeSerializer.LiftName(this._24_24wait_charge_Temp0));
									this._24_24wait_charge_quasiReference18.Left = this._24_24wait_charge_quasiReference14;
									this._24_24wait_charge_quasiReference17 = new Boo.Lang.Compiler.Ast.BinaryExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference17.Operator = Boo.Lang.Compiler.Ast.BinaryOperatorType.Equality;
									// The same second argument is lifted again as the left side of
									// the negative comparison.
									this._24_24wait_charge_quasiReference17.Left = Boo.Lang.Compiler.Ast.Expression.Lift(this._24_check_invocation_24b);
									this._24_24wait_charge_quasiReference16 = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference16.Name = "Negative";
									this._24_24wait_charge_quasiReference15 = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference15.Name = "Charge";
									this._24_24wait_charge_quasiReference16.Target = this._24_24wait_charge_quasiReference15;
									this._24_24wait_charge_quasiReference17.Right = this._24_24wait_charge_quasiReference16;
									this._24_24wait_charge_quasiReference18.Right = this._24_24wait_charge_quasiReference17;
									this._24_24wait_charge_quasiReference26.Condition = this._24_24wait_charge_quasiReference18;
									
									// The inner true branch yields
									// WaitForSeconds(localSoundConfig.<Temp0>.negative.length).
									this._24_24wait_charge_quasiReference25 = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference24 = new Boo.Lang.Compiler.Ast.YieldStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference23 = new Boo.Lang.Compiler.Ast.MethodInvocationExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference19 = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference19.Name = "WaitForSeconds";
									this._24_24wait_charge_quasiReference23.Target = this._24_24wait_charge_quasiReference19;
									this._24_24wait_charge_quasiReference22 = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference22.Name = "length";
									this._24_24wait_charge_quasiReference21 = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference21.Name = "negative";
									this._24_24wait_charge_quasiReference20 = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
									this._24_24wait_charge_quasiReference20.Name = "localSoundConfig";
									this._24_24wait_charge_quasiReference21.Target = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(this._24_24wait_charge_quasiReference20, Boo.Lang.Compiler.Ast.CodeSerializer.LiftName(this._24_24wait_charge_Temp0));
									this._24_24wait_charge_quasiReference22.Target = this._24_24wait_charge_quasiReference21;
									this._24_24wait_charge_quasiReference23.Arguments = Boo.Lang.Compiler.Ast.ExpressionCollection.FromArray(new Boo.Lang.Compiler.Ast.Expression[] {
												this._24_24wait_charge_quasiReference22});
									this._24_24wait_charge_quasiReference24.Expression = this._24_24wait_charge_quasiReference23;
									this._24_24wait_charge_quasiReference25.Statements = Boo.Lang.Compiler.Ast.StatementCollection.FromArray(new Boo.Lang.Compiler.Ast.Statement[] {
												Boo.Lang.Compiler.Ast.Statement.Lift(this._24_24wait_charge_quasiReference24)});
									this._24_24wait_charge_quasiReference26.TrueBlock = this._24_24wait_charge_quasiReference25;
									this._24_24wait_charge_quasiReference27.Statements = Boo.Lang.Compiler.Ast.StatementCollection.FromArray(new Boo.Lang.Compiler.Ast.Statement[] {
												Boo.Lang.Compiler.Ast.Statement.Lift(this._24_24wait_charge_quasiReference26)});
									// The else block carrying the nested if becomes the outer
									// FalseBlock, which completes the tree.
									this._24_24wait_charge_quasiReference28.FalseBlock = this._24_24wait_charge_quasiReference27;
									// Hands the finished outer if out as Current, returns true and
									// moves to state 2, so the macro expands to exactly one
									// statement.
									return this.Yield(2, this._24_24wait_charge_quasiReference28);
								} else {
									// Reached when the name and count match and the first argument
									// is a reference, but the second argument is not a
									// ReferenceExpression.
									throw new System.Exception("`wait_charge` macro invocation argument(s) did not match definition: `wait_charge((name " +
												"as Boo.Lang.Compiler.Ast.ReferenceExpression), (charge as Boo.Lang.Compiler.Ast.Refe" +
												"renceExpression))`");
								}
							} else {
								// Reached when the name differs, the argument count is not 2, or
								// the first argument is not a ReferenceExpression. These failures
								// share one message with the branch above.
								throw new System.Exception("`wait_charge` macro invocation argument(s) did not match definition: `wait_charge((name " +
											"as Boo.Lang.Compiler.Ast.ReferenceExpression), (charge as Boo.Lang.Compiler.Ast.Refe" +
											"renceExpression))`");
							}
						} else {
							throw new System.Exception("`wait_charge` macro invocation argument(s) did not match definition: `wait_charge((name " +
										"as Boo.Lang.Compiler.Ast.ReferenceExpression), (charge as Boo.Lang.Compiler.Ast.Refe" +
										"renceExpression))`");
						}
					}
					// Second MoveNext: YieldDefault(1) sets Current to default and the state to 1,
					// then false ends the enumeration.
					case 2:
					{
						this.YieldDefault(1);
						return false;
					}
				}
				// State 1 and any other unlisted state land here, so calls after the end keep
				// returning false.
				return false;
			}
		}
	}
}
