/*
 * Healing pickup. It spawns a healing effect that is destroyed after 3 seconds. Below max health,
 * it heals 30 percent, plays the full-volume sound, refreshes the health bar and hands the effect
 * to the ball. At full health, it plays a quieter sound and places the effect at the ball's ring
 * position. Either way, the pickup is consumed.
 */
using System;
using UnityEngine;

[Serializable]
public class PU_HealthPotion : PU_Base {
    public Shadow mShadow;

    public PU_HealthPotion()
    {
    }

    public override void Start()
    {
        base.Start();
        base.Setup("pickup_powerup.png");
    }
    
	public override void Update()
	{
		base.Update();
	}

    public override bool onBannerButton()
    {
        if (!base.onBannerButton())
            return false;
        var effectPrefab = Resources.Load("HealingEffect");
        GameObject effect = UnityEngine.Object.Instantiate(effectPrefab) as GameObject;
        UnityEngine.Object.Destroy(effect, 3f);
        if (Smashball.mHealth < Smashball.The.mMaxHealth)
        {
            Smashball.The.HealPercent(30);
            Audio.PlayVolume("heal", 1f);
            GuiHandler.The.RefreshHealthBar(Smashball.mHealth);
            Smashball.The.mHealingEffect = effect;
        }
        else
        {
            Audio.PlayVolume("heal", 0.5f);
            effect.transform.position = Smashball.mRingPos;
        }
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
