[System.Serializable]
public class CloudSave_Utils
{
	// "http://" becomes "https://"; any other url is returned unchanged.
	public static string GetUrlWithSecureProtocol(string url)
	{
		string http = "http://";
		if (url.StartsWith(http, System.StringComparison.OrdinalIgnoreCase))
		{
			return "https://" + url.Substring(http.Length);
		}

		return url;
	}
}
