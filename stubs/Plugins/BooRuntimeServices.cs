// Stand-in for the Boo runtime (Boo.Lang, Boo.Lang.Runtime.RuntimeServices): only the string `+` helper the game calls; no List/Hash types.
namespace Boo.Lang
{
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string aLeft, string aRight) { return string.Concat(aLeft, aRight); }
		public static string op_Addition(string aLeft, object aRight) { return string.Concat(aLeft, aRight); }
	}
}
