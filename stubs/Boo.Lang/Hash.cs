// Stand-in for Boo.Lang.Hash (Boo.Lang.dll): Boo's hash literal type, a Hashtable.
using System;
using System.Collections;

namespace Boo.Lang
{
	[Serializable]
	public class Hash : Hashtable
	{
	}
}
