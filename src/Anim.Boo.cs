/*
 * Expands an `anim` macro statement into one public static field declaration, for example `anim
 * mySpace, Walk` becoming a field Walk initialized by `Animation(name: "Walk", space: mySpace)`.
 * AnimMacro hands back a lazy AnimGenerator, and the node is built only when the generator's
 * enumerator runs. AnimEnumerator is a small state machine: its first MoveNext validates the
 * statement, builds the field and yields it, and its second MoveNext ends the sequence. The only
 * state shared with the macro is `_macro`, which the enumerator writes at the start of expansion.
 */
using System;
using Boo.Lang;
using System.Collections.Generic;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;

[Serializable]
public sealed class AnimMacro : LexicalInfoPreservingGeneratorMacro
{
    /// <summary>
    /// Written by AnimEnumerator when an expansion starts, before the statement's shape is checked.
    /// </summary>
    private MacroStatement _macro;
    
    public AnimMacro()
    {
    }
    
    /// <summary>
    /// The null check happens only after the base constructor has already received the context.
    /// </summary>
    public AnimMacro(CompilerContext context)
    : base (context)
    {
        if (context == null) throw new ArgumentNullException("context");
    }
    
    /// <summary>
    /// Returns immediately without inspecting `anim`; a null statement or mismatched arguments only
    /// raise errors once the result is enumerated.
    /// </summary>
    protected override IEnumerable<Node> ExpandGeneratorImpl(MacroStatement anim)
    {
        return new AnimGenerator(anim, this);
    }
    
    /// <summary>
    /// The non-generator expansion path is not supported, so any caller that uses it gets
    /// NotImplementedException.
    /// </summary>
    protected override Statement ExpandImpl(MacroStatement anim)
    {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'anim' is using. Read BOO-1077 for more info.");
    }
    [global::System.SerializableAttribute]
    internal sealed class AnimGenerator : GenericGenerator<Node>
    {
        
        internal MacroStatement anim;
        
        internal AnimMacro owner;
        
        public AnimGenerator(MacroStatement anim, AnimMacro self_)
        {
            this.anim = anim;
            this.owner = self_;
        }
        
        /// <summary>
        /// Each call returns a fresh enumerator in state 0, so enumerating twice rebuilds and
        /// yields a separate field node.
        /// </summary>
        public override IEnumerator<Node> GetEnumerator()
        {
            return new AnimEnumerator(this.anim, this.owner);
        }
        [global::System.SerializableAttribute]
        internal sealed class AnimEnumerator : GenericGeneratorEnumerator<Node>, System.Collections.IEnumerator
        {
            
            internal MacroStatement matchTarget;
            
            internal MacroStatement macroStatement;
            
            internal Expression space;
            
            internal ReferenceExpression name;
            
            internal ReferenceExpression animationReference;
            
            internal ReferenceExpression nameKey;
            
            internal StringLiteralExpression namePrefix;
            
            internal StringLiteralExpression nameSuffix;
            
            internal ExpressionInterpolationExpression nameInterpolation;
            
            internal ExpressionPair namePair;
            
            internal ReferenceExpression spaceKey;
            
            internal ExpressionPair spacePair;
            
            internal MethodInvocationExpression animationCall;
            
            internal Field field;
            
            internal MacroStatement anim;
            
            internal AnimMacro owner;
            
            public AnimEnumerator(MacroStatement anim, AnimMacro self_)
            {
                this.anim = anim;
                this.owner = self_;
            }
            
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                    {
                        // This null check runs on the first MoveNext rather than at construction,
                        // because the enumerator is created lazily.
                        if ((this.anim == null))
                        {
                            throw new System.ArgumentNullException("anim");
                        }
                        // The owner records the statement before validation, so `_macro` is set
                        // even when the match below fails.
                        this.owner._macro = this.anim;
                        this.matchTarget = this.anim;
                        // `matchTarget` is declared as MacroStatement, so this test holds for any
                        // non-null value, and the null case was rejected above.
                        if ((this.matchTarget is MacroStatement))
                        {
                            MacroStatement statement;
                            this.macroStatement = statement = this.matchTarget;
                            // Only `anim` with exactly two arguments, the second a bare name, is
                            // accepted: `anim mySpace, Walk` matches, but `anim mySpace, "Walk"`
                            // or a third argument reaches the exception.
                            if (((((statement.Name == "anim") 
                                        && (2 == ((System.Collections.ICollection)(statement.Arguments)).Count)) 
                                        && (statement.Arguments[0] is Expression)) 
                                        && (statement.Arguments[1] is ReferenceExpression)))
                            {
                                // The first argument can be any expression and becomes the value
                                // of the `space` named argument.
                                this.space = statement.Arguments[0];
                                this.name = ((ReferenceExpression)(statement.Arguments[1]));
                                this.field = new Field(LexicalInfo.Empty);
                                this.field.Modifiers = TypeMemberModifiers.Public | TypeMemberModifiers.Static;
                                this.field.Name = "$";
                                this.animationCall = new MethodInvocationExpression(LexicalInfo.Empty);
                                this.animationReference = new ReferenceExpression(LexicalInfo.Empty) { Name = "Animation" };
                                this.animationCall.Target = this.animationReference;
                                // Named arguments are stored in the order name, then space.
                                ExpressionPair[] namedArguments = new ExpressionPair[2];
                                this.namePair = new ExpressionPair(LexicalInfo.Empty);
                                this.nameKey = new ReferenceExpression(LexicalInfo.Empty) { Name = "name" };
                                this.namePair.First = this.nameKey;
                                // The parts are an empty string, the identifier text and another
                                // empty string, so interpolating them gives just the identifier:
                                // Walk becomes "Walk".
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
                                this.spacePair = new ExpressionPair(LexicalInfo.Empty);
                                this.spaceKey = new ReferenceExpression(LexicalInfo.Empty) { Name = "space" };
                                this.spacePair.First = this.spaceKey;
                                this.spacePair.Second = Expression.Lift(this.space);
                                namedArguments[1] = this.spacePair;
                                this.animationCall.NamedArguments = ExpressionPairCollection.FromArray(namedArguments);
                                this.field.Initializer = this.animationCall;
                                this.field.IsVolatile = false;
                                // The field takes the identifier's name, so the example declares a
                                // public static field Walk whose initializer is the Animation
                                // call.
                                this.field.Name = CodeSerializer.LiftName(this.name);
                                // Yield stores the field as the current node, moves to state 2 and
                                // returns true.
                                return Yield(2, this.field);
                            }
                        }
                        // Thrown for a wrong macro name, a wrong argument count or a second
                        // argument that is not a plain reference.
                        throw new System.Exception("`anim` macro invocation argument(s) did not match definition: `anim(space, (name as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
                    }
                    case 2:
                    {
                        // The second MoveNext clears the current value and moves to state 1, and
                        // state 1 then falls to the default case. An enumeration therefore yields
                        // exactly one node.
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
