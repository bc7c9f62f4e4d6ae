using System.Collections.Generic;

/// <summary>
/// Amounts of scrolls and potions by id.
/// </summary>
[System.Serializable]
public class Scrolls {
	
	protected SortedDictionary<eScroll, int> amounts = new SortedDictionary<eScroll, int>();
	
	public virtual void AddScroll(eScroll s, int amount) {
		AddScroll(s, amount, false);
	}
	
	/// <summary>
	/// noChange: true for a mission's takings and when loading a save, which do not raise the
	/// player's changes counter.
	/// </summary>
	public virtual void AddScroll(eScroll s, int amount, bool noChange) {
		int have;
		amounts.TryGetValue(s, out have);
		amounts[s] = have + amount;
		if(!noChange) Player.RaiseChangesCounter();
	}
	
	/// <summary>
	/// Non-zero amounts only, in id order.
	/// </summary>
	public virtual ScrollData[] GetScrollsArray() {
		List<ScrollData> list = new List<ScrollData>();
		foreach(KeyValuePair<eScroll, int> e in amounts) {
			if(e.Value == 0) continue;
			ScrollData d = new ScrollData();
			d.id = e.Key;
			d.amount = e.Value;
			list.Add(d);
		}
		return list.ToArray();
	}
}
