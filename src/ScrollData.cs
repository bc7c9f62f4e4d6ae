/// <summary>
/// A scroll kind together with an amount of it.
/// </summary>
[System.Serializable]
public class ScrollData {
	public eScroll id;
	public int amount;
}
