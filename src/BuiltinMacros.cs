/*
 * Four macros rewrite a one-argument invocation into a `snd` macro statement that carries the same
 * name plus a fixed kind reference: `Many`, `One`, `OneFadeAble` or `ManyFadeAble`. Each class
 * checks the statement's name, that it has exactly one argument, and that the argument is a
 * `ReferenceExpression`; any other shape raises an exception naming the expected form. On a match
 * the generator yields a single new `snd` statement with an empty body, so `one_fade_snd click`
 * becomes `snd click, OneFadeAble`. Only the generator path expands anything, because `ExpandImpl`
 * in every class throws.
 */
using System;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;
using Boo.Lang.Compiler.Steps;
using System.Runtime.CompilerServices;

/// <summary>
/// Marks the class serializable; the three other classes below carry the same attribute.
/// </summary>
[System.SerializableAttribute()]
public sealed class Many_sndMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
{
    [CompilerGeneratedAttribute()]
    private Boo.Lang.Compiler.Ast.MacroStatement __macro;
    /// <summary>
    /// Parameterless constructor; it does not set the context that the other constructor passes to
    /// the base class.
    /// </summary>
    public Many_sndMacro()
    {
    }
    /// <summary>
    /// Passes the context to the base constructor first, so the null check in the body runs only
    /// after the base class has already received the value.
    /// </summary>
    public Many_sndMacro(Boo.Lang.Compiler.CompilerContext context) : 
            base(context)
    {
        if (context == null) throw new System.ArgumentNullException("context");
    }
    /// <summary>
    /// Expands `many_snd name` into `snd name, Many`. It yields exactly one node on a match and
    /// throws before yielding anything otherwise.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement many_snd)
    {
        if (many_snd == null) throw new System.ArgumentNullException("many_snd");
        // Keeps the statement being expanded in the field; each expansion overwrites the previous
        // one.
        this.__macro = many_snd;
        Boo.Lang.Compiler.Ast.MacroStatement macro = many_snd;
        // All three conditions must hold. `many_snd a, b` fails the count, `many_snd "x"` fails
        // the type test because a string literal is not a `ReferenceExpression`, and a statement
        // with any other name fails the first test.
        if (macro.Name == "many_snd" && 1 == macro.Arguments.Count && macro.Arguments[0] is Boo.Lang.Compiler.Ast.ReferenceExpression)
        {
            Boo.Lang.Compiler.Ast.ReferenceExpression name = ((Boo.Lang.Compiler.Ast.ReferenceExpression) (macro.Arguments[0]));
            // Builds the replacement statement from scratch with empty lexical info rather than
            // reusing the incoming statement.
            Boo.Lang.Compiler.Ast.MacroStatement snd = new Boo.Lang.Compiler.Ast.MacroStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
            snd.Name = "snd";
            // Lifts the user's name into the expression that becomes the first argument of `snd`.
            Boo.Lang.Compiler.Ast.Expression lifted = Boo.Lang.Compiler.Ast.Expression.Lift(((Boo.Lang.Compiler.Ast.Expression) (name)));
            Boo.Lang.Compiler.Ast.ReferenceExpression kind = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
            kind.Name = "Many";
            // Argument order matters: the name comes first and the kind reference second, giving
            // `snd name, Many`.
            snd.Arguments = Boo.Lang.Compiler.Ast.ExpressionCollection.FromArray(new Boo.Lang.Compiler.Ast.Expression[] { lifted, kind });
            // Gives the generated statement an empty block instead of leaving its body unset.
            snd.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
            yield return snd;
            yield break;
        }
        // Reached only when the shape test fails; the message spells out the single accepted
        // argument form.
        throw new System.Exception("`many_snd` macro invocation argument(s) did not match definition: `many_snd((name as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
    }
    /// <summary>
    /// Always throws, so this macro can expand only through `ExpandGeneratorImpl`.
    /// </summary>
    protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement many_snd)
    {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax \'many_snd\' is using. Read BOO-1077 for more info.");
    }
}

[System.SerializableAttribute()]
public sealed class One_sndMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
{
    [CompilerGeneratedAttribute()]
    private Boo.Lang.Compiler.Ast.MacroStatement __macro;
    public One_sndMacro()
    {
    }
    /// <summary>
    /// Same constructor pattern as above: the base class receives the context before the null check
    /// runs.
    /// </summary>
    public One_sndMacro(Boo.Lang.Compiler.CompilerContext context) : 
            base(context)
    {
        if (context == null) throw new System.ArgumentNullException("context");
    }
    /// <summary>
    /// Expands `one_snd name` into `snd name, One`. Validation and the shape of the output match
    /// `many_snd`, with only the kind name differing.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement one_snd)
    {
        if (one_snd == null) throw new System.ArgumentNullException("one_snd");
        this.__macro = one_snd;
        Boo.Lang.Compiler.Ast.MacroStatement macro = one_snd;
        // The name test compares against `one_snd` exactly, so the class accepts no other
        // spelling.
        if (macro.Name == "one_snd" && 1 == macro.Arguments.Count && macro.Arguments[0] is Boo.Lang.Compiler.Ast.ReferenceExpression)
        {
            Boo.Lang.Compiler.Ast.ReferenceExpression name = ((Boo.Lang.Compiler.Ast.ReferenceExpression) (macro.Arguments[0]));
            Boo.Lang.Compiler.Ast.MacroStatement snd = new Boo.Lang.Compiler.Ast.MacroStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
            snd.Name = "snd";
            Boo.Lang.Compiler.Ast.Expression lifted = Boo.Lang.Compiler.Ast.Expression.Lift(((Boo.Lang.Compiler.Ast.Expression) (name)));
            Boo.Lang.Compiler.Ast.ReferenceExpression kind = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
            // `One` is the only value that separates this expansion from the other three.
            kind.Name = "One";
            snd.Arguments = Boo.Lang.Compiler.Ast.ExpressionCollection.FromArray(new Boo.Lang.Compiler.Ast.Expression[] { lifted, kind });
            snd.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
            yield return snd;
            yield break;
        }
        throw new System.Exception("`one_snd` macro invocation argument(s) did not match definition: `one_snd((name as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
    }
    /// <summary>
    /// Throws unconditionally, just like the other three `ExpandImpl` overrides.
    /// </summary>
    protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement one_snd)
    {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax \'one_snd\' is using. Read BOO-1077 for more info.");
    }
}

