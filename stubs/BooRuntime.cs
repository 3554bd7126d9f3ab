// Stand-in for the two runtime helpers of the Boo and UnityScript compilers that the scripts call:
// string joining and array length.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + rhs;
		}
	}
}

namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(Array array)
		{
			return array.Length;
		}
	}
}
