/*
 * Holds shared physics tuning values as static fields: mass, drag and angular drag for the finger,
 * the ball and the chain links. The values are set in code and shared by every instance, not
 * stored per component.
 */
using System;
using UnityEngine;

[Serializable]
public class PhyParam : MonoBehaviour {
    public PhyParam()
    {
    }

    [NonSerialized]
    public static float mFingerMass = 500f;
    [NonSerialized]
    public static float mFingerDrag = 20f;
    [NonSerialized]
    public static float mFingerAngDrag = 10f;
    [NonSerialized]
    public static float mBallMass = 17f;
    [NonSerialized]
    public static float mBallDrag = 0.005f;
    [NonSerialized]
    public static float mBallAngDrag = 0.001f;
    [NonSerialized]
    public static float mChainDrag = 0.1f;
    [NonSerialized]
    public static float mChainAngDrag = 0.1f;
    [NonSerialized]
    public static float mChainLinkMass = 8.4f;
}
