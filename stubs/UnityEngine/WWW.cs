// Stand-in for the Unity engine: WWW, a real GET. file:// URLs are read at construction;
// http(s):// ones in the background (isDone once finished). error is null on success, else e.g.
// "404 Not Found".
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		volatile bool done;
		byte[] data;
		string failure;

		public WWW(string url)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = Uri.UnescapeDataString(url.Substring("file://".Length));
				if (File.Exists(path))
					data = File.ReadAllBytes(path);
				else
					failure = "404 Not Found";
				done = true;
			}
			else
				Task.Run(() => Fetch(url));
		}

		async Task Fetch(string url)
		{
			try
			{
				using (HttpClient client = new HttpClient())
				using (HttpResponseMessage response = await client.GetAsync(url))
				{
					if (response.IsSuccessStatusCode)
						data = await response.Content.ReadAsByteArrayAsync();
					else
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done ? data : null; } }

		/// <summary>The body as UTF-8 text (a byte order mark is dropped); empty until done or on error.</summary>
		public string text
		{
			get { return bytes == null ? "" : new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); }
		}

		/// <summary>A new blank Texture2D for the downloaded image.</summary>
		public Texture2D texture { get { return bytes == null ? null : Texture2D.FromBytes(data); } }
	}
}
