/// <summary>
/// Rewrites `tric_snd name` into a new `snd name, TriPolarized` macro call rather than building a
/// field itself. The yielded statement is then expanded by the snd macro, so the final result is a
/// public field typed SoundGroupTriPolarized. Any change to how snd names or types its field
/// therefore carries over to this macro.
/// </summary>
[System.Serializable]
public sealed class Tric_sndMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro {
    private Boo.Lang.Compiler.Ast.MacroStatement __macro;

    public Tric_sndMacro() {
    }

    public Tric_sndMacro(Boo.Lang.Compiler.CompilerContext context) : base(context) {
        if ((object) context == null) {
            throw new System.ArgumentNullException("context");
        }
    }

    protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement tric_snd) {
        if ((object) tric_snd == null) {
            throw new System.ArgumentNullException("tric_snd");
        }

        __macro = tric_snd;
        Boo.Lang.Compiler.Ast.MacroStatement macro = tric_snd;
        // Exactly one reference argument is accepted under the name tric_snd; anything else raises
        // the exception below.
        if (!(macro.Name == "tric_snd") || 1 != macro.Arguments.Count || !(macro.Arguments[0] is Boo.Lang.Compiler.Ast.ReferenceExpression)) {
            throw new System.Exception("`tric_snd` macro invocation argument(s) did not match definition: `tric_snd((name as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
        }

        Boo.Lang.Compiler.Ast.ReferenceExpression name = (Boo.Lang.Compiler.Ast.ReferenceExpression) macro.Arguments[0];
        Boo.Lang.Compiler.Ast.MacroStatement sndStatement = new Boo.Lang.Compiler.Ast.MacroStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        sndStatement.Name = "snd";
        // The two arguments follow the order snd expects: the field name reference first, then the
        // type suffix.
        Boo.Lang.Compiler.Ast.Expression[] arguments = new Boo.Lang.Compiler.Ast.Expression[2];
        arguments[0] = Boo.Lang.Compiler.Ast.Expression.Lift((Boo.Lang.Compiler.Ast.Expression) name);
        Boo.Lang.Compiler.Ast.ReferenceExpression groupType = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        // This is a reference, not a string, because snd rejects any second argument that is not a
        // plain reference.
        groupType.Name = "TriPolarized";
        arguments[1] = groupType;
        sndStatement.Arguments = Boo.Lang.Compiler.Ast.ExpressionCollection.FromArray(arguments);
        sndStatement.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        yield return sndStatement;
    }

    /// <summary>
    /// This path always throws, so the rewrite happens only through the generator expansion.
    /// </summary>
    protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement tric_snd) => throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'tric_snd' is using. Read BOO-1077 for more info.");
}
