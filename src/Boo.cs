/*
 * Defines four Boo macros that rewrite sound statements into method-call expressions at compile
 * time. Each generator checks the statement's name, argument count and node kinds, throwing on any
 * mismatch. It then builds one MethodInvocationExpression from new AST nodes and yields it as the
 * only replacement node. play and play_volume call SoundConfig.play and turn the bare sound name
 * into a member of localSoundConfig, while retain_sound and release_sound call Retain or Release
 * on that same member. SoundConfig and localSoundConfig are emitted as plain name references, so
 * they must resolve where the macro is used.
 */
using System;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;
using System.Collections.Generic;
using System.Collections;
using Boo.Lang.Compiler.TypeSystem;

/// <summary>
/// Expands a four-argument play statement, for example play audio, footstep, 2, sounds, into
/// SoundConfig.play(audio, localSoundConfig.footstep, 2, sounds).
/// </summary>
[System.Serializable]
public sealed class PlayMacro : LexicalInfoPreservingGeneratorMacro {
    private MacroStatement __macro;
    public PlayMacro() {
    }
    /// <summary>
    /// The parameterless constructor accepts no context, but this one rejects a null context before
    /// the base class sees it.
    /// </summary>
    public PlayMacro(CompilerContext context) : base(context) {
        if (null == context) throw new System.ArgumentNullException("context");
    }
    protected  override System.Collections.Generic.IEnumerable<Node> ExpandGeneratorImpl(MacroStatement play) {
        if (null == play) throw new System.ArgumentNullException("play");
        __macro = play;
        // Rejects a statement with another name, a count other than four, or a name or
        // scene-sounds argument that is not a bare identifier; a call such as play audio,
        // cfg.footstep, 2, sounds fails here because cfg.footstep is a member reference.
        if (play.Name != "play"
            || 4 != play.Arguments.Count
            || !(play.Arguments[0] is Expression)
            || !(play.Arguments[1] is ReferenceExpression)
            || !(play.Arguments[2] is Expression)
            || !(play.Arguments[3] is ReferenceExpression)) {
            throw new System.Exception("`play` macro invocation argument(s) did not match definition: `play((localAudio as Boo.Lang.Compiler.Ast.Expression), (name as Boo.Lang.Compiler.Ast.ReferenceExpression), (pri as Boo.Lang.Compiler.Ast.Expression), (sceneSounds as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
        }
        Expression localAudio = play.Arguments[0];
        ReferenceExpression name = (ReferenceExpression)play.Arguments[1];
        Expression pri = play.Arguments[2];
        ReferenceExpression sceneSounds = (ReferenceExpression)play.Arguments[3];

        // Nodes are built with empty lexical info, so any source position the generated call
        // carries has to come from elsewhere.
        MethodInvocationExpression invocation = new MethodInvocationExpression(LexicalInfo.Empty);
        MemberReferenceExpression method = new MemberReferenceExpression(LexicalInfo.Empty);
        method.Name = "play";
        ReferenceExpression soundConfig = new ReferenceExpression(LexicalInfo.Empty);
        soundConfig.Name = "SoundConfig";
        method.Target = soundConfig;
        invocation.Target = method;

        ReferenceExpression localSoundConfig = new ReferenceExpression(LexicalInfo.Empty);
        localSoundConfig.Name = "localSoundConfig";
        Expression[] arguments = new Expression[4];
        arguments[0] = Expression.Lift(localAudio);
        // The name argument is not passed through as written: only its text is kept and
        // re-targeted at localSoundConfig, so footstep becomes localSoundConfig.footstep.
        arguments[1] = new MemberReferenceExpression(localSoundConfig, CodeSerializer.LiftName(name.Name));
        arguments[2] = Expression.Lift(pri);
        arguments[3] = Expression.Lift((Expression)sceneSounds);
        invocation.Arguments = ExpressionCollection.FromArray(arguments);
        // A single node is yielded, so the macro statement is replaced by exactly one call
        // expression.
        yield return invocation;
    }
    /// <summary>
    /// Only the generator path produces output; any caller that uses the statement-returning
    /// expansion gets an exception instead.
    /// </summary>
    protected override Statement ExpandImpl(MacroStatement play) {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'play' is using. Read BOO-1077 for more info.");
    }
}
/// <summary>
/// Same expansion as play, with a volume argument placed third: play_volume audio, footstep, 0.5,
/// 2, sounds becomes SoundConfig.play(audio, localSoundConfig.footstep, 0.5, 2, sounds).
/// </summary>
[System.Serializable]
public sealed class Play_volumeMacro : LexicalInfoPreservingGeneratorMacro {
    private MacroStatement __macro;
    public Play_volumeMacro() {
    }
    public Play_volumeMacro(CompilerContext context) : base(context) {
        if (null == context) throw new System.ArgumentNullException("context");
    }
    protected  override System.Collections.Generic.IEnumerable<Node> ExpandGeneratorImpl(MacroStatement play_volume) {
        if (null == play_volume) throw new System.ArgumentNullException("play_volume");
        __macro = play_volume;
        // Requires exactly five arguments, and the name and scene-sounds arguments must be bare
        // identifiers.
        if (play_volume.Name != "play_volume"
            || 5 != play_volume.Arguments.Count
            || !(play_volume.Arguments[0] is Expression)
            || !(play_volume.Arguments[1] is ReferenceExpression)
            || !(play_volume.Arguments[2] is Expression)
            || !(play_volume.Arguments[3] is Expression)
            || !(play_volume.Arguments[4] is ReferenceExpression)) {
            throw new System.Exception("`play_volume` macro invocation argument(s) did not match definition: `play_volume((localAudio as Boo.Lang.Compiler.Ast.Expression), (name as Boo.Lang.Compiler.Ast.ReferenceExpression), (volume as Boo.Lang.Compiler.Ast.Expression), (pri as Boo.Lang.Compiler.Ast.Expression), (sceneSounds as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
        }
        Expression localAudio = play_volume.Arguments[0];
        ReferenceExpression name = (ReferenceExpression)play_volume.Arguments[1];
        Expression volume = play_volume.Arguments[2];
        Expression pri = play_volume.Arguments[3];
        ReferenceExpression sceneSounds = (ReferenceExpression)play_volume.Arguments[4];
        // Volume is narrowed further than the signature check: a variable name or a floating
        // literal such as 0.5 passes, but an integer literal such as 1 or an arithmetic expression
        // such as v * 2 throws an assertion failure.
        if (!(volume is ReferenceExpression || volume is DoubleLiteralExpression)) throw new Boo.Lang.Runtime.AssertionFailedException("(volume isa ReferenceExpression) or (volume isa DoubleLiteralExpression)");

        MethodInvocationExpression invocation = new MethodInvocationExpression(LexicalInfo.Empty);
        MemberReferenceExpression method = new MemberReferenceExpression(LexicalInfo.Empty);
        // The method name stays play, so the emitted call relies on a SoundConfig.play overload
        // that accepts five arguments.
        method.Name = "play";
        ReferenceExpression soundConfig = new ReferenceExpression(LexicalInfo.Empty);
        soundConfig.Name = "SoundConfig";
        method.Target = soundConfig;
        invocation.Target = method;

        ReferenceExpression localSoundConfig = new ReferenceExpression(LexicalInfo.Empty);
        localSoundConfig.Name = "localSoundConfig";
        // The argument order mirrors the macro's own order, with the rewritten name still second.
        Expression[] arguments = new Expression[5];
        arguments[0] = Expression.Lift(localAudio);
        arguments[1] = new MemberReferenceExpression(localSoundConfig, CodeSerializer.LiftName(name.Name));
        arguments[2] = Expression.Lift(volume);
        arguments[3] = Expression.Lift(pri);
        arguments[4] = Expression.Lift((Expression)sceneSounds);
        invocation.Arguments = ExpressionCollection.FromArray(arguments);
        yield return invocation;
    }
    protected override Statement ExpandImpl(MacroStatement play_volume) {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'play_volume' is using. Read BOO-1077 for more info.");
    }
}
/// <summary>
/// Expands retain_sound footstep into localSoundConfig.footstep.Retain().
/// </summary>
[System.Serializable]
public sealed class Retain_soundMacro : LexicalInfoPreservingGeneratorMacro {
    private MacroStatement __macro;
    public Retain_soundMacro() {
    }
    public Retain_soundMacro(CompilerContext context) : base(context) {
        if (null == context) throw new System.ArgumentNullException("context");
    }
    protected  override System.Collections.Generic.IEnumerable<Node> ExpandGeneratorImpl(MacroStatement retain_sound) {
        if (null == retain_sound) throw new System.ArgumentNullException("retain_sound");
        __macro = retain_sound;
        // Exactly one bare identifier is accepted; a literal or dotted name throws.
        if (retain_sound.Name != "retain_sound"
            || 1 != retain_sound.Arguments.Count
            || !(retain_sound.Arguments[0] is ReferenceExpression)) {
            throw new System.Exception("`retain_sound` macro invocation argument(s) did not match definition: `retain_sound((name as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
        }
        ReferenceExpression name = (ReferenceExpression)retain_sound.Arguments[0];

        MethodInvocationExpression invocation = new MethodInvocationExpression(LexicalInfo.Empty);
        MemberReferenceExpression method = new MemberReferenceExpression(LexicalInfo.Empty);
        method.Name = "Retain";
        ReferenceExpression localSoundConfig = new ReferenceExpression(LexicalInfo.Empty);
        localSoundConfig.Name = "localSoundConfig";
        // The localSoundConfig member becomes the call target, and no arguments are ever added, so
        // Retain is invoked with an empty argument list.
        method.Target = new MemberReferenceExpression(localSoundConfig, CodeSerializer.LiftName(name.Name));
        invocation.Target = method;
        yield return invocation;
    }
    /// <summary>
    /// As with the other macros, only the generator form of expansion is supported.
    /// </summary>
    protected override Statement ExpandImpl(MacroStatement retain_sound) {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'retain_sound' is using. Read BOO-1077 for more info.");
    }
}
/// <summary>
/// Expands release_sound footstep into localSoundConfig.footstep.Release(), the counterpart to
/// retain_sound.
/// </summary>
[System.Serializable]
public sealed class Release_soundMacro : LexicalInfoPreservingGeneratorMacro {
    private MacroStatement __macro;
    public Release_soundMacro() {
    }
    public Release_soundMacro(CompilerContext context) : base(context) {
        if (null == context) throw new System.ArgumentNullException("context");
    }
    protected  override System.Collections.Generic.IEnumerable<Node> ExpandGeneratorImpl(MacroStatement release_sound) {
        if (null == release_sound) throw new System.ArgumentNullException("release_sound");
        __macro = release_sound;
        // Validation matches retain_sound: the statement name must be release_sound, with a single
        // identifier argument.
        if (release_sound.Name != "release_sound"
            || 1 != release_sound.Arguments.Count
            || !(release_sound.Arguments[0] is ReferenceExpression)) {
            throw new System.Exception("`release_sound` macro invocation argument(s) did not match definition: `release_sound((name as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
        }
        ReferenceExpression name = (ReferenceExpression)release_sound.Arguments[0];

        MethodInvocationExpression invocation = new MethodInvocationExpression(LexicalInfo.Empty);
        MemberReferenceExpression method = new MemberReferenceExpression(LexicalInfo.Empty);
        method.Name = "Release";
        ReferenceExpression localSoundConfig = new ReferenceExpression(LexicalInfo.Empty);
        localSoundConfig.Name = "localSoundConfig";
        // The target is built the same way as in retain_sound, so both macros address the same
        // localSoundConfig member for a given name.
        method.Target = new MemberReferenceExpression(localSoundConfig, CodeSerializer.LiftName(name.Name));
        invocation.Target = method;
        yield return invocation;
    }
    /// <summary>
    /// Throws rather than expanding, leaving the generator as the only working path.
    /// </summary>
    protected override Statement ExpandImpl(MacroStatement release_sound) {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'release_sound' is using. Read BOO-1077 for more info.");
    }
}
