/*
 * Expands a `dyn_clips(name)` macro statement into three class members: an int-indexed `AudioClip`
 * property, an int method returning the length of a backing array, and a public serialized array
 * field of `AudioClipLinkRef`. The macro passes expansion to a lazy generator, and the generator's
 * enumerator is a state machine that yields one member per `MoveNext`. The first call checks the
 * argument, derives the names and yields the property. States 2 and 3 yield the length method and
 * the field, and state 4 ends the sequence. For a reference `music`, the members are named
 * `music`, `music_Length` and `music_ref`.
 */
using System;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;
using System.Collections.Generic;
using Boo.Lang;

/// <summary>
/// Macro entry point. Expansion goes through `ExpandGeneratorImpl`, and the single-statement path
/// `ExpandImpl` always throws.
/// </summary>
[System.Serializable]
public sealed class Dyn_clipsMacro : Boo.Lang.Compiler.LexicalInfoPreservingGeneratorMacro
{
	/// <summary>
	/// Holds the statement being expanded. The enumerator assigns it on its first `MoveNext`, not
	/// when the macro is invoked.
	/// </summary>
	private Boo.Lang.Compiler.Ast.MacroStatement __macro;
	
	public Dyn_clipsMacro() : base()
	{
	}
	
	/// <summary>
	/// A null context is rejected here, before the base class can use it.
	/// </summary>
	public Dyn_clipsMacro(Boo.Lang.Compiler.CompilerContext context):base(context)
	{
		if ((context == null)) throw new System.ArgumentNullException("context");
	}
	
	/// <summary>
	/// Returns an unstarted generator, so no nodes are built and bad arguments are not reported
	/// until the caller first enumerates it.
	/// </summary>
	protected override System.Collections.Generic.IEnumerable<Boo.Lang.Compiler.Ast.Node> ExpandGeneratorImpl(Boo.Lang.Compiler.Ast.MacroStatement dyn_clips)
	{
		return new Dyn_clipsGenerator(dyn_clips, this);
	}
	
	/// <summary>
	/// Expansion into a single statement is unsupported and always raises
	/// `NotImplementedException`.
	/// </summary>
	protected override Boo.Lang.Compiler.Ast.Statement ExpandImpl(Boo.Lang.Compiler.Ast.MacroStatement dyn_clips)
	{
		throw new System.NotImplementedException("Boo installed version is older than the new macro syntax \'dyn_clips\' is using. Read BOO-1077 for more info.");
	}
	
	[System.Serializable()]
	internal sealed class Dyn_clipsGenerator : Boo.Lang.GenericGenerator<Boo.Lang.Compiler.Ast.Node>
	{
		
		internal Boo.Lang.Compiler.Ast.MacroStatement _dyn_clips;
		
		internal Dyn_clipsMacro _self;
		
		public Dyn_clipsGenerator(Boo.Lang.Compiler.Ast.MacroStatement dyn_clips, Dyn_clipsMacro self_)
		{
			this._dyn_clips = dyn_clips;
			this._self = self_;
		}
		
		public override System.Collections.Generic.IEnumerator<Boo.Lang.Compiler.Ast.Node> GetEnumerator()
		{
			return new Dyn_clipsGenerator.Dyn_clipsEnumerator(this._dyn_clips, this._self);
		}
		
		[System.Serializable()]
		internal sealed class Dyn_clipsEnumerator : Boo.Lang.GenericGeneratorEnumerator<Boo.Lang.Compiler.Ast.Node>, System.Collections.IEnumerator
		{
			
			/// <summary>
			/// These fields keep nodes between `MoveNext` calls. `_name_ref` and `_name_ref_length`
			/// are set only in the first call, and states 2 and 3 read them, so those states depend
			/// on that call having run.
			/// </summary>
			internal Boo.Lang.Compiler.Ast.MacroStatement _macroArg;
			
			internal Boo.Lang.Compiler.Ast.MacroStatement _macroStatement;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression _name;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression _name_ref;
			
