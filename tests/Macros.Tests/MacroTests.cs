/*
 * Builds Boo macro statements by hand, runs each macro class's Expand or ExpandGenerator on them,
 * and checks the result by comparing the nodes' ToString output with Boo source text. The Macro,
 * Ref and Int helpers build the input nodes. The Macro helper fills only the name and the
 * arguments, and a test adds to Body itself when a macro needs nested statements. For generator
 * macros the test walks the enumerator one step at a time, so it can do the compiler's expansion
 * between steps. The last test checks that arguments which don't fit a macro's pattern throw
 * instead of expanding.
 */
using System;
using System.Linq;
using Boo.Lang.Compiler;
using Boo.Lang.Compiler.Ast;
using Xunit;

// Each macro expands a statement, built as the Boo compiler hands it over, into the nodes its code builds.
public class MacroTests
{
	/// <summary>
	/// Arguments are appended in the order given, so argument positions in the tests match the
	/// macro's parameter order.
	/// </summary>
	static MacroStatement Macro(string name, params Expression[] arguments)
	{
		MacroStatement macro = new MacroStatement(LexicalInfo.Empty) { Name = name };
		foreach (Expression argument in arguments) macro.Arguments.Add(argument);
		return macro;
	}

	static ReferenceExpression Ref(string name) { return new ReferenceExpression(name); }

	/// <summary>
	/// The literal prints as plain digits, so Int(2) appears as "2" in the expected strings.
	/// </summary>
	static IntegerLiteralExpression Int(long value) { return new IntegerLiteralExpression(LexicalInfo.Empty) { Value = value }; }

	[Fact]
	public void SoundMacrosDeclareFieldsAndPlayThroughSoundConfig()
	{
		// Expand returns a TypeMemberStatement that wraps a Field. The field's type name is
		// "SoundGroup" joined with the second argument, so "Chosen" gives SoundGroupChosen.
		Field hit = (Field)((TypeMemberStatement)new SndMacro().Expand(Macro("snd", Ref("hit"), Ref("Chosen")))).TypeMember;
		Assert.Equal(("hit", "SoundGroupChosen", TypeMemberModifiers.Public), (hit.Name, ((SimpleTypeReference)hit.Type).Name, hit.Modifiers));
		Assert.Equal("public zap as SoundGroupPolarized", new Chrg_sndMacro().Expand(Macro("chrg_snd", Ref("zap"))).ToString());
		// tric_snd doesn't build a field itself. It returns another snd macro statement, which the
		// compiler expands later.
		Assert.Equal("snd zap, TriPolarized", new Tric_sndMacro().Expand(Macro("tric_snd", Ref("zap"))).ToString());
		// The sound name gets the localSoundConfig prefix, and the other arguments pass through
		// unchanged.
		Assert.Equal("SoundConfig.play(src, localSoundConfig.hit, 2, sceneSounds)",
			new PlayMacro().Expand(Macro("play", Ref("src"), Ref("hit"), Int(2), Ref("sceneSounds"))).ToString());

		// sound_class_body: the compiler expands the one_sounds in the yielded body before the generator goes on.
		MacroStatement body = Macro("sound_class_body"), oneSounds = Macro("one_sounds");
		oneSounds.Body.Add(new MethodInvocationExpression { Target = Ref("jump") });
		body.Body.Add(oneSounds);
		var nodes = new Sound_class_bodyMacro().ExpandGenerator(body).GetEnumerator();
		Assert.True(nodes.MoveNext());
		// The first yielded node is the same Body block instance, not a copy, so later expansion
		// inside it can be seen by the generator.
		Assert.Same(body.Body, nodes.Current);
		// one_sounds turns each bare invocation, here jump, into a one_snd statement.
		Assert.Equal("one_snd jump", new Sound_class_bodyMacro.One_soundsMacro().Expand(oneSounds).ToString());
		Assert.True(nodes.MoveNext());
		// After resuming, the generator yields a Retain method that calls Retain on jump.
		Assert.Equal("public def Retain():\n\tjump.Retain()", nodes.Current.ToString());

		// sound_groups: the fields as they are, then members that act on each of them.
		MacroStatement groups = Macro("sound_groups");
		// The order of the generated calls follows this field order, menu then player.
		foreach (var (name, type) in new[] { ("menu", "MenuSounds"), ("player", "PlayerSounds") })
			groups.Body.Add(new TypeMemberStatement(new Field(LexicalInfo.Empty) { Name = name, Type = new SimpleTypeReference(LexicalInfo.Empty) { Name = type } }));
		// The NamedGroups hash is keyed by each field's type name, not its field name.
		Assert.Equal(new[] {
			"menu as MenuSounds", "player as PlayerSounds",
			"public def PreloadPersistentSounds():\n\tmenu.PreloadPersistentSounds()\n\tplayer.PreloadPersistentSounds()",
			"public def ResetSoundGroups():\n\tmenu.Reset()\n\tplayer.Reset()",
			"public def AllClipLinkRefs() as IEnumerable[of AudioClipLinkRef]:\n\tfor r as AudioClipLinkRef in menu.AllClipLinkRefs():\n\t\tyield r"
				+ "\n\tfor r as AudioClipLinkRef in player.AllClipLinkRefs():\n\t\tyield r",
			"private NamedGroups as Boo.Lang.Hash",
			"def InitializeNamedGroups():\n\tNamedGroups = {'MenuSounds': menu, 'PlayerSounds': player}" },
			new Sound_groupsMacro().ExpandGenerator(groups).Select(n => n.ToString()));
	}

