/*
 * Component with no fields and an empty Main; attaching it adds no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class SSB_StoreKitListener : MonoBehaviour
{
	public virtual void Main()
	{
	}
}
