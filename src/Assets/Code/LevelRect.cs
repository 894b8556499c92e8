/*
 * Empty component whose only method, Main, does nothing.
 */
using UnityEngine;

[System.Serializable]
public class LevelRect : MonoBehaviour
{
	virtual public void Main()
	{
	}
	
}
