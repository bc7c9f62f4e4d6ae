// Host-only: not an engine API. Stands in for the cloud-save sign-in service: no account is
// signed in here.
public static class CloudSave_UserSession
{
	public static bool IsLoggedIn()
	{
		return false;
	}
}