			/// <summary>
			/// Kept as a string rather than an expression because it only becomes a method name
			/// through `CodeSerializer.LiftName`.
			/// </summary>
			internal string _name_ref_length;
			
			internal Boo.Lang.Compiler.Ast.SimpleTypeReference _indexType;
			
			internal Boo.Lang.Compiler.Ast.ParameterDeclaration _indexParameter;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression _getIndexRef;
			
			internal Boo.Lang.Compiler.Ast.Slice _getSlice;
			
			internal Boo.Lang.Compiler.Ast.SlicingExpression _getSlicing;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression _getClipMember;
			
			internal Boo.Lang.Compiler.Ast.ReturnStatement _getReturn;
			
			internal Boo.Lang.Compiler.Ast.Block _getBody;
			
			internal Boo.Lang.Compiler.Ast.Method _getMethod;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression _setIndexRef;
			
			internal Boo.Lang.Compiler.Ast.Slice _setSlice;
			
			internal Boo.Lang.Compiler.Ast.SlicingExpression _setSlicing;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression _setClipMember;
			
			internal Boo.Lang.Compiler.Ast.ReferenceExpression _valueRef;
			
			internal Boo.Lang.Compiler.Ast.BinaryExpression _assignment;
			
			internal Boo.Lang.Compiler.Ast.Block _setBody;
			
			internal Boo.Lang.Compiler.Ast.Method _setMethod;
			
			internal Boo.Lang.Compiler.Ast.SimpleTypeReference _clipType;
			
			internal Boo.Lang.Compiler.Ast.Property _indexProperty;
			
			internal Boo.Lang.Compiler.Ast.SimpleTypeReference _lengthType;
			
			internal Boo.Lang.Compiler.Ast.MemberReferenceExpression _lengthMember;
			
			internal Boo.Lang.Compiler.Ast.ReturnStatement _lengthReturn;
			
			internal Boo.Lang.Compiler.Ast.Block _lengthBody;
			
			internal Boo.Lang.Compiler.Ast.Method _lengthGetter1;
			
			internal Boo.Lang.Compiler.Ast.Attribute _serializeFieldAttribute;
			
			internal Boo.Lang.Compiler.Ast.SimpleTypeReference _linkRefType;
			
			internal Boo.Lang.Compiler.Ast.ArrayTypeReference _linkRefArrayType;
			
			internal Boo.Lang.Compiler.Ast.Field _name_ref_array;
			
			internal Boo.Lang.Compiler.Ast.MacroStatement _dyn_clips;
			
			internal Dyn_clipsMacro _self_;
			
			public Dyn_clipsEnumerator(Boo.Lang.Compiler.Ast.MacroStatement dyn_clips, Dyn_clipsMacro self_)
			{
				this._dyn_clips = dyn_clips;
				this._self_ = self_;
			}
			