[System.SerializableAttribute()]
public sealed class One_fade_sndMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
{
    [CompilerGeneratedAttribute()]
    private Boo.Lang.Compiler.Ast.MacroStatement __macro;
    public One_fade_sndMacro()
    {
    }
    public One_fade_sndMacro(Boo.Lang.Compiler.CompilerContext context) : 
            base(context)
    {
        if (context == null) throw new System.ArgumentNullException("context");
    }
    /// <summary>
    /// Expands `one_fade_snd name` into `snd name, OneFadeAble`, yielding one node.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement one_fade_snd)
    {
        if (one_fade_snd == null) throw new System.ArgumentNullException("one_fade_snd");
        this.__macro = one_fade_snd;
        Boo.Lang.Compiler.Ast.MacroStatement macro = one_fade_snd;
        // Requires exactly one `ReferenceExpression` argument; for example `one_fade_snd click`
        // passes and `one_fade_snd` with no argument throws.
        if (macro.Name == "one_fade_snd" && 1 == macro.Arguments.Count && macro.Arguments[0] is Boo.Lang.Compiler.Ast.ReferenceExpression)
        {
            Boo.Lang.Compiler.Ast.ReferenceExpression name = ((Boo.Lang.Compiler.Ast.ReferenceExpression) (macro.Arguments[0]));
            Boo.Lang.Compiler.Ast.MacroStatement snd = new Boo.Lang.Compiler.Ast.MacroStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
            snd.Name = "snd";
            Boo.Lang.Compiler.Ast.Expression lifted = Boo.Lang.Compiler.Ast.Expression.Lift(((Boo.Lang.Compiler.Ast.Expression) (name)));
            Boo.Lang.Compiler.Ast.ReferenceExpression kind = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
            // The kind reference here is `OneFadeAble`.
            kind.Name = "OneFadeAble";
            snd.Arguments = Boo.Lang.Compiler.Ast.ExpressionCollection.FromArray(new Boo.Lang.Compiler.Ast.Expression[] { lifted, kind });
            snd.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
            yield return snd;
            yield break;
        }
        throw new System.Exception("`one_fade_snd` macro invocation argument(s) did not match definition: `one_fade_snd((name as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
    }
    /// <summary>
    /// Always throws, so expansion goes only through the generator method.
    /// </summary>
    protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement one_fade_snd)
    {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax \'one_fade_snd\' is using. Read BOO-1077 for more info.");
    }
}

[System.SerializableAttribute()]
public sealed class Many_fade_sndMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
{
    [CompilerGeneratedAttribute()]
    private Boo.Lang.Compiler.Ast.MacroStatement __macro;
    public Many_fade_sndMacro()
    {
    }
    public Many_fade_sndMacro(Boo.Lang.Compiler.CompilerContext context) : 
            base(context)
    {
        if (context == null) throw new System.ArgumentNullException("context");
    }
    /// <summary>
    /// Expands `many_fade_snd name` into `snd name, ManyFadeAble`, with the same validation as the
    /// other three classes.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement many_fade_snd)
    {
        if (many_fade_snd == null) throw new System.ArgumentNullException("many_fade_snd");
        this.__macro = many_fade_snd;
        Boo.Lang.Compiler.Ast.MacroStatement macro = many_fade_snd;
        // Any mismatch in name, count or argument type falls through to the exception below the
        // block.
        if (macro.Name == "many_fade_snd" && 1 == macro.Arguments.Count && macro.Arguments[0] is Boo.Lang.Compiler.Ast.ReferenceExpression)
        {
            Boo.Lang.Compiler.Ast.ReferenceExpression name = ((Boo.Lang.Compiler.Ast.ReferenceExpression) (macro.Arguments[0]));
            Boo.Lang.Compiler.Ast.MacroStatement snd = new Boo.Lang.Compiler.Ast.MacroStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
            snd.Name = "snd";
            Boo.Lang.Compiler.Ast.Expression lifted = Boo.Lang.Compiler.Ast.Expression.Lift(((Boo.Lang.Compiler.Ast.Expression) (name)));
            Boo.Lang.Compiler.Ast.ReferenceExpression kind = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
            // The kind reference here is `ManyFadeAble`.
            kind.Name = "ManyFadeAble";
            snd.Arguments = Boo.Lang.Compiler.Ast.ExpressionCollection.FromArray(new Boo.Lang.Compiler.Ast.Expression[] { lifted, kind });
            snd.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
            // Yields the single generated statement; the `yield break` that follows keeps the
            // exception after the block from running once a match has been produced.
            yield return snd;
            yield break;
        }
        throw new System.Exception("`many_fade_snd` macro invocation argument(s) did not match definition: `many_fade_snd((name as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
    }
    /// <summary>
    /// Always throws, so this macro has no non-generator expansion.
    /// </summary>
    protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement many_fade_snd)
    {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax \'many_fade_snd\' is using. Read BOO-1077 for more info.");
    }
}
