/*
 * Expands the key_code_list macro at compile time into 80 Boo statements, one for each joystick
 * button. Each statement adds that button's name to a buttons collection while the button is held.
 * All code is built by the generator form, ExpandGeneratorImpl. ExpandImpl only throws, so the
 * macro works only through the generator path. The emitted code expects Input, KeyCode and a
 * buttons value with an Add method to be in scope wherever the macro is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;

[Serializable]
public sealed class Key_code_listMacro
    : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
{
    Boo.Lang.Compiler.Ast.MacroStatement __macro;

    public Key_code_listMacro()
    {
    }

    public Key_code_listMacro(Boo.Lang.Compiler.CompilerContext context)
    : base(context)
    {
        // The base constructor has already received the context by the time a null one is rejected
        // here.
        if (null == context) throw new System.ArgumentNullException("context");
    }

    protected override System.Collections.Generic.IEnumerable<Node> ExpandGeneratorImpl(MacroStatement key_code_list)
    {
        if (null == key_code_list) throw new System.ArgumentNullException("key_code_list");
        __macro = key_code_list;
        // j runs from 1 to 4 and i from 0 to 19, giving 4 × 20 = 80 statements. For j = 2 and i =
        // 5 the emitted code is: if Input.GetKey(KeyCode.Joystick2Button5):
        // buttons.Add("Joystick2Button5"). Names without a joystick number, such as
        // JoystickButton0, are never produced.
        for (int j = 1; j < 5; j++)
        {
            for (int i = 0; i < 20; i++)
            {
                yield return
                 new IfStatement()
                 {
                     Condition = new MethodInvocationExpression()
                     {
                         Target = new MemberReferenceExpression()
                         {
                             Name = "GetKey",
                             Target = new ReferenceExpression("Input"),
                         },
                         Arguments =
                         {
                             new MemberReferenceExpression(
                                 new ReferenceExpression("KeyCode"),
                                             CodeSerializer.LiftName(string.Concat("Joystick", j, "Button", i))),
                         },
                     },
                     TrueBlock = new Block()
                     {
                         Statements =
                         {
                             Statement.Lift(new MethodInvocationExpression()
                             {
                                 Target = new MemberReferenceExpression(
                                     new ReferenceExpression("buttons"),
                                               "Add"),
                                 Arguments =
                                 {
                                     new ExpressionInterpolationExpression()
                                     {
                                         // The interpolation places the button name between two
                                         // empty literals, so the argument evaluates to just the
                                         // name as a string.
                                         Expressions =
                                         {
                                             new StringLiteralExpression(
                                                 string.Empty),
                                             Expression.Lift(
                                                 string.Concat("Joystick", j, "Button", i)),
                                             new StringLiteralExpression(
                                                 string.Empty),
                                         },
                                     },
                                 },
                             }),
                         },
                     },
                 };
        }
        }
        yield break;
    }

    protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement key_code_list)
    {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax '" + "key_code_list" + "' is using. Read BOO-1077 for more info.");
    }
}
