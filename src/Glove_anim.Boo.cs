/*
 * Expands a `glove_anim` macro statement into one public static field declaration, for example
 * `glove_anim Grab` becoming a field Grab initialized by `GloveAnimation(name: "Grab", companion:
 * Animations.Grab)`. Glove_animMacro hands back a lazy GloveAnimGenerator, and its enumerator
 * builds the field only when enumeration starts. GloveAnimEnumerator is a state machine: its first
 * MoveNext validates the single argument, builds the field and yields it, and its second MoveNext
 * ends the sequence. The one identifier is used three times: as the name string, as the member
 * looked up on Animations and as the field's own name.
 */
using System;
using Boo.Lang;
using System.Collections.Generic;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;

[Serializable]
public sealed class Glove_animMacro : LexicalInfoPreservingGeneratorMacro
{
    /// <summary>
    /// Written by GloveAnimEnumerator at the start of each expansion, before the statement's shape
    /// is checked.
    /// </summary>
    private MacroStatement _macro;
    
    public Glove_animMacro()
    {
    }
    
    /// <summary>
    /// The base constructor receives the context before this null check runs.
    /// </summary>
    public Glove_animMacro(CompilerContext context)
    : base (context)
    {
        if (context == null) throw new ArgumentNullException("context");
    }
    
    /// <summary>
    /// Nothing is inspected here; null or malformed statements surface as exceptions only when the
    /// returned generator is enumerated.
    /// </summary>
    protected override IEnumerable<Node> ExpandGeneratorImpl(MacroStatement glove_anim)
    {
        return new GloveAnimGenerator(glove_anim, this);
    }
    
    /// <summary>
    /// The non-generator expansion path is not supported, so callers that use it get
    /// NotImplementedException.
    /// </summary>
    protected override Statement ExpandImpl(MacroStatement glove_anim)
    {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'glove_anim' is using. Read BOO-1077 for more info.");
    }
    [global::System.SerializableAttribute]
    internal sealed class GloveAnimGenerator : GenericGenerator<Node>
    {
        
        internal MacroStatement gloveAnim;
        
        internal Glove_animMacro owner;
        
        public GloveAnimGenerator(MacroStatement glove_anim, Glove_animMacro self_)
        {
            this.gloveAnim = glove_anim;
            this.owner = self_;
        }
        
        /// <summary>
        /// Each call returns a new enumerator starting in state 0, so every enumeration builds its
        /// own field node.
        /// </summary>
        public override IEnumerator<Node> GetEnumerator()
        {
            return new GloveAnimEnumerator(this.gloveAnim, this.owner);
        }
        [global::System.SerializableAttribute]
        internal sealed class GloveAnimEnumerator : GenericGeneratorEnumerator<Node>, System.Collections.IEnumerator
        {
            
            internal MacroStatement matchTarget;
            
            internal MacroStatement macroStatement;
            
            internal ReferenceExpression name;
            
            internal ReferenceExpression gloveAnimationReference;
            
            internal ReferenceExpression nameKey;
            
            internal StringLiteralExpression namePrefix;
            
            internal StringLiteralExpression nameSuffix;
            
            internal ExpressionInterpolationExpression nameInterpolation;
            
            internal ExpressionPair namePair;
            
            internal ReferenceExpression companionKey;
            
            internal ReferenceExpression animationsReference;
            
            internal ExpressionPair companionPair;
            
            internal MethodInvocationExpression gloveAnimationCall;
            
            internal Field field;
            
            internal MacroStatement gloveAnim;
            
            internal Glove_animMacro owner;
            
