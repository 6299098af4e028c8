/*
 * Expands the Boo macro play_loop into a block of three generated statements that start a looping
 * sound. Play_loopMacro hands expansion to a nested generator whose enumerator checks the four
 * invocation arguments, builds one Block and yields it as its only item. The single-statement
 * expansion path only throws. The block assigns the first argument to __m_localAudio, sets its
 * loop member to true, and calls SoundConfig.play with that audio, the localSoundConfig member
 * named by the second argument, the priority and the scene sounds reference.
 */
#pragma warning disable 1591, 0169
using System;
using System.Collections.Generic;
using System.Collections;
using Boo.Lang.Compiler.Ast;
using Boo.Lang.Runtime;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Steps;
using Boo.Lang.Compiler.TypeSystem;
using Boo.Lang.Compiler.TypeSystem.Core;
using Boo.Lang.Compiler.TypeSystem.Generics;
using Boo.Lang.Compiler.TypeSystem.Services;
using Boo.Lang.Compiler.TypeSystem.Internal;
using Boo.Lang.Compiler.TypeSystem.Builders;

[Serializable]
public sealed class Play_loopMacro : LexicalInfoPreservingGeneratorMacro
{
    /// <summary>
    /// Holds the macro statement that one of this macro's enumerators most recently began
    /// expanding; it is set on each enumerator's first MoveNext.
    /// </summary>
    private Boo.Lang.Compiler.Ast.MacroStatement __macro;
    public Play_loopMacro()
    {
    }
    /// <summary>
    /// A null context is rejected, so a macro built through this constructor always has one.
    /// </summary>
    public Play_loopMacro(Boo.Lang.Compiler.CompilerContext context) : base(context)
    {
        if ((object) context == null)
        {
            throw new ArgumentNullException("context");
        }
    }
    /// <summary>
    /// Returns an unstarted generator; each enumeration creates a new enumerator, so the block is
    /// rebuilt every time the result is enumerated.
    /// </summary>
    protected override IEnumerable<Node> ExpandGeneratorImpl(MacroStatement play_loop)
    {
        return new PlayLoopGenerator(play_loop, this);
    }
    /// <summary>
    /// Always throws, so play_loop expands only through ExpandGeneratorImpl.
    /// </summary>
    protected override Statement ExpandImpl(MacroStatement play_loop)
    {
        throw new NotImplementedException("Boo installed version is older than the new macro syntax 'play_loop' is using. Read BOO-1077 for more info.");
    }
    /// <summary>
    /// Keeps the macro statement and owning macro so GetEnumerator can hand both to every new
    /// enumerator.
    /// </summary>
    [Serializable]
    internal sealed class PlayLoopGenerator : Boo.Lang.GenericGenerator<Node>
    {
        internal Boo.Lang.Compiler.Ast.MacroStatement macro;
        internal Play_loopMacro owner;
        public PlayLoopGenerator(MacroStatement play_loop, Play_loopMacro self_)
        {
            macro = play_loop;
            owner = self_;
        }
        public override System.Collections.Generic.IEnumerator<Boo.Lang.Compiler.Ast.Node> GetEnumerator()
        {
            return new PlayLoopEnumerator(macro, owner);
        }
        /// <summary>
        /// Each AST node built during MoveNext is kept in a field, so the pieces of the yielded
        /// block stay referenced by the enumerator.
        /// </summary>
        [Serializable]
        internal sealed class PlayLoopEnumerator : Boo.Lang.GenericGeneratorEnumerator<Node>, System.Collections.IEnumerator
        {
            internal Boo.Lang.Compiler.Ast.MacroStatement matchSubject;
            internal Boo.Lang.Compiler.Ast.MacroStatement matchedMacro;
            internal Boo.Lang.Compiler.Ast.Expression localAudio;
            internal Boo.Lang.Compiler.Ast.ReferenceExpression soundName;
            internal Boo.Lang.Compiler.Ast.Expression priority;
            internal Boo.Lang.Compiler.Ast.ReferenceExpression sceneSounds;
            internal Boo.Lang.Compiler.Ast.ReferenceExpression assignTarget;
            internal Boo.Lang.Compiler.Ast.BinaryExpression assignLocalAudio;
            internal Boo.Lang.Compiler.Ast.ReferenceExpression loopTarget;
            internal Boo.Lang.Compiler.Ast.MemberReferenceExpression loopMember;
            internal Boo.Lang.Compiler.Ast.BoolLiteralExpression trueLiteral;
            internal Boo.Lang.Compiler.Ast.BinaryExpression assignLoop;
            internal Boo.Lang.Compiler.Ast.ReferenceExpression soundConfigReference;
            internal Boo.Lang.Compiler.Ast.MemberReferenceExpression playMember;
            internal Boo.Lang.Compiler.Ast.ReferenceExpression localAudioArgument;
            internal Boo.Lang.Compiler.Ast.ReferenceExpression localSoundConfigReference;
            internal Boo.Lang.Compiler.Ast.MethodInvocationExpression playInvocation;
            internal Boo.Lang.Compiler.Ast.Block block;
            internal Boo.Lang.Compiler.Ast.MacroStatement macro;
            internal Play_loopMacro owner;
            public PlayLoopEnumerator(MacroStatement play_loop, Play_loopMacro self_)
            {
                macro = play_loop;
                owner = self_;
            }
            /// <summary>
            /// A one-item state machine. The starting state validates, builds and yields the block
            /// with state 2. State 2 runs YieldDefault(1) and ends, and state 1 returns false at
            /// once.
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
                // A null macro only fails here on the first MoveNext, not when the generator is
                // made.
                if ((object) macro == null)
                {
                    throw new System.ArgumentNullException("play_loop");
                }
                owner.__macro = macro;
                matchSubject = macro;
                matchedMacro = matchSubject;
                // The invocation must be named play_loop with exactly four arguments, the second
                // and fourth being plain references. Any other shape throws, and the message shows
                // the expected signature.
                if (matchedMacro == null
                    || matchedMacro.Name != "play_loop"
                    || matchedMacro.Arguments.Count != 4
                    || !(matchedMacro.Arguments[0] is Expression)
                    || !(matchedMacro.Arguments[1] is ReferenceExpression)
                    || !(matchedMacro.Arguments[2] is Expression)
                    || !(matchedMacro.Arguments[3] is ReferenceExpression))
                {
                    throw new System.Exception("`play_loop` macro invocation argument(s) did not match definition: `play_loop((localAudio as Boo.Lang.Compiler.Ast.Expression), (name as Boo.Lang.Compiler.Ast.ReferenceExpression), (pri as Boo.Lang.Compiler.Ast.Expression), (sceneSounds as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
                }
                localAudio = matchedMacro.Arguments[0];
                soundName = (ReferenceExpression) matchedMacro.Arguments[1];
                priority = matchedMacro.Arguments[2];
                sceneSounds = (ReferenceExpression) matchedMacro.Arguments[3];

                // The assignment statement must come first, because the loop flag and the play
                // call both read __m_localAudio.
                block = new Block(LexicalInfo.Empty);
                Statement[] statements = new Statement[3];

                // First statement: __m_localAudio = localAudio argument.
                assignLocalAudio = new BinaryExpression(LexicalInfo.Empty);
                assignLocalAudio.Operator = BinaryOperatorType.Assign;
                assignTarget = new ReferenceExpression(LexicalInfo.Empty);
                assignTarget.Name = "__m_localAudio";
                assignLocalAudio.Left = assignTarget;
                assignLocalAudio.Right = Expression.Lift(localAudio);
                statements[0] = Statement.Lift((Expression) assignLocalAudio);

                // Second statement: __m_localAudio.loop = true, set before play is called.
                assignLoop = new BinaryExpression(LexicalInfo.Empty);
                assignLoop.Operator = BinaryOperatorType.Assign;
                loopMember = new MemberReferenceExpression(LexicalInfo.Empty);
                loopMember.Name = "loop";
                loopTarget = new ReferenceExpression(LexicalInfo.Empty);
                loopTarget.Name = "__m_localAudio";
                loopMember.Target = loopTarget;
                assignLoop.Left = loopMember;
                trueLiteral = new BoolLiteralExpression(LexicalInfo.Empty);
                trueLiteral.Value = true;
                assignLoop.Right = trueLiteral;
                statements[1] = Statement.Lift((Expression) assignLoop);

                // Third statement: a SoundConfig.play call with four arguments. Their position in
                // the array fixes which parameter receives each value.
                playInvocation = new MethodInvocationExpression(LexicalInfo.Empty);
                playMember = new MemberReferenceExpression(LexicalInfo.Empty);
                playMember.Name = "play";
                soundConfigReference = new ReferenceExpression(LexicalInfo.Empty);
                soundConfigReference.Name = "SoundConfig";
                playMember.Target = soundConfigReference;
                playInvocation.Target = playMember;
                Expression[] arguments = new Expression[4];
                localAudioArgument = new ReferenceExpression(LexicalInfo.Empty);
                localAudioArgument.Name = "__m_localAudio";
                arguments[0] = localAudioArgument;
                localSoundConfigReference = new ReferenceExpression(LexicalInfo.Empty);
                localSoundConfigReference.Name = "localSoundConfig";
                // The name argument's text is used directly as the member name, with no suffix.
                // For play_loop(src, music, 3, sounds) this argument becomes
                // localSoundConfig.music.
                arguments[1] = new MemberReferenceExpression((Expression) localSoundConfigReference, CodeSerializer.LiftName(soundName.Name));
                arguments[2] = Expression.Lift(priority);
                arguments[3] = Expression.Lift((Expression) sceneSounds);
                playInvocation.Arguments = ExpressionCollection.FromArray(arguments);
                statements[2] = Statement.Lift((Expression) playInvocation);

                // For play_loop(src, music, 3, sounds) the block reads: __m_localAudio = src;
                // __m_localAudio.loop = true; SoundConfig.play(__m_localAudio,
                // localSoundConfig.music, 3, sounds).
                block.Statements = StatementCollection.FromArray(statements);
                // Yields the block as the only item and records state 2, so the next MoveNext
                // finishes the sequence.
                return Yield(2, (Node) block);
            }
        }
    }
}
