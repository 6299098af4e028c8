/// <summary>
/// Expands a sound_class_body macro into class members that pass lifecycle calls on to each sound
/// name declared inside it. Its body is yielded first. The nested one_sounds, many_sounds,
/// one_fade_able_sounds, many_fade_able_sounds, charge_sounds and tri_charge_sounds macros each
/// turn body lines such as `name()` into a per-sound macro statement. They also append that name to
/// a shared "variables" list stored on the enclosing sound_class_body node. When enumeration
/// resumes, the outer macro reads that list and emits public Retain, Release,
/// PreloadPersistentSounds and Reset methods that call the same-named method on each listed name.
/// It also emits AllClipLinkRefs, which yields every AudioClipLinkRef from each name's own
/// AllClipLinkRefs. The list is read only after the body has been handed out, so the nested macros
/// must have expanded by the time enumeration continues.
/// </summary>
[System.Serializable()]
public sealed class Sound_class_bodyMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
{
	/// <summary>
	/// Set to the sound_class_body statement at the start of each expansion.
	/// </summary>
	private Boo.Lang.Compiler.Ast.MacroStatement __macro;
	public Sound_class_bodyMacro() : base()
	{
	}
	/// <summary>
	/// Constructor that takes a compiler context; a null context is rejected with
	/// ArgumentNullException once the base constructor has run.
	/// </summary>
	public Sound_class_bodyMacro(Boo.Lang.Compiler.CompilerContext context) : base(context)
	{
		if ((context == null))
		{
			throw new System.ArgumentNullException("context");
		}
	}
	/// <summary>
	/// Lazy generator: each yielded node goes to the caller in turn, and the code between yields
	/// runs only when the caller asks for the next node. The order is fixed: the original body
	/// first, then the five generated methods.
	/// </summary>
	protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement sound_class_body)
	{
		if ((sound_class_body == null))
		{
			throw new System.ArgumentNullException("sound_class_body");
		}
		this.__macro = sound_class_body;
		// The body is yielded before anything else because it holds the nested sound macros. They
		// record their names under this node's "variables" key, which is read further down only
		// after enumeration resumes.
		yield return sound_class_body.Body;

		// Each generated method starts out public, with no parameters and an empty body.
		// Statements are appended per listed name inside the loop below, so an empty list leaves
		// all of these bodies empty.
		Boo.Lang.Compiler.Ast.Method retain = new Boo.Lang.Compiler.Ast.Method(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
		retain.Modifiers = Boo.Lang.Compiler.Ast.TypeMemberModifiers.Public;
		retain.Name = "Retain";
		retain.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);

		Boo.Lang.Compiler.Ast.Method release = new Boo.Lang.Compiler.Ast.Method(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
		release.Modifiers = Boo.Lang.Compiler.Ast.TypeMemberModifiers.Public;
		release.Name = "Release";
		release.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);

		// PreloadPersistentSounds and Reset have the same shape as Retain and Release; each
		// method's name must match the method invoked on every listed name.
		Boo.Lang.Compiler.Ast.Method preload = new Boo.Lang.Compiler.Ast.Method(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
		preload.Modifiers = Boo.Lang.Compiler.Ast.TypeMemberModifiers.Public;
		preload.Name = "PreloadPersistentSounds";
		preload.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);

		Boo.Lang.Compiler.Ast.Method reset = new Boo.Lang.Compiler.Ast.Method(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
		reset.Modifiers = Boo.Lang.Compiler.Ast.TypeMemberModifiers.Public;
		reset.Name = "Reset";
		reset.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);

		// AllClipLinkRefs is the only generated method with a declared return type. That type is
		// built from names alone, so IEnumerable and AudioClipLinkRef must resolve by name
		// wherever the method ends up.
		Boo.Lang.Compiler.Ast.Method allClipLinkRefs = new Boo.Lang.Compiler.Ast.Method(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
		allClipLinkRefs.Modifiers = Boo.Lang.Compiler.Ast.TypeMemberModifiers.Public;
		allClipLinkRefs.Name = "AllClipLinkRefs";
		Boo.Lang.Compiler.Ast.GenericTypeReference returnType = new Boo.Lang.Compiler.Ast.GenericTypeReference(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
		returnType.IsPointer = false;
		returnType.Name = "IEnumerable";
		Boo.Lang.Compiler.Ast.SimpleTypeReference elementType = new Boo.Lang.Compiler.Ast.SimpleTypeReference(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
		elementType.IsPointer = false;
		elementType.Name = "AudioClipLinkRef";
		// The single generic argument turns the type reference into IEnumerable of
		// AudioClipLinkRef.
		returnType.GenericArguments = Boo.Lang.Compiler.Ast.TypeReferenceCollection.FromArray(new Boo.Lang.Compiler.Ast.TypeReference[] { elementType });
		allClipLinkRefs.ReturnType = returnType;
		allClipLinkRefs.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);

		// The list is read through the node's indexer under the key "variables", the same key the
		// nested macros write to. Coerce is attempted only when the stored object is not already a
		// List of ReferenceExpression.
		object value = sound_class_body[((object)("variables"))];
		if (!(value is System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>))
		{
			value = Boo.Lang.Runtime.RuntimeServices.Coerce(value, typeof(System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>));
		}
		System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression> variables = ((System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>)(value));
		// Each name adds one statement to every generated method, so call order follows list
		// order, which follows the order of the nested macros and of their lines. Names are not
		// deduplicated. Example: variables [jump, landCharge] gives Retain the body jump.Retain()
		// then landCharge.Retain().
		foreach (Boo.Lang.Compiler.Ast.ReferenceExpression variable in variables)
		{
			// Builds the call `variable.Retain()` as an invocation whose target is a member
			// reference on the listed name; no arguments are added.
			Boo.Lang.Compiler.Ast.MethodInvocationExpression retainCall = new Boo.Lang.Compiler.Ast.MethodInvocationExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
			Boo.Lang.Compiler.Ast.MemberReferenceExpression retainMember = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
			retainMember.Name = "Retain";
			retainMember.Target = Boo.Lang.Compiler.Ast.Expression.Lift(variable);
			retainCall.Target = retainMember;
			retain.Body.Add(retainCall);

			// Release, PreloadPersistentSounds and Reset repeat this pattern. Only the member name
			// string changes, and that member must exist on each listed name's type.
			Boo.Lang.Compiler.Ast.MethodInvocationExpression releaseCall = new Boo.Lang.Compiler.Ast.MethodInvocationExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
			Boo.Lang.Compiler.Ast.MemberReferenceExpression releaseMember = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
			releaseMember.Name = "Release";
			releaseMember.Target = Boo.Lang.Compiler.Ast.Expression.Lift(variable);
			releaseCall.Target = releaseMember;
			release.Body.Add(releaseCall);

			Boo.Lang.Compiler.Ast.MethodInvocationExpression preloadCall = new Boo.Lang.Compiler.Ast.MethodInvocationExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
			Boo.Lang.Compiler.Ast.MemberReferenceExpression preloadMember = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
			preloadMember.Name = "PreloadPersistentSounds";
			preloadMember.Target = Boo.Lang.Compiler.Ast.Expression.Lift(variable);
			preloadCall.Target = preloadMember;
			preload.Body.Add(preloadCall);

			Boo.Lang.Compiler.Ast.MethodInvocationExpression resetCall = new Boo.Lang.Compiler.Ast.MethodInvocationExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
			Boo.Lang.Compiler.Ast.MemberReferenceExpression resetMember = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
			resetMember.Name = "Reset";
			resetMember.Target = Boo.Lang.Compiler.Ast.Expression.Lift(variable);
			resetCall.Target = resetMember;
			reset.Body.Add(resetCall);

			// Builds `for r as AudioClipLinkRef in variable.AllClipLinkRefs(): yield r`, so the
			// generated AllClipLinkRefs flattens every listed name's references into one sequence.
			Boo.Lang.Compiler.Ast.ForStatement forStatement = new Boo.Lang.Compiler.Ast.ForStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
			Boo.Lang.Compiler.Ast.Declaration declaration = new Boo.Lang.Compiler.Ast.Declaration(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
			declaration.Name = "r";
			Boo.Lang.Compiler.Ast.SimpleTypeReference declarationType = new Boo.Lang.Compiler.Ast.SimpleTypeReference(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
			declarationType.IsPointer = false;
			declarationType.Name = "AudioClipLinkRef";
			declaration.Type = declarationType;
			forStatement.Declarations = Boo.Lang.Compiler.Ast.DeclarationCollection.FromArray(new Boo.Lang.Compiler.Ast.Declaration[] { declaration });
			Boo.Lang.Compiler.Ast.MethodInvocationExpression iterator = new Boo.Lang.Compiler.Ast.MethodInvocationExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
			Boo.Lang.Compiler.Ast.MemberReferenceExpression iteratorMember = new Boo.Lang.Compiler.Ast.MemberReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
			iteratorMember.Name = "AllClipLinkRefs";
			iteratorMember.Target = Boo.Lang.Compiler.Ast.Expression.Lift(variable);
			iterator.Target = iteratorMember;
			forStatement.Iterator = iterator;
			Boo.Lang.Compiler.Ast.Block forBlock = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
			// The loop body is a single yield of r, which makes the generated AllClipLinkRefs a
			// generator method.
			Boo.Lang.Compiler.Ast.YieldStatement yieldStatement = new Boo.Lang.Compiler.Ast.YieldStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
			Boo.Lang.Compiler.Ast.ReferenceExpression yielded = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
			yielded.Name = "r";
			yieldStatement.Expression = yielded;
			forBlock.Statements = Boo.Lang.Compiler.Ast.StatementCollection.FromArray(new Boo.Lang.Compiler.Ast.Statement[] {
					Boo.Lang.Compiler.Ast.Statement.Lift(yieldStatement)});
			forStatement.Block = forBlock;
			// One loop per name is appended, so with names a and b, AllClipLinkRefs yields all of
			// a's references before any of b's.
			allClipLinkRefs.Body.Add(forStatement);
		}
		// The methods are yielded only after the loop, so their bodies are complete when handed
		// out.
		yield return retain;
		yield return release;
		yield return preload;
		yield return reset;
		yield return allClipLinkRefs;
	}
	/// <summary>
	/// The statement-returning expansion path always throws, so this macro works only through
	/// ExpandGeneratorImpl.
	/// </summary>
	protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement sound_class_body)
	{
		throw new System.NotImplementedException("Boo installed version is older than the new macro syntax \'sound_class_body\' is using. Read BOO-1077 for more info.");
	}
	/// <summary>
	/// Nested macro used inside sound_class_body. Each body line, written as a call such as
	/// `footstep()`, becomes a one_snd macro statement on that name, and the name is appended to
	/// the parent's shared "variables" list.
	/// </summary>
	[System.Serializable()]
	public sealed class One_soundsMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
	{
		/// <summary>
		/// Holds the one_sounds statement being expanded. It must be set before sound_class_body is
		/// read, because the parent lookup starts from it.
		/// </summary>
		private Boo.Lang.Compiler.Ast.MacroStatement __macro;
		/// <summary>
		/// Cache for the enclosing sound_class_body statement, filled on first access through the
		/// sound_class_body property.
		/// </summary>
		private Boo.Lang.Compiler.Ast.MacroStatement soundClassBodyMacro;
		public One_soundsMacro() : base()
		{
		}
		/// <summary>
		/// Rejects a null context with ArgumentNullException.
		/// </summary>
		public One_soundsMacro(Boo.Lang.Compiler.CompilerContext context) : base(context)
		{
			if ((context == null))
			{
				throw new System.ArgumentNullException("context");
			}
		}
		/// <summary>
		/// Yields one macro statement per body line. The list is written back to the parent at the
		/// end only when the caller enumerates to completion.
		/// </summary>
		protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement one_sounds)
		{
			if ((one_sounds == null))
			{
				throw new System.ArgumentNullException("one_sounds");
			}
			this.__macro = one_sounds;
			// A null result, as when no earlier nested macro has stored a list, is replaced with a
			// fresh list below. A non-null list is extended in place, so the parent sees the
			// additions through the same object.
			object value = this.sound_class_body[((object)("variables"))];
			if (!(value is System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>))
			{
				value = Boo.Lang.Runtime.RuntimeServices.Coerce(value, typeof(System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>));
			}
			System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression> variables = ((System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>)(value));
			if ((variables == null))
			{
				variables = new System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>();
			}
			// Each body statement must be an expression statement, such as a bare call
			// `footstep()`, because its Expression is read directly after the `as` cast.
			foreach (Boo.Lang.Compiler.Ast.Statement statement in one_sounds.Body.Statements)
			{
				Boo.Lang.Compiler.Ast.ExpressionStatement expressionStatement = (statement as Boo.Lang.Compiler.Ast.ExpressionStatement);
				// Mid with an end of -2 drops the last two characters of the printed expression.
				// For example, `footstep()` prints as "footstep()", which gives the name footstep.
				Boo.Lang.Compiler.Ast.ReferenceExpression variable = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Runtime.RuntimeServices.Mid(expressionStatement.Expression.ToString(), 0, -2));
				// The generated macro statement is named one_snd and carries the name as its sole
				// argument, with an empty body.
				Boo.Lang.Compiler.Ast.MacroStatement sound = new Boo.Lang.Compiler.Ast.MacroStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
				sound.Name = "one_snd";
				sound.Arguments = Boo.Lang.Compiler.Ast.ExpressionCollection.FromArray(new Boo.Lang.Compiler.Ast.Expression[] {
						Boo.Lang.Compiler.Ast.Expression.Lift(variable)});
				sound.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
				// The name is added after the yield, so it is recorded only once the caller
				// resumes the generator past this statement.
				yield return sound;
				variables.Add(variable);
			}
			// Storing the list back matters when it was created here; when it came from the
			// parent, this stores the same object again.
			this.sound_class_body["variables"] = variables;
		}
		protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement one_sounds)
		{
			// Always throws; only the generator path is supported.
			throw new System.NotImplementedException("Boo installed version is older than the new macro syntax \'one_sounds\' is using. Read BOO-1077 for more info.");
		}
		/// <summary>
		/// Looks up an enclosing macro named sound_class_body from __macro and caches it. Later
		/// reads reuse the cached node even if __macro has changed since.
		/// </summary>
		private Boo.Lang.Compiler.Ast.MacroStatement sound_class_body
		{
			get
			{
				if ((this.soundClassBodyMacro == null))
				{
					this.soundClassBodyMacro = this.__macro.GetParentMacroByName("sound_class_body");
				}
				return this.soundClassBodyMacro;
			}
		}
	}
	/// <summary>
	/// Same shape as One_soundsMacro, except that each name becomes a one_fade_snd macro statement.
	/// Its names join the same parent list, so they also get the Retain, Release,
	/// PreloadPersistentSounds, Reset and AllClipLinkRefs calls.
	/// </summary>
	[System.Serializable()]
	public sealed class One_fade_able_soundsMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
	{
		private Boo.Lang.Compiler.Ast.MacroStatement __macro;
		/// <summary>
		/// Cache for the enclosing sound_class_body statement, filled by the property below.
		/// </summary>
		private Boo.Lang.Compiler.Ast.MacroStatement soundClassBodyMacro;
		public One_fade_able_soundsMacro() : base()
		{
		}
		public One_fade_able_soundsMacro(Boo.Lang.Compiler.CompilerContext context) : base(context)
		{
			if ((context == null))
			{
				throw new System.ArgumentNullException("context");
			}
		}
		protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement one_fade_able_sounds)
		{
			if ((one_fade_able_sounds == null))
			{
				throw new System.ArgumentNullException("one_fade_able_sounds");
			}
			// Assigned first because the sound_class_body property walks up from this statement.
			this.__macro = one_fade_able_sounds;
			object value = this.sound_class_body[((object)("variables"))];
			if (!(value is System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>))
			{
				value = Boo.Lang.Runtime.RuntimeServices.Coerce(value, typeof(System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>));
			}
			System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression> variables = ((System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>)(value));
			// A missing parent list is replaced with a fresh one; an existing list is extended in
			// place.
			if ((variables == null))
			{
				variables = new System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>();
			}
			// Example: the body line `wind()` yields one_fade_snd(wind) and appends wind to the
			// list.
			foreach (Boo.Lang.Compiler.Ast.Statement statement in one_fade_able_sounds.Body.Statements)
			{
				Boo.Lang.Compiler.Ast.ExpressionStatement expressionStatement = (statement as Boo.Lang.Compiler.Ast.ExpressionStatement);
				Boo.Lang.Compiler.Ast.ReferenceExpression variable = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Runtime.RuntimeServices.Mid(expressionStatement.Expression.ToString(), 0, -2));
				Boo.Lang.Compiler.Ast.MacroStatement sound = new Boo.Lang.Compiler.Ast.MacroStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
				sound.Name = "one_fade_snd";
				sound.Arguments = Boo.Lang.Compiler.Ast.ExpressionCollection.FromArray(new Boo.Lang.Compiler.Ast.Expression[] {
						Boo.Lang.Compiler.Ast.Expression.Lift(variable)});
				sound.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
				yield return sound;
				// Added after the yield, so the name is recorded only when enumeration resumes.
				variables.Add(variable);
			}
			// Writes the list back under "variables" so the outer sound_class_body macro can read
			// it.
			this.sound_class_body["variables"] = variables;
		}
		protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement one_fade_able_sounds)
		{
			// Always throws; only the generator path is supported.
			throw new System.NotImplementedException("Boo installed version is older than the new macro syntax \'one_fade_able_sounds\' is using. Read BOO-1077 for more info.");
		}
		/// <summary>
		/// Cached lookup of the enclosing sound_class_body macro, starting from __macro.
		/// </summary>
		private Boo.Lang.Compiler.Ast.MacroStatement sound_class_body
		{
			get
			{
				if ((this.soundClassBodyMacro == null))
				{
					this.soundClassBodyMacro = this.__macro.GetParentMacroByName("sound_class_body");
				}
				return this.soundClassBodyMacro;
			}
		}
	}
	/// <summary>
	/// Same shape as One_soundsMacro, except that each name becomes a many_fade_snd macro statement
	/// and joins the shared parent list.
	/// </summary>
	[System.Serializable()]
	public sealed class Many_fade_able_soundsMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
	{
		private Boo.Lang.Compiler.Ast.MacroStatement __macro;
		private Boo.Lang.Compiler.Ast.MacroStatement soundClassBodyMacro;
		public Many_fade_able_soundsMacro() : base()
		{
		}
		public Many_fade_able_soundsMacro(Boo.Lang.Compiler.CompilerContext context) : base(context)
		{
			if ((context == null))
			{
				throw new System.ArgumentNullException("context");
			}
		}
		protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement many_fade_able_sounds)
		{
			if ((many_fade_able_sounds == null))
			{
				throw new System.ArgumentNullException("many_fade_able_sounds");
			}
			// Assigned first because the sound_class_body property walks up from this statement.
			this.__macro = many_fade_able_sounds;
			object value = this.sound_class_body[((object)("variables"))];
			if (!(value is System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>))
			{
				value = Boo.Lang.Runtime.RuntimeServices.Coerce(value, typeof(System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>));
			}
			System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression> variables = ((System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>)(value));
			if ((variables == null))
			{
				variables = new System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>();
			}
			// Example: the body line `rain()` yields many_fade_snd(rain) and appends rain to the
			// list.
			foreach (Boo.Lang.Compiler.Ast.Statement statement in many_fade_able_sounds.Body.Statements)
			{
				Boo.Lang.Compiler.Ast.ExpressionStatement expressionStatement = (statement as Boo.Lang.Compiler.Ast.ExpressionStatement);
				Boo.Lang.Compiler.Ast.ReferenceExpression variable = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Runtime.RuntimeServices.Mid(expressionStatement.Expression.ToString(), 0, -2));
				Boo.Lang.Compiler.Ast.MacroStatement sound = new Boo.Lang.Compiler.Ast.MacroStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
				sound.Name = "many_fade_snd";
				sound.Arguments = Boo.Lang.Compiler.Ast.ExpressionCollection.FromArray(new Boo.Lang.Compiler.Ast.Expression[] {
						Boo.Lang.Compiler.Ast.Expression.Lift(variable)});
				sound.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
				yield return sound;
				// Added after the yield, so the name is recorded only when enumeration resumes.
				variables.Add(variable);
			}
			// Writes the list back under "variables" so the outer macro's generated methods
			// include these names.
			this.sound_class_body["variables"] = variables;
		}
		protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement many_fade_able_sounds)
		{
			throw new System.NotImplementedException("Boo installed version is older than the new macro syntax \'many_fade_able_sounds\' is using. Read BOO-1077 for more info.");
		}
		/// <summary>
		/// Cached lookup of the enclosing sound_class_body macro, starting from __macro.
		/// </summary>
		private Boo.Lang.Compiler.Ast.MacroStatement sound_class_body
		{
			get
			{
				if ((this.soundClassBodyMacro == null))
				{
					this.soundClassBodyMacro = this.__macro.GetParentMacroByName("sound_class_body");
				}
				return this.soundClassBodyMacro;
			}
		}
	}
	/// <summary>
	/// Same shape as One_soundsMacro, except that each name is given a "Charge" suffix before it
	/// becomes a chrg_snd macro statement and joins the shared list.
	/// </summary>
	[System.Serializable()]
	public sealed class Charge_soundsMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
	{
		private Boo.Lang.Compiler.Ast.MacroStatement __macro;
		private Boo.Lang.Compiler.Ast.MacroStatement soundClassBodyMacro;
		public Charge_soundsMacro() : base()
		{
		}
		public Charge_soundsMacro(Boo.Lang.Compiler.CompilerContext context) : base(context)
		{
			if ((context == null))
			{
				throw new System.ArgumentNullException("context");
			}
		}
		protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement charge_sounds)
		{
			if ((charge_sounds == null))
			{
				throw new System.ArgumentNullException("charge_sounds");
			}
			// Assigned first because the sound_class_body property walks up from this statement.
			this.__macro = charge_sounds;
			object value = this.sound_class_body[((object)("variables"))];
			if (!(value is System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>))
			{
				value = Boo.Lang.Runtime.RuntimeServices.Coerce(value, typeof(System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>));
			}
			System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression> variables = ((System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>)(value));
			if ((variables == null))
			{
				variables = new System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>();
			}
			foreach (Boo.Lang.Compiler.Ast.Statement statement in charge_sounds.Body.Statements)
			{
				Boo.Lang.Compiler.Ast.ExpressionStatement expressionStatement = (statement as Boo.Lang.Compiler.Ast.ExpressionStatement);
				// Unlike the sibling macros, this one appends "Charge" to the trimmed name. For
				// example, `jump()` becomes jumpCharge. That suffixed name is both the chrg_snd
				// argument and the list entry, so the outer methods call jumpCharge.Retain() and
				// so on.
				Boo.Lang.Compiler.Ast.ReferenceExpression variable = new Boo.Lang.Compiler.Ast.ReferenceExpression(new System.Text.StringBuilder().Append(Boo.Lang.Runtime.RuntimeServices.Mid(expressionStatement.Expression.ToString(), 0, -2)).Append("Charge").ToString());
				Boo.Lang.Compiler.Ast.MacroStatement sound = new Boo.Lang.Compiler.Ast.MacroStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
				sound.Name = "chrg_snd";
				sound.Arguments = Boo.Lang.Compiler.Ast.ExpressionCollection.FromArray(new Boo.Lang.Compiler.Ast.Expression[] {
						Boo.Lang.Compiler.Ast.Expression.Lift(variable)});
				sound.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
				yield return sound;
				// Added after the yield, so the name is recorded only when enumeration resumes.
				variables.Add(variable);
			}
			// Writes the list back under "variables" for the outer macro.
			this.sound_class_body["variables"] = variables;
		}
		protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement charge_sounds)
		{
			throw new System.NotImplementedException("Boo installed version is older than the new macro syntax \'charge_sounds\' is using. Read BOO-1077 for more info.");
		}
		/// <summary>
		/// Cached lookup of the enclosing sound_class_body macro, starting from __macro.
		/// </summary>
		private Boo.Lang.Compiler.Ast.MacroStatement sound_class_body
		{
			get
			{
				if ((this.soundClassBodyMacro == null))
				{
					this.soundClassBodyMacro = this.__macro.GetParentMacroByName("sound_class_body");
				}
				return this.soundClassBodyMacro;
			}
		}
	}
	/// <summary>
	/// Same shape as One_soundsMacro, except that each name becomes a tric_snd macro statement and
	/// joins the shared parent list without any suffix.
	/// </summary>
	[System.Serializable()]
	public sealed class Tri_charge_soundsMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
	{
		private Boo.Lang.Compiler.Ast.MacroStatement __macro;
		private Boo.Lang.Compiler.Ast.MacroStatement soundClassBodyMacro;
		public Tri_charge_soundsMacro() : base()
		{
		}
		public Tri_charge_soundsMacro(Boo.Lang.Compiler.CompilerContext context) : base(context)
		{
			if ((context == null))
			{
				throw new System.ArgumentNullException("context");
			}
		}
		protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement tri_charge_sounds)
		{
			if ((tri_charge_sounds == null))
			{
				throw new System.ArgumentNullException("tri_charge_sounds");
			}
			// Assigned first because the sound_class_body property walks up from this statement.
			this.__macro = tri_charge_sounds;
			object value = this.sound_class_body[((object)("variables"))];
			if (!(value is System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>))
			{
				value = Boo.Lang.Runtime.RuntimeServices.Coerce(value, typeof(System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>));
			}
			System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression> variables = ((System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>)(value));
			if ((variables == null))
			{
				variables = new System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>();
			}
			// Example: the body line `laser()` yields tric_snd(laser) and appends laser to the
			// list.
			foreach (Boo.Lang.Compiler.Ast.Statement statement in tri_charge_sounds.Body.Statements)
			{
				Boo.Lang.Compiler.Ast.ExpressionStatement expressionStatement = (statement as Boo.Lang.Compiler.Ast.ExpressionStatement);
				Boo.Lang.Compiler.Ast.ReferenceExpression variable = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Runtime.RuntimeServices.Mid(expressionStatement.Expression.ToString(), 0, -2));
				Boo.Lang.Compiler.Ast.MacroStatement sound = new Boo.Lang.Compiler.Ast.MacroStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
				sound.Name = "tric_snd";
				sound.Arguments = Boo.Lang.Compiler.Ast.ExpressionCollection.FromArray(new Boo.Lang.Compiler.Ast.Expression[] {
						Boo.Lang.Compiler.Ast.Expression.Lift(variable)});
				sound.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
				yield return sound;
				// Added after the yield, so the name is recorded only when enumeration resumes.
				variables.Add(variable);
			}
			// Writes the list back under "variables" for the outer macro.
			this.sound_class_body["variables"] = variables;
		}
		protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement tri_charge_sounds)
		{
			throw new System.NotImplementedException("Boo installed version is older than the new macro syntax \'tri_charge_sounds\' is using. Read BOO-1077 for more info.");
		}
		/// <summary>
		/// Cached lookup of the enclosing sound_class_body macro, starting from __macro.
		/// </summary>
		private Boo.Lang.Compiler.Ast.MacroStatement sound_class_body
		{
			get
			{
				if ((this.soundClassBodyMacro == null))
				{
					this.soundClassBodyMacro = this.__macro.GetParentMacroByName("sound_class_body");
				}
				return this.soundClassBodyMacro;
			}
		}
	}
	/// <summary>
	/// Same shape as One_soundsMacro, except that each name becomes a many_snd macro statement and
	/// joins the shared parent list.
	/// </summary>
	[System.Serializable()]
	public sealed class Many_soundsMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
	{
		private Boo.Lang.Compiler.Ast.MacroStatement __macro;
		private Boo.Lang.Compiler.Ast.MacroStatement soundClassBodyMacro;
		public Many_soundsMacro() : base()
		{
		}
		public Many_soundsMacro(Boo.Lang.Compiler.CompilerContext context) : base(context)
		{
			if ((context == null))
			{
				throw new System.ArgumentNullException("context");
			}
		}
		protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement many_sounds)
		{
			if ((many_sounds == null))
			{
				throw new System.ArgumentNullException("many_sounds");
			}
			// Assigned first because the sound_class_body property walks up from this statement.
			this.__macro = many_sounds;
			object value = this.sound_class_body[((object)("variables"))];
			if (!(value is System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>))
			{
				value = Boo.Lang.Runtime.RuntimeServices.Coerce(value, typeof(System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>));
			}
			System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression> variables = ((System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>)(value));
			if ((variables == null))
			{
				variables = new System.Collections.Generic.List<Boo.Lang.Compiler.Ast.ReferenceExpression>();
			}
			// Example: the body line `coin()` yields many_snd(coin) and appends coin to the list;
			// if the same line appears twice, coin is listed and called twice.
			foreach (Boo.Lang.Compiler.Ast.Statement statement in many_sounds.Body.Statements)
			{
				Boo.Lang.Compiler.Ast.ExpressionStatement expressionStatement = (statement as Boo.Lang.Compiler.Ast.ExpressionStatement);
				Boo.Lang.Compiler.Ast.ReferenceExpression variable = new Boo.Lang.Compiler.Ast.ReferenceExpression(Boo.Lang.Runtime.RuntimeServices.Mid(expressionStatement.Expression.ToString(), 0, -2));
				Boo.Lang.Compiler.Ast.MacroStatement sound = new Boo.Lang.Compiler.Ast.MacroStatement(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
				sound.Name = "many_snd";
				sound.Arguments = Boo.Lang.Compiler.Ast.ExpressionCollection.FromArray(new Boo.Lang.Compiler.Ast.Expression[] {
						Boo.Lang.Compiler.Ast.Expression.Lift(variable)});
				sound.Body = new Boo.Lang.Compiler.Ast.Block(Boo.Lang.Compiler.Ast.LexicalInfo.Empty);
				yield return sound;
				// Added after the yield, so the name is recorded only when enumeration resumes.
				variables.Add(variable);
			}
			// Writes the list back under "variables" so the outer macro's generated methods
			// include these names.
			this.sound_class_body["variables"] = variables;
		}
		protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement many_sounds)
		{
			// Always throws; only the generator path is supported.
			throw new System.NotImplementedException("Boo installed version is older than the new macro syntax \'many_sounds\' is using. Read BOO-1077 for more info.");
		}
		/// <summary>
		/// Cached lookup of the enclosing sound_class_body macro; once filled, it is not looked up
		/// again for this instance.
		/// </summary>
		private Boo.Lang.Compiler.Ast.MacroStatement sound_class_body
		{
			get
			{
				if ((this.soundClassBodyMacro == null))
				{
					this.soundClassBodyMacro = this.__macro.GetParentMacroByName("sound_class_body");
				}
				return this.soundClassBodyMacro;
			}
		}
	}
}
