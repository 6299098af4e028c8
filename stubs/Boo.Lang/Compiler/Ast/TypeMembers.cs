// Stand-in for Boo's compiler AST (Boo.Lang.Compiler.Ast): type members (fields, methods, properties),
// parameters, declarations and type references, each printing itself as Boo source text.
using System;
using System.Text;

namespace Boo.Lang.Compiler.Ast
{
	/// <summary>
	/// This stub has only these four flags, while Boo's TypeMemberModifiers also has flags such as
	/// Internal, Protected, Final, Virtual, Override and Abstract, so members with those modifiers
	/// cannot be built or printed here.
	/// </summary>
	[Flags]
	public enum TypeMemberModifiers { None = 0, Private = 1, Public = 2, Static = 4 }

	[Flags]
	public enum ParameterModifiers { None = 0, Ref = 1 }

	public class Attribute : Node
	{
		public string Name { get; set; }

		public Attribute(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return Name; }
	}

	public abstract class TypeMember : Node
	{
		AttributeCollection _attributes;

		public string Name { get; set; }
		public TypeMemberModifiers Modifiers { get; set; }
		public AttributeCollection Attributes { get { return _attributes; } set { _attributes = AdoptAll(value); } }

		protected TypeMember(LexicalInfo lexicalInfo) : base(lexicalInfo) { Attributes = new AttributeCollection(); }

		// "[Attr]\npublic static " before the member's own text.
		protected string Prefix()
		{
			StringBuilder text = new StringBuilder();
			foreach (Attribute attribute in Attributes) text.Append('[').Append(attribute).Append("]\n");
			if (Modifiers != TypeMemberModifiers.None) text.Append(Modifiers.ToString().ToLowerInvariant().Replace(",", "")).Append(' ');
			return text.ToString();
		}

		protected static string As(TypeReference type)
		{
			return type == null ? "" : " as " + type;
		}
	}

	public class Field : TypeMember
	{
		TypeReference _type;
		Expression _initializer;

		public TypeReference Type { get { return _type; } set { _type = Adopt(value); } }
		public Expression Initializer { get { return _initializer; } set { _initializer = Adopt(value); } }
		public bool IsVolatile { get; set; }

		public Field(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return Prefix() + Name + As(Type) + (Initializer == null ? "" : " = " + Initializer); }
	}

	public class Method : TypeMember
	{
		ParameterDeclarationCollection _parameters;
		TypeReference _returnType;
		Block _body;

		public ParameterDeclarationCollection Parameters { get { return _parameters; } set { _parameters = AdoptAll(value); } }
		public TypeReference ReturnType { get { return _returnType; } set { _returnType = Adopt(value); } }
		public Block Body { get { return _body; } set { _body = Adopt(value); } }

		public Method(LexicalInfo lexicalInfo) : base(lexicalInfo)
		{
			Parameters = new ParameterDeclarationCollection();
			Body = new Block(lexicalInfo);
		}

		public override string ToString() { return Prefix() + "def " + Name + "(" + Join(Parameters) + ")" + As(ReturnType) + ":\n" + Indent(Body); }
	}

	public class Property : TypeMember
	{
		ParameterDeclarationCollection _parameters;
		TypeReference _type;
		Method _getter, _setter;

		public ParameterDeclarationCollection Parameters { get { return _parameters; } set { _parameters = AdoptAll(value); } }
		public TypeReference Type { get { return _type; } set { _type = Adopt(value); } }
		public Method Getter { get { return _getter; } set { _getter = Adopt(value); } }
		public Method Setter { get { return _setter; } set { _setter = Adopt(value); } }

		public Property(LexicalInfo lexicalInfo) : base(lexicalInfo) { Parameters = new ParameterDeclarationCollection(); }

		public override string ToString()
		{
			string text = Prefix() + Name + (Parameters.Count > 0 ? "(" + Join(Parameters) + ")" : "") + As(Type) + ":";
			if (Getter != null) text += "\n\tget:\n\t" + Indent(Getter.Body).Replace("\n", "\n\t");
			if (Setter != null) text += "\n\tset:\n\t" + Indent(Setter.Body).Replace("\n", "\n\t");
			return text;
		}
	}

	public class ParameterDeclaration : Node
	{
		TypeReference _type;

		public string Name { get; set; }
		public TypeReference Type { get { return _type; } set { _type = Adopt(value); } }
		public ParameterModifiers Modifiers { get; set; }

		public ParameterDeclaration(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return (Modifiers == ParameterModifiers.Ref ? "ref " : "") + Name + (Type == null ? "" : " as " + Type); }
	}

	public class Declaration : Node
	{
		TypeReference _type;

		public string Name { get; set; }
		public TypeReference Type { get { return _type; } set { _type = Adopt(value); } }

		public Declaration(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return Name + (Type == null ? "" : " as " + Type); }
	}

	public abstract class TypeReference : Node
	{
		public bool IsPointer { get; set; }

		protected TypeReference(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public static TypeReference Lift(string name)
		{
			return new SimpleTypeReference(LexicalInfo.Empty) { Name = name };
		}

		// A (possibly dotted) name written as an expression, e.g. `Vector2` or `UnityEngine.Vector2`.
		public static TypeReference Lift(Expression name)
		{
			return new SimpleTypeReference(name.LexicalInfo) { Name = name.ToString() };
		}
	}

	public class SimpleTypeReference : TypeReference
	{
		public string Name { get; set; }

		public SimpleTypeReference(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return Name + (IsPointer ? "*" : ""); }
	}

	public class GenericTypeReference : SimpleTypeReference
	{
		TypeReferenceCollection _genericArguments;

		public TypeReferenceCollection GenericArguments { get { return _genericArguments; } set { _genericArguments = AdoptAll(value); } }

		public GenericTypeReference(LexicalInfo lexicalInfo) : base(lexicalInfo) { GenericArguments = new TypeReferenceCollection(); }

		public override string ToString() { return Name + "[of " + Join(GenericArguments) + "]"; }
	}

	public class ArrayTypeReference : TypeReference
	{
		TypeReference _elementType;

		public TypeReference ElementType { get { return _elementType; } set { _elementType = Adopt(value); } }

		public ArrayTypeReference(LexicalInfo lexicalInfo) : base(lexicalInfo) { }

		public override string ToString() { return "(" + ElementType + ")"; }
	}
}
