/*
 * Defines a Boo compiler macro, invoked as sutherland with one reference-expression argument,
 * whose expansion emits two static methods that clip a polygon against each edge of another
 * polygon in the Sutherland–Hodgman way. ExpandGeneratorImpl wraps the macro statement in an
 * ExpandGenerator, and each GetEnumerator call on it creates a fresh ExpandEnumerator. That
 * enumerator's MoveNext validates the invocation, records the argument in its type field, and
 * yields SutherlandHodgmanEdgesToResult first and SutherlandHodgmanEdges second. The emitted
 * bodies use result, current, Cross2D, ComputeIntersection and Vector2 without declaring them, so
 * these must resolve where the generated static methods are placed. The first method leaves the
 * clipped polygon in the shared result list, and the second calls it and then copies result into a
 * list the caller passes by ref.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Compiler.Ast;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast.Visitors;

[Serializable]
public sealed partial class SutherlandMacro : LexicalInfoPreservingGeneratorMacro {
	/// <summary>
	/// Holds the macro statement most recently handed to an enumerator's MoveNext. MoveNext stores
	/// it here after the null check but before the name and argument checks, so a rejected
	/// invocation is still recorded. Every enumerator created from this macro instance writes to
	/// this one field, so it reflects the latest expansion, not any particular one.
	/// </summary>
	private MacroStatement __macro;
        
    /// <summary>
    /// Creates the macro without a compiler context; unlike the other constructor it performs no
    /// argument check.
    /// </summary>
    public SutherlandMacro() {
    }
    
    /// <summary>
    /// Binds the macro to a compiler context through the base constructor, then rejects a null
    /// context.
    /// </summary>
    public SutherlandMacro(Boo.Lang.Compiler.CompilerContext context)
        : base(context) {
        // This test runs after the base constructor has already received the context, because C#
        // runs the base initializer first. The cast to object makes the comparison a reference
        // check, so no overloaded equality operator on CompilerContext can affect it.
        if (((object)(context) == null)) {
			throw new System.ArgumentNullException("context");
		}
    }

    /// <summary>
    /// Entry point of the generator-style expansion. It builds no nodes itself and only returns a
    /// lazy sequence; nodes are created while the caller enumerates it. Because each enumeration
    /// gets a new ExpandEnumerator, enumerating twice repeats validation and builds two separate
    /// sets of method nodes rather than sharing one set.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement sutherland) {
		return new ExpandGenerator(sutherland, this);
	}

    /// <summary>
    /// This macro does not support the statement-returning expansion path. Any call here ends in
    /// NotImplementedException, so expansion has to go through ExpandGeneratorImpl and its
    /// generator.
    /// </summary>
    protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement sutherland) {
		throw new System.NotImplementedException("Boo installed version is older than the new macro syntax \'sutherland\' is using. Read BOO-1077 for more info.");
	}

	[Serializable()]
    internal sealed partial class ExpandGenerator : GenericGenerator<Node> {
		
		/// <summary>
		/// The macro statement to expand, passed unchanged to every enumerator this generator
		/// creates.
		/// </summary>
		internal MacroStatement _sutherland_;
		
		/// <summary>
		/// The owning macro instance. Enumerators reach its __macro field through this reference
		/// and write the statement they expand into it.
		/// </summary>
		internal SutherlandMacro _self_;
		
		/// <summary>
		/// Only captures the two values. No validation happens here, so a null statement is
		/// detected only when MoveNext first runs.
		/// </summary>
		public ExpandGenerator(MacroStatement sutherland, SutherlandMacro self_) {
			_sutherland_ = sutherland;
			_self_ = self_;
		}

		/// <summary>
		/// Returns a new enumerator on every call, so separate enumerations keep no shared position
		/// or state. Each one validates again and builds fresh Method nodes.
		/// </summary>
		public override System.Collections.Generic.IEnumerator<Node> GetEnumerator() {
			return new ExpandEnumerator(_sutherland_,_self_);
		}

		[Serializable()]
		internal sealed partial class ExpandEnumerator : GenericGeneratorEnumerator<Node>, System.Collections.IEnumerator {
			
			internal MacroStatement _sutherland_;
			
			internal MacroStatement _macro;
			
			internal ReferenceExpression _points;
			
			internal ArrayTypeReference _arrayType1;
			
			internal ParameterDeclaration _point1;
			
			internal SimpleTypeReference _simpleTypeReference1;
			
			internal ArrayTypeReference _arrayType2;
			
			internal ParameterDeclaration _point2;
			
			internal ReferenceExpression _points2;
			
			internal MemberReferenceExpression _to1;
			
			internal MethodInvocationExpression _methodInvocationExpression1;
			
			internal ReferenceExpression _left;
			
			internal IntegerLiteralExpression _integerLiteralExpression1;
			
			internal BinaryExpression _binaryExpression1;
			
			internal ReferenceExpression _points3;
			
			internal ReferenceExpression _points4;
			
			internal MemberReferenceExpression _to2;
			
			internal BinaryExpression _binaryExpression2;
			
			internal ReferenceExpression _points5;
			
			internal ReferenceExpression _points6;
			
			internal BinaryExpression _binaryExpression3;
			
			internal ReferenceExpression _points7;
			
			internal MemberReferenceExpression _to3;
			
			internal ReferenceExpression _points8;
			
			internal ReferenceExpression _points9;
			
			internal Slice _sliceExpression1;
			
			internal SlicingExpression _slicingExpression1;
			
			internal MethodInvocationExpression _methodInvocationExpression2;
			
			internal ReferenceExpression _points10;
			
			internal IntegerLiteralExpression _integerLiteralExpression2;
			
			internal BinaryExpression _binaryExpression4;
			
			internal Block _block1;
			
			internal WhileStatement _whileStatement1;
			
			internal ReferenceExpression _i1;
			
			internal ReferenceExpression _left2;
			
			internal IntegerLiteralExpression _integerLiteralExpression3;
			
			internal Slice _sliceExpression2;
			
			internal SlicingExpression _slicingExpression2;
			
			internal BinaryExpression _binaryExpression5;
			
			internal ReferenceExpression _left3;
			
			internal IntegerLiteralExpression _integerLiteralExpression4;
			
			internal BinaryExpression _binaryExpression6;
			
			internal ReferenceExpression _points11;
			
			internal ReferenceExpression _points12;
			
			internal MemberReferenceExpression _to4;
			
			internal BinaryExpression _binaryExpression7;
			
			internal ReferenceExpression _points13;
			
			internal ReferenceExpression _points14;
			
			internal BinaryExpression _binaryExpression8;
			
			internal ReferenceExpression _points15;
			
			internal MemberReferenceExpression _to5;
			
			internal MethodInvocationExpression _methodInvocationExpression3;
			
			internal ReferenceExpression _reference1;
			
			internal IntegerLiteralExpression _integerLiteralExpression5;
			
			internal BinaryExpression _binaryExpression9;
			
			internal ReferenceExpression _reference2;
			
			internal ReferenceExpression _reference3;
			
			internal MemberReferenceExpression _to6;
			
			internal BinaryExpression _binaryExpression10;
			
			internal ReferenceExpression _reference4;
			
			internal ReferenceExpression _reference5;
			
			internal BinaryExpression _binaryExpression11;
			
			internal ReferenceExpression _reference6;
			
			internal MemberReferenceExpression _to7;
			
			internal ReferenceExpression _reference7;
			
			internal ReferenceExpression _reference8;
			
			internal Slice _sliceExpression3;
			
			internal SlicingExpression _slicingExpression3;
			
			internal MethodInvocationExpression _methodInvocationExpression4;
			
			internal ReferenceExpression _reference9;
			
			internal IntegerLiteralExpression _integerLiteralExpression6;
			
			internal BinaryExpression _binaryExpression12;
			
			internal Block _block2;
			
			internal WhileStatement _whileStatement2;
			
			internal ReferenceExpression _reference10;
			
			internal MemberReferenceExpression _to8;
			
			internal MethodInvocationExpression _methodInvocationExpression5;
			
			internal ReferenceExpression _reference11;
			
			internal ReferenceExpression _reference12;
			
			internal ReferenceExpression _reference13;
			
			internal Slice _sliceExpression4;
			
			internal SlicingExpression _slicingExpression4;
			
			internal ReferenceExpression _reference14;
			
			internal BinaryExpression _binaryExpression13;
			
			internal BinaryExpression _binaryExpression14;
			
			internal ReferenceExpression _reference15;
			
			internal MemberReferenceExpression _to9;
			
			internal ReferenceExpression _reference16;
			
			internal MemberReferenceExpression _to10;
			
			internal MethodInvocationExpression _methodInvocationExpression6;
			
			internal Block _block3;
			
			internal UnlessStatement _unlessStatement1;
			
			internal ReferenceExpression _reference17;
			
			internal ReferenceExpression _reference18;
			
			internal ReferenceExpression _reference19;
			
			internal MemberReferenceExpression _to11;
			
			internal IntegerLiteralExpression _integerLiteralExpression7;
			
			internal BinaryExpression _binaryExpression15;
			
			internal Slice _sliceExpression5;
			
			internal SlicingExpression _slicingExpression5;
			
			internal BinaryExpression _binaryExpression16;
			
			internal ReferenceExpression _reference20;
			
			internal ReferenceExpression _reference21;
			
			internal ReferenceExpression _reference22;
			
			internal BinaryExpression _binaryExpression17;
			
			internal BinaryExpression _binaryExpression18;
			
			internal ReferenceExpression _reference23;
			
			internal ReferenceExpression _reference24;
			
			internal ReferenceExpression _reference25;
			
			internal ReferenceExpression _reference26;
			
			internal MethodInvocationExpression _methodInvocationExpression7;
			
			internal DoubleLiteralExpression _doubleLiteralExpression1;
			
			internal BinaryExpression _binaryExpression19;
			
			internal BinaryExpression _binaryExpression20;
			
			internal ReferenceExpression _reference27;
			
			internal IntegerLiteralExpression _integerLiteralExpression8;
			
			internal BinaryExpression _binaryExpression21;
			
			internal ReferenceExpression _reference28;
			
			internal ReferenceExpression _reference29;
			
			internal MemberReferenceExpression _to12;
			
			internal BinaryExpression _binaryExpression22;
			
			internal ReferenceExpression _reference30;
			
			internal ReferenceExpression _reference31;
			
			internal BinaryExpression _binaryExpression23;
			
			internal ReferenceExpression _reference32;
			
			internal ReferenceExpression _reference33;
			
			internal ReferenceExpression _reference34;
			
			internal Slice _sliceExpression6;
			
			internal SlicingExpression _slicingExpression6;
			
			internal ReferenceExpression _reference35;
			
			internal BinaryExpression _binaryExpression24;
			
			internal BinaryExpression _binaryExpression25;
			
			internal ReferenceExpression _reference36;
			
			internal ReferenceExpression _reference37;
			
			internal ReferenceExpression _reference38;
			
			internal ReferenceExpression _reference39;
			
			internal MethodInvocationExpression _methodInvocationExpression8;
			
			internal DoubleLiteralExpression _doubleLiteralExpression2;
			
			internal BinaryExpression _binaryExpression26;
			
			internal BinaryExpression _binaryExpression27;
			
			internal ReferenceExpression _reference40;
			
			internal ReferenceExpression _reference41;
			
			internal UnaryExpression _unaryExpression1;
			
			internal ReferenceExpression _reference42;
			
			internal MemberReferenceExpression _to13;
			
			internal ReferenceExpression _reference43;
			
			internal ReferenceExpression _reference44;
			
			internal ReferenceExpression _reference45;
			
			internal ReferenceExpression _reference46;
			
			internal Slice _sliceExpression7;
			
			internal SlicingExpression _slicingExpression7;
			
			internal ReferenceExpression _reference47;
			
			internal ReferenceExpression _reference48;
			
			internal ReferenceExpression _reference49;
			
			internal Slice _sliceExpression8;
			
			internal SlicingExpression _slicingExpression8;
			
			internal MethodInvocationExpression _methodInvocationExpression9;
			
			internal MethodInvocationExpression _methodInvocationExpression10;
			
			internal Block _block4;
			
			internal IfStatement _ifStatement1;
			
			internal ReferenceExpression _reference50;
			
			internal MemberReferenceExpression _to14;
			
			internal ReferenceExpression _reference51;
			
			internal ReferenceExpression _reference52;
			
			internal Slice _sliceExpression9;
			
			internal SlicingExpression _slicingExpression9;
			
			internal MethodInvocationExpression _methodInvocationExpression11;
			
			internal Block _block5;
			
			internal ReferenceExpression _reference53;
			
			internal ReferenceExpression _reference54;
			
			internal MemberReferenceExpression _to15;
			
			internal ReferenceExpression _reference55;
			
			internal ReferenceExpression _reference56;
			
			internal ReferenceExpression _reference57;
			
			internal ReferenceExpression _reference58;
			
			internal Slice _sliceExpression10;
			
			internal SlicingExpression _slicingExpression10;
			
			internal ReferenceExpression _reference59;
			
			internal ReferenceExpression _reference60;
			
			internal ReferenceExpression _reference61;
			
			internal Slice _sliceExpression11;
			
			internal SlicingExpression _slicingExpression11;
			
			internal MethodInvocationExpression _methodInvocationExpression12;
			
			internal MethodInvocationExpression _methodInvocationExpression13;
			
			internal Block _block6;
			
			internal IfStatement _ifStatement2;
			
			internal Block _block7;
			
			internal IfStatement _ifStatement3;
			
			internal ReferenceExpression _outpoints23;
			
			internal ReferenceExpression _outpoints24;
			
			internal ReferenceExpression _outpoints25;
			
			internal Slice _sliceExpression12;
			
			internal SlicingExpression _slicingExpression12;
			
			internal BinaryExpression _binaryExpression28;
			
			internal ReferenceExpression _outpoints26;
			
			internal ReferenceExpression _outpoints27;
			
			internal BinaryExpression _binaryExpression29;
			
			internal ReferenceExpression _outpoints28;
			
			internal ReferenceExpression _outpoints29;
			
			internal BinaryExpression _binaryExpression30;
			
			internal ReferenceExpression _outpoints30;
			
			internal IntegerLiteralExpression _integerLiteralExpression9;
			
			internal BinaryExpression _binaryExpression31;
			
			internal Block _block8;
			
			internal WhileStatement _whileStatement3;
			
			internal ReferenceExpression _outpoints31;
			
			internal ReferenceExpression _outpoints32;
			
			internal ReferenceExpression _outpoints33;
			
			internal Slice _sliceExpression13;
			
			internal SlicingExpression _slicingExpression13;
			
			internal BinaryExpression _binaryExpression32;
			
			internal ReferenceExpression _outpoints34;
			
			internal IntegerLiteralExpression _integerLiteralExpression10;
			
			internal BinaryExpression _binaryExpression33;
			
			internal Block _block9;
			
			internal WhileStatement _whileStatement4;
			
			internal Block _block10;
			
			internal Method _method1;
			
			internal ArrayTypeReference _arrayType3;
			
			internal ParameterDeclaration _outpointParameter1;
			
			internal SimpleTypeReference _simpleTypeReference2;
			
			internal ArrayTypeReference _arrayType4;
			
			internal ParameterDeclaration _outpointParameter2;
			
			internal SimpleTypeReference _simpleTypeReference3;
			
			internal GenericTypeReference _genericTypeReference1;
			
			internal ParameterDeclaration _len;
			
			internal ReferenceExpression _outpoint;
			
			internal ReferenceExpression _len3;
			
			internal ReferenceExpression _len4;
			
			internal MethodInvocationExpression _methodInvocationExpression14;
			
			internal ReferenceExpression _outpoint2;
			
			internal MemberReferenceExpression _to16;
			
			internal MethodInvocationExpression _methodInvocationExpression15;
			
			internal ReferenceExpression _len2;
			
			internal IntegerLiteralExpression _integerLiteralExpression11;
			
			internal BinaryExpression _binaryExpression34;
			
			internal ReferenceExpression _outpoint3;
			
			internal ReferenceExpression _outpoint4;
			
			internal MemberReferenceExpression _to17;
			
			internal BinaryExpression _binaryExpression35;
			
			internal ReferenceExpression _outpoint5;
			
			internal ReferenceExpression _outpoint6;
			
			internal BinaryExpression _binaryExpression36;
			
			internal ReferenceExpression _outpoint7;
			
			internal MemberReferenceExpression _to18;
			
			internal ReferenceExpression _len5;
			
			internal ReferenceExpression _len6;
			
			internal Slice _sliceExpression14;
			
			internal SlicingExpression _slicingExpression14;
			
			internal MethodInvocationExpression _methodInvocationExpression16;
			
			internal ReferenceExpression _len7;
			
			internal IntegerLiteralExpression _integerLiteralExpression12;
			
			internal BinaryExpression _binaryExpression37;
			
			internal Block _block11;
			
			internal WhileStatement _whileStatement5;
			
			internal Block _block12;
			
			internal Method _method2;
			
			/// <summary>
			/// The macro statement this enumerator expands. MoveNext reads it through the
			/// sutherland property.
			/// </summary>
			internal MacroStatement _sutherland1;
			
			/// <summary>
			/// The owning macro, reached by MoveNext through the owner property so it can store the
			/// current statement in __macro.
			/// </summary>
			internal SutherlandMacro _self_1;
			
			// The names the generator's MoveNext (below) uses for its input and its macro's type argument.
			MacroStatement sutherland => _sutherland1;
			SutherlandMacro owner => _self_1;
			/// <summary>
			/// Set by the first MoveNext call from the invocation's single argument, then lifted
			/// into a type reference that becomes the element type of the local parameter in both
			/// generated methods. The second call, in state 2, reads it again, so it must stay set
			/// between the two calls.
			/// </summary>
			internal ReferenceExpression type;
			
			/// <summary>
			/// Only stores its inputs. The first MoveNext call matches none of the states 1, 2 or
			/// 3, so it falls through the switch to validation and builds the first method.
			/// </summary>
			public ExpandEnumerator(MacroStatement sutherland, SutherlandMacro self_) {
				_sutherland1 = sutherland;
				_self_1 = self_;
			}
		}
	}

}

public sealed partial class SutherlandMacro : LexicalInfoPreservingGeneratorMacro
{
    internal sealed partial class ExpandGenerator : GenericGenerator<Node>
    {
        internal sealed partial class ExpandEnumerator : GenericGeneratorEnumerator<Node>, IEnumerator
        {
            /// <summary>
            /// Runs a three-step state machine on the base class's _state. The first call
            /// validates, builds SutherlandHodgmanEdgesToResult, and yields it while moving to
            /// state 2. The second call builds SutherlandHodgmanEdges and yields it while moving to
            /// state 3. The third call resets the current value, moves to state 1 and returns
            /// false, so the sequence holds exactly two Method nodes in that order.
            /// </summary>
            public override bool MoveNext()
            {
                // The switch handles only the states set by earlier calls. The first step's work
                // sits after the switch and runs only when no case matches.
                switch (_state)
                {
                    // State 1 is the finished state. Returning false at once means extra MoveNext
                    // calls build nothing and change no state.
                    case 1:
                        return false;
                    // State 2 is entered after SutherlandHodgmanEdgesToResult has been handed out.
                    // This step reads type, which the first call set, so it depends on that call
                    // having completed.
                    case 2:
                        {
                            // Builds the static SutherlandHodgmanEdges(local, remote, ref output
                            // as List of Vector2). Its body calls SutherlandHodgmanEdgesToResult
                            // with the same local and remote, clears output, then copies every
                            // element of result into output by index. The caller therefore gets
                            // the clipped polygon in its own list instead of reading the shared
                            // result list. For example, if clipping leaves 4 points in result,
                            // output is emptied and then receives those 4 points in the same
                            // order.
                            Method edgesMethod = new Method(LexicalInfo.Empty)
                            {
                                Modifiers = TypeMemberModifiers.Static,
                                Name = "SutherlandHodgmanEdges",
                                Parameters = ParameterDeclarationCollection.FromArray(false, new ParameterDeclaration[]
                                {
                                    new ParameterDeclaration(LexicalInfo.Empty)
                                    {
                                        // The names local and remote must match the reference
                                        // expressions passed to SutherlandHodgmanEdgesToResult in
                                        // the body below. As in that method, local's element type
                                        // comes from the macro argument and remote is a Vector2
                                        // array.
                                        Name = "local",
                                        Type = new ArrayTypeReference(LexicalInfo.Empty)
                                        {
                                            IsPointer = false,
                                            ElementType = TypeReference.Lift(type)
                                        }
                                    },
                                    new ParameterDeclaration(LexicalInfo.Empty)
                                    {
                                        Name = "remote",
                                        Type = new ArrayTypeReference(LexicalInfo.Empty)
                                        {
                                            IsPointer = false,
                                            ElementType = new SimpleTypeReference(LexicalInfo.Empty) { IsPointer = false, Name = "Vector2" }
                                        }
                                    },
                                    new ParameterDeclaration(LexicalInfo.Empty)
                                    {
                                        Name = "output",
                                        Type = new GenericTypeReference(LexicalInfo.Empty)
                                        {
                                            IsPointer = false,
                                            Name = "List",
                                            GenericArguments = TypeReferenceCollection.FromArray(new TypeReference[]
                                            {
                                                new SimpleTypeReference(LexicalInfo.Empty) { IsPointer = false, Name = "Vector2" }
                                            })
                                        },
                                        Modifiers = ParameterModifiers.Ref
                                    }
                                }),
                                Body = new Block(LexicalInfo.Empty)
                                {
                                    Statements = StatementCollection.FromArray(new Statement[]
                                    {
                                        Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                        {
                                            Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "SutherlandHodgmanEdgesToResult" },
                                            Arguments = ExpressionCollection.FromArray(new Expression[]
                                            {
                                                new ReferenceExpression(LexicalInfo.Empty) { Name = "local" },
                                                new ReferenceExpression(LexicalInfo.Empty) { Name = "remote" }
                                            })
                                        }),
                                        Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                        {
                                            Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                            {
                                                Name = "Clear",
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "output" }
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "suth_hodg_i" },
                                            Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 0L, IsLong = false }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "suth_hodg_len" },
                                            Right = new MemberReferenceExpression(LexicalInfo.Empty)
                                            {
                                                Name = "Count",
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                            }
                                        }),
                                        Statement.Lift(new WhileStatement(LexicalInfo.Empty)
                                        {
                                            Condition = new BinaryExpression(LexicalInfo.Empty)
                                            {
                                                Operator = BinaryOperatorType.LessThan,
                                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "suth_hodg_i" },
                                                Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "suth_hodg_len" }
                                            },
                                            Block = new Block(LexicalInfo.Empty)
                                            {
                                                Statements = StatementCollection.FromArray(new Statement[]
                                                {
                                                    Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                                    {
                                                        Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                                        {
                                                            Name = "Add",
                                                            Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "output" }
                                                        },
                                                        Arguments = ExpressionCollection.FromArray(new Expression[]
                                                        {
                                                            new SlicingExpression(LexicalInfo.Empty)
                                                            {
                                                                // Reads result, the list
                                                                // SutherlandHodgmanEdgesToResult has just filled.
                                                                // Its Count is stored in suth_hodg_len before the
                                                                // loop, so the loop copies exactly the points left
                                                                // after clipping. The counter and length names are
                                                                // never declared; Boo introduces a local on first
                                                                // assignment.
                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" },
                                                                Indices = SliceCollection.FromArray(new Slice[]
                                                                {
                                                                    new Slice(LexicalInfo.Empty)
                                                                    {
                                                                        // The index is the loop counter, which starts at 0
                                                                        // and is raised by 1 after each Add. With
                                                                        // suth_hodg_len equal to 3, elements 0, 1 and 2 are
                                                                        // copied, and then the test 3 < 3 fails and the loop
                                                                        // ends.
                                                                        Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "suth_hodg_i" }
                                                                    }
                                                                })
                                                            }
                                                        })
                                                    }),
                                                    Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                                    {
                                                        Operator = BinaryOperatorType.InPlaceAddition,
                                                        Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "suth_hodg_i" },
                                                        Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 1L, IsLong = false }
                                                    })
                                                })
                                            }
                                        })
                                    })
                                }
                            };
                            // Yield makes edgesMethod the current node and records state 3, so the
                            // caller receives this second method and the next call ends the
                            // sequence.
                            return Yield(3, edgesMethod);
                        }
                    // State 3 follows the last node. YieldDefault resets the current value and
                    // sets state 1, and returning false tells the caller there are no more nodes.
                    case 3:
                        YieldDefault(1);
                        return false;
                }

                // Reached only in the initial state. The null check comes first because the next
                // line stores the statement on the owner and the name test below dereferences it.
                if (sutherland == null) throw new ArgumentNullException("sutherland");
                // Storing the statement before validation means the owner's __macro points at this
                // invocation even when the checks below throw.
                owner.__macro = sutherland;
                MacroStatement macroStatement = sutherland;
                // Accepts only a statement named sutherland with exactly one argument that is a
                // ReferenceExpression, such as a bare type name. Forms like sutherland(),
                // sutherland(a, b) or sutherland(1) are rejected. Because || short-circuits,
                // Arguments[0] is read only after the count is known to be 1, so an empty argument
                // list cannot cause an index error.
                if (macroStatement.Name != "sutherland" || 1 != macroStatement.Arguments.Count || !(macroStatement.Arguments[0] is ReferenceExpression))
                {
                    // Thrown as a plain System.Exception rather than a compiler error node. The
                    // message repeats the only accepted form: one ReferenceExpression bound to the
                    // name type.
                    throw new Exception("`sutherland` macro invocation argument(s) did not match definition: `sutherland((type as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
                }
                // The cast matches the type test above. Keeping the result in a field, not a
                // local, lets the state-2 step use the same argument when it builds the second
                // method on the next call.
                type = (ReferenceExpression)macroStatement.Arguments[0];

                // Builds the static SutherlandHodgmanEdgesToResult(local, remote). It copies
                // remote into result, then clips once per vertex of local. Each pass moves result
                // into current and rebuilds result from the part of current on the inside of one
                // edge of local. result and current are not parameters; they must resolve, from a
                // static method, to lists with Clear, Add, Count and an indexer. Afterwards result
                // holds the clipped polygon, or is empty if some edge removed every point.
                Method toResultMethod = new Method(LexicalInfo.Empty)
                {
                    Modifiers = TypeMemberModifiers.Static,
                    Name = "SutherlandHodgmanEdgesToResult",
                    Parameters = ParameterDeclarationCollection.FromArray(false, new ParameterDeclaration[]
                    {
                        new ParameterDeclaration(LexicalInfo.Empty)
                        {
                            // local is the clipping polygon and takes its element type from the
                            // macro argument. Expressions such as prev_remote - prev_local and
                            // current[i_current] - prev_local subtract a local element from a
                            // Vector2, and ComputeIntersection receives both kinds of value. The
                            // generated code only compiles if that type supports these operations
                            // together with Vector2.
                            Name = "local",
                            Type = new ArrayTypeReference(LexicalInfo.Empty)
                            {
                                IsPointer = false,
                                ElementType = TypeReference.Lift(type)
                            }
                        },
                        new ParameterDeclaration(LexicalInfo.Empty)
                        {
                            Name = "remote",
                            Type = new ArrayTypeReference(LexicalInfo.Empty)
                            {
                                IsPointer = false,
                                ElementType = new SimpleTypeReference(LexicalInfo.Empty) { IsPointer = false, Name = "Vector2" }
                            }
                        }
                    }),
                    Body = new Block(LexicalInfo.Empty)
                    {
                        Statements = StatementCollection.FromArray(new Statement[]
                        {
                            Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                            {
                                Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                {
                                    Name = "Clear",
                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                }
                            }),
                            Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                            {
                                Operator = BinaryOperatorType.Assign,
                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_remote" },
                                Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 0L, IsLong = false }
                            }),
                            Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                            {
                                Operator = BinaryOperatorType.Assign,
                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "remote_len" },
                                Right = new MemberReferenceExpression(LexicalInfo.Empty)
                                {
                                    Name = "Length",
                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "remote" }
                                }
                            }),
                            Statement.Lift(new WhileStatement(LexicalInfo.Empty)
                            {
                                Condition = new BinaryExpression(LexicalInfo.Empty)
                                {
                                    Operator = BinaryOperatorType.LessThan,
                                    Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_remote" },
                                    Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "remote_len" }
                                },
                                Block = new Block(LexicalInfo.Empty)
                                {
                                    Statements = StatementCollection.FromArray(new Statement[]
                                    {
                                        Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                        {
                                            Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                            {
                                                Name = "Add",
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                            },
                                            Arguments = ExpressionCollection.FromArray(new Expression[]
                                            {
                                                new SlicingExpression(LexicalInfo.Empty)
                                                {
                                                    // First phase: result is cleared and refilled with
                                                    // every point of remote in order, so clipping starts
                                                    // from the unclipped polygon. With a 4-point remote,
                                                    // result holds those 4 points before the first edge
                                                    // is processed.
                                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "remote" },
                                                    Indices = SliceCollection.FromArray(new Slice[]
                                                    {
                                                        new Slice(LexicalInfo.Empty)
                                                        {
                                                            // i_remote runs from 0 to remote_len - 1, where
                                                            // remote_len is remote.Length read once before the
                                                            // loop. An empty remote leaves result empty, and the
                                                            // first edge pass then returns early.
                                                            Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_remote" }
                                                        }
                                                    })
                                                }
                                            })
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.InPlaceAddition,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_remote" },
                                            Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 1L, IsLong = false }
                                        })
                                    })
                                }
                            }),
                            Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                            {
                                Operator = BinaryOperatorType.Assign,
                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_local" },
                                Right = new SlicingExpression(LexicalInfo.Empty)
                                {
                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "local" },
                                    Indices = SliceCollection.FromArray(new Slice[]
                                    {
                                        new Slice(LexicalInfo.Empty)
                                        {
                                            // prev_local starts at the last vertex of local, so
                                            // the first edge is the closing one from local[Length
                                            // - 1] to local[0]. For a 3-vertex local the passes
                                            // clip against local[2]→local[0], then
                                            // local[0]→local[1], then local[1]→local[2]. The index
                                            // Length - 1 names an element only when local has at
                                            // least one vertex.
                                            Begin = new BinaryExpression(LexicalInfo.Empty)
                                            {
                                                Operator = BinaryOperatorType.Subtraction,
                                                Left = new MemberReferenceExpression(LexicalInfo.Empty)
                                                {
                                                    Name = "Length",
                                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "local" }
                                                },
                                                Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 1L, IsLong = false }
                                            }
                                        }
                                    })
                                }
                            }),
                            Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                            {
                                Operator = BinaryOperatorType.Assign,
                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_local" },
                                Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 0L, IsLong = false }
                            }),
                            Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                            {
                                Operator = BinaryOperatorType.Assign,
                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "local_len" },
                                Right = new MemberReferenceExpression(LexicalInfo.Empty)
                                {
                                    Name = "Length",
                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "local" }
                                }
                            }),
                            Statement.Lift(new WhileStatement(LexicalInfo.Empty)
                            {
                                Condition = new BinaryExpression(LexicalInfo.Empty)
                                {
                                    Operator = BinaryOperatorType.LessThan,
                                    Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_local" },
                                    Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "local_len" }
                                },
                                Block = new Block(LexicalInfo.Empty)
                                {
                                    Statements = StatementCollection.FromArray(new Statement[]
                                    {
                                        Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                        {
                                            Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                            {
                                                Name = "Clear",
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" }
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_addRange" },
                                            Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 0L, IsLong = false }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "result_len" },
                                            Right = new MemberReferenceExpression(LexicalInfo.Empty)
                                            {
                                                Name = "Count",
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                            }
                                        }),
                                        Statement.Lift(new WhileStatement(LexicalInfo.Empty)
                                        {
                                            Condition = new BinaryExpression(LexicalInfo.Empty)
                                            {
                                                Operator = BinaryOperatorType.LessThan,
                                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_addRange" },
                                                Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "result_len" }
                                            },
                                            Block = new Block(LexicalInfo.Empty)
                                            {
                                                Statements = StatementCollection.FromArray(new Statement[]
                                                {
                                                    Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                                    {
                                                        Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                                        {
                                                            Name = "Add",
                                                            Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" }
                                                        },
                                                        Arguments = ExpressionCollection.FromArray(new Expression[]
                                                        {
                                                            new SlicingExpression(LexicalInfo.Empty)
                                                            {
                                                                // At the start of each edge pass, result is copied
                                                                // into current, and only after that is result
                                                                // cleared. current becomes this pass's input and
                                                                // result its output. Clearing result before the copy
                                                                // would throw away the polygon being clipped.
                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" },
                                                                Indices = SliceCollection.FromArray(new Slice[]
                                                                {
                                                                    new Slice(LexicalInfo.Empty)
                                                                    {
                                                                        // i_addRange indexes result from 0 to result_len -
                                                                        // 1. result is not changed inside this loop, so the
                                                                        // length read before the loop stays correct.
                                                                        Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_addRange" }
                                                                    }
                                                                })
                                                            }
                                                        })
                                                    }),
                                                    Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                                    {
                                                        Operator = BinaryOperatorType.InPlaceAddition,
                                                        Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_addRange" },
                                                        Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 1L, IsLong = false }
                                                    })
                                                })
                                            }
                                        }),
                                        Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                        {
                                            Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                            {
                                                Name = "Clear",
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "edge_local" },
                                            Right = new BinaryExpression(LexicalInfo.Empty)
                                            {
                                                Operator = BinaryOperatorType.Subtraction,
                                                Left = new SlicingExpression(LexicalInfo.Empty)
                                                {
                                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "local" },
                                                    Indices = SliceCollection.FromArray(new Slice[]
                                                    {
                                                        new Slice(LexicalInfo.Empty)
                                                        {
                                                            // edge_local is the direction of the clip edge, from
                                                            // prev_local to local[i_local]. It stays fixed while
                                                            // current is walked, and every inside test in this
                                                            // pass measures against it.
                                                            Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_local" }
                                                        }
                                                    })
                                                },
                                                Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_local" }
                                            }
                                        }),
                                        Statement.Lift(new UnlessStatement(LexicalInfo.Empty)
                                        {
                                            Condition = new MemberReferenceExpression(LexicalInfo.Empty)
                                            {
                                                Name = "Count",
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" }
                                            },
                                            Block = new Block(LexicalInfo.Empty)
                                            {
                                                Statements = StatementCollection.FromArray(new Statement[]
                                                {
                                                    Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                                    {
                                                        Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                                        {
                                                            Name = "Clear",
                                                            Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                                        }
                                                    }),
                                                    Statement.Lift(new ReturnStatement(LexicalInfo.Empty))
                                                })
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_remote" },
                                            Right = new SlicingExpression(LexicalInfo.Empty)
                                            {
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" },
                                                Indices = SliceCollection.FromArray(new Slice[]
                                                {
                                                    new Slice(LexicalInfo.Empty)
                                                    {
                                                        // The unless step just before this clears result and
                                                        // returns when current.Count is zero. That ends
                                                        // clipping as soon as no points remain, and it keeps
                                                        // Count - 1 from indexing an empty list here.
                                                        // Starting prev_remote at the last point treats
                                                        // current as closed, so the first segment examined
                                                        // runs from current[Count - 1] to current[0].
                                                        // previous_inside is seeded from that last point
                                                        // with the same Cross2D test used in the loop.
                                                        Begin = new BinaryExpression(LexicalInfo.Empty)
                                                        {
                                                            Operator = BinaryOperatorType.Subtraction,
                                                            Left = new MemberReferenceExpression(LexicalInfo.Empty)
                                                            {
                                                                Name = "Count",
                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" }
                                                            },
                                                            Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 1L, IsLong = false }
                                                        }
                                                    }
                                                })
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_edge_remote" },
                                            Right = new BinaryExpression(LexicalInfo.Empty)
                                            {
                                                Operator = BinaryOperatorType.Subtraction,
                                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_remote" },
                                                Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_local" }
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "previous_inside" },
                                            Right = new BinaryExpression(LexicalInfo.Empty)
                                            {
                                                Operator = BinaryOperatorType.LessThan,
                                                Left = new MethodInvocationExpression(LexicalInfo.Empty)
                                                {
                                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "Cross2D" },
                                                    Arguments = ExpressionCollection.FromArray(new Expression[]
                                                    {
                                                        new ReferenceExpression(LexicalInfo.Empty) { Name = "edge_local" },
                                                        new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_edge_remote" }
                                                    })
                                                },
                                                Right = new DoubleLiteralExpression(LexicalInfo.Empty) { Value = 0.0, IsSingle = true }
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_current" },
                                            Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 0L, IsLong = false }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "current_len" },
                                            Right = new MemberReferenceExpression(LexicalInfo.Empty)
                                            {
                                                Name = "Count",
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" }
                                            }
                                        }),
                                        Statement.Lift(new WhileStatement(LexicalInfo.Empty)
                                        {
                                            Condition = new BinaryExpression(LexicalInfo.Empty)
                                            {
                                                Operator = BinaryOperatorType.LessThan,
                                                Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_current" },
                                                Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "current_len" }
                                            },
                                            Block = new Block(LexicalInfo.Empty)
                                            {
                                                Statements = StatementCollection.FromArray(new Statement[]
                                                {
                                                    Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                                    {
                                                        Operator = BinaryOperatorType.Assign,
                                                        Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "edge_remote" },
                                                        Right = new BinaryExpression(LexicalInfo.Empty)
                                                        {
                                                            Operator = BinaryOperatorType.Subtraction,
                                                            Left = new SlicingExpression(LexicalInfo.Empty)
                                                            {
                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" },
                                                                Indices = SliceCollection.FromArray(new Slice[]
                                                                {
                                                                    new Slice(LexicalInfo.Empty)
                                                                    {
                                                                        // edge_remote is the current point's offset from the
                                                                        // start of the clip edge. current_inside is true
                                                                        // when Cross2D(edge_local, edge_remote) is below the
                                                                        // single-precision literal 0.0, the same test that
                                                                        // seeded previous_inside. The comparison is strict,
                                                                        // so a point for which Cross2D returns exactly zero
                                                                        // counts as outside.
                                                                        Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_current" }
                                                                    }
                                                                })
                                                            },
                                                            Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_local" }
                                                        }
                                                    }),
                                                    Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                                    {
                                                        Operator = BinaryOperatorType.Assign,
                                                        Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "current_inside" },
                                                        Right = new BinaryExpression(LexicalInfo.Empty)
                                                        {
                                                            Operator = BinaryOperatorType.LessThan,
                                                            Left = new MethodInvocationExpression(LexicalInfo.Empty)
                                                            {
                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "Cross2D" },
                                                                Arguments = ExpressionCollection.FromArray(new Expression[]
                                                                {
                                                                    new ReferenceExpression(LexicalInfo.Empty) { Name = "edge_local" },
                                                                    new ReferenceExpression(LexicalInfo.Empty) { Name = "edge_remote" }
                                                                })
                                                            },
                                                            Right = new DoubleLiteralExpression(LexicalInfo.Empty) { Value = 0.0, IsSingle = true }
                                                        }
                                                    }),
                                                    Statement.Lift(new IfStatement(LexicalInfo.Empty)
                                                    {
                                                        Condition = new ReferenceExpression(LexicalInfo.Empty) { Name = "current_inside" },
                                                        TrueBlock = new Block(LexicalInfo.Empty)
                                                        {
                                                            Statements = StatementCollection.FromArray(new Statement[]
                                                            {
                                                                Statement.Lift(new IfStatement(LexicalInfo.Empty)
                                                                {
                                                                    Condition = new UnaryExpression(LexicalInfo.Empty)
                                                                    {
                                                                        Operator = UnaryOperatorType.LogicalNot,
                                                                        Operand = new ReferenceExpression(LexicalInfo.Empty) { Name = "previous_inside" }
                                                                    },
                                                                    TrueBlock = new Block(LexicalInfo.Empty)
                                                                    {
                                                                        Statements = StatementCollection.FromArray(new Statement[]
                                                                        {
                                                                            Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                                                            {
                                                                                Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                                                                {
                                                                                    Name = "Add",
                                                                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                                                                },
                                                                                Arguments = ExpressionCollection.FromArray(new Expression[]
                                                                                {
                                                                                    new MethodInvocationExpression(LexicalInfo.Empty)
                                                                                    {
                                                                                        // Entering case: the previous point was outside and
                                                                                        // the current one is inside. The crossing of the
                                                                                        // clip edge with the segment
                                                                                        // prev_remote→current[i_current] is added before the
                                                                                        // current point. Example: for current = [A, B, C,
                                                                                        // D], with A and B inside and C and D outside, the
                                                                                        // walk starts from D. A adds I(D,A) and then A, B
                                                                                        // adds B, C adds I(B,C), and D adds nothing, so
                                                                                        // result becomes [I(D,A), A, B, I(B,C)].
                                                                                        Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "ComputeIntersection" },
                                                                                        Arguments = ExpressionCollection.FromArray(new Expression[]
                                                                                        {
                                                                                            new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_local" },
                                                                                            new SlicingExpression(LexicalInfo.Empty)
                                                                                            {
                                                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "local" },
                                                                                                Indices = SliceCollection.FromArray(new Slice[]
                                                                                                {
                                                                                                    new Slice(LexicalInfo.Empty)
                                                                                                    {
                                                                                                        // ComputeIntersection receives the clip edge as its
                                                                                                        // first two arguments, prev_local and
                                                                                                        // local[i_local], and the polygon segment as its
                                                                                                        // last two. The entering and leaving branches pass
                                                                                                        // them in the same order.
                                                                                                        Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_local" }
                                                                                                    }
                                                                                                })
                                                                                            },
                                                                                            new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_remote" },
                                                                                            new SlicingExpression(LexicalInfo.Empty)
                                                                                            {
                                                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" },
                                                                                                Indices = SliceCollection.FromArray(new Slice[]
                                                                                                {
                                                                                                    new Slice(LexicalInfo.Empty)
                                                                                                    {
                                                                                                        // The segment ends at current[i_current].
                                                                                                        // prev_remote still holds the previous point at this
                                                                                                        // moment because it is only advanced at the bottom
                                                                                                        // of the loop body.
                                                                                                        Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_current" }
                                                                                                    }
                                                                                                })
                                                                                            }
                                                                                        })
                                                                                    }
                                                                                })
                                                                            })
                                                                        })
                                                                    }
                                                                }),
                                                                Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                                                {
                                                                    Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                                                    {
                                                                        Name = "Add",
                                                                        Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                                                    },
                                                                    Arguments = ExpressionCollection.FromArray(new Expression[]
                                                                    {
                                                                        new SlicingExpression(LexicalInfo.Empty)
                                                                        {
                                                                            // An inside point is kept after any crossing added
                                                                            // just before it, so result lists the points in the
                                                                            // same order the walk visits them.
                                                                            Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" },
                                                                            Indices = SliceCollection.FromArray(new Slice[]
                                                                            {
                                                                                new Slice(LexicalInfo.Empty)
                                                                                {
                                                                                    // Uses the same index as the inside test, so the
                                                                                    // point kept is the one just classified.
                                                                                    Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_current" }
                                                                                }
                                                                            })
                                                                        }
                                                                    })
                                                                })
                                                            })
                                                        },
                                                        FalseBlock = new Block(LexicalInfo.Empty)
                                                        {
                                                            Statements = StatementCollection.FromArray(new Statement[]
                                                            {
                                                                Statement.Lift(new IfStatement(LexicalInfo.Empty)
                                                                {
                                                                    Condition = new ReferenceExpression(LexicalInfo.Empty) { Name = "previous_inside" },
                                                                    TrueBlock = new Block(LexicalInfo.Empty)
                                                                    {
                                                                        Statements = StatementCollection.FromArray(new Statement[]
                                                                        {
                                                                            Statement.Lift(new MethodInvocationExpression(LexicalInfo.Empty)
                                                                            {
                                                                                Target = new MemberReferenceExpression(LexicalInfo.Empty)
                                                                                {
                                                                                    Name = "Add",
                                                                                    Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "result" }
                                                                                },
                                                                                Arguments = ExpressionCollection.FromArray(new Expression[]
                                                                                {
                                                                                    new MethodInvocationExpression(LexicalInfo.Empty)
                                                                                    {
                                                                                        // Leaving case: the previous point was inside and
                                                                                        // the current one is outside. Only the crossing is
                                                                                        // added, and the outside point is dropped. When both
                                                                                        // points are outside, neither branch adds anything,
                                                                                        // so a run of outside points contributes nothing
                                                                                        // between its two crossings.
                                                                                        Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "ComputeIntersection" },
                                                                                        Arguments = ExpressionCollection.FromArray(new Expression[]
                                                                                        {
                                                                                            new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_local" },
                                                                                            new SlicingExpression(LexicalInfo.Empty)
                                                                                            {
                                                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "local" },
                                                                                                Indices = SliceCollection.FromArray(new Slice[]
                                                                                                {
                                                                                                    new Slice(LexicalInfo.Empty)
                                                                                                    {
                                                                                                        // The arguments are the same as in the entering
                                                                                                        // case; only which side of the crossing is kept
                                                                                                        // differs.
                                                                                                        Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_local" }
                                                                                                    }
                                                                                                })
                                                                                            },
                                                                                            new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_remote" },
                                                                                            new SlicingExpression(LexicalInfo.Empty)
                                                                                            {
                                                                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" },
                                                                                                Indices = SliceCollection.FromArray(new Slice[]
                                                                                                {
                                                                                                    new Slice(LexicalInfo.Empty)
                                                                                                    {
                                                                                                        // prev_remote is still the previous, inside point
                                                                                                        // here, so the crossing lies on the segment that
                                                                                                        // leaves the inside region.
                                                                                                        Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_current" }
                                                                                                    }
                                                                                                })
                                                                                            }
                                                                                        })
                                                                                    }
                                                                                })
                                                                            })
                                                                        })
                                                                    }
                                                                })
                                                            })
                                                        }
                                                    }),
                                                    Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                                    {
                                                        Operator = BinaryOperatorType.Assign,
                                                        Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_remote" },
                                                        Right = new SlicingExpression(LexicalInfo.Empty)
                                                        {
                                                            Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "current" },
                                                            Indices = SliceCollection.FromArray(new Slice[]
                                                            {
                                                                new Slice(LexicalInfo.Empty)
                                                                {
                                                                    // The trailing values advance only after both
                                                                    // branches have run: prev_remote, prev_edge_remote
                                                                    // and previous_inside move to the current point, so
                                                                    // the next iteration compares consecutive points.
                                                                    // Moving prev_remote earlier would give the
                                                                    // intersection calls above a segment from the
                                                                    // current point to itself.
                                                                    Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_current" }
                                                                }
                                                            })
                                                        }
                                                    }),
                                                    Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                                    {
                                                        Operator = BinaryOperatorType.Assign,
                                                        Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_edge_remote" },
                                                        Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "edge_remote" }
                                                    }),
                                                    Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                                    {
                                                        Operator = BinaryOperatorType.Assign,
                                                        Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "previous_inside" },
                                                        Right = new ReferenceExpression(LexicalInfo.Empty) { Name = "current_inside" }
                                                    }),
                                                    Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                                    {
                                                        Operator = BinaryOperatorType.InPlaceAddition,
                                                        Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_current" },
                                                        Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 1L, IsLong = false }
                                                    })
                                                })
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.Assign,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "prev_local" },
                                            Right = new SlicingExpression(LexicalInfo.Empty)
                                            {
                                                Target = new ReferenceExpression(LexicalInfo.Empty) { Name = "local" },
                                                Indices = SliceCollection.FromArray(new Slice[]
                                                {
                                                    new Slice(LexicalInfo.Empty)
                                                    {
                                                        // After every point of current has been tested
                                                        // against this edge, prev_local moves to
                                                        // local[i_local], so the next pass clips against the
                                                        // edge that starts at this vertex. With three
                                                        // vertices, the pass for i_local 0 leaves prev_local
                                                        // at local[0], and the pass for i_local 1 then uses
                                                        // edge local[0]→local[1].
                                                        Begin = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_local" }
                                                    }
                                                })
                                            }
                                        }),
                                        Statement.Lift(new BinaryExpression(LexicalInfo.Empty)
                                        {
                                            Operator = BinaryOperatorType.InPlaceAddition,
                                            Left = new ReferenceExpression(LexicalInfo.Empty) { Name = "i_local" },
                                            Right = new IntegerLiteralExpression(LexicalInfo.Empty) { Value = 1L, IsLong = false }
                                        })
                                    })
                                }
                            })
                        })
                    }
                };
                // Yields SutherlandHodgmanEdgesToResult first and records state 2, so the next
                // MoveNext call builds SutherlandHodgmanEdges. The order of the two nodes follows
                // from these state numbers.
                return Yield(2, toResultMethod);
            }
        }
    }
}
