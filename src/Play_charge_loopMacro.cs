/*
 * Expands the Boo macro play_charge_loop into a block of three generated statements that start a
 * looping charge sound. The macro class hands expansion to a nested generator, whose enumerator
 * checks the five invocation arguments, then builds one Block and yields it as its only item. The
 * single-statement expansion path only throws. The generated block stores the first argument in
 * __m_localAudio and sets its loop member to true. It then calls SoundConfig.play with that audio,
 * the localSoundConfig member named by the second argument plus "Charge", the charge argument, two
 * single-precision 1 literals, the priority and the scene sounds reference.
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
public sealed class Play_charge_loopMacro : LexicalInfoPreservingGeneratorMacro
{
    /// <summary>
    /// Holds the macro statement that one of this macro's enumerators most recently began
    /// expanding; each enumerator assigns it on its first MoveNext.
    /// </summary>
    private Boo.Lang.Compiler.Ast.MacroStatement __macro;
    public Play_charge_loopMacro()
    {
    }
    /// <summary>
    /// A null context is rejected here, so a macro built through this constructor always has one.
    /// </summary>
    public Play_charge_loopMacro(Boo.Lang.Compiler.CompilerContext context) : base(context)
    {
        if ((object) context == null)
        {
            throw new ArgumentNullException("context");
        }
    }
    /// <summary>
    /// Returns a generator that has not run yet; each enumeration of it creates a fresh enumerator,
    /// so the block is built anew every time the result is enumerated.
    /// </summary>
    protected override IEnumerable<Node> ExpandGeneratorImpl(MacroStatement play_charge_loop)
    {
        return new PlayChargeLoopGenerator(play_charge_loop, this);
    }
    /// <summary>
    /// Always throws, so play_charge_loop can only be expanded through ExpandGeneratorImpl.
    /// </summary>
    protected override Statement ExpandImpl(MacroStatement play_charge_loop)
    {
        throw new NotImplementedException("Boo installed version is older than the new macro syntax 'play_charge_loop' is using. Read BOO-1077 for more info.");
    }
    /// <summary>
    /// Keeps the macro statement and the owning macro so that GetEnumerator can pass both to every
    /// new enumerator.
    /// </summary>
    [Serializable]
    internal sealed class PlayChargeLoopGenerator : Boo.Lang.GenericGenerator<Node>
    {
        internal Boo.Lang.Compiler.Ast.MacroStatement macro;
        internal Play_charge_loopMacro owner;
        public PlayChargeLoopGenerator(MacroStatement play_charge_loop, Play_charge_loopMacro self_)
        {
            macro = play_charge_loop;
            owner = self_;
        }
        public override System.Collections.Generic.IEnumerator<Boo.Lang.Compiler.Ast.Node> GetEnumerator()
        {
            return new PlayChargeLoopEnumerator(macro, owner);
        }
        /// <summary>
        /// Each AST node built during MoveNext is stored in a field here rather than a local, so
        /// the parts of the yielded block stay referenced by the enumerator.
        /// </summary>
        [Serializable]
        internal sealed class PlayChargeLoopEnumerator : Boo.Lang.GenericGeneratorEnumerator<Node>, System.Collections.IEnumerator
        {
            internal Boo.Lang.Compiler.Ast.MacroStatement matchSubject;
            internal Boo.Lang.Compiler.Ast.MacroStatement matchedMacro;
            internal Boo.Lang.Compiler.Ast.Expression localAudio;
            internal Boo.Lang.Compiler.Ast.ReferenceExpression soundName;
            internal Boo.Lang.Compiler.Ast.ReferenceExpression charge;
            internal Boo.Lang.Compiler.Ast.Expression priority;
            internal Boo.Lang.Compiler.Ast.ReferenceExpression sceneSounds;
            internal string chargeSoundName;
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
            internal Boo.Lang.Compiler.Ast.DoubleLiteralExpression firstOneLiteral;
            internal Boo.Lang.Compiler.Ast.DoubleLiteralExpression secondOneLiteral;
            internal Boo.Lang.Compiler.Ast.MethodInvocationExpression playInvocation;
            internal Boo.Lang.Compiler.Ast.Block block;
            internal Boo.Lang.Compiler.Ast.MacroStatement macro;
            internal Play_charge_loopMacro owner;
            public PlayChargeLoopEnumerator(MacroStatement play_charge_loop, Play_charge_loopMacro self_)
            {
                macro = play_charge_loop;
                owner = self_;
            }
            /// <summary>
            /// Works as a one-item state machine. From the starting state it validates the
            /// invocation, builds the block and yields it with state 2. A call in state 2 runs
            /// YieldDefault(1) and ends the sequence, and any later call in state 1 returns false
            /// at once.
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
                // A generator built with a null macro fails here on the first MoveNext, not when
                // it is created.
                if ((object) macro == null)
                {
                    throw new System.ArgumentNullException("play_charge_loop");
                }
                owner.__macro = macro;
                matchSubject = macro;
                matchedMacro = matchSubject;
                // The invocation must be named play_charge_loop and carry exactly five arguments,
                // with the second, third and fifth being plain references. Any other shape stops
                // expansion with an exception whose message gives the expected signature.
                if (matchedMacro == null
                    || matchedMacro.Name != "play_charge_loop"
                    || matchedMacro.Arguments.Count != 5
                    || !(matchedMacro.Arguments[0] is Expression)
                    || !(matchedMacro.Arguments[1] is ReferenceExpression)
                    || !(matchedMacro.Arguments[2] is ReferenceExpression)
                    || !(matchedMacro.Arguments[3] is Expression)
                    || !(matchedMacro.Arguments[4] is ReferenceExpression))
                {
                    throw new System.Exception("`play_charge_loop` macro invocation argument(s) did not match definition: `play_charge_loop((localAudio as Boo.Lang.Compiler.Ast.Expression), (name as Boo.Lang.Compiler.Ast.ReferenceExpression), (charge as Boo.Lang.Compiler.Ast.ReferenceExpression), (pri as Boo.Lang.Compiler.Ast.Expression), (sceneSounds as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
                }
                localAudio = matchedMacro.Arguments[0];
                soundName = (ReferenceExpression) matchedMacro.Arguments[1];
                charge = (ReferenceExpression) matchedMacro.Arguments[2];
                priority = matchedMacro.Arguments[3];
                sceneSounds = (ReferenceExpression) matchedMacro.Arguments[4];
                // The member name is built from the reference's text, not from the expression
                // itself. For a name argument jump this gives jumpCharge, which later becomes
                // localSoundConfig.jumpCharge.
                chargeSoundName = Boo.Lang.Runtime.RuntimeServices.op_Addition(soundName.Name, "Charge");

                // The three statements are built in a fixed order: the assignment must come first,
                // so that the loop flag and the play call both act on __m_localAudio holding the
                // given audio.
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

                // Second statement: __m_localAudio.loop = true, placed before the play call.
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

                // Third statement: a SoundConfig.play call with seven arguments. Their position in
                // the array decides which parameter gets each value, so reordering it changes the
                // call.
                playInvocation = new MethodInvocationExpression(LexicalInfo.Empty);
                playMember = new MemberReferenceExpression(LexicalInfo.Empty);
                playMember.Name = "play";
                soundConfigReference = new ReferenceExpression(LexicalInfo.Empty);
                soundConfigReference.Name = "SoundConfig";
                playMember.Target = soundConfigReference;
                playInvocation.Target = playMember;
                Expression[] arguments = new Expression[7];
                localAudioArgument = new ReferenceExpression(LexicalInfo.Empty);
                localAudioArgument.Name = "__m_localAudio";
                arguments[0] = localAudioArgument;
                localSoundConfigReference = new ReferenceExpression(LexicalInfo.Empty);
                localSoundConfigReference.Name = "localSoundConfig";
                // LiftName turns the computed string into a member name, so the call reads
                // localSoundConfig.<name>Charge rather than using the name argument directly.
                arguments[1] = new MemberReferenceExpression((Expression) localSoundConfigReference, CodeSerializer.LiftName(chargeSoundName));
                arguments[2] = Expression.Lift((Expression) charge);
                // IsSingle marks the literal as single precision, so both 1 values go to play as
                // float literals.
                firstOneLiteral = new DoubleLiteralExpression(LexicalInfo.Empty);
                firstOneLiteral.Value = 1;
                firstOneLiteral.IsSingle = true;
                arguments[3] = firstOneLiteral;
                secondOneLiteral = new DoubleLiteralExpression(LexicalInfo.Empty);
                secondOneLiteral.Value = 1;
                secondOneLiteral.IsSingle = true;
                arguments[4] = secondOneLiteral;
                arguments[5] = Expression.Lift(priority);
                arguments[6] = Expression.Lift((Expression) sceneSounds);
                playInvocation.Arguments = ExpressionCollection.FromArray(arguments);
                statements[2] = Statement.Lift((Expression) playInvocation);

                // For play_charge_loop(src, jump, c, 5, sounds) the block reads: __m_localAudio =
                // src; __m_localAudio.loop = true; SoundConfig.play(__m_localAudio,
                // localSoundConfig.jumpCharge, c, 1, 1, 5, sounds).
                block.Statements = StatementCollection.FromArray(statements);
                // Yields the block as the sole item and records state 2, so the next MoveNext ends
                // the sequence.
                return Yield(2, (Node) block);
            }
        }
    }
}
