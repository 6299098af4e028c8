/// <summary>
/// Expands `snd name, kind` into one public field whose name comes from the first argument and
/// whose type name is "SoundGroup" followed by the second argument's name. Other sound macros in
/// the document rely on it by emitting `snd` calls of their own.
/// </summary>
[System.Serializable]
public sealed class SndMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro {
    private Boo.Lang.Compiler.Ast.MacroStatement __macro;

    public SndMacro() {
    }

    public SndMacro(Boo.Lang.Compiler.CompilerContext context) : base(context) {
        if ((object) context == null) {
            throw new System.ArgumentNullException("context");
        }
    }

    protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement snd) {
        if ((object) snd == null) {
            throw new System.ArgumentNullException("snd");
        }

        __macro = snd;
        Boo.Lang.Compiler.Ast.MacroStatement macro = snd;
        // The call must be named snd and have exactly two arguments, and both must be plain
        // references. A literal or a third argument raises the exception below.
        if (!(macro.Name == "snd") || 2 != macro.Arguments.Count || !(macro.Arguments[0] is Boo.Lang.Compiler.Ast.ReferenceExpression) || !(macro.Arguments[1] is Boo.Lang.Compiler.Ast.ReferenceExpression)) {
            throw new System.Exception("`snd` macro invocation argument(s) did not match definition: `snd((name as Boo.Lang.Compiler.Ast.ReferenceExpression), (type as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
        }

        Boo.Lang.Compiler.Ast.ReferenceExpression name = (Boo.Lang.Compiler.Ast.ReferenceExpression) macro.Arguments[0];
        Boo.Lang.Compiler.Ast.ReferenceExpression type = (Boo.Lang.Compiler.Ast.ReferenceExpression) macro.Arguments[1];
        // The type name is built as text. For example, `snd hit, Polarized` gives
        // "SoundGroupPolarized", and `snd hit, TriPolarized` gives "SoundGroupTriPolarized".
        string typeName = Boo.Lang.Runtime.RuntimeServices.op_Addition("SoundGroup", type.Name);
        Boo.Lang.Compiler.Ast.Field soundField = new Boo.Lang.Compiler.Ast.Field(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        soundField.Modifiers = Boo.Lang.Compiler.Ast.TypeMemberModifiers.Public;
        soundField.Name = "$";
        // The type is resolved from the joined string, so the second argument needs no matching
        // declaration of its own. A type with the joined name must exist when the field is
        // compiled.
        soundField.Type = Boo.Lang.Compiler.Ast.TypeReference.Lift(typeName);
        soundField.IsVolatile = false;
        // The field takes its name from the first reference, so `snd hit, Polarized` produces
        // `public hit as SoundGroupPolarized`.
        soundField.Name = Boo.Lang.Compiler.Ast.CodeSerializer.LiftName(name);
        yield return soundField;
    }

    /// <summary>
    /// This path always throws, so only the generator expansion produces the field.
    /// </summary>
    protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement snd) => throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'snd' is using. Read BOO-1077 for more info.");
}
