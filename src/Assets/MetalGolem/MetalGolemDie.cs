/*
 * Plays a boss death sequence. Activate starts a camera cut, but only while the ball's health is
 * above zero. It also turns on the energy-collect effect and starts a colour animation. Update
 * does nothing until Activate has run. After that it blends the renderer colour through mColors,
 * one step every mColorChangeTime seconds. Once the owner's "die0" animation stops playing, Update
 * hides the model and exhausts, fires the explosion and shockwave, shakes the camera, spawns
 * shrapnel, drops gold coins and disables itself. Awake hides the effects and finds a child
 * renderer if none is assigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MetalGolemDie : MonoBehaviour {
    public List<Color> mColors;
    public Renderer mRenderer;
    /// <summary>
    /// Index of the colour the current blend starts from. The blend always goes to the next entry,
    /// so the animation ends once this reaches the last entry.
    /// </summary>
    public int mColorIndex;
    public float mColorChangeTime = 0.5f;
    public float mTimer;

    private bool mColorAnim;
    private bool mActive;

    public GameObject mBoomEffect;
    public GameObject mEnergyCollect;
    public GameObject mShockwave;
    public GameObject mExhaust0;
    public GameObject mExhaust1;
    public GameObject mExhaust2;
    public GameObject mExhaust3;

    public EnemyBase mOwner;
    public CutCamera mCamera;

    public virtual void Activate()
    {
        if (Smashball.mHealth > 0) {
            Camera camera = (Camera)mCamera.GetComponent(typeof(Camera));
            // The cut lasts the owner's die0 clip length plus 2.5 seconds, so a 3 second clip
            // gives a 5.5 second cut.
            StartCoroutine(CameraMove.The.Cut(camera, mOwner.animation["die0"].length + 2.5f));
        }
        mActive = true;
        mEnergyCollect.SetActiveRecursively(true);
        mColorAnim = true;
        Audio.Play("mg_alert");
    }

    public virtual void Awake()
    {
        mBoomEffect.SetActiveRecursively(false);
        mShockwave.SetActiveRecursively(false);
        mEnergyCollect.SetActiveRecursively(false);
        if (mRenderer == null) mRenderer = (Renderer)GetComponentInChildren(typeof(Renderer));
    }

    public virtual void Update()
    {
        if (!mActive)
            return;
        if (mColorAnim)
        {
            // The blend fraction is mTimer / mColorChangeTime. With the default 0.5 and mTimer at
            // 0.25, the colour is halfway between the two entries.
            Color c = Color.Lerp(mColors[mColorIndex], mColors[mColorIndex + 1], mTimer / mColorChangeTime);
            mRenderer.material.color = c;
            mTimer += Time.deltaTime;
            if (mTimer > mColorChangeTime)
            {
                mTimer = 0;
                mColorIndex++;
                // With three colours the index goes 0 to 1 to 2, and the animation stops at 2
                // after two blends. The last colour stays on the material.
                if (mColorIndex == (mColors.Count - 1))
                    mColorAnim = false;
            }
        }
        // This check runs every active frame, independently of the colour animation. The explosion
        // can therefore fire before the colour sequence has finished.
        if (!mOwner.animation.IsPlaying("die0"))
        {
            mRenderer.enabled = false;
            mExhaust0.SetActiveRecursively(false);
            mExhaust1.SetActiveRecursively(false);
            mExhaust2.SetActiveRecursively(false);
            mExhaust3.SetActiveRecursively(false);
            mBoomEffect.SetActiveRecursively(true);
            mShockwave.SetActiveRecursively(true);
            // The shockwave object is destroyed after one length of its "idle" clip.
            UnityEngine.Object.Destroy(mShockwave, mShockwave.animation["idle"].length);
            mCamera.Shake(0.5f, 0.15f);
            Audio.Play("mg_explode");
            // Random.Range with int bounds excludes the upper bound, so each call asks for 15 to
            // 24 pieces. The four calls together ask for 60 to 96.
            Game.The.GetShrapnel(transform.position, 15 + UnityEngine.Random.Range(0, 10), true);
            Game.The.GetShrapnel(transform.position, 15 + UnityEngine.Random.Range(0, 10), true);
            Game.The.GetShrapnel(transform.position, 15 + UnityEngine.Random.Range(0, 10), true);
            Game.The.GetShrapnel(transform.position, 15 + UnityEngine.Random.Range(0, 10), true);
            Coin.Drop(mOwner.gameObject, mOwner.mCoinDrop, CoinType.GOLD);
            // Disabling the component stops Update, so the explosion branch runs only once.
            enabled = false;
        }
    }
}