            public GloveAnimEnumerator(MacroStatement glove_anim, Glove_animMacro self_)
            {
                this.gloveAnim = glove_anim;
                this.owner = self_;
            }
            
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                    {
                        // The null check runs on the first MoveNext instead of at construction,
                        // because enumeration is lazy.
                        if ((this.gloveAnim == null))
                        {
                            throw new System.ArgumentNullException("glove_anim");
                        }
                        // The owner records the statement before validation, so `_macro` is set
                        // even when the statement is rejected below.
                        this.owner._macro = this.gloveAnim;
                        this.matchTarget = this.gloveAnim;
                        // `matchTarget` is declared as MacroStatement, so this test holds for any
                        // non-null value.
                        if ((this.matchTarget is MacroStatement))
                        {
                            MacroStatement statement;
                            this.macroStatement = statement = this.matchTarget;
                            // Only `glove_anim` with exactly one argument that is a bare name is
                            // accepted: `glove_anim Grab` matches, while `glove_anim "Grab"` or
                            // `glove_anim Grab, x` reaches the exception.
                            if ((((statement.Name == "glove_anim") 
                                        && (1 == ((System.Collections.ICollection)(statement.Arguments)).Count)) 
                                        && (statement.Arguments[0] is ReferenceExpression)))
                            {
                                this.name = ((ReferenceExpression)(statement.Arguments[0]));
                                this.field = new Field(LexicalInfo.Empty);
                                this.field.Modifiers = TypeMemberModifiers.Public | TypeMemberModifiers.Static;
                                this.field.Name = "$";
                                this.gloveAnimationCall = new MethodInvocationExpression(LexicalInfo.Empty);
                                this.gloveAnimationReference = new ReferenceExpression(LexicalInfo.Empty) { Name = "GloveAnimation" };
                                this.gloveAnimationCall.Target = this.gloveAnimationReference;
                                // Named arguments are stored in the order name, then companion.
                                ExpressionPair[] namedArguments = new ExpressionPair[2];
                                this.namePair = new ExpressionPair(LexicalInfo.Empty);
                                this.nameKey = new ReferenceExpression(LexicalInfo.Empty) { Name = "name" };
                                this.namePair.First = this.nameKey;
                                // An empty string, the identifier text and another empty string
                                // are interpolated together, which gives just the identifier as a
                                // string: Grab becomes "Grab".
                                this.nameInterpolation = new ExpressionInterpolationExpression(LexicalInfo.Empty);
                                Expression[] nameParts = new Expression[3];
                                this.namePrefix = new StringLiteralExpression(LexicalInfo.Empty) { Value = string.Empty };
                                nameParts[0] = this.namePrefix;
                                nameParts[1] = Expression.Lift(this.name.Name);
                                this.nameSuffix = new StringLiteralExpression(LexicalInfo.Empty) { Value = string.Empty };
                                nameParts[2] = this.nameSuffix;
                                this.nameInterpolation.Expressions = ExpressionCollection.FromArray(nameParts);
                                this.namePair.Second = this.nameInterpolation;
                                namedArguments[0] = this.namePair;
                                // The companion value is a member access on the Animations
                                // reference that uses the same identifier, so Grab yields
                                // `Animations.Grab`.
                                this.companionPair = new ExpressionPair(LexicalInfo.Empty);
                                this.companionKey = new ReferenceExpression(LexicalInfo.Empty) { Name = "companion" };
                                this.companionPair.First = this.companionKey;
                                this.animationsReference = new ReferenceExpression(LexicalInfo.Empty) { Name = "Animations" };
                                this.companionPair.Second = new MemberReferenceExpression(this.animationsReference, CodeSerializer.LiftName(this.name));
                                namedArguments[1] = this.companionPair;
                                this.gloveAnimationCall.NamedArguments = ExpressionPairCollection.FromArray(namedArguments);
                                this.field.Initializer = this.gloveAnimationCall;
                                this.field.IsVolatile = false;
                                // The field is named after the identifier, so the example declares
                                // a public static field Grab initialized by the GloveAnimation
                                // call.
                                this.field.Name = CodeSerializer.LiftName(this.name);
                                // Yield stores the field as the current node, moves to state 2 and
                                // returns true.
                                return Yield(2, this.field);
                            }
                        }
                        // Thrown for a wrong macro name, an argument count other than one, or an
                        // argument that is not a plain reference.
                        throw new System.Exception("`glove_anim` macro invocation argument(s) did not match definition: `glove_anim((name as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
                    }
                    case 2:
                    {
                        // The second MoveNext clears the current value and moves to state 1, which
                        // the default case then ends. Each enumeration yields exactly one field.
                        this.YieldDefault(1);
                        return false;
                    }
                    default:
                    {
                        return false;
                    }
                }
            }
        }
    }
}
