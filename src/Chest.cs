/*
 * Chests give scrolls and gold when a hero reaches them, are then destroyed, and their grid keys
 * are recorded so a loaded game can remove them again. Check finds a chest within 5 units of a
 * position, Get pays out and opens the chest window, and LateRemove waits for that window to close
 * before removing the chest.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class Chest : MonoBehaviour
{
	[System.NonSerialized]
	public static int[] removed;
	[System.NonSerialized]
	public static int removedNum;
	public eScroll scroll;
	public int scrollCount = 1;
	public eScroll scroll2;
	public int scroll2Count;
	public int goldMin;
	public int goldMax;
	public string playDialog = string.Empty;
	[System.NonSerialized]
	private static Chest[] chests;
	public virtual void Awake()
	{
		chests = null;
		if (removed == null)
		{
			removed = new int[16];
		}
		removedNum = 0;
	}
	
	public virtual IEnumerator Start()
	{
		yield return null;
		yield return null;
		yield return null;
		if (Skirmish.skirmish)
		{
			FillRandom();
		}
	}
	
	public virtual void FillRandom()
	{
		scroll = (eScroll)UnityEngine.Random.Range(1, 16);
		int difficulty = Skirmish.difficulty;
		// Integer Random.Range excludes its upper bound, so difficulty 1 gives scrollCount 2 or 3,
		// scroll2Count 1 to 4, and gold from 50 to 129.
		scrollCount = UnityEngine.Random.Range(1 + difficulty, 3 + difficulty);
		scroll2Count = UnityEngine.Random.Range(0 + difficulty, 4 + difficulty);
		if (scroll2Count > 0)
		{
			scroll2 = (eScroll)UnityEngine.Random.Range(101, 113);
		}
		else
		{
			scroll2 = eScroll.none;
		}
		goldMin = 20 + difficulty * 30;
		goldMax = 100 + difficulty * 30;
	}
	
	public virtual void Get(bool hero)
	{
		if (!hero)
		{
			MessageBox.Show(Trl.Get("tChestHeroInfo"));
			return;
		}
		int gold = UnityEngine.Random.Range(goldMin, goldMax);
		UI_Chest.Open(this, gold);
		if (scroll != eScroll.none)
		{
			Mission.AddScroll(scroll, scrollCount);
			UI_ScrollsWindow.UpdateButtons();
		}
		if (scroll2 != eScroll.none && scroll2Count > 0)
		{
			Mission.AddScroll(scroll2, scroll2Count);
			UI_ScrollsWindow.UpdateButtons();
		}
		if (gold > 0)
		{
			Mission.AddGold(gold);
		}
		StartCoroutine(LateRemove());
	}
	
	public virtual IEnumerator LateRemove()
	{
		// Removal waits until the chest window closes, so the window can still use this chest
		// while it is shown.
		while (UI_Chest.IsVisible())
		{
			yield return null;
		}
		FightManager.ClearUndoMove();
		if (playDialog != string.Empty)
		{
			Dialogue.Show(playDialog);
		}
		Remove(this);
	}
	
	public static void Check(Vector3 pos, bool hero)
	{
		if (chests == null)
		{
			// The chest list is cached on first use. Destroyed chests stay in the cache but fail
			// the Unity null test below, and only the first chest in range is opened.
			chests = Object.FindObjectsOfType(typeof(Chest)) as Chest[];
		}
		if (chests.Length < 1)
		{
			return;
		}
		for (int i = 0; i < chests.Length; i++)
		{
			if (chests[i] && Vector3.SqrMagnitude(chests[i].transform.position - pos) < 25)
			{
				chests[i].Get(hero);
				break;
			}
		}
	}
	
	public static int ReducePos(Vector3 pos)
	{
		// Positions fall into 5-unit cells; for example, (12, 0, 37) gives x 2 and z 7, so the key
		// is 407.
		int x = (int)(pos.x / 5);
		int z = (int)(pos.z / 5);
		return x * 200 + z;
	}
	
	public static void Remove(Chest c)
	{
		if (removed == null)
		{
			removed = new int[16];
			removedNum = 0;
		}
		if (removedNum == removed.Length)
		{
			// The buffer doubles when full, so every removal of the mission stays in the save.
			System.Array.Resize(ref removed, removedNum * 2);
		}
		removed[removedNum] = ReducePos(c.transform.position);
		removedNum++;
		Object.Destroy(c.gameObject);
	}
	
	public static string GetSaveString()
	{
		// For example, two removals with keys 407 and 1203 give "2@407@1203@".
		string text = removedNum + "@";
		for (int i = 0; i < removedNum; i++)
		{
			text += removed[i] + "@";
		}
		return text;
	}
	
	public static void LoadFromString(string str)
	{
		if (removed == null)
		{
			removed = new int[16];
		}
		removedNum = 0;
		string[] parts = str.Split('@');
		int count = int.Parse(parts[0]);
		if (count == 0)
		{
			return;
		}
		Chest[] list = Object.FindObjectsOfType(typeof(Chest)) as Chest[];
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < count; i++)
		{
			// Every chest whose cell matches the key is removed, and Remove appends the key again,
			// which rebuilds the removed list from zero.
			int key = int.Parse(parts[i + 1]);
			for (int j = 0; j < list.Length; j++)
			{
				if (list[j] && key == ReducePos(list[j].transform.position))
				{
					Remove(list[j]);
				}
			}
		}
	}
}
