/*
 * Switches emission or playback for the ParticleSystem on this object and on its direct children.
 * In continuous mode, Start applies mDefault emission. Otherwise Start marks the component active
 * and stops the systems. Activate ignores calls that match the current state.
 */
using System;
using UnityEngine;

[Serializable]
public class ParticleActivate : MonoBehaviour {
    public bool mDefault;
    public bool mContinous = true;
    private bool mActivated;

    virtual public bool IsActive()
    {
        return mActivated;
    }

    virtual public void Start()
    {
        if (mContinous)
        {
            // Setting the opposite state first makes sure the guard in Activate does not skip this
            // initial call.
            mActivated = !mDefault;
            Activate(mDefault);
        }
        else
        {
            mActivated = true;
            Play(false);
        }
    }

    virtual public void Activate(bool aActive)
    {
        if (aActive == mActivated)
            return;
        mActivated = aActive;
        if (gameObject.GetComponent(typeof(ParticleSystem)))
            ((ParticleSystem)gameObject.GetComponent(typeof(ParticleSystem))).enableEmission = aActive;
        // Only direct children are visited, not deeper descendants.
        foreach (Transform partTr in gameObject.transform) {
            if (partTr.gameObject.GetComponent(typeof(ParticleSystem)))
                ((ParticleSystem)partTr.gameObject.GetComponent(typeof(ParticleSystem))).enableEmission = aActive;
        }
    }

    /// <summary>
    /// Starts or stops playback without changing mActivated, so IsActive reports only the emission
    /// state set through Activate.
    /// </summary>
    virtual public void Play(bool aPlay)
    {
        if (gameObject.GetComponent(typeof(ParticleSystem)))
            if (aPlay)
                ((ParticleSystem)gameObject.GetComponent(typeof(ParticleSystem))).Play();
            else
                ((ParticleSystem)gameObject.GetComponent(typeof(ParticleSystem))).Stop();
        foreach (Transform partTr in gameObject.transform) {
            if (partTr.gameObject.GetComponent(typeof(ParticleSystem)))
            {
                if (aPlay)
                    ((ParticleSystem)partTr.gameObject.GetComponent(typeof(ParticleSystem))).Play();
                else
                    ((ParticleSystem)partTr.gameObject.GetComponent(typeof(ParticleSystem))).Stop();
            }
        }
    }
}