	[Fact]
	public void ChargeAndWaitMacrosPickTheChargeSound()
	{
		// "Charge" is appended to the sound name. The positive check comes first, and the negative
		// check is nested in its else branch.
		Assert.Equal("if localSoundConfig.jumpCharge.positive and (c == Charge.Positive):\n\tyield WaitForSeconds(localSoundConfig.jumpCharge.positive.length)\n" +
			"else:\n\tif localSoundConfig.jumpCharge.negative and (c == Charge.Negative):\n\t\tyield WaitForSeconds(localSoundConfig.jumpCharge.negative.length)",
			new Wait_chargeMacro().Expand(Macro("wait_charge", Ref("jump"), Ref("c"))).ToString());
		// Unlike play_charge below, this version first stores the source in __m_localAudio and
		// turns looping on. It also puts two 1.0F arguments before the integer.
		Block loop = (Block)new Play_charge_loopMacro().Expand(Macro("play_charge_loop", Ref("src"), Ref("hit"), Ref("c"), Int(1), Ref("sceneSounds")));
		Assert.Equal(new[] { "__m_localAudio = src", "__m_localAudio.loop = true", "SoundConfig.play(__m_localAudio, localSoundConfig.hitCharge, c, 1.0F, 1.0F, 1, sceneSounds)" },
			loop.Statements.Select(s => s.ToString()));
		Assert.Equal("SoundConfig.play(src, localSoundConfig.hitCharge, c, 1, sceneSounds)",
			new Play_chargeMacro().Expand(Macro("play_charge", Ref("src"), Ref("hit"), Ref("c"), Int(1), Ref("sceneSounds"))).ToString());
	}

	[Fact]
	public void GeometryMacrosBuildClippingMethodsAndVerts()
	{
		// The single argument becomes the element type of the array and List parameters. The block
		// holds the two methods in the order the names assertion expects.
		Method[] sutherland = ((Block)new SutherlandMacro().Expand(Macro("sutherland", Ref("Vector2")))).Statements
			.Select(s => (Method)((TypeMemberStatement)s).TypeMember).ToArray();
		Assert.Equal(new[] { "SutherlandHodgmanEdgesToResult", "SutherlandHodgmanEdges" }, sutherland.Select(m => m.Name));
		Assert.Equal("local as (Vector2), remote as (Vector2), ref output as List[of Vector2]", sutherland[1].Parameters.ToString());
		// The ref-output overload begins by calling the ToResult method with the same two arrays.
		Assert.Equal("SutherlandHodgmanEdgesToResult(local, remote)", sutherland[1].Body.Statements[0].ToString());
		Assert.Contains("prev_local = local[local.Length - 1]", sutherland[0].Body.Statements.Select(s => s.ToString()));   // a polygon's closing edge comes first

		// has_verts takes no arguments and yields the property first, then its private backing
		// field.
		Block verts = (Block)new Has_vertsMacro().Expand(Macro("has_verts"));
		Property property = (Property)((TypeMemberStatement)verts.Statements[0]).TypeMember;
		Assert.Equal(("verts", "(Vector2)", "return _verts"), (property.Name, property.Type.ToString(), property.Getter.Body.Statements[1].ToString()));
		Assert.Equal("private _verts as (Vector2)", verts.Statements[1].ToString());

		// Box sets only the element type of local, and remote stays a Vector2 array.
		Method attraction = (Method)((TypeMemberStatement)new Attraction_of_intersectionMacro().Expand(Macro("attraction_of_intersection", Ref("Box")))).TypeMember;
		Assert.StartsWith("static def AttractionOfIntersection(local as (Box), remote as (Vector2)) as LocatedForce:", attraction.ToString());
	}

	[Fact]
	public void BuiltinAndPopupMacrosRewriteIntoDeclarations()
	{
		// Both macros rewrite into snd with a fixed kind name as the second argument.
		Assert.Equal("snd door, Many", new Many_sndMacro().Expand(Macro("many_snd", Ref("door"))).ToString());
		Assert.Equal("snd door, OneFadeAble", new One_fade_sndMacro().Expand(Macro("one_fade_snd", Ref("door"))).ToString());
		// The field name is the argument plus "Popup", and the method names use it capitalized,
		// wasd to Wasd. The static method forwards to the instance through Popup.popup.
		Assert.Equal(new[] { "public wasdPopup as PopupElement", "static def FlashWasd(test as PopupTest):\n\tPopup.popup._FlashWasd(test)",
			"private def _FlashWasd(test as PopupTest):\n\tStartCoroutine(Show(self.wasdPopup, test))" },
			((Block)new Popup_typeMacro().Expand(Macro("popup_type", Ref("wasd")))).Statements.Select(s => s.ToString()));
	}

	[Fact]
	public void MacrosRejectStatementsThatDoNotMatchTheirDefinition()
	{
		// A missing second argument fails the pattern match, and the message names the macro in
		// backticks.
		Assert.StartsWith("`wait_charge` macro invocation argument(s) did not match", Assert.Throws<Exception>(() => new Wait_chargeMacro().Expand(Macro("wait_charge", Ref("jump")))).Message);
		// An integer literal where a reference is expected is rejected.
		Assert.Throws<Exception>(() => new SutherlandMacro().Expand(Macro("sutherland", Int(2))));
		// has_verts accepts no arguments, so even one is rejected.
		Assert.Throws<Exception>(() => new Has_vertsMacro().Expand(Macro("has_verts", Ref("box"))));
		// For play_volume the failure surfaces as Boo's runtime AssertionFailedException rather
		// than a plain Exception.
		Assert.Throws<Boo.Lang.Runtime.AssertionFailedException>(() =>
			new Play_volumeMacro().Expand(Macro("play_volume", Ref("src"), Ref("hit"), Int(1), Int(2), Ref("sceneSounds"))));
	}
}
