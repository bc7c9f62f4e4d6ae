/// <summary>
/// Build target flags. This is the Google Play build: google is true, the rest false.
/// </summary>
[System.Serializable]
public class Platform
{
	public static bool google = true;
	public static bool amazonAppstore = false;
	public static bool amazonUnderground = false;
	public static bool androidAppsClub = false;
	public static bool androidLeTang = false;
	public static bool androidXiaomi = false;
	public static bool iOS = false;
	public static bool steam = false;
	public static bool macOsStandalone = false;
	public static bool winStore = false;
	public static bool testVersionWithoutSaves = false;
}
