/*
 * Bouncy pickup. It uses its own banner picture and, once the base checks pass, makes the ball
 * bouncy and is consumed.
 */
using System;
using UnityEngine;

[Serializable]
public class PU_BouncyBall : PU_Base {
    private UIButton mBanner;

    public PU_BouncyBall()
    {
    }

    public override void Start()
    {
        base.Start();
        base.Setup("pickup_bouncy.png");
    }

    public override bool onBannerButton()
    {
        if (!base.onBannerButton())
            return false;
        Smashball.The.SetBouncy(true);
        base.PickUp();
        return true;
    }
}
