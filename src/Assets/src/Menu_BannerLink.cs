/*
 * Holds the URL that Menu_BannerCtrl opens when this banner's GameObject is tapped while centred.
 */
using UnityEngine;
using Mathf = UnityEngine.Mathf;
using Screen = UnityEngine.Screen;
using KeyCode = UnityEngine.KeyCode;
using Input = UnityEngine.Input;
using Time = UnityEngine.Time;
using System;

[System.Serializable]
public class Menu_BannerLink : MonoBehaviour
{
	public string mLink;

	public virtual void Main()
	{
	}
}
