/*
 * Component holding only data: a spawn position object and a camera rotation value that defaults
 * to -1.
 */
using System;
using UnityEngine;

[Serializable]
public class TeleportExit : MonoBehaviour
{
	public int mCamRotAtExit;

	public GameObject mSpawnPos;

	public TeleportExit()
	{
		mCamRotAtExit = -1;
	}

	public virtual void Main()
	{
	}
}
