/*
 * A Boo compiler macro that turns a statement such as popup_type glove into three class members: a
 * public PopupElement field gloveFlash-style named glovePopup, a static FlashGlove and a private
 * _FlashGlove. ExpandGeneratorImpl returns a lazy generator, and its enumerator works as a
 * hand-written state machine. The first MoveNext validates the macro, derives the three names and
 * yields the field. The next calls yield the static method, then the private method, then stop.
 * The static method calls the private method through Popup.popup, and the private method starts
 * Show on the generated field.
 */
using System;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;
using Boo.Lang.Runtime;

[System.Serializable]
public sealed class Popup_typeMacro : LexicalInfoPreservingGeneratorMacro
{
    /// <summary>
    /// Set to the statement being expanded when enumeration begins.
    /// </summary>
    private MacroStatement __macro;

    public Popup_typeMacro()
    {
    }

    public Popup_typeMacro(CompilerContext context) : base(context)
    {
        // A null context is rejected at construction time.
        if (context == null) throw new ArgumentNullException("context");
    }

    /// <summary>
    /// No AST nodes are built here; they are created one at a time as the returned generator is
    /// enumerated.
    /// </summary>
    protected override IEnumerable<Node> ExpandGeneratorImpl(MacroStatement popup_type)
    {
        return new InternalGenerator(popup_type, this);
    }

    protected override Statement ExpandImpl(MacroStatement popup_type)
    {
        // Only the generator expansion path is supported, so this path always throws.
        throw new NotSupportedException("Boo installed version is older than the new macro syntax 'popup_type' is using. Read BOO-1077 for more info.");
    }

    [System.Serializable]
    internal sealed class InternalGenerator : GenericGenerator<Node>
    {
        internal MacroStatement macro;
        internal Popup_typeMacro self;

        public InternalGenerator(MacroStatement popup_type, Popup_typeMacro self_)
        {
            macro = popup_type;
            self = self_;
        }

        /// <summary>
        /// A fresh Enumerator is made for each call, so every enumeration starts from the setup
        /// step.
        /// </summary>
        public override IEnumerator<Node> GetEnumerator()
        {
            return new Enumerator(macro, self);
        }

        [System.Serializable]
        internal sealed class Enumerator : GenericGeneratorEnumerator<Node>, System.Collections.IEnumerator
        {
            internal MacroStatement macro;
            internal Popup_typeMacro self;
            /// <summary>
            /// These three names stay unset until the first MoveNext derives them.
            /// </summary>
            internal string fieldName;
            internal string flashName;
            internal string privateFlashName;

            public Enumerator(MacroStatement popup_type, Popup_typeMacro self_)
            {
                macro = popup_type;
                self = self_;
            }

            /// <summary>
            /// States 2, 3 and 4 each yield the next member and move on. State 1 is terminal. Any
            /// other state, as in a fresh enumerator, falls through to the setup code below.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        return Yield(3, CreateStaticFlashMethod());
                    case 3:
                        return Yield(4, CreateFlashMethod());
                    case 4:
                        YieldDefault(1);
                        return false;
                }

                // A null macro is only reported at the first MoveNext, not in the constructor.
                if (macro == null) throw new ArgumentNullException("popup_type");
                self.__macro = macro;
                ReferenceExpression name = MatchName(macro);
                // For the name glove this gives glovePopup, then FlashGlove (first letter
                // upper-cased, the rest kept), then _FlashGlove.
                fieldName = name.Name + "Popup";
                flashName = "Flash" + RuntimeServices.Mid(name.Name, 0, 1).ToUpper() + name.Name.Substring(1);
                privateFlashName = "_" + flashName;
                return Yield(2, CreateField());
            }

