// Stand-in for Boo.Lang.Runtime.AssertionFailedException (Boo.Lang.dll): thrown by a failed Boo `assert`.
using System;

namespace Boo.Lang.Runtime
{
	[Serializable]
	public class AssertionFailedException : Exception
	{
		public AssertionFailedException(string message) : base(message)
		{
		}
	}
}
