/*
 * Expands an `attraction_of_intersection(SomeType)` macro into one static Boo method,
 * `AttractionOfIntersection(local as SomeType[], remote as Vector2[]) as LocatedForce`, built
 * directly as AST nodes. The generator override hands the macro to
 * `ExpandAttractionOfIntersection`, which checks the argument, assembles the method signature and
 * body, and yields the method as the only node. The small static helpers each create fresh nodes
 * with empty lexical info. The generated body calls `MathOfIntersection.SutherlandHodgmanEdges`
 * with a `_iRes` collection, then reduces the points in `_iRes` to a centroid and an area.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;

/// <summary>
/// Serializable generator macro. Boo matches it to `attraction_of_intersection` invocations, and it
/// yields members instead of a single statement.
/// </summary>
[System.Serializable]
public sealed class Attraction_of_intersectionMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
{
    /// <summary>
    /// Holds the macro statement of the most recent expansion and is overwritten on each call.
    /// </summary>
    Boo.Lang.Compiler.Ast.MacroStatement __macro;

    public Attraction_of_intersectionMacro()
    {
    }

    /// <summary>
    /// Rejects a null context before the base class can keep it.
    /// </summary>
    public Attraction_of_intersectionMacro(Boo.Lang.Compiler.CompilerContext context) : 
            base(context)
    {
        if ((context == null)) throw new System.ArgumentNullException("context");
    }

    protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement attraction_of_intersection)
    {
        return ExpandAttractionOfIntersection(attraction_of_intersection);
    }

    /// <summary>
    /// The statement-returning expansion path always throws, so only the generator path produces
    /// code.
    /// </summary>
    protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement attraction_of_intersection)
    {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax \'attraction_of_intersection\' is using. Read BOO-1077 for more info.");
    }

    private IEnumerable<Node> ExpandAttractionOfIntersection(MacroStatement attraction_of_intersection)
    {
        if (attraction_of_intersection == null) throw new System.ArgumentNullException("attraction_of_intersection");
        __macro = attraction_of_intersection;
        MacroStatement macro = attraction_of_intersection;
        // The macro must be named `attraction_of_intersection` and take exactly one plain name
        // argument, such as `Polygon`. Extra arguments, a member access like `A.B`, or a literal
        // fail here with the expected signature in the message.
        if (!(macro.Name == "attraction_of_intersection" && macro.Arguments.Count == 1 && macro.Arguments[0] is ReferenceExpression))
        {
            throw new System.Exception("`attraction_of_intersection` macro invocation argument(s) did not match definition: `attraction_of_intersection((type as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
        }
        ReferenceExpression elementType = (ReferenceExpression)macro.Arguments[0];

        // The method has no body at first. Its modifiers, name, parameters and return type are set
        // one by one before the body block replaces it.
        Method method = new Method(LexicalInfo.Empty);
        method.Modifiers = TypeMemberModifiers.Static;
        method.Name = "AttractionOfIntersection";
        // The user's type becomes the element type of the first array parameter, while `remote` is
        // always `Vector2[]`.
        method.Parameters = ParameterDeclarationCollection.FromArray(false, new ParameterDeclaration[]
        {
            Parameter("local", ArrayOf(TypeReference.Lift(elementType))),
            Parameter("remote", ArrayOf(SimpleType("Vector2")))
        });
        method.ReturnType = SimpleType("LocatedForce");

        // `unless _iRes.Count` runs its block when the count is zero, so an empty clip result
        // returns a zero force at `Vector2.zero` instead of reaching the later divisions by the
        // count.
        UnlessStatement noIntersection = new UnlessStatement(LexicalInfo.Empty);
        noIntersection.Condition = MemberReference("_iRes", "Count");
        noIntersection.Block = MakeBlock(
            Return(Invoke(Reference("LocatedForce"), MemberReference("Vector2", "zero"), SingleLiteral(0))));

        // Builds `_iRes[_iRes.Count - 1]`, the last point, so the first loop pass pairs the first
        // point with the last one and closes the polygon.
        SlicingExpression lastResult = new SlicingExpression(LexicalInfo.Empty);
        lastResult.Target = Reference("_iRes");
        Slice lastIndex = new Slice(LexicalInfo.Empty);
        lastIndex.Begin = Binary(BinaryOperatorType.Subtraction, MemberReference("_iRes", "Count"), IntegerLiteral(1));
        lastResult.Indices = SliceCollection.FromArray(new Slice[] { lastIndex });

        // `_iRes` is not declared in the method, so it resolves where the macro is used. It is
        // passed to the clipping call and then read as that call's result. Locals like
        // `p_centroid` are declared by their first assignment. The area and centroid are computed
        // by fanning triangles (p_centroid, prev_result, r) around the vertex average. Each
        // `area_delta` is treated as twice a triangle's area, which is why the sum of its vertices
        // is weighted by it and later divided by 3*area. Halving then gives the area. For example,
        // a 2x2 square gives `p_centroid` (1,1) and, if `Cross2D` is the 2D cross product, deltas
        // of size 2 each, an area of size 4 and a centroid of (1,1).
        method.Body = MakeBlock(
            ExpressionStatement(Invoke(MemberReference("MathOfIntersection", "SutherlandHodgmanEdges"),
                Reference("local"), Reference("remote"), Reference("_iRes"))),
            AsStatement(noIntersection),
            AssignStatement(BinaryOperatorType.Assign, "p_centroid", MemberReference("Vector2", "zero")),
            ForEachResult(
                AssignStatement(BinaryOperatorType.InPlaceAddition, "p_centroid", Reference("r"))),
            AssignStatement(BinaryOperatorType.InPlaceDivision, "p_centroid", MemberReference("_iRes", "Count")),
            AssignStatement(BinaryOperatorType.Assign, "area", SingleLiteral(0)),
            AssignStatement(BinaryOperatorType.Assign, "centroid", MemberReference("Vector2", "zero")),
            AssignStatement(BinaryOperatorType.Assign, "prev_result", lastResult),
            AssignStatement(BinaryOperatorType.Assign, "prev_centroid_edge",
                Binary(BinaryOperatorType.Subtraction, Reference("prev_result"), Reference("p_centroid"))),
            ForEachResult(
                AssignStatement(BinaryOperatorType.Assign, "centroid_edge",
                    Binary(BinaryOperatorType.Subtraction, Reference("r"), Reference("p_centroid"))),
                AssignStatement(BinaryOperatorType.Assign, "area_delta",
                    Invoke(MemberReference("MathOfIntersection", "Cross2D"), Reference("centroid_edge"), Reference("prev_centroid_edge"))),
                AssignStatement(BinaryOperatorType.InPlaceAddition, "area", Reference("area_delta")),
                AssignStatement(BinaryOperatorType.InPlaceAddition, "centroid",
                    Binary(BinaryOperatorType.Multiply, Reference("area_delta"),
                        Binary(BinaryOperatorType.Addition,
                            Binary(BinaryOperatorType.Addition, Reference("r"), Reference("p_centroid")),
                            Reference("prev_result")))),
                AssignStatement(BinaryOperatorType.Assign, "prev_result", Reference("r")),
                AssignStatement(BinaryOperatorType.Assign, "prev_centroid_edge", Reference("centroid_edge"))),
            AssignStatement(BinaryOperatorType.InPlaceDivision, "centroid",
                Binary(BinaryOperatorType.Multiply, IntegerLiteral(3), Reference("area"))),
            AssignStatement(BinaryOperatorType.InPlaceDivision, "area", IntegerLiteral(2)),
            Return(Invoke(Reference("LocatedForce"), Reference("centroid"), Reference("area"))));

        // The method is yielded as the only node of the expansion.
        yield return method;
    }

    /// <summary>
    /// Each helper makes a new node on every call. No node is shared between two parents, even when
    /// the same name, such as `_iRes`, appears many times.
    /// </summary>
    private static ParameterDeclaration Parameter(string name, TypeReference type)
    {
        ParameterDeclaration parameter = new ParameterDeclaration(LexicalInfo.Empty);
        parameter.Name = name;
        parameter.Type = type;
        return parameter;
    }

    private static ArrayTypeReference ArrayOf(TypeReference elementType)
    {
        ArrayTypeReference arrayType = new ArrayTypeReference(LexicalInfo.Empty);
        arrayType.IsPointer = false;
        arrayType.ElementType = elementType;
        return arrayType;
    }

    private static SimpleTypeReference SimpleType(string name)
    {
        SimpleTypeReference type = new SimpleTypeReference(LexicalInfo.Empty);
        type.IsPointer = false;
        type.Name = name;
        return type;
    }

    private static ReferenceExpression Reference(string name)
    {
        ReferenceExpression reference = new ReferenceExpression(LexicalInfo.Empty);
        reference.Name = name;
        return reference;
    }

    private static MemberReferenceExpression MemberReference(string target, string member)
    {
        MemberReferenceExpression reference = new MemberReferenceExpression(LexicalInfo.Empty);
        reference.Name = member;
        reference.Target = Reference(target);
        return reference;
    }

    private static BinaryExpression Binary(BinaryOperatorType op, Expression left, Expression right)
    {
        BinaryExpression binary = new BinaryExpression(LexicalInfo.Empty);
        binary.Operator = op;
        binary.Left = left;
        binary.Right = right;
        return binary;
    }

    /// <summary>
    /// Arguments go into the call in the given order. For `Cross2D`, that order is the current edge
    /// first, then the previous edge.
    /// </summary>
    private static MethodInvocationExpression Invoke(Expression target, params Expression[] arguments)
    {
        MethodInvocationExpression invocation = new MethodInvocationExpression(LexicalInfo.Empty);
        invocation.Target = target;
        invocation.Arguments = ExpressionCollection.FromArray(arguments);
        return invocation;
    }

    /// <summary>
    /// Marks the literal as a plain int rather than a long, as used for the index offset 1 and the
    /// factors 3 and 2.
    /// </summary>
    private static IntegerLiteralExpression IntegerLiteral(long value)
    {
        IntegerLiteralExpression literal = new IntegerLiteralExpression(LexicalInfo.Empty);
        literal.Value = value;
        literal.IsLong = false;
        return literal;
    }

    /// <summary>
    /// Marks the literal as single precision, so the zero areas are emitted as floats rather than
    /// doubles.
    /// </summary>
    private static DoubleLiteralExpression SingleLiteral(double value)
    {
        DoubleLiteralExpression literal = new DoubleLiteralExpression(LexicalInfo.Empty);
        literal.Value = value;
        literal.IsSingle = true;
        return literal;
    }

    /// <summary>
    /// Passes expressions and ready statements through `Statement.Lift`, so every builder in the
    /// body list has the type `Statement`.
    /// </summary>
    private static Statement ExpressionStatement(Expression expression)
    {
        return Statement.Lift(expression);
    }

    private static Statement AsStatement(Statement statement)
    {
        return Statement.Lift(statement);
    }

    /// <summary>
    /// Builds `name op value` as a statement, covering both `=` and in-place forms such as `+=` and
    /// `/=`.
    /// </summary>
    private static Statement AssignStatement(BinaryOperatorType op, string name, Expression value)
    {
        return ExpressionStatement(Binary(op, Reference(name), value));
    }

    private static Statement Return(Expression value)
    {
        ReturnStatement statement = new ReturnStatement(LexicalInfo.Empty);
        statement.Expression = value;
        return AsStatement(statement);
    }

    private static Block MakeBlock(params Statement[] statements)
    {
        Block block = new Block(LexicalInfo.Empty);
        block.Statements = StatementCollection.FromArray(statements);
        return block;
    }

    /// <summary>
    /// Both loops in the body declare their own `r` over `_iRes`. The statements given become the
    /// loop block in the same order.
    /// </summary>
    private static Statement ForEachResult(params Statement[] body)
    {
        ForStatement loop = new ForStatement(LexicalInfo.Empty);
        Declaration declaration = new Declaration(LexicalInfo.Empty);
        declaration.Name = "r";
        loop.Declarations = DeclarationCollection.FromArray(new Declaration[] { declaration });
        loop.Iterator = Reference("_iRes");
        loop.Block = MakeBlock(body);
        return AsStatement(loop);
    }
}
