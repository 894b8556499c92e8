/*
 * Spin pickup that raises the ball's gear by one and resets its roll type. It is only taken while
 * the ball is picked up and not being thrown; otherwise it stays in place.
 */
using System;
using UnityEngine;

[Serializable]
public class PU_SpeedUp : PU_Base {
    private UIButton mBanner;

    public PU_SpeedUp()
    {
    }

    public override void Start()
    {
        base.Start();
        base.Setup("pickup_spin.png");
    }

    public override bool onBannerButton()
    {
        if (!base.onBannerButton())
            return false;
        if (!Smashball.The.mThrow && Smashball.The.mPickedUp)
        {
            int nextGear = Smashball.The.mGear;
            nextGear++;
            // At the top gear the value stays at mMaxGear. For example, gear 3 with a max of 3
            // stays 3, yet the pickup is still consumed.
            if (nextGear > Smashball.The.mMaxGear)
                nextGear = Smashball.The.mMaxGear;
            Smashball.The.ChangeGear(nextGear, true);
            Smashball.The.mRollType = 0;
            base.PickUp();
            return true;
        }
        else
            return false;
    }
}
