// Stand-in for the small BK helper library (BK.Container): counting and membership helpers.
namespace BK
{
	public static class Container
	{
		public static int NumTrue(bool[] flags)
		{
			int count = 0;
			foreach (bool flag in flags)
				if (flag) count++;
			return count;
		}

		public static bool Includes(object item, object[] items)
		{
			foreach (object candidate in items)
				if (Equals(item, candidate)) return true;
			return false;
		}
	}
}
