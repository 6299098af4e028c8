/// <summary>
/// Expands an argument-less `dyn_clip_core` call into four class members: a private leaseCount
/// field starting at 0, methods named Retain and Release, and a Reset method that sets leaseCount
/// back to 0. The members are yielded one at a time in that order. Reset refers to the field only
/// by the text name "leaseCount", so the link between them exists only through that shared name.
/// </summary>
[System.Serializable]
public sealed class Dyn_clip_coreMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro {
    private Boo.Lang.Compiler.Ast.MacroStatement __macro;

    public Dyn_clip_coreMacro() {
    }

    public Dyn_clip_coreMacro(Boo.Lang.Compiler.CompilerContext context) : base(context) {
        if ((object) context == null) {
            throw new System.ArgumentNullException("context");
        }
    }

    protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement dyn_clip_core) {
        if ((object) dyn_clip_core == null) {
            throw new System.ArgumentNullException("dyn_clip_core");
        }

        __macro = dyn_clip_core;
        // Any argument at all is rejected; the macro takes none.
        if (__macro.Arguments.Count != 0) {
            throw new System.Exception("`dyn_clip_core` macro invocation argument(s) did not match definition: `dyn_clip_core()`");
        }

        // No Type is set on this field, so its type comes from the initializer literal below.
        Boo.Lang.Compiler.Ast.Field leaseCountField = new Boo.Lang.Compiler.Ast.Field(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        leaseCountField.Modifiers = Boo.Lang.Compiler.Ast.TypeMemberModifiers.Private;
        leaseCountField.Name = "leaseCount";
        Boo.Lang.Compiler.Ast.IntegerLiteralExpression initialValue = new Boo.Lang.Compiler.Ast.IntegerLiteralExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        initialValue.Value = 0L;
        // With IsLong false the literal 0 is an int rather than a long, which fixes the type the
        // field receives from its initializer.
        initialValue.IsLong = false;
        leaseCountField.Initializer = initialValue;
        leaseCountField.IsVolatile = false;
        yield return leaseCountField;

        Boo.Lang.Compiler.Ast.Method retainMethod = new Boo.Lang.Compiler.Ast.Method(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        retainMethod.Name = "Retain";
        retainMethod.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        yield return retainMethod;

        Boo.Lang.Compiler.Ast.Method releaseMethod = new Boo.Lang.Compiler.Ast.Method(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        releaseMethod.Name = "Release";
        releaseMethod.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        yield return releaseMethod;

        Boo.Lang.Compiler.Ast.Method resetMethod = new Boo.Lang.Compiler.Ast.Method(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        resetMethod.Name = "Reset";
        Boo.Lang.Compiler.Ast.Block resetBody = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        // Reset's body holds exactly one statement, the assignment built below.
        Boo.Lang.Compiler.Ast.Statement[] resetStatements = new Boo.Lang.Compiler.Ast.Statement[1];
        Boo.Lang.Compiler.Ast.BinaryExpression assignment = new Boo.Lang.Compiler.Ast.BinaryExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        assignment.Operator = Boo.Lang.Compiler.Ast.BinaryOperatorType.Assign;
        Boo.Lang.Compiler.Ast.ReferenceExpression leaseCountReference = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        // This name must match the field name set above, or Reset will assign to something other
        // than the lease counter.
        leaseCountReference.Name = "leaseCount";
        assignment.Left = leaseCountReference;
        Boo.Lang.Compiler.Ast.IntegerLiteralExpression zero = new Boo.Lang.Compiler.Ast.IntegerLiteralExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        zero.Value = 0L;
        zero.IsLong = false;
        assignment.Right = zero;
        // The assignment is an expression, so it is lifted into a statement before it can be
        // placed in the method body.
        resetStatements[0] = Boo.Lang.Compiler.Ast.Statement.Lift((Boo.Lang.Compiler.Ast.Expression) assignment);
        resetBody.Statements = Boo.Lang.Compiler.Ast.StatementCollection.FromArray(resetStatements);
        resetMethod.Body = resetBody;
        yield return resetMethod;
    }

    /// <summary>
    /// This path always throws, so the generator expansion above is the only one that produces
    /// members.
    /// </summary>
    protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement dyn_clip_core) => throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'dyn_clip_core' is using. Read BOO-1077 for more info.");
}
