/*
 * Rewrites three sound macro statements, fade_out, fade_in and play_charge, into one call on
 * SoundConfig each. Each macro class hands its statement to a generator, and that generator
 * creates a fresh enumerator. On its first MoveNext the enumerator checks the statement's name and
 * the count and kinds of its arguments. It then builds the call expression and yields it as the
 * only node. A statement whose shape does not match throws an exception that quotes the expected
 * signature. The only shared state is the owning macro's __macro field, which each enumerator sets
 * to the statement it is expanding.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Compiler.Ast;
using Boo.Lang.Runtime;

/// <summary>
/// Expands `fade_out audio` into `SoundConfig.fade_out(gameObject, audio)`.
/// </summary>
[System.Serializable]
public sealed class Fade_outMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
{
    /// <summary>
    /// Written by the enumerator when an expansion starts, so it holds the most recent statement
    /// this instance expanded; nothing in these classes reads it.
    /// </summary>
    MacroStatement __macro;
    public Fade_outMacro()
    {
    }
    /// <summary>
    /// A null context is rejected here, before anything is expanded.
    /// </summary>
    public Fade_outMacro(Boo.Lang.Compiler.CompilerContext context) : base (context)
    {
        if (null == context) throw new System.ArgumentNullException("context");
    }
    /// <summary>
    /// Nothing is checked until the returned sequence is enumerated, so a mismatched statement
    /// fails at that point rather than here.
    /// </summary>
    override protected System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(MacroStatement fade_out)
    {
        return new FadeOutGenerator(fade_out, this);
    }
    /// <summary>
    /// Holds the statement and owner so that each GetEnumerator call can start an independent
    /// expansion.
    /// </summary>
    [System.Serializable]
    internal sealed class FadeOutGenerator : Boo.Lang.GenericGenerator<Boo.Lang.Compiler.Ast.Node>
    {
        internal MacroStatement fadeOut;
        internal Fade_outMacro owner;
        public FadeOutGenerator(MacroStatement fade_out, Fade_outMacro self_)
        {
            fadeOut = fade_out;
            owner = self_;
        }
        /// <summary>
        /// A new enumerator per call means enumerating twice repeats the match and builds a second,
        /// separate call node.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<Boo.Lang.Compiler.Ast.Node> GetEnumerator()
        {
            return new FadeOutEnumerator(fadeOut, owner);
        }
        /// <summary>
        /// Keeps the pieces of the match and the nodes it builds as fields so they survive between
        /// MoveNext calls.
        /// </summary>
        [System.Serializable]
        internal sealed class FadeOutEnumerator : Boo.Lang.GenericGeneratorEnumerator<Boo.Lang.Compiler.Ast.Node>, System.Collections.IEnumerator
        {
            internal MacroStatement matchedNode;
            internal MacroStatement macroStatement;
            internal Expression localAudio;
            internal ReferenceExpression soundConfigReference;
            internal MemberReferenceExpression methodReference;
            internal ReferenceExpression gameObjectReference;
            internal MethodInvocationExpression invocation;
            internal MacroStatement fadeOut;
            internal Fade_outMacro owner;
            public FadeOutEnumerator(MacroStatement fade_out, Fade_outMacro self_)
            {
                fadeOut = fade_out;
                owner = self_;
            }
            /// <summary>
            /// State 1 means finished. State 2 means the call was already yielded, so the next call
            /// moves to state 1 and ends. Any other state runs the matching and yields one node.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        YieldDefault(1);
                        return false;
                }
                // A null statement is reported under the macro's parameter name, matching what a
                // direct argument check would show.
                if (null == fadeOut) throw new System.ArgumentNullException("fade_out");
                owner.__macro = fadeOut;
                matchedNode = fadeOut;
                if (matchedNode is MacroStatement)
                {
                    macroStatement = matchedNode;
                    // The rule is exactly one argument, and the name must be fade_out; zero or two
                    // arguments fall through to the exception below.
                    if ("fade_out" == macroStatement.Name && 1 == macroStatement.Arguments.Count && macroStatement.Arguments[0] is Expression)
                    {
                        // The single argument can be any expression, such as a name, a field
                        // access or a call; it is passed through unchanged in meaning.
                        localAudio = macroStatement.Arguments[0];
                        invocation = new MethodInvocationExpression(LexicalInfo.Empty);
                        methodReference = new MemberReferenceExpression(LexicalInfo.Empty);
                        methodReference.Name = "fade_out";
                        soundConfigReference = new ReferenceExpression(LexicalInfo.Empty);
                        soundConfigReference.Name = "SoundConfig";
                        methodReference.Target = soundConfigReference;
                        invocation.Target = methodReference;
                        gameObjectReference = new ReferenceExpression(LexicalInfo.Empty);
                        gameObjectReference.Name = "gameObject";
                        // `gameObject` is only a name here and is resolved where the call is
                        // inserted. For `fade_out src` the result is
                        // `SoundConfig.fade_out(gameObject, src)`.
                        invocation.Arguments = ExpressionCollection.FromArray(new Expression[]{gameObjectReference, Expression.Lift(localAudio)});
                        // Stores state 2 and returns true with the call as Current, so this
                        // enumerator yields exactly one node.
                        return Yield(2, invocation);
                    }
                }
                // Reached for a wrong name or a wrong argument count or kind.
                throw new System.Exception("`fade_out` macro invocation argument(s) did not match definition: `fade_out((localAudio as Boo.Lang.Compiler.Ast.Expression))`");
            }
        }
    }
    override protected Boo.Lang.Compiler.Ast.Statement ExpandImpl(MacroStatement fade_out)
    {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'fade_out' is using. Read BOO-1077 for more info.");
    }
}

/// <summary>
/// Expands `fade_in audio, name, pri, sceneSounds` into a SoundConfig.fade_in call that also passes
/// gameObject and looks the sound up on localSoundConfig.
/// </summary>
[System.Serializable]
public sealed class Fade_inMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
{
    MacroStatement __macro;
    public Fade_inMacro()
    {
    }
    /// <summary>
    /// Same null check as the other macros' context constructors.
    /// </summary>
    public Fade_inMacro(Boo.Lang.Compiler.CompilerContext context) : base (context)
    {
        if (null == context) throw new System.ArgumentNullException("context");
    }
    /// <summary>
    /// The work happens lazily in FadeInEnumerator.MoveNext.
    /// </summary>
    override protected System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(MacroStatement fade_in)
    {
        return new FadeInGenerator(fade_in, this);
    }
    [System.Serializable]
    internal sealed class FadeInGenerator : Boo.Lang.GenericGenerator<Boo.Lang.Compiler.Ast.Node>
    {
        internal MacroStatement fadeIn;
        internal Fade_inMacro owner;
        public FadeInGenerator(MacroStatement fade_in, Fade_inMacro self_)
        {
            fadeIn = fade_in;
            owner = self_;
        }
        /// <summary>
        /// A fresh enumerator each time, so every enumeration rebuilds the call.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<Boo.Lang.Compiler.Ast.Node> GetEnumerator()
        {
            return new FadeInEnumerator(fadeIn, owner);
        }
        [System.Serializable]
        internal sealed class FadeInEnumerator : Boo.Lang.GenericGeneratorEnumerator<Boo.Lang.Compiler.Ast.Node>, System.Collections.IEnumerator
        {
            internal MacroStatement matchedNode;
            internal MacroStatement macroStatement;
            internal Expression localAudio;
            internal ReferenceExpression soundName;
            internal Expression priority;
            internal ReferenceExpression sceneSounds;
            internal ReferenceExpression soundConfigReference;
            internal MemberReferenceExpression methodReference;
            internal ReferenceExpression gameObjectReference;
            internal ReferenceExpression localSoundConfigReference;
            internal MethodInvocationExpression invocation;
            internal MacroStatement fadeIn;
            internal Fade_inMacro owner;
            public FadeInEnumerator(MacroStatement fade_in, Fade_inMacro self_)
            {
                fadeIn = fade_in;
                owner = self_;
            }
            /// <summary>
            /// Same state handling as the fade_out enumerator: state 2 ends the sequence after the
            /// single yielded call.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        YieldDefault(1);
                        return false;
                }
                if (null == fadeIn) throw new System.ArgumentNullException("fade_in");
                owner.__macro = fadeIn;
                matchedNode = fadeIn;
                if (matchedNode is MacroStatement)
                {
                    macroStatement = matchedNode;
                    // All four arguments are required. The second and fourth must be plain names,
                    // so `fade_in a, cfg.music, 1, s` with a dotted second argument does not match
                    // and throws.
                    if ("fade_in" == macroStatement.Name && 4 == macroStatement.Arguments.Count && macroStatement.Arguments[0] is Expression && macroStatement.Arguments[1] is ReferenceExpression && macroStatement.Arguments[2] is Expression && macroStatement.Arguments[3] is ReferenceExpression)
                    {
                        localAudio = macroStatement.Arguments[0];
                        // Only the Name of this argument is used, to pick a member of
                        // localSoundConfig; the reference node itself is not put into the output.
                        soundName = (ReferenceExpression)macroStatement.Arguments[1];
                        priority = macroStatement.Arguments[2];
                        // Must be a bare name, but it is then passed on as an ordinary expression
                        // argument.
                        sceneSounds = (ReferenceExpression)macroStatement.Arguments[3];
                        invocation = new MethodInvocationExpression(LexicalInfo.Empty);
                        methodReference = new MemberReferenceExpression(LexicalInfo.Empty);
                        methodReference.Name = "fade_in";
                        soundConfigReference = new ReferenceExpression(LexicalInfo.Empty);
                        soundConfigReference.Name = "SoundConfig";
                        methodReference.Target = soundConfigReference;
                        invocation.Target = methodReference;
                        gameObjectReference = new ReferenceExpression(LexicalInfo.Empty);
                        gameObjectReference.Name = "gameObject";
                        localSoundConfigReference = new ReferenceExpression(LexicalInfo.Empty);
                        localSoundConfigReference.Name = "localSoundConfig";
                        // For `fade_in src, music, 2, sounds` this builds
                        // `SoundConfig.fade_in(gameObject, src, localSoundConfig.music, 2,
                        // sounds)`. The argument order here fixes the order the called method
                        // receives.
                        invocation.Arguments = ExpressionCollection.FromArray(new Expression[]{gameObjectReference, Expression.Lift(localAudio), new MemberReferenceExpression(localSoundConfigReference, CodeSerializer.LiftName(soundName.Name)), Expression.Lift(priority), Expression.Lift((Expression)sceneSounds)});
                        return Yield(2, invocation);
                    }
                }
                // Raised when any of the four positional checks fails, naming each expected
                // argument kind.
                throw new System.Exception("`fade_in` macro invocation argument(s) did not match definition: `fade_in((localAudio as Boo.Lang.Compiler.Ast.Expression), (name as Boo.Lang.Compiler.Ast.ReferenceExpression), (pri as Boo.Lang.Compiler.Ast.Expression), (sceneSounds as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
            }
        }
    }
    override protected Boo.Lang.Compiler.Ast.Statement ExpandImpl(MacroStatement fade_in)
    {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'fade_in' is using. Read BOO-1077 for more info.");
    }
}

/// <summary>
/// Expands `play_charge audio, name, charge, pri, sceneSounds` into `SoundConfig.play` using a
/// sound name with Charge appended. Unlike the fade macros it passes no gameObject.
/// </summary>
[System.Serializable]
public sealed class Play_chargeMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
{
    MacroStatement __macro;
    public Play_chargeMacro()
    {
    }
    /// <summary>
    /// A null context is rejected.
    /// </summary>
    public Play_chargeMacro(Boo.Lang.Compiler.CompilerContext context) : base (context)
    {
        if (null == context) throw new System.ArgumentNullException("context");
    }
    /// <summary>
    /// Returns a generator; the shape check is deferred until enumeration.
    /// </summary>
    override protected System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(MacroStatement play_charge)
    {
        return new PlayChargeGenerator(play_charge, this);
    }
    [System.Serializable]
    internal sealed class PlayChargeGenerator : Boo.Lang.GenericGenerator<Boo.Lang.Compiler.Ast.Node>
    {
        internal MacroStatement playCharge;
        internal Play_chargeMacro owner;
        public PlayChargeGenerator(MacroStatement play_charge, Play_chargeMacro self_)
        {
            playCharge = play_charge;
            owner = self_;
        }
        /// <summary>
        /// Each enumeration starts over with a new enumerator.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<Boo.Lang.Compiler.Ast.Node> GetEnumerator()
        {
            return new PlayChargeEnumerator(playCharge, owner);
        }
        [System.Serializable]
        internal sealed class PlayChargeEnumerator : Boo.Lang.GenericGeneratorEnumerator<Boo.Lang.Compiler.Ast.Node>, System.Collections.IEnumerator
        {
            internal MacroStatement matchedNode;
            internal MacroStatement macroStatement;
            internal Expression localAudio;
            internal ReferenceExpression soundName;
            internal ReferenceExpression charge;
            internal Expression priority;
            internal ReferenceExpression sceneSounds;
            internal string chargeSoundName;
            internal ReferenceExpression soundConfigReference;
            internal MemberReferenceExpression methodReference;
            internal ReferenceExpression localSoundConfigReference;
            internal MethodInvocationExpression invocation;
            internal MacroStatement playCharge;
            internal Play_chargeMacro owner;
            public PlayChargeEnumerator(MacroStatement play_charge, Play_chargeMacro self_)
            {
                playCharge = play_charge;
                owner = self_;
            }
            /// <summary>
            /// Yields one call and then ends, using the same state steps as the two fade
            /// enumerators.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        YieldDefault(1);
                        return false;
                }
                if (null == playCharge) throw new System.ArgumentNullException("play_charge");
                owner.__macro = playCharge;
                matchedNode = playCharge;
                if (matchedNode is MacroStatement)
                {
                    macroStatement = matchedNode;
                    // Exactly five arguments are required, and the second, third and fifth must be
                    // simple names.
                    if ("play_charge" == macroStatement.Name && 5 == macroStatement.Arguments.Count && macroStatement.Arguments[0] is Expression && macroStatement.Arguments[1] is ReferenceExpression && macroStatement.Arguments[2] is ReferenceExpression && macroStatement.Arguments[3] is Expression && macroStatement.Arguments[4] is ReferenceExpression)
                    {
                        localAudio = macroStatement.Arguments[0];
                        soundName = (ReferenceExpression)macroStatement.Arguments[1];
                        // Unlike the sound name, the charge reference is passed through as an
                        // argument expression, not used only for its text.
                        charge = (ReferenceExpression)macroStatement.Arguments[2];
                        priority = macroStatement.Arguments[3];
                        sceneSounds = (ReferenceExpression)macroStatement.Arguments[4];
                        // Joins the strings, so a name of `jump` becomes `jumpCharge`. That member
                        // of localSoundConfig must exist wherever the call lands.
                        chargeSoundName = RuntimeServices.op_Addition(soundName.Name, "Charge");
                        invocation = new MethodInvocationExpression(LexicalInfo.Empty);
                        methodReference = new MemberReferenceExpression(LexicalInfo.Empty);
                        // This macro calls the general play method rather than a charge-specific
                        // one; the suffixed sound name is what separates the charge sound.
                        methodReference.Name = "play";
                        soundConfigReference = new ReferenceExpression(LexicalInfo.Empty);
                        soundConfigReference.Name = "SoundConfig";
                        methodReference.Target = soundConfigReference;
                        invocation.Target = methodReference;
                        localSoundConfigReference = new ReferenceExpression(LexicalInfo.Empty);
                        localSoundConfigReference.Name = "localSoundConfig";
                        // For `play_charge src, jump, power, 1, sounds` this gives
                        // `SoundConfig.play(src, localSoundConfig.jumpCharge, power, 1, sounds)`.
                        invocation.Arguments = ExpressionCollection.FromArray(new Expression[]{Expression.Lift(localAudio), new MemberReferenceExpression(localSoundConfigReference, CodeSerializer.LiftName(chargeSoundName)), Expression.Lift((Expression)charge), Expression.Lift(priority), Expression.Lift((Expression)sceneSounds)});
                        return Yield(2, invocation);
                    }
                }
                // Raised for a wrong name, a wrong argument count, or a non-name in any of the
                // three name positions.
                throw new System.Exception("`play_charge` macro invocation argument(s) did not match definition: `play_charge((localAudio as Boo.Lang.Compiler.Ast.Expression), (name as Boo.Lang.Compiler.Ast.ReferenceExpression), (charge as Boo.Lang.Compiler.Ast.ReferenceExpression), (pri as Boo.Lang.Compiler.Ast.Expression), (sceneSounds as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
            }
        }
    }
    override protected Boo.Lang.Compiler.Ast.Statement ExpandImpl(MacroStatement play_charge)
    {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'play_charge' is using. Read BOO-1077 for more info.");
    }
}
