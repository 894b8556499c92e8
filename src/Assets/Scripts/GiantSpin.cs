// Giant spin: only its spin-state enum is used (GuiHint); NONE = 0 is Smashball.GetSpinState()'s "can spin".
using System;
using UnityEngine;

[Serializable]
public class GiantSpin : MonoBehaviour
{
	/// <summary>
	/// Only NONE is declared, and its value must stay 0 to match the check named above.
	/// </summary>
	public enum SpinState { NONE = 0 }
}
