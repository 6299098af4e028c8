/*
 * Implements a compiler macro, dyn_clip(name), that expands into two class members rather than a
 * statement. ExpandGeneratorImpl checks the invocation, then yields a public AudioClip property
 * named after the argument, then a public AudioClipLinkRef field with the argument's name plus
 * "_ref". The property's getter reads the field's clip member and its setter writes to it, so the
 * property forwards to the field.
 */
using System.Collections.Generic;
using Boo.Lang.Compiler.Ast;

[System.Serializable]
public sealed class Dyn_clipMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
{
    private MacroStatement __macro;
    public Dyn_clipMacro()
    {
    }
    /// <summary>
    /// The context constructor rejects a null context before any expansion runs.
    /// </summary>
    public Dyn_clipMacro(Boo.Lang.Compiler.CompilerContext context) : base(context)
    {
        if ((object)context == null)
            throw new System.ArgumentNullException("context");
    }
    protected override IEnumerable<Node> ExpandGeneratorImpl(MacroStatement dyn_clip)
    {
        if ((object)dyn_clip == null)
            throw new System.ArgumentNullException("dyn_clip");
        __macro = dyn_clip;
        // An invocation is accepted only if it is named dyn_clip and has exactly one bare
        // identifier argument; dyn_clip("x") or dyn_clip(a, b) throws here.
        if (!(dyn_clip.Name == "dyn_clip") || 1 != ((System.Collections.ICollection)dyn_clip.Arguments).Count || !(dyn_clip.Arguments[0] is ReferenceExpression))
            throw new System.Exception("`dyn_clip` macro invocation argument(s) did not match definition: `dyn_clip((name as Boo.Lang.Compiler.Ast.ReferenceExpression))`");

        ReferenceExpression name = (ReferenceExpression)dyn_clip.Arguments[0];
        // The field name is the argument's string form plus "_ref", so dyn_clip(music) produces a
        // field named music_ref.
        ReferenceExpression nameRef = new ReferenceExpression(new System.Text.StringBuilder().Append((object)name).Append("_ref").ToString());

        Property property = new Property(LexicalInfo.Empty);
        property.Modifiers = TypeMemberModifiers.Public;
        property.Name = "$";

        Method getter = new Method(LexicalInfo.Empty);
        getter.Name = "get";
        Block getterBody = new Block(LexicalInfo.Empty);
        ReturnStatement returnClip = new ReturnStatement(LexicalInfo.Empty);
        MemberReferenceExpression getClip = new MemberReferenceExpression(LexicalInfo.Empty);
        getClip.Name = "clip";
        // The getter body is a single return of nameRef.clip, such as music_ref.clip.
        getClip.Target = Expression.Lift((Expression)nameRef);
        returnClip.Expression = getClip;
        getterBody.Statements = StatementCollection.FromArray(new Statement[] { Statement.Lift((Statement)returnClip) });
        getter.Body = getterBody;
        property.Getter = getter;

        Method setter = new Method(LexicalInfo.Empty);
        setter.Name = "set";
        Block setterBody = new Block(LexicalInfo.Empty);
        BinaryExpression assignClip = new BinaryExpression(LexicalInfo.Empty);
        assignClip.Operator = BinaryOperatorType.Assign;
        MemberReferenceExpression setClip = new MemberReferenceExpression(LexicalInfo.Empty);
        setClip.Name = "clip";
        // The setter targets the same nameRef.clip member that the getter reads, so both accessors
        // go through the one field.
        setClip.Target = Expression.Lift((Expression)nameRef);
        assignClip.Left = setClip;
        ReferenceExpression value = new ReferenceExpression(LexicalInfo.Empty);
        value.Name = "value";
        assignClip.Right = value;
        // Lifting turns the assignment expression into the setter's single statement, nameRef.clip
        // = value.
        setterBody.Statements = StatementCollection.FromArray(new Statement[] { Statement.Lift((Expression)assignClip) });
        setter.Body = setterBody;
        property.Setter = setter;

        SimpleTypeReference clipType = new SimpleTypeReference(LexicalInfo.Empty);
        clipType.IsPointer = false;
        clipType.Name = "AudioClip";
        property.Type = clipType;
        property.Name = CodeSerializer.LiftName(name);
        yield return property;

        Field refField = new Field(LexicalInfo.Empty);
        refField.Modifiers = TypeMemberModifiers.Public;
        refField.Name = "$";
        Attribute serializeField = new Attribute(LexicalInfo.Empty);
        serializeField.Name = "SerializeField";
        // The generated field is public and also carries the SerializeField attribute.
        refField.Attributes = AttributeCollection.FromArray(new Attribute[] { serializeField });
        SimpleTypeReference refType = new SimpleTypeReference(LexicalInfo.Empty);
        refType.IsPointer = false;
        refType.Name = "AudioClipLinkRef";
        refField.Type = refType;
        refField.IsVolatile = false;
        refField.Name = CodeSerializer.LiftName(nameRef);
        yield return refField;
    }
    /// <summary>
    /// This macro supports only the generator expansion, so this non-generator path always throws.
    /// </summary>
    protected override Statement ExpandImpl(MacroStatement dyn_clip)
    {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'dyn_clip' is using. Read BOO-1077 for more info.");
    }
}
