/*
 * Declares an empty serializable component class with no members.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Menu_Tutorial : MonoBehaviour
{
}
