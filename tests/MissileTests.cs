/*
 * Fires Missile, MissileVertical and MissileDirect copies made from templates and checks flight,
 * damage, sound, explosion and cleanup. Tpl builds each template under an inactive holder, so it
 * never runs itself, with explosion and sfx prefabs beside it and a SoundManager holding four
 * empty clips. Only the instantiated copies run.
 */
using UnityEngine;
using Xunit;

public class MissileTests : WorldTest
{
	GameObject hold, expl, sfx;

	T Tpl<T>() where T : Component
	{
		hold = new GameObject("prefabs");
		hold.SetActive(false);
		expl = Add<AudioSource>("expl", hold).gameObject;
		sfx = Add<AudioSource>("sfx", hold).gameObject;
		Add<SoundManager>("snd").clips = new AudioClip[4];
		T c = Add<T>("m", hold);
		c.gameObject.AddComponent<AudioSource>();
		return c;
	}

	static Unit U(float x, float hp = 10)
	{
		Unit u = Add<Unit>("u");
		u.transform.position = new Vector3(x, 0, 0);
		u.hp = hp;
		return u;
	}

	static AudioSource Snd(Component c) => (AudioSource)c.GetComponent(typeof(AudioSource));

	[Theory]
	[InlineData(20, 10, 1, 100)]
	[InlineData(5, 10, 0.05, 10)]
	[InlineData(20, 3, 1, 10)]
	public void MissileArcsHitsAndExplodes(float x, float hp, float slider, float speed)
	{
		// The rows vary target distance, target hp, the MUI_slider_0 value and speed. A target at
		// x 5 flies flat while one past 6 arcs above 1.1. The budget x / speed * 10 + 1 covers the
		// flight, e.g. 20 / 100 * 10 + 1 = 3 frames. A target with hp 3 dies to 3 damage, and a
		// slider of 0.05 plays no sound.
		PlayerPrefs.SetFloat("MUI_slider_0", slider);
		Missile tpl = Tpl<Missile>();
		tpl.transform.position = Vector3.up;
		tpl.explPrefab = expl;
		tpl.hitSound = eSoundFX.hit;
		tpl.speed = speed;
		Unit t = U(x, hp);
		Missile m = (Missile)Object.Instantiate(tpl);
		m.SetData(U(0), t, 3);
		AudioSource s = Snd(m);
		Frames(1);
		Assert.Equal(x > 6, m.transform.position.y > 1.1f);
		Frames((int)(x / speed * 10) + 1);
		Assert.False(m);
		Assert.Equal(hp - 3, t.hp, 0.01);
		Assert.Equal(hp > 3, (bool)t);
		Assert.Equal(slider > 0.1f ? 1 : 0, s.playCount);
		Assert.Equal(x, GameObject.Find("expl(Clone)").transform.position.x, 1.1);
		// The spawned explosion is expected to remove itself within 50 frames.
		Frames(50);
		Assert.Null(GameObject.Find("expl(Clone)"));
		Assert.Equal(0, Debug.errorCount);
	}

	[Theory]
	[InlineData(false, 10)]
	[InlineData(false, 15)]
	[InlineData(true, 10)]
	[InlineData(true, 15)]
	public void VerticalAndDirectHitTheUnitOnTheCell(bool direct, float x)
	{
		Unit t = U(10), by = U(20);
		Component m;
		AudioSource s;
		if (direct)
		{
			MissileDirect d = Tpl<MissileDirect>();
			d.explPrefab = expl;
			d.sfxPrefab = sfx;
			m = Object.Instantiate(d, new Vector3(x, 0, 0), Quaternion.identity) as MissileDirect;
			((MissileDirect)m).SetData(3);
		}
		else
		{
			MissileVertical v = Tpl<MissileVertical>();
			v.explPrefab = expl;
			v.hitSound = eSoundFX.hit;
			v.transform.position = new Vector3(x, 20, 0);
			m = Object.Instantiate(v) as MissileVertical;
			((MissileVertical)m).SetData(new Vector3(x, 0, 0), 3);
		}
		s = Snd(m);
		Frames(direct ? 1 : 3);
		Assert.False(m);
		// Only a hit on the cell at x 10 costs the unit there 3 hp. An impact at x 15 damages
		// nobody, and the unit at 20 is never touched.
		Assert.Equal(x == 10 ? 7 : 10, t.hp);
		Assert.Equal(10, by.hp);
		Assert.NotNull(GameObject.Find("expl(Clone)"));
		// Only the direct missile spawns the sfx prefab, while only the vertical one plays its own
		// AudioSource.
		Assert.Equal(direct, (bool)GameObject.Find("sfx(Clone)"));
		Assert.Equal(direct ? 0 : 1, s.playCount);
		Assert.Equal(0, Debug.errorCount);
	}
}
