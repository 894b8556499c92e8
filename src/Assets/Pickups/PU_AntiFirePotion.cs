/*
 * Anti-fire pickup. It sets up a banner with its own picture and adds a simple shadow. When
 * collected, it applies anti-fire to the ball and then uses the base pickup handling. It is
 * refused while the anti-fire effect is already active.
 */
using System;
using UnityEngine;

[Serializable]
public class PU_AntiFirePotion : PU_Base {
    public Shadow mShadow;

    public PU_AntiFirePotion()
    {
    }

    public override void Start()
    {
        base.Start();
        base.Setup("pickup_check.png");
        mShadow = (Shadow)gameObject.AddComponent(typeof(Shadow));
        mShadow.mSimple = true;
        mShadow.Init("spot", 300f, 0.5f);
    }
    
	public override void Update()
	{
		base.Update();
	}

    public override bool onBannerButton()
    {
        if (!base.onBannerButton())
            return false;
		// Returning false here leaves the pickup in the world, available to collect later.
		if(Smashball.The.mAntifireEffect)
			return false;
		
        Debug.Log("anti fire potion picked up!");
        Smashball.The.PickupAntiFire();
        base.PickUp();
        return true;
    }

    public override void OnBecameVisible()
    {
        enabled = true;
        collider.enabled = true;
        base.OnBecameVisible();
    }
}
