/*
 * Rewrites a `play_sized_volume` macro statement into one `sized` macro statement whose body holds
 * four `play_volume` macro statements, one each for the Small, Medium, Large and Long variants of
 * a sound name. ExpandGeneratorImpl checks the invocation's shape, derives the four variant
 * references from the first argument, and calls PlayVolume once per variant to build each inner
 * statement. Every inner statement takes `audioSources.GetIdle()` as its first argument, then the
 * variant, volume, priority and sceneSounds arguments of the original invocation.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;
using Boo.Lang.Compiler.Ast.Visitors;
using Boo.Lang.Runtime;
[System.Serializable]
public sealed class Play_sized_volumeMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
{
    /// <summary>
    /// Overwritten on each ExpandGeneratorImpl call, so an instance holds only the most recently
    /// expanded invocation.
    /// </summary>
    Boo.Lang.Compiler.Ast.MacroStatement __macro;
    public Play_sized_volumeMacro()
    {
    }
    public Play_sized_volumeMacro(Boo.Lang.Compiler.CompilerContext context) : base(context)
    {
        // A context is required on this path; the parameterless constructor leaves it to the base
        // class.
        if (null == context) throw new System.ArgumentNullException("context");
    }
    /// <summary>
    /// Being an iterator, this body, including the null check, runs only when the caller starts
    /// enumerating; it yields exactly one node.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement play_sized_volume)
    {
        if (null == play_sized_volume) throw new System.ArgumentNullException("play_sized_volume");
        this.__macro = play_sized_volume;
        Boo.Lang.Compiler.Ast.ExpressionCollection arguments = play_sized_volume.Arguments;
        // Accepts only the name `play_sized_volume` with exactly four arguments, where the first,
        // second and fourth are plain references; the third may be any expression, so a call like
        // `play_sized_volume step, vol, 2 + 1, scene` passes.
        if (!("play_sized_volume" == play_sized_volume.Name
            && 4 == ((System.Collections.ICollection)arguments).Count
            && ((Boo.Lang.Compiler.Ast.NodeCollection<Boo.Lang.Compiler.Ast.Expression>)arguments)[0] is Boo.Lang.Compiler.Ast.ReferenceExpression
            && ((Boo.Lang.Compiler.Ast.NodeCollection<Boo.Lang.Compiler.Ast.Expression>)arguments)[1] is Boo.Lang.Compiler.Ast.ReferenceExpression
            && ((Boo.Lang.Compiler.Ast.NodeCollection<Boo.Lang.Compiler.Ast.Expression>)arguments)[2] is Boo.Lang.Compiler.Ast.Expression
            && ((Boo.Lang.Compiler.Ast.NodeCollection<Boo.Lang.Compiler.Ast.Expression>)arguments)[3] is Boo.Lang.Compiler.Ast.ReferenceExpression))
        {
            throw new System.Exception("`play_sized_volume` macro invocation argument(s) did not match definition: `play_sized_volume((name as Boo.Lang.Compiler.Ast.ReferenceExpression), (volume as Boo.Lang.Compiler.Ast.ReferenceExpression), (pri as Boo.Lang.Compiler.Ast.Expression), (sceneSounds as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
        }
        Boo.Lang.Compiler.Ast.ReferenceExpression name = (Boo.Lang.Compiler.Ast.ReferenceExpression)((Boo.Lang.Compiler.Ast.NodeCollection<Boo.Lang.Compiler.Ast.Expression>)arguments)[0];
        Boo.Lang.Compiler.Ast.ReferenceExpression volume = (Boo.Lang.Compiler.Ast.ReferenceExpression)((Boo.Lang.Compiler.Ast.NodeCollection<Boo.Lang.Compiler.Ast.Expression>)arguments)[1];
        Boo.Lang.Compiler.Ast.Expression pri = ((Boo.Lang.Compiler.Ast.NodeCollection<Boo.Lang.Compiler.Ast.Expression>)arguments)[2];
        Boo.Lang.Compiler.Ast.ReferenceExpression sceneSounds = (Boo.Lang.Compiler.Ast.ReferenceExpression)((Boo.Lang.Compiler.Ast.NodeCollection<Boo.Lang.Compiler.Ast.Expression>)arguments)[3];
        // Only the first argument's Name is reused: for `step` the four references are
        // `stepSmall`, `stepMedium`, `stepLarge` and `stepLong`.
        Boo.Lang.Compiler.Ast.ReferenceExpression small = new Boo.Lang.Compiler.Ast.ReferenceExpression(name.Name + "Small");
        Boo.Lang.Compiler.Ast.ReferenceExpression medium = new Boo.Lang.Compiler.Ast.ReferenceExpression(name.Name + "Medium");
        Boo.Lang.Compiler.Ast.ReferenceExpression large = new Boo.Lang.Compiler.Ast.ReferenceExpression(name.Name + "Large");
        Boo.Lang.Compiler.Ast.ReferenceExpression longSound = new Boo.Lang.Compiler.Ast.ReferenceExpression(name.Name + "Long");
        // Created with empty lexical info, as are the nodes built in PlayVolume.
        Boo.Lang.Compiler.Ast.MacroStatement sized = new Boo.Lang.Compiler.Ast.MacroStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        sized.Name = "sized";
        Boo.Lang.Compiler.Ast.Block body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        // Fixed order Small, Medium, Large, Long; the body's statements follow it.
        Boo.Lang.Compiler.Ast.Statement[] statements = new Boo.Lang.Compiler.Ast.Statement[4];
        // The same volume, pri and sceneSounds nodes are handed to all four PlayVolume calls.
        statements[0] = Boo.Lang.Compiler.Ast.Statement.Lift(PlayVolume(small, volume, pri, sceneSounds));
        statements[1] = Boo.Lang.Compiler.Ast.Statement.Lift(PlayVolume(medium, volume, pri, sceneSounds));
        statements[2] = Boo.Lang.Compiler.Ast.Statement.Lift(PlayVolume(large, volume, pri, sceneSounds));
        statements[3] = Boo.Lang.Compiler.Ast.Statement.Lift(PlayVolume(longSound, volume, pri, sceneSounds));
        body.Statements = Boo.Lang.Compiler.Ast.StatementCollection.FromArray(statements);
        sized.Body = body;
        yield return sized;
    }
    /// <summary>
    /// Builds `play_volume audioSources.GetIdle(), sound, volume, pri, sceneSounds` with an empty
    /// body.
    /// </summary>
    private static Boo.Lang.Compiler.Ast.Statement PlayVolume(Boo.Lang.Compiler.Ast.ReferenceExpression sound, Boo.Lang.Compiler.Ast.ReferenceExpression volume, Boo.Lang.Compiler.Ast.Expression pri, Boo.Lang.Compiler.Ast.ReferenceExpression sceneSounds)
    {
        Boo.Lang.Compiler.Ast.MacroStatement playVolume = new Boo.Lang.Compiler.Ast.MacroStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        playVolume.Name = "play_volume";
        Boo.Lang.Compiler.Ast.MethodInvocationExpression getIdle = new Boo.Lang.Compiler.Ast.MethodInvocationExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        Boo.Lang.Compiler.Ast.MemberReferenceExpression getIdleMember = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        ((Boo.Lang.Compiler.Ast.ReferenceExpression)getIdleMember).Name = "GetIdle";
        Boo.Lang.Compiler.Ast.ReferenceExpression audioSources = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        // `audioSources` is a fixed identifier, resolved wherever the expansion is placed rather
        // than taken from the invocation.
        audioSources.Name = "audioSources";
        getIdleMember.Target = audioSources;
        getIdle.Target = getIdleMember;
        Boo.Lang.Compiler.Ast.Expression[] playArguments = new Boo.Lang.Compiler.Ast.Expression[5];
        // The GetIdle call comes first, ahead of the four passed-through arguments.
        playArguments[0] = getIdle;
        playArguments[1] = Boo.Lang.Compiler.Ast.Expression.Lift(sound);
        playArguments[2] = Boo.Lang.Compiler.Ast.Expression.Lift(volume);
        playArguments[3] = Boo.Lang.Compiler.Ast.Expression.Lift(pri);
        playArguments[4] = Boo.Lang.Compiler.Ast.Expression.Lift(sceneSounds);
        playVolume.Arguments = Boo.Lang.Compiler.Ast.ExpressionCollection.FromArray(playArguments);
        // An empty block is given instead of leaving the body unset.
        playVolume.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
        return playVolume;
    }
    protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement play_sized_volume)
    {
        // Always throws; this macro expands only through ExpandGeneratorImpl.
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'play_sized_volume' is using. Read BOO-1077 for more info.");
    }
}
