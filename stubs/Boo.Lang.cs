// Stand-in for the Boo language runtime the compiled scripts call (not an engine API):
// ICallable, the callback type MessageBox keeps.
namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}
}
