/*
 * Base class for pickups shown as tappable on-screen banners. Setup fetches a banner for the given
 * picture, and banner taps call onBannerButton. Setup also starts the pickup hidden and disabled
 * until it becomes visible. Update places the banner above the pickup while it is visible, active
 * and within 10 units of the ball's height. It hides the banner otherwise, or when the ball is
 * missing or its health is negative. Subclasses call Setup in Start, call the base onBannerButton
 * first, and then call PickUp, which either schedules a respawn or destroys the root.
 */
using System;
using UnityEngine;

[Serializable]
public class PU_Base : MonoBehaviour {
    public GameObject mEffectRoot;
    public GameObject mRootObject;
    public Transform mRootObjectTr;
    protected UIButton mPickUpBanner;
    protected bool mVisible;
    protected bool mHeigthOK;
    protected bool mActive;
    /// <summary>
    /// Starts at 80 and is converted by UI.getH in Start. The banner is drawn this far above the
    /// pickup's projected position.
    /// </summary>
    private float mYOffset;
    public float mRespawnTime;

    public PU_Base()
    {
        mActive = true;
        mYOffset = 80;
    }

    public virtual void Start()
    {
        if (mEffectRoot)
            mEffectRoot.SetActiveRecursively(false);
        mYOffset = UI.getH(mYOffset);
    }

    public virtual void Setup(string aPicture)
    {
        mPickUpBanner = GuiHandler.The.GetPickUpBanner(aPicture);
        mPickUpBanner.onTouchUpInside += sender => onBannerButton();
        mRootObjectTr = mRootObject.transform;
        // Calling this directly starts the pickup disabled with its banner hidden. It needs
        // mPickUpBanner, so it must come after the banner is fetched.
        this.OnBecameInvisible();
    }

    public virtual bool onBannerButton()
    {
        // A health of exactly 0 still passes this check; only negative health blocks collection.
        if (!Smashball.The || (Smashball.mHealth < 0))
            return false;
        return true;
    }

    public virtual void PickUp()
    {
        // The respawn coroutine is started on Game.The, so it belongs to that object rather than
        // to this pickup.
        if (mRespawnTime > 0) 
            Game.The.StartCoroutine(Game.The.RespawnPowerupAfter(this, mRespawnTime));
        else
            UnityEngine.Object.Destroy(mRootObject);
    }

    public virtual void Update()
    {
        if (!Smashball.The || (Smashball.mHealth < 0))
        {
            if (!mPickUpBanner.hidden)
                mPickUpBanner.hidden = true;
            return;
        }
        // Height is only rechecked while the pickup is visible.
        if (mVisible)
        {
            var plrHeight = Smashball.mRingPos.y;
            var powerUpHeight = mRootObjectTr.position.y;
            // For example, a ball at 5 and a pickup at 14 differ by 9, so the banner can show.
            if (Mathf.Abs(plrHeight - powerUpHeight) <= 10f)
                mHeigthOK = true;
            else
                mHeigthOK = false;
        }
        if (mVisible && mHeigthOK && mActive)
        {
            Vector3 pos = CameraMove.WorldToScreenPoint(mRootObjectTr.position);
            pos.y = pos.y - Screen.height + mYOffset;
            pos.z = mPickUpBanner.position.z;
            mPickUpBanner.position = pos;
            if (mPickUpBanner.hidden)
                mPickUpBanner.hidden = false;
        }
        else if (!mPickUpBanner.hidden)
            mPickUpBanner.hidden = true;
    }

    public virtual void OnTriggerEnter(Collider aObject)
    {
        // Touching the pickup with a Soul-layer object collects it the same way a tap does.
        if (aObject.gameObject.layer == Layer.Soul)
            onBannerButton();
    }

    public virtual void OnBecameVisible()
    {
        enabled = true;
        collider.enabled = true;
        mVisible = true;
        if (mEffectRoot)
            mEffectRoot.SetActiveRecursively(true);
    }

    public virtual void OnBecameInvisible()
    {
        enabled = false;
        collider.enabled = false;
        mPickUpBanner.hidden = true;
        mVisible = false;
        if (mEffectRoot)
            mEffectRoot.SetActiveRecursively(false);
    }
}
