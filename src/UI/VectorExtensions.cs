// The game's own Vector3 helper: a copy with some coordinates replaced, e.g. pos.Change(null, y).
using UnityEngine;

public static class VectorExtensions {
	public static Vector3 Change(this Vector3 aVector, float? aX = null, float? aY = null, float? aZ = null) {
		// A null argument keeps that coordinate; the vector passed in stays unchanged.
		return new Vector3(aX ?? aVector.x, aY ?? aVector.y, aZ ?? aVector.z);
	}
}
