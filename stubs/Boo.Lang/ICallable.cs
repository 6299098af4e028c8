// Stand-in for Boo.Lang.ICallable (Boo.Lang.dll): anything that can be called with an argument array.
namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}
}
