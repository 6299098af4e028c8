#:project Macros.csproj
// The compiler's part for one macro: the statement `sutherland Vector2`, as the Boo compiler hands it over,
// expanded through SutherlandMacro; the nodes that replace it are printed as Boo source.
using System;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;

MacroStatement macro = new MacroStatement(new LexicalInfo("Attractor.boo", 12, 5)) { Name = "sutherland" };
macro.Arguments.Add(new ReferenceExpression("Vector2"));
Console.WriteLine("macro statement at " + macro.LexicalInfo + ": " + macro);

Statement expansion = new SutherlandMacro(new CompilerContext()).Expand(macro);
Console.WriteLine("expands to a " + expansion.GetType().Name + ":");
Console.WriteLine(expansion);