            private static ReferenceExpression MatchName(MacroStatement statement)
            {
                // The macro must be named popup_type and take exactly one bare name; a string, a
                // call or two arguments all reach the throw below.
                if (statement.Name == "popup_type" && statement.Arguments.Count == 1)
                {
                    ReferenceExpression name = statement.Arguments[0] as ReferenceExpression;
                    if (name != null)
                    {
                        return name;
                    }
                }
                throw new Exception("`popup_type` macro invocation argument(s) did not match definition: `popup_type((name as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
            }

            private Field CreateField()
            {
                // The field is public, typed PopupElement and has no initializer, so its value
                // must come from elsewhere.
                Field field = new Field(LexicalInfo.Empty);
                field.Modifiers = TypeMemberModifiers.Public;
                SimpleTypeReference type = new SimpleTypeReference(LexicalInfo.Empty);
                type.IsPointer = false;
                type.Name = "PopupElement";
                field.Type = type;
                field.IsVolatile = false;
                field.Name = CodeSerializer.LiftName(fieldName);
                return field;
            }

            private static ParameterDeclaration CreateTestParameter()
            {
                // A new node is built on each call, so the two generated methods never share one
                // parameter node.
                ParameterDeclaration parameter = new ParameterDeclaration(LexicalInfo.Empty);
                parameter.Name = "test";
                SimpleTypeReference type = new SimpleTypeReference(LexicalInfo.Empty);
                type.IsPointer = false;
                type.Name = "PopupTest";
                parameter.Type = type;
                return parameter;
            }

            private static ReferenceExpression CreateReference(string name)
            {
                ReferenceExpression reference = new ReferenceExpression(LexicalInfo.Empty);
                reference.Name = name;
                return reference;
            }

            private static Block CreateBody(Expression expression)
            {
                Block body = new Block(LexicalInfo.Empty);
                // The body holds the expression as its single statement, with nothing returned.
                body.Statements = StatementCollection.FromArray(new Statement[] { Statement.Lift(expression) });
                return body;
            }

            // static FlashX(test as PopupTest): Popup.popup._FlashX(test)
            private Method CreateStaticFlashMethod()
            {
                Method method = new Method(LexicalInfo.Empty);
                // Only Static is set, so Boo's default member visibility applies.
                method.Modifiers = TypeMemberModifiers.Static;
                method.Parameters = ParameterDeclarationCollection.FromArray(false, new ParameterDeclaration[] { CreateTestParameter() });

                MemberReferenceExpression instance = new MemberReferenceExpression(LexicalInfo.Empty);
                instance.Name = "popup";
                // Popup.popup resolves to the lazily created instance, so calling FlashX can
                // create the popup.
                instance.Target = CreateReference("Popup");

                MethodInvocationExpression call = new MethodInvocationExpression(LexicalInfo.Empty);
                call.Target = new MemberReferenceExpression(instance, CodeSerializer.LiftName(privateFlashName));
                call.Arguments = ExpressionCollection.FromArray(new Expression[] { CreateReference("test") });

                method.Body = CreateBody(call);
                method.Name = CodeSerializer.LiftName(flashName);
                return method;
            }

            // private _FlashX(test as PopupTest): StartCoroutine(Show(self.xPopup, test))
            private Method CreateFlashMethod()
            {
                Method method = new Method(LexicalInfo.Empty);
                method.Modifiers = TypeMemberModifiers.Private;
                method.Parameters = ParameterDeclarationCollection.FromArray(false, new ParameterDeclaration[] { CreateTestParameter() });

                MethodInvocationExpression show = new MethodInvocationExpression(LexicalInfo.Empty);
                show.Target = CreateReference("Show");
                show.Arguments = ExpressionCollection.FromArray(new Expression[] {
                    new MemberReferenceExpression(new SelfLiteralExpression(LexicalInfo.Empty), CodeSerializer.LiftName(fieldName)),
                    CreateReference("test")
                });

                MethodInvocationExpression startCoroutine = new MethodInvocationExpression(LexicalInfo.Empty);
                // The call resolves against the enclosing class, so the macro must be used inside
                // a MonoBehaviour that has a Show coroutine.
                startCoroutine.Target = CreateReference("StartCoroutine");
                startCoroutine.Arguments = ExpressionCollection.FromArray(new Expression[] { show });

                method.Body = CreateBody(startCoroutine);
                method.Name = CodeSerializer.LiftName(privateFlashName);
                return method;
            }
        }
    }
}
