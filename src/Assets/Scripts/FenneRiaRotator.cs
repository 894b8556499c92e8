// FenneRiaRotator: spins its object about Y (the devastator effect; Smashball flips the sign).
using System;
using UnityEngine;

[Serializable]
public class FenneRiaRotator : MonoBehaviour
{
	public float rotateYspeed;

	public virtual void Update()
	{
		// rotateYspeed is in degrees per second, independent of frame rate. A negative value spins
		// the other way.
		transform.Rotate(0, rotateYspeed * Time.deltaTime, 0);
	}
}
