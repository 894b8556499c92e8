/*
 * Declares an empty serializable MonoBehaviour with no fields or behavior.
 */
using UnityEngine;
using System;

[Serializable]
public class Menu_Outro : MonoBehaviour {
}
