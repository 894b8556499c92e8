// Stand-in for UnityScript's runtime (UnityScript.Lang.UnityRuntimeServices): the for-in enumerator helper the game calls.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object aObject)
		{
			if (aObject == null) throw new ArgumentNullException("aObject");
			IEnumerator enumerator = aObject as IEnumerator;
			if (enumerator != null) return enumerator;
			IEnumerable enumerable = aObject as IEnumerable;
			if (enumerable != null) return enumerable.GetEnumerator();
			throw new ArgumentException("cannot enumerate " + aObject.GetType().FullName);
		}
	}
}
