/// <summary>
/// Scrolls 1 to 18 and potions 101 to 112; the values are stored in saves and drawn as numbers
/// (Chest), so never change them.
/// </summary>
public enum eScroll {
	none = 0,
	scroll1 = 1,
	scroll2 = 2,
	rage = 3,
	scroll4 = 4,
	scroll5 = 5,
	scroll6 = 6,
	fireRain = 7,
	scroll8 = 8,
	scroll9 = 9,
	scroll10 = 10,
	scroll11 = 11,
	scroll12 = 12,
	scroll13 = 13,
	scroll14 = 14,
	scroll15 = 15,
	scroll16 = 16,
	golemStone = 17,
	golemLava = 18,
	potion101 = 101,
	potion102 = 102,
	potionHeal = 103,
	potion104 = 104,
	potion105 = 105,
	potion106 = 106,
	potion107 = 107,
	potion108 = 108,
	potion109 = 109,
	potion110 = 110,
	potion111 = 111,
	potion112 = 112
}
