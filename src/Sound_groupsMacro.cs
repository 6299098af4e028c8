/*
 * Expands a `sound_groups` macro block into class members. Each statement in the block is passed
 * through unchanged, and each field declared there becomes one sound group. After the original
 * statements, the expansion adds three public methods that fan out to every collected group:
 * `PreloadPersistentSounds`, `ResetSoundGroups` and `AllClipLinkRefs`. It then adds a private
 * `NamedGroups` hash field and an `InitializeNamedGroups` method that assigns a literal mapping
 * each group's declared type name to that group.
 */
using System.Collections.Generic;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;

[System.Serializable]
public sealed class Sound_groupsMacro : LexicalInfoPreservingGeneratorMacro
{
    /// <summary>
    /// Holds the macro statement from the most recent expansion; it is set on each call to
    /// ExpandGeneratorImpl.
    /// </summary>
    private MacroStatement __macro;

    public Sound_groupsMacro()
    {} 

    /// <summary>
    /// Rejects a null context with ArgumentNullException before any expansion can use it.
    /// </summary>
    public Sound_groupsMacro(Boo.Lang.Compiler.CompilerContext context) : base(context)
    {
        if (context == null)
        	throw new System.ArgumentNullException("context");
    }

    /// <summary>
    /// Lazily yields nodes in a fixed order: the block's own statements, then preload, reset,
    /// AllClipLinkRefs, the NamedGroups field and finally InitializeNamedGroups. Because this is an
    /// iterator, the null check below and all other work run only when the caller starts
    /// enumerating.
    /// </summary>
    protected override IEnumerable<Node> ExpandGeneratorImpl(MacroStatement sound_groups)
    {
        if (sound_groups == null)
            throw new System.ArgumentNullException("sound_groups");
        __macro = sound_groups;

        // These two lists are filled in lockstep, so index i in each describes the same field; the
        // zip below relies on that pairing.
        List<ReferenceExpression> groupRefs = new List<ReferenceExpression>();
        List<string> groupTypes = new List<string>();

        foreach (Statement statement in sound_groups.Body.Statements)
        {
            TypeMemberStatement memberStatement = statement as TypeMemberStatement;
            // Non-member statements are not recorded as groups but are still yielded unchanged
            // below.
            if (memberStatement != null)
            {
                Field field = memberStatement.TypeMember as Field;
                groupRefs.Add(new ReferenceExpression(field.Name));
                // The type's string form becomes the hash key, so a field `music as MusicGroup` is
                // keyed as "MusicGroup".
                groupTypes.Add(field.Type.ToString());
            }

            yield return statement;
        }

        Method preload = new Method(LexicalInfo.Empty);
        preload.Modifiers = TypeMemberModifiers.Public;
        preload.Name = "PreloadPersistentSounds";
        preload.Body = new Block(LexicalInfo.Empty);

        Method reset = new Method(LexicalInfo.Empty);
        reset.Modifiers = TypeMemberModifiers.Public;
        reset.Name = "ResetSoundGroups";
        reset.Body = new Block(LexicalInfo.Empty);

        Method allClipLinkRefs = new Method(LexicalInfo.Empty);
        allClipLinkRefs.Modifiers = TypeMemberModifiers.Public;
        allClipLinkRefs.Name = "AllClipLinkRefs";
        // Builds the return type IEnumerable[of AudioClipLinkRef] by attaching AudioClipLinkRef as
        // the single generic argument.
        GenericTypeReference enumerableType = new GenericTypeReference(LexicalInfo.Empty);
        enumerableType.IsPointer = false;
        enumerableType.Name = "IEnumerable";
        SimpleTypeReference clipLinkRefType = new SimpleTypeReference(LexicalInfo.Empty);
        clipLinkRefType.IsPointer = false;
        clipLinkRefType.Name = "AudioClipLinkRef";
        enumerableType.GenericArguments = TypeReferenceCollection.FromArray(new TypeReference[] { clipLinkRefType });
        allClipLinkRefs.ReturnType = enumerableType;
        allClipLinkRefs.Body = new Block(LexicalInfo.Empty);

        HashLiteralExpression namedGroupsHash = new HashLiteralExpression();

        // Walks names and types as pairs. For fields `music as MusicGroup` and `sfx as SfxGroup`,
        // ResetSoundGroups gets `music.Reset()` then `sfx.Reset()`, and NamedGroups becomes
        // {"MusicGroup": music, "SfxGroup": sfx}.
        Boo.Lang.Builtins.ZipEnumerator pairs = Boo.Lang.Builtins.zip(new object[]
                                                {
                                                    groupRefs,
                                                    groupTypes
                                                });
        try
        {
            // With no fields in the block, the loop never runs, so the three methods keep empty
            // bodies and the hash literal is empty.
            while (pairs.MoveNext())
            {
                object[] pair = (object[]) pairs.Current;
                ReferenceExpression groupRef = (ReferenceExpression) pair[0];
                string groupType = (string) pair[1];

                MemberReferenceExpression resetRef = new MemberReferenceExpression(LexicalInfo.Empty);
                resetRef.Name = "Reset";
                resetRef.Target = Expression.Lift(groupRef);
                MethodInvocationExpression resetCall = new MethodInvocationExpression(LexicalInfo.Empty);
                resetCall.Target = resetRef;
                reset.Body.Add(resetCall);

                MemberReferenceExpression preloadRef = new MemberReferenceExpression(LexicalInfo.Empty);
                preloadRef.Name = "PreloadPersistentSounds";
                preloadRef.Target = Expression.Lift(groupRef);
                MethodInvocationExpression preloadCall = new MethodInvocationExpression(LexicalInfo.Empty);
                preloadCall.Target = preloadRef;
                preload.Body.Add(preloadCall);

                ExpressionPair hashEntry = new ExpressionPair(LexicalInfo.Empty);
                hashEntry.First = Expression.Lift(new StringLiteralExpression(groupType));
                hashEntry.Second = Expression.Lift(groupRef);
                namedGroupsHash.Items.Add(hashEntry);

                // Declares the loop variable `r as AudioClipLinkRef` for this group's `for` loop.
                Declaration declaration = new Declaration(LexicalInfo.Empty);
                declaration.Name = "r";
                SimpleTypeReference declarationType = new SimpleTypeReference(LexicalInfo.Empty);
                declarationType.IsPointer = false;
                declarationType.Name = "AudioClipLinkRef";
                declaration.Type = declarationType;

                // Emits `for r as AudioClipLinkRef in group.AllClipLinkRefs(): yield r`. Chaining
                // one loop per group makes the generated AllClipLinkRefs yield every group's
                // references in declaration order.
                ForStatement forStatement = new ForStatement(LexicalInfo.Empty);
                forStatement.Declarations = DeclarationCollection.FromArray(new Declaration[] { declaration });

                MemberReferenceExpression clipRefsRef = new MemberReferenceExpression(LexicalInfo.Empty);
                clipRefsRef.Name = "AllClipLinkRefs";
                clipRefsRef.Target = Expression.Lift(groupRef);
                MethodInvocationExpression clipRefsCall = new MethodInvocationExpression(LexicalInfo.Empty);
                clipRefsCall.Target = clipRefsRef;
                forStatement.Iterator = clipRefsCall;

                ReferenceExpression loopVariable = new ReferenceExpression(LexicalInfo.Empty);
                loopVariable.Name = "r";
                YieldStatement yieldStatement = new YieldStatement(LexicalInfo.Empty);
                yieldStatement.Expression = loopVariable;
                Block forBody = new Block(LexicalInfo.Empty);
                forBody.Statements = StatementCollection.FromArray(new Statement[] { Statement.Lift(yieldStatement) });
                forStatement.Block = forBody;

                allClipLinkRefs.Body.Add(forStatement);
            }
        }
        finally
        {
            ((System.IDisposable) pairs).Dispose();
        }

        // These three methods are yielded only after the loop above has finished filling their
        // bodies.
        yield return preload;
        yield return reset;
        yield return allClipLinkRefs;

        // The field is only declared here. The hash is assigned to it inside the generated
        // InitializeNamedGroups method rather than through a field initializer.
        Field namedGroups = new Field(LexicalInfo.Empty);
        namedGroups.Modifiers = TypeMemberModifiers.Private;
        namedGroups.Name = "NamedGroups";
        SimpleTypeReference hashType = new SimpleTypeReference(LexicalInfo.Empty);
        hashType.IsPointer = false;
        hashType.Name = "Boo.Lang.Hash";
        namedGroups.Type = hashType;
        namedGroups.IsVolatile = false;
        yield return namedGroups;

        Method initializeNamedGroups = new Method(LexicalInfo.Empty);
        initializeNamedGroups.Name = "InitializeNamedGroups";
        BinaryExpression assignment = new BinaryExpression(LexicalInfo.Empty);
        assignment.Operator = BinaryOperatorType.Assign;
        ReferenceExpression namedGroupsRef = new ReferenceExpression(LexicalInfo.Empty);
        namedGroupsRef.Name = "NamedGroups";
        assignment.Left = namedGroupsRef;
        // Assigns the hash literal built in the loop, which holds one key/value pair per collected
        // group.
        assignment.Right = Expression.Lift(namedGroupsHash);
        Block initializeBody = new Block(LexicalInfo.Empty);
        initializeBody.Statements = StatementCollection.FromArray(new Statement[] { Statement.Lift(assignment) });
        initializeNamedGroups.Body = initializeBody;
        yield return initializeNamedGroups;
    }

    /// <summary>
    /// Only the generator expansion is supported here; calling the single-statement expansion
    /// always throws NotImplementedException.
    /// </summary>
    protected override Statement ExpandImpl(MacroStatement sound_groups)
    {
        throw new System.NotImplementedException("Boo installed version is older than the new macro syntax 'sound_groups' is using. Read BOO-1077 for more info.");
    }
}
