// Stand-in for the UnityScript language library the compiled scripts call (not an engine API):
// the length of an array.
namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(System.Array a)
		{
			return a.Length;
		}
	}
}
