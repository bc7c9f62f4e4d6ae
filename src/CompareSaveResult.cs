/// <summary>
/// Outcome of comparing two saves: equal, the first greater, or the second greater.
/// </summary>
public enum CompareSaveResult {
	TheyAreEqual,
	ThisIsGreater,
	OtherIsGreater
}
