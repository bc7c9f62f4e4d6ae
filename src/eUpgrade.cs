/// <summary>
/// Upgrade ids (1 to 311, the range IAPSku scans). The values are stored in saves: never change them.
/// </summary>
public enum eUpgrade {
	RemoveAdvertisements = 1,
	ArmourUpgrade = 100,
	TemplarSword = 101,
	TemplarShield = 102,
	TemplarHelmet = 103
}
