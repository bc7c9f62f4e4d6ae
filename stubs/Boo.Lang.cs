// Stand-in for the Boo language runtime the compiled scripts call (not an engine API):
// ICallable, the callback type MessageBox keeps, and RuntimeServices.op_Addition, string joining.
using System;
using System.Globalization;

namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>Joins both operands as text, e.g. ("", 2) gives "2".</summary>
		public static string op_Addition(object lhs, object rhs)
		{
			return Convert.ToString(lhs, CultureInfo.InvariantCulture) + Convert.ToString(rhs, CultureInfo.InvariantCulture);
		}
	}
}