			/// <summary>
			/// The state chosen here selects which member to build. Any state without a case, which
			/// is the starting state, falls to the validation code after the switch.
			/// </summary>
			public override bool MoveNext()
			{
				switch (this._state)
				{
					case 1:
					{
						// State 1 marks a finished sequence, so every later call returns false.
						return false;
					}
					case 2:
					{
						// Builds `def <name>_Length() as int: return <name>_ref.Length`, which
						// reads the field yielded in state 3.
						this._lengthGetter1 = new Method(LexicalInfo.Empty);
						// The "$" placeholder is replaced by the derived name further down.
						this._lengthGetter1.Name = "$";
						this._lengthType = new SimpleTypeReference(LexicalInfo.Empty);
						this._lengthType.IsPointer = false;
						this._lengthType.Name = "int";
						this._lengthGetter1.ReturnType = this._lengthType;
						this._lengthBody = new Block(LexicalInfo.Empty);
						this._lengthReturn = new ReturnStatement(LexicalInfo.Empty);
						this._lengthMember = new MemberReferenceExpression(LexicalInfo.Empty);
						this._lengthMember.Name = "Length";
						this._lengthMember.Target = Expression.Lift(this._name_ref);
						this._lengthReturn.Expression = this._lengthMember;
						this._lengthBody.Statements = StatementCollection.FromArray(new Statement[] { Statement.Lift(this._lengthReturn) });
						this._lengthGetter1.Body = this._lengthBody;
						this._lengthGetter1.Name = CodeSerializer.LiftName(this._name_ref_length);
						// Records 3 as the next state and hands the method out as the current
						// node.
						return this.Yield(3, this._lengthGetter1);
					}
					case 3:
					{
						// Builds `public <name>_ref as (AudioClipLinkRef)` with
						// `[SerializeField]`. Its name must match the target used by the property
						// accessors and the length method.
						this._name_ref_array = new Field(LexicalInfo.Empty);
						this._name_ref_array.Modifiers = TypeMemberModifiers.Public;
						this._name_ref_array.Name = "$";
						this._serializeFieldAttribute = new Boo.Lang.Compiler.Ast.Attribute(LexicalInfo.Empty);
						this._serializeFieldAttribute.Name = "SerializeField";
						this._name_ref_array.Attributes = AttributeCollection.FromArray(new Boo.Lang.Compiler.Ast.Attribute[] { this._serializeFieldAttribute });
						this._linkRefArrayType = new ArrayTypeReference(LexicalInfo.Empty);
						this._linkRefArrayType.IsPointer = false;
						this._linkRefType = new SimpleTypeReference(LexicalInfo.Empty);
						this._linkRefType.IsPointer = false;
						this._linkRefType.Name = "AudioClipLinkRef";
						this._linkRefArrayType.ElementType = this._linkRefType;
						this._name_ref_array.Type = this._linkRefArrayType;
						this._name_ref_array.IsVolatile = false;
						this._name_ref_array.Name = CodeSerializer.LiftName(this._name_ref);
						// After the field is yielded, the next call moves to state 4.
						return this.Yield(4, this._name_ref_array);
					}
					case 4:
					{
						// Sets state 1 with no value, so the sequence ends after three members.
						this.YieldDefault(1);
						return false;
					}
				}
				// Only the first call reaches this point. A null statement fails here, not in
				// `ExpandGeneratorImpl`.
				if ((this._dyn_clips == null)) throw new System.ArgumentNullException("dyn_clips");
				this._self_.__macro = this._dyn_clips;
				this._macroArg = this._dyn_clips;
				if ((this._macroArg is Boo.Lang.Compiler.Ast.MacroStatement))
				{
					this._macroStatement = this._macroArg;
					// Accepts only a statement named `dyn_clips` with exactly one argument that is
					// a plain reference. For example, `dyn_clips music` passes, while `dyn_clips
					// "music"` or `dyn_clips a, b` fall through to the exception at the end.
					if (((this._macroStatement.Name == "dyn_clips") 
								&& ((1 == this._macroStatement.Arguments.Count) 
								&& (this._macroStatement.Arguments[0] is Boo.Lang.Compiler.Ast.ReferenceExpression))))
					{
						this._name = (Boo.Lang.Compiler.Ast.ReferenceExpression)(this._macroStatement.Arguments[0]);
						// Appending the reference's text gives the field name, so `music` becomes
						// `music_ref`.
						this._name_ref = new Boo.Lang.Compiler.Ast.ReferenceExpression(new System.Text.StringBuilder().Append((object)this._name).Append("_ref").ToString());
						// Likewise `music` becomes `music_Length`, the name of the length method.
						this._name_ref_length = new System.Text.StringBuilder().Append((object)this._name).Append("_Length").ToString();
						
						// Starts an indexed property with a single `index as int` parameter. The
						// placeholder name is set to `<name>` before the property is yielded.
						this._indexProperty = new Property(LexicalInfo.Empty);
						this._indexProperty.Modifiers = TypeMemberModifiers.Public;
						this._indexProperty.Name = "$";
						this._indexParameter = new ParameterDeclaration(LexicalInfo.Empty);
						this._indexParameter.Name = "index";
						this._indexType = new SimpleTypeReference(LexicalInfo.Empty);
						this._indexType.IsPointer = false;
						this._indexType.Name = "int";
						this._indexParameter.Type = this._indexType;
						this._indexProperty.Parameters = ParameterDeclarationCollection.FromArray(false, new ParameterDeclaration[] { this._indexParameter });
						
						// The getter body is `return <name>_ref[index].clip`.
						this._getMethod = new Method(LexicalInfo.Empty);
						this._getMethod.Name = "get";
						this._getBody = new Block(LexicalInfo.Empty);
						this._getReturn = new ReturnStatement(LexicalInfo.Empty);
						this._getClipMember = new MemberReferenceExpression(LexicalInfo.Empty);
						this._getClipMember.Name = "clip";
						this._getSlicing = new SlicingExpression(LexicalInfo.Empty);
						this._getSlicing.Target = Expression.Lift(this._name_ref);
						this._getSlice = new Slice(LexicalInfo.Empty);
						this._getIndexRef = new ReferenceExpression(LexicalInfo.Empty);
						this._getIndexRef.Name = "index";
						// A slice with only `Begin` set is a single index, not a range.
						this._getSlice.Begin = this._getIndexRef;
						this._getSlicing.Indices = SliceCollection.FromArray(new Slice[] { this._getSlice });
						this._getClipMember.Target = this._getSlicing;
						this._getReturn.Expression = this._getClipMember;
						this._getBody.Statements = StatementCollection.FromArray(new Statement[] { Statement.Lift(this._getReturn) });
						this._getMethod.Body = this._getBody;
						this._indexProperty.Getter = this._getMethod;
						
						// The setter body is `<name>_ref[index].clip = value`, where `value` is
						// the setter's implicit parameter.
						this._setMethod = new Method(LexicalInfo.Empty);
						this._setMethod.Name = "set";
						this._setBody = new Block(LexicalInfo.Empty);
						this._assignment = new BinaryExpression(LexicalInfo.Empty);
						this._assignment.Operator = BinaryOperatorType.Assign;
						this._setClipMember = new MemberReferenceExpression(LexicalInfo.Empty);
						this._setClipMember.Name = "clip";
						this._setSlicing = new SlicingExpression(LexicalInfo.Empty);
						this._setSlicing.Target = Expression.Lift(this._name_ref);
						this._setSlice = new Slice(LexicalInfo.Empty);
						this._setIndexRef = new ReferenceExpression(LexicalInfo.Empty);
						this._setIndexRef.Name = "index";
						this._setSlice.Begin = this._setIndexRef;
						this._setSlicing.Indices = SliceCollection.FromArray(new Slice[] { this._setSlice });
						this._setClipMember.Target = this._setSlicing;
						this._assignment.Left = this._setClipMember;
						this._valueRef = new ReferenceExpression(LexicalInfo.Empty);
						this._valueRef.Name = "value";
						this._assignment.Right = this._valueRef;
						// The cast to `Expression` selects the `Lift` overload that wraps the
						// assignment as an expression statement.
						this._setBody.Statements = StatementCollection.FromArray(new Statement[] { Statement.Lift((Expression)this._assignment) });
						this._setMethod.Body = this._setBody;
						this._indexProperty.Setter = this._setMethod;
						
						// The property's type is `AudioClip`, matching the `clip` member reached
						// through each array element.
						this._clipType = new SimpleTypeReference(LexicalInfo.Empty);
						this._clipType.IsPointer = false;
						this._clipType.Name = "AudioClip";
						this._indexProperty.Type = this._clipType;
						this._indexProperty.Name = CodeSerializer.LiftName(this._name);
						// The property comes first in the expansion. Next comes state 2, the
						// length method.
						return this.Yield(2, this._indexProperty);
					}
				}
				// Reached when the statement's name, argument count or argument kind does not
				// match.
				throw new System.Exception("`dyn_clips` macro invocation argument(s) did not match definition: `dyn_clips((name as Boo.Lang.Compiler.Ast.ReferenceExpression))`");
			}
		}
	}
}
