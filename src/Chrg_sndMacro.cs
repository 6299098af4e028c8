/// <summary>
/// Turns a `chrg_snd name` macro call into one public field declaration named after the argument
/// and typed SoundGroupPolarized. The compiler drives it through the generator expansion path; the
/// plain statement expansion throws.
/// </summary>
[System.Serializable]
public sealed class Chrg_sndMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro {
    private Boo.Lang.Compiler.Ast.MacroStatement __macro;

    public Chrg_sndMacro() {
    }

    public Chrg_sndMacro(Boo.Lang.Compiler.CompilerContext context) : base(context) {
        if ((object) context == null) {
            throw new System.ArgumentNullException("context");
        }
    }

    protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement chrg_snd) {
        if ((object) chrg_snd == null) {
            throw new System.ArgumentNullException("chrg_snd");
        }

        __macro = chrg_snd;
        Boo.Lang.Compiler.Ast.MacroStatement macro = chrg_snd;
        // Only a call named chrg_snd with exactly one plain reference argument passes, so
        // `chrg_snd hit` is accepted while `chrg_snd "hit"` or `chrg_snd a, b` raises this
        // exception.
        if (!(macro.Name == "chrg_snd") || 1 != macro.Arguments.Count || !(macro.Arguments[0] is Boo.Lang.Compiler.Ast.ReferenceExpression)) {
            throw new System.Exception("`chrg_snd` macro invocation argument(s) did not match definition: `chrg_snd((name as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
        }

        Boo.Lang.Compiler.Ast.ReferenceExpression name = (Boo.Lang.Compiler.Ast.ReferenceExpression) macro.Arguments[0];
        Boo.Lang.Compiler.Ast.Field soundField = new Boo.Lang.Compiler.Ast.Field(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        soundField.Modifiers = Boo.Lang.Compiler.Ast.TypeMemberModifiers.Public;
        soundField.Name = "$";
        Boo.Lang.Compiler.Ast.SimpleTypeReference soundType = new Boo.Lang.Compiler.Ast.SimpleTypeReference(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        soundType.IsPointer = false;
        soundType.Name = "SoundGroupPolarized";
        soundField.Type = soundType;
        soundField.IsVolatile = false;
        // The field name comes from the reference argument, so `chrg_snd hit` yields the member
        // `public hit as SoundGroupPolarized`.
        soundField.Name = Boo.Lang.Compiler.Ast.CodeSerializer.LiftName(name);
        yield return soundField;
    }

    /// <summary>
    /// This path always throws, so only the generator expansion above can produce output.
    /// </summary>
    protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement chrg_snd) => throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'chrg_snd' is using. Read BOO-1077 for more info.");
}
