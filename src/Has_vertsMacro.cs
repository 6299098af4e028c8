/*
 * Expands a parameterless `has_verts` macro into two class members: a `verts` property and the
 * private `_verts` Vector2 array it fills lazily. ExpandGeneratorImpl checks the invocation, then
 * yields the property and field built by the static helpers below. The generated getter fills
 * `_verts` only while it is unset: it fetches the BoxCollider component and takes that box's four
 * corners, or falls back to a unit square centred on the origin. Every built node carries
 * LexicalInfo.Empty, so none has a source position of its own.
 */
using System.Collections.Generic;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;

[System.Serializable]
public sealed class Has_vertsMacro : LexicalInfoPreservingGeneratorMacro
{
	/// <summary>
	/// Holds the invocation of the latest expansion; it is written in ExpandGeneratorImpl and read
	/// only by that method's argument check.
	/// </summary>
	MacroStatement __macro;

	public Has_vertsMacro() : base()
	{
	}

	public Has_vertsMacro(CompilerContext context) : base(context)
	{
		if (context == null) throw new System.ArgumentNullException("context");
	}

	/// <summary>
	/// Runs lazily as a generator, so the argument check and the member building happen only when
	/// the caller enumerates the result.
	/// </summary>
	protected override IEnumerable<Node> ExpandGeneratorImpl(MacroStatement has_verts)
	{
		if (has_verts == null) throw new System.ArgumentNullException("has_verts");
		__macro = has_verts;
		// Any argument, even a single one, fails the expansion, since the definition is
		// `has_verts()` with no parameters.
		if (__macro.Arguments.Count != 0)
		{
			throw new System.Exception("`has_verts` macro invocation argument(s) did not match definition: `has_verts()`");
		}
		// The property comes first and the field second; both are yielded into the class
		// containing the macro call.
		yield return BuildVertsProperty();
		yield return BuildVertsField();
	}

	/// <summary>
	/// Always throws, so only the generator path above can expand this macro.
	/// </summary>
	protected override Statement ExpandImpl(MacroStatement has_verts)
	{
		throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'has_verts' is using. Read BOO-1077 for more info.");
	}

	/// <summary>
	/// Builds the getter as: unless `_verts` is set, assign `box` from GetComponent and branch on
	/// it; then return `_verts`. Because the fill runs only while `_verts` is unset, later changes
	/// to the box are not reflected.
	/// </summary>
	static Property BuildVertsProperty()
	{
		// For a box with size (2, 4) and center (1, 1): half_w = 1 and half_h = 2, giving corners
		// (0, -1), (0, 3), (2, 3), (2, -1), in the order min/min, min/max, max/max, max/min.
		Block boxBlock = new Block(LexicalInfo.Empty);
		boxBlock.Statements = StatementCollection.FromArray(new Statement[]
		{
			Assign("half_w", Binary(BinaryOperatorType.Multiply, Member(Member(Ref("box"), "size"), "x"), Half())),
			Assign("half_h", Binary(BinaryOperatorType.Multiply, Member(Member(Ref("box"), "size"), "y"), Half())),
			Assign("x", Member(Member(Ref("box"), "center"), "x")),
			Assign("y", Member(Member(Ref("box"), "center"), "y")),
			Assign("_verts", VectorArray(
				NewVector2(Binary(BinaryOperatorType.Subtraction, Ref("x"), Ref("half_w")), Binary(BinaryOperatorType.Subtraction, Ref("y"), Ref("half_h"))),
				NewVector2(Binary(BinaryOperatorType.Subtraction, Ref("x"), Ref("half_w")), Binary(BinaryOperatorType.Addition, Ref("y"), Ref("half_h"))),
				NewVector2(Binary(BinaryOperatorType.Addition, Ref("x"), Ref("half_w")), Binary(BinaryOperatorType.Addition, Ref("y"), Ref("half_h"))),
				NewVector2(Binary(BinaryOperatorType.Addition, Ref("x"), Ref("half_w")), Binary(BinaryOperatorType.Subtraction, Ref("y"), Ref("half_h")))))
		});

		// Without a box the corners are (-0.5, -0.5), (-0.5, 0.5), (0.5, 0.5), (0.5, -0.5), in the
		// same winding as the box branch.
		Block defaultBlock = new Block(LexicalInfo.Empty);
		defaultBlock.Statements = StatementCollection.FromArray(new Statement[]
		{
			Assign("_verts", VectorArray(
				NewVector2(NegativeHalf(), NegativeHalf()),
				NewVector2(NegativeHalf(), Half()),
				NewVector2(Half(), Half()),
				NewVector2(Half(), NegativeHalf())))
		});

		IfStatement boxCheck = new IfStatement(LexicalInfo.Empty);
		boxCheck.Condition = Ref("box");
		boxCheck.TrueBlock = boxBlock;
		boxCheck.FalseBlock = defaultBlock;

		// Forms `GetComponent[of BoxCollider]()`: the generic reference is the target and the
		// invocation carries no arguments.
		GenericReferenceExpression getComponent = new GenericReferenceExpression(LexicalInfo.Empty);
		getComponent.Target = Ref("GetComponent");
		getComponent.GenericArguments = TypeReferenceCollection.FromArray(new TypeReference[] { SimpleType("BoxCollider") });

		MethodInvocationExpression getBox = new MethodInvocationExpression(LexicalInfo.Empty);
		getBox.Target = getComponent;

		Block fillBlock = new Block(LexicalInfo.Empty);
		fillBlock.Statements = StatementCollection.FromArray(new Statement[]
		{
			Assign("box", getBox),
			Statement.Lift(boxCheck)
		});

		UnlessStatement unlessFilled = new UnlessStatement(LexicalInfo.Empty);
		unlessFilled.Condition = Ref("_verts");
		unlessFilled.Block = fillBlock;

		ReturnStatement returnVerts = new ReturnStatement(LexicalInfo.Empty);
		returnVerts.Expression = Ref("_verts");

		Block getterBody = new Block(LexicalInfo.Empty);
		getterBody.Statements = StatementCollection.FromArray(new Statement[]
		{
			Statement.Lift(unlessFilled),
			Statement.Lift(returnVerts)
		});

		Method getter = new Method(LexicalInfo.Empty);
		getter.Name = "get";
		getter.Body = getterBody;

		Property property = new Property(LexicalInfo.Empty);
		property.Name = "verts";
		property.Getter = getter;
		property.Type = VectorArrayType();
		return property;
	}

