/*
 * Tests for scene helper components, run inside the WorldTest harness: each test adds components
 * with Add, advances the scene with Frames, then checks global shader values, material slots,
 * hierarchy and button states. Several tests share static state (CameraMove.t, MUI_data,
 * PlayerPrefs and the static fields on MapLightFogSetup), so each test sets what it depends on
 * before adding components.
 */
using UnityEngine;
using Xunit;

public class SceneHelperTests : WorldTest
{
	/// <summary>
	/// Appends each call's first argument, so the order of callbacks shows up in one string, e.g.
	/// True, False, True gives "TrueFalseTrue".
	/// </summary>
	class Cb : Boo.Lang.ICallable { public string got = ""; public object Call(object[] a) => got += a[0]; }

	static float G(string n) => Shader.GetGlobalFloat(n);

	[Fact]
	public void FogSetup()
	{
		var main = Add<Camera>("main");
		CameraMove.t = main.transform;
		// The fog setup reads this flag; while it is true, _FogBase is expected to equal fogBase
		// (5).
		MUI_data.Set(0, true);
		var f = Add<MapLightFogSetup>("fog");
		f.fogBase = 5;
		Frames(1);
		var fc = GameObject.Find("FogCamera(Clone)").GetComponent<Camera>();
		var rt = fc.targetTexture;
		Assert.Equal(new Vector3(-100, 20, -100), fc.transform.position);
		Assert.True(rt.width == 128 && rt.height == 128 && rt.wrapMode == TextureWrapMode.Repeat);
		Assert.Same(rt, Shader.GetGlobalTexture("_FogTexture"));
		Assert.Equal("fogTexture", MapLightFogSetup.mat.GetTexture("_MainTex").name);
		Assert.Equal(new[] { f.distantFog, f.distantFog }, new[] { main.backgroundColor, RenderSettings.fogColor });
		Assert.Equal(new[] { 0.008f, 1.3f, 5 }, new[] { G("_FogUV"), G("_FogMul"), G("_FogBase") });
		// Clearing the flag alone leaves _FogBase at 5; b is still 5 after five frames.
		MUI_data.Set(0, false);
		Frames(5);
		float b = G("_FogBase");
		Frames(7);
		f.fogHeight = 2;
		// Forcing an update applies both the new height and the cleared flag, so _FogBase becomes
		// -10.
		f.updateNow = true;
		Frames(1);
		Assert.Equal(new[] { 5, -10, 2f }, new[] { b, G("_FogBase"), G("_FogHeight") });
		Add<MapLightFogSetup>("fog2");
		Frames(1);
		// A second setup must reuse the static render texture rather than make a new one.
		Assert.Same(rt, MapLightFogSetup.fogTextureR);
	}

	[Fact]
	public void AtlasCell()
	{
		var o = Add<Renderer>("o").gameObject.AddComponent<MaterialOffset>();
		o.renderer.sharedMaterial = new Material();
		// The expected values fit columns taken as index mod width and rows counted from the top:
		// cell 3 of a 2x2 grid gives offset (.5,0) and scale .5; cell 2 of a 4x4 grid gives
		// (.5,.75) and .25.
		o.tile = new Vector3(2, 2, 3);
		o.aTile = new Vector3(4, 4, 2);
		Frames(1);
		var m = o.renderer.sharedMaterial;
		Assert.Equal(new Vector2[] { new(.5f, 0), new(.5f, .5f), new(.5f, .75f), new(.25f, .25f) },
			new[] { m.GetTextureOffset("_MainTex"), m.GetTextureScale("_MainTex"), m.GetTextureOffset("_AlphaTex"), m.GetTextureScale("_AlphaTex") });
	}

	[Fact]
	public void GreenRed()
	{
		var m = new Material[6];
		for (int i = 0; i < 6; i++) m[i] = new();
		var c = Add<ChangeMaterial>("cm");
		// The arrays pair by index: base[1] maps to green[1] (m[3]) and base[0] to red[0] (m[4]).
		// m[5] is in no base slot, so it comes back unchanged.
		c.@base = m[0..2];
		c.green = m[2..4];
		c.red = m[4..];
		Assert.Same(m[3], ChangeMaterial.GetGreen(m[1]));
		Assert.Same(m[4], ChangeMaterial.GetRed(m[0]));
		Assert.Same(m[5], ChangeMaterial.GetRed(m[5]));
	}

	[Theory]
	[InlineData(0.5f, true)]
	[InlineData(0.1f, false)]
	public void ObjectHelpers(float sound, bool detach)
	{
		PlayerPrefs.SetFloat("MUI_slider_0", sound);
		GameObject p = new GameObject("p"), q = new GameObject(), moved = detach ? p : q;
		var d = Add<DestroyTimed>("d", p);
		d.clip = new[] { new AudioClip() };
		d.detach = detach;
		d.time = 0.5f;
		var a = d.gameObject.AddComponent<AudioSource>();
		var c = Add<ChangeParentPosition>("c", p);
		var v = c.transform.position = new Vector3(3, 0, 4);
		c.delay = detach ? 0.5f : 0;
		if (!detach) c.parentObject = q;
		Add<DontDestroyOnLoad>("k");
		Add<DevelopmentOnly>("dev");
		// DevelopmentOnly is expected to remove its object at once.
		Assert.Null(GameObject.Find("dev"));
		Frames(4);
		Assert.True(d && d.transform.parent == (detach ? null : p.transform));
		Assert.Equal(sound > 0.1f ? 1 : 0, a.playCount);
		Assert.True(detach ? a.clip == d.clip[0] && a.volume == sound : !a.clip);
		// With a 0.5 delay the move has not happened yet by frame 4. Without a parentObject, the
		// child's own parent p is moved.
		Assert.Equal(detach ? Vector3.zero : v, moved.transform.position);
		Frames(4);
		Assert.False(d || c);
		Assert.Equal(v, moved.transform.position);
		// Only the DontDestroyOnLoad object survives the level load.
		Application.LoadLevel("x");
		Assert.True(GameObject.Find("k") && !GameObject.Find("p"));
	}

	[Theory]
	[InlineData(false, false, "10000")]
	[InlineData(true, false, "01100")]
	[InlineData(true, true, "00011")]
	public void MessageBoxLayouts(bool yesno, bool swapped, string on)
	{
		var go = new GameObject();
		// The object stays inactive until its fields are assigned, so code that runs on activation
		// sees them set.
		go.SetActive(false);
		var m = go.AddComponent<MessageBox>();
		m.text = Add<TextMesh>("t", go);
		GameObject[] btn = { m.buttonClose = new GameObject(), m.buttonYes = new GameObject(), m.buttonNo = new GameObject(), m.buttonYesR = new GameObject(), m.buttonNoR = new GameObject() };
		go.SetActive(true);
		var cb = new Cb();
		MessageBox.Show("hi", yesno, swapped, cb);
		Assert.True(MessageBox.IsVisible());
		Assert.Equal("hi", m.text.text);
		// on has one digit per button, in btn order: Close, Yes, No, YesR, NoR.
		for (int i = 0; i < 5; i++) Assert.Equal(on[i] == '1', btn[i].activeSelf);
		m.OnClickYes(); m.OnClickNo(); m.OnClickClose();
		Assert.Equal("TrueFalseTrue", cb.got);
		MessageBox.Hide("");
		Assert.False(MessageBox.IsVisible());
	}
}