	/// <summary>
	/// A private field of type Vector2 array, matching the property type, which the getter reads
	/// and assigns by the name `_verts`.
	/// </summary>
	static Field BuildVertsField()
	{
		Field field = new Field(LexicalInfo.Empty);
		field.Modifiers = TypeMemberModifiers.Private;
		field.Name = "_verts";
		field.Type = VectorArrayType();
		field.IsVolatile = false;
		return field;
	}

	static ReferenceExpression Ref(string name)
	{
		ReferenceExpression reference = new ReferenceExpression(LexicalInfo.Empty);
		reference.Name = name;
		return reference;
	}

	static MemberReferenceExpression Member(Expression target, string name)
	{
		MemberReferenceExpression member = new MemberReferenceExpression(LexicalInfo.Empty);
		member.Name = name;
		member.Target = target;
		return member;
	}

	static BinaryExpression Binary(BinaryOperatorType op, Expression left, Expression right)
	{
		BinaryExpression binary = new BinaryExpression(LexicalInfo.Empty);
		binary.Operator = op;
		binary.Left = left;
		binary.Right = right;
		return binary;
	}

	/// <summary>
	/// Wraps a plain assignment to a bare name as a statement; names such as half_w, x and box have
	/// no declaration here, so they rely on Boo declaring a local on first assignment.
	/// </summary>
	static Statement Assign(string name, Expression value)
	{
		return Statement.Lift(Binary(BinaryOperatorType.Assign, Ref(name), value));
	}

	/// <summary>
	/// IsSingle marks the literal as a single-precision value rather than a double.
	/// </summary>
	static DoubleLiteralExpression Half()
	{
		DoubleLiteralExpression literal = new DoubleLiteralExpression(LexicalInfo.Empty);
		literal.Value = 0.5;
		literal.IsSingle = true;
		return literal;
	}

	/// <summary>
	/// Negates a fresh Half node on each call, so no node is shared between two places in the tree.
	/// </summary>
	static UnaryExpression NegativeHalf()
	{
		UnaryExpression negation = new UnaryExpression(LexicalInfo.Empty);
		negation.Operator = UnaryOperatorType.UnaryNegation;
		negation.Operand = Half();
		return negation;
	}

	/// <summary>
	/// Builds the call `Vector2(x, y)` by invoking the referenced name with the two expressions as
	/// arguments.
	/// </summary>
	static MethodInvocationExpression NewVector2(Expression x, Expression y)
	{
		MethodInvocationExpression invocation = new MethodInvocationExpression(LexicalInfo.Empty);
		invocation.Target = Ref("Vector2");
		invocation.Arguments = ExpressionCollection.FromArray(new Expression[] { x, y });
		return invocation;
	}

	static ArrayLiteralExpression VectorArray(Expression first, Expression second, Expression third, Expression fourth)
	{
		ArrayLiteralExpression array = new ArrayLiteralExpression(LexicalInfo.Empty);
		array.Items = ExpressionCollection.FromArray(new Expression[] { first, second, third, fourth });
		return array;
	}

	static SimpleTypeReference SimpleType(string name)
	{
		SimpleTypeReference type = new SimpleTypeReference(LexicalInfo.Empty);
		type.IsPointer = false;
		type.Name = name;
		return type;
	}

	static ArrayTypeReference VectorArrayType()
	{
		ArrayTypeReference type = new ArrayTypeReference(LexicalInfo.Empty);
		type.IsPointer = false;
		type.ElementType = SimpleType("Vector2");
		return type;
	}
}
