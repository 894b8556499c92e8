/*
 * Manages a checkpoint that the ring docks at. It pulls the ring's finger to an anchor, heals the
 * ball while docked, can spin it, and saves the checkpoint through Game.CheckPointSave when
 * activated. All checkpoints share static state: gNearCheckPoint is the one checkpoint allowed to
 * act on the ring, and gDockIndex holds the docked checkpoint's mIndex, or -1 when nothing is
 * docked. OnTriggerEnter claims the near slot and starts a half-second arrival delay; Update then
 * counts down, moves the ring in and calls Activate, which pays if needed and claims the dock.
 * Picking the ball up, leaving the trigger or the ball dying clears the shared state again.
 */
using UnityEngine; 

[System.Serializable]
public class CheckPoint : MonoBehaviour
{
    /// <summary>
    /// Compared against gDockIndex to tell whether this checkpoint is the docked one; the
    /// checkpoint with index 0 also pays its price in Start.
    /// </summary>
    public int mIndex;
    public GameObject mEffectPosition;
    public GameObject mHealingEffect;
    public GameObject mEffectRoot;
    public Renderer mRenderer;

    private bool mHealing;
    /// <summary>
    /// Collects frame time while healing; each finished heal step subtracts its length, so leftover
    /// time carries into the next frame.
    /// </summary>
    private float mHealTime;
    /// <summary>
    /// Point the ring's finger is pulled to: the object's position from Start, raised 3 units for
    /// checkpoints that are not level-start ones.
    /// </summary>
    public Vector3 mAnchorVec;
    public PriceTag mPrice;
    private GameObject mEffect;
    /// <summary>
    /// Only this checkpoint may pull, heal or spin the ring; trigger entry sets it only while it is
    /// empty, so the first eligible checkpoint keeps it until it is cleared.
    /// </summary>
    [System.NonSerialized] static public CheckPoint gNearCheckPoint;
    [System.NonSerialized] static public int gDockIndex = -1;
    [System.NonSerialized] static public float gRestingRadius = 3.0f;
    public bool mSpinning = true;
    /// <summary>
    /// Level-start checkpoints stay enabled from the beginning and claim the dock without the
    /// arrival move; the others start disabled.
    /// </summary>
    public bool mGameStart = false;
    public AudioSource mChargeAudio;
    public bool mArrive = false;
    public SphereCollider mCollider;
    public GameObject mSkeletonHelper;
    /// <summary>
    /// Seconds left before mArrive turns true; 0 means no countdown is running.
    /// </summary>
    public float mAriveAfter;

    public void Start()
    {
        mCollider = (SphereCollider)collider;

        mAnchorVec = gameObject.transform.position;

        // Ordinary checkpoints start dormant, with script and trigger off, until OnBecameVisible
        // switches them on.
        if (!mGameStart)
        {
            enabled = false;
            mCollider.enabled = false;
            mAnchorVec.y += 3.0f;
            mEffectRoot.SetActiveRecursively(false);  // supress idle particles while running
            // cp is fixed at 0, so only the checkpoint whose mIndex is 0 calls Pay(false) here.
            int cp = 0;
            //  add charge audio
            mChargeAudio = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
            if ( cp == mIndex && mPrice) mPrice.Pay(false);
        }
        mAriveAfter = 0;
    }
    /// <summary>
    /// Loops the charge sound on the AudioSource added in Start and spawns the healing effect; a
    /// non-null mHealingEffect is what Update treats as currently charging.
    /// </summary>
    public void StartCharge() 
    {
        Audio.PlayVolume("chargeron", 1.0f);
        Audio.PlayLoop(mChargeAudio, "charging_loop", true);

        mHealingEffect = Instantiate(Resources.Load("HealingEffectContinuous")) as GameObject;
        mHealingEffect.transform.position = mEffectPosition.transform.position;

        GuiHandler.The.ShowHealthPriceBanner(true);
    }
    public void StopCharge() { StopCharge(true); }
    /// <summary>
    /// Passing false leaves the health price banner shown; Update does this when healing is only
    /// halted by a zero time scale.
    /// </summary>
    public void StopCharge(bool aMoveBanner) {
        Destroy(mHealingEffect);
        mChargeAudio.Stop();
        Audio.PlayVolume("chargeroff", 1.0f);

        if (aMoveBanner)
            GuiHandler.The.ShowHealthPriceBanner(false);
    }
    public void Update()
    {
    	// When the ball is gone or dead, the checkpoint that holds the shared state releases it,
    	// so a later ball starts undocked.
    	if ( Smashball.The == null || Smashball.mHealth <= 0 )
    	{	// smashball is dieded...
    		if ( gNearCheckPoint == this )
    		{
    			gNearCheckPoint = null;
    			gDockIndex = -1;
    			mAriveAfter = 0.0f;
				mArrive = false;
    			if ( mHealingEffect) StopCharge();
    		}
    		return;
    	}
        // game over?
        if (Smashball.gGateExit || CameraMove.gCutCamera)
            return;

        // arrival delay countdown
        if (mAriveAfter > 0.0f)
        {
            // Counts down the delay set in OnTriggerEnter; 0.5 s at 60 fps turns mArrive true
            // after about 30 frames.
            mAriveAfter -= Time.deltaTime;
            if (mAriveAfter < 0.0f)
            {
                mArrive = true;
                mAriveAfter = 0.0f;
            }
        }
       
        //  picked up ?
        bool camerabuy = false;
        if (CameraMove.gCutCamera && CameraMove.gCutCamera.enabled) camerabuy = true;
       
        // Picking the ball up while anything is docked undocks it, whichever checkpoint set
        // gDockIndex.
        if (Smashball.The.mPickedUp || camerabuy)
            if (gDockIndex >= 0)
            {
                Audio.PlayVolume("checkoff" + Random.Range(0, 2), 0.7f);
                gDockIndex = -1;

                //  stop healing effects asap
                if (mHealingEffect)
                    StopCharge();

                // A level-start checkpoint plays the leg-break effect at the ring and disables
                // itself once the ball leaves; OnTriggerEnter ignores it while it is disabled.
                if (mGameStart)
                {
                    //  break leg
                    if (mSkeletonHelper)
                    {
                        mSkeletonHelper.animation.Play("legbreak");

                        GameObject prefab = Resources.Load("SkeletonLegbreakEffect") as GameObject;
                        GameObject ef = Instantiate(prefab) as GameObject;
                        ef.AddComponent(typeof(SelfPurge));
                        ef.transform.position = Smashball.mRingPos;
                    }

                    //  disable check point
                    this.enabled = false;
                    return;
                }
            }

        // rest physics
        if (mGameStart)
        {
            // Level-start checkpoints hold the ball at rest and claim the dock without needing
            // gNearCheckPoint.
            if (Smashball.The.mPhyType != 3 && Smashball.The.mBallGround) 
                Smashball.The.RestPhy();

            if (gDockIndex == -1)
                gDockIndex = mIndex;
        }
        else
        {
            // only nearmost check point has effect on ring
            if (gNearCheckPoint != this)
                return;
        
         
            

            if ( mArrive )
            {
                // Each frame the finger moves 0.4 units toward the anchor until it is within 0.8
                // units (0.64 is 0.8 squared), then it snaps on. From 2 units away the gap goes
                // 1.6, 1.2, 0.8, and the fourth frame snaps.
                Vector3 distance = mAnchorVec - Smashball.mRingPos;

                Smashball.The.ReleaseRing();   	// next check point is here


                if (distance.sqrMagnitude > .64f)
                {
                    if ( Smashball.The.mPhyType != 7) Smashball.The.FingerMagnetPhy();
                    Smashball.The.mFingerTr.position += distance.normalized * 0.4f;
                }
                else // finish move
                {
                    mArrive = false;
                    mAriveAfter = 0.0f;

                    if (Smashball.The.mFingerTr.position != mAnchorVec)
                        Smashball.The.mFingerTr.position = mAnchorVec;

                    if (!mSpinning && Smashball.The.mPhyType != 3 && Smashball.The.mBallGround)
                        Smashball.The.RestPhy();

                    // Activation happens once per docking: a negative gDockIndex means no
                    // checkpoint claims the ring yet.
                    if (gDockIndex < 0) // check point not actiated yet...
                    {
                        Audio.PlayVolume("checkon" + Random.Range(0, 2), 0.7f);

                        // hold ring -> activate checkpoint
                        Activate();
                    }
                }
            }

            //  accelerate while in checkpoint
            if (gDockIndex == mIndex && CameraMove.gMain.enabled)
            {
                //  start healing?
                if (Smashball.mHealth < Smashball.The.mMaxHealth && Smashball.mHealth > 0 && Time.timeScale != 0.0f)
                {
                    // init healing effect
                    if (!mHealingEffect)
                        StartCharge();

                    //  heal smashball!
                    mHealTime += Time.deltaTime;
					
					// Seconds per health percent works out to totTime / cost. With totTime 30 and
					// cost 75 that is 0.4 s, healing 1 percent every 0.4 s. With totTime 15 it is
					// 0.2 s, which is under 0.25, so the code heals 4 percent every 0.8 s instead,
					// keeping the same rate in fewer steps.
					float totTime = GamePriceConfig.GetHealTime();
					float cost = 75;
					if ( Smashball.The.mSkin == BallSkinType.CRAMP ) cost = 50;
					float time = cost/  totTime;
					
					time = 1.0f/ time;
					
					float add = 1.0f;
					if ( time < 0.25f ) add *= 4.0f;
                    // heal it
                    if (mHealTime > add*time)
                    {
                        Smashball.The.HealPercent((int) add);
                        mHealTime -= add* time;

                        //  done?
                        if (Smashball.mHealth >= Smashball.The.mMaxHealth)
                        {
                            // Clamps to the maximum in case the last step went past it.
                            Smashball.mHealth = Smashball.The.mMaxHealth;

                            //  stop healing effects
                            if (mHealingEffect)
                            {
                                if ( Smashball.The.mGear == 0 ) 	// if ring take a roar
                                	Smashball.The.ChangeGear(1);
                                StopCharge();
                            }
                        }
                        GuiHandler.The.RefreshHealthBar(Smashball.mHealth);
                    }
                }

            	else // not healing at all
            		if ( mHealingEffect)
					if ( Smashball.mHealth < Smashball.The.mMaxHealth && Smashball.mHealth > 0 && Time.timeScale == 0.0f)	StopCharge(false);
					else StopCharge();
				
                if (mSpinning && !mGameStart)
                {
                    // spin ball
                    if (mSpinning && Smashball.The.mPhyType != 2)
                        Smashball.The.PickedupPhy();

                    if (Time.timeScale != 0.0f)
                    {
                        // The force is the ball-to-ring direction turned 90 degrees about the
                        // vertical, so the ball circles the ring. Its size is 15000 * 60 *
                        // deltaTime, about 15000 per frame at 60 fps, which keeps the push per
                        // second steady across frame rates.
                        Quaternion tpShift = Quaternion.AngleAxis(90, Vector3.up);
                        Vector3 dropVec = Smashball.mRingPos - Smashball.The.GetBallPosition();
                        dropVec.Normalize();

                        dropVec = tpShift * dropVec;

                        float frameOfSpeed = 15000f;
                        frameOfSpeed *= 60;
                        Smashball.The.mBallRb.AddForce(dropVec * frameOfSpeed * Time.deltaTime);
                    }
                }
            }
            else // not charging
			{
				if ( mHealingEffect)
					StopCharge();
			}
        }

     
    }
    public bool IsEffect()
    {
        // True while the ring-hold effect made in Activate exists.
        return mEffect ? true : false;
    }
    /// <summary>
    /// Pays if still unpaid and claims the dock. Only when mEffect is missing does it save the
    /// checkpoint and spawn the grab and ring-hold effects at the EffectPosition child. Every call
    /// sets the ball's mNotPickupTime to 0.5.
    /// </summary>
    public void Activate()
    {
		if ( !mPrice.mPaid )
			mPrice.Pay(true);
        gDockIndex = mIndex;

        //  activate effect if it does not exists
        if (mEffect == null)
        {
            Game game = Game.The;
            if (game != null)
                game.CheckPointSave(mIndex);

            GameObject prefab = Resources.Load("CheckpointGrabEffect") as GameObject;
            GameObject effect = Instantiate(prefab) as GameObject;
            effect.AddComponent(typeof(SelfPurge));
            Common.ObjectAttach(Common.Find("EffectPosition", gameObject), effect, 1.0f);

            prefab = Resources.Load("RingHoldEffect") as GameObject;
            mEffect = Instantiate(prefab) as GameObject;
            mEffect.AddComponent(typeof(SelfPurge));
            Common.ObjectAttach(Common.Find("EffectPosition", gameObject), mEffect, 1.0f);
        }

        mArrive = false;
        if (Smashball.The)
            Smashball.The.mNotPickupTime = 0.5f;
    }
    /// <summary>
    /// A layer-17 entry makes this the near checkpoint only if none is set and the checkpoint is
    /// paid, or the ball has enough coins and is not being thrown. Ordinary checkpoints also start
    /// the 0.5 s arrival delay while nothing is docked, even when another checkpoint is near.
    /// </summary>
    public void OnTriggerEnter(Collider collision)
    {
        if (mGameStart && !enabled)
            return;

        if (collision.gameObject.layer == 17 && Smashball.The)
        {
            bool isCheckPaid = Smashball.GetCoins() >= mPrice.mPrice && !Smashball.The.mThrow;

            //  only first checkpoint is near, other should be activated by returning ring back
            if (gNearCheckPoint == null )
                     if ( mPrice.mPaid || isCheckPaid)    gNearCheckPoint = this;

            if (gDockIndex == -1 && !mGameStart)
                mAriveAfter = 0.5f;
        }
    }
    /// <summary>
    /// Leaving cancels any pending arrival; if this was the near checkpoint, the near and dock
    /// state is dropped so another checkpoint can claim the ring.
    /// </summary>
    public void OnTriggerExit(Collider collision)
    {
        if (collision.gameObject.layer == Layer.Soul)
            if (gNearCheckPoint == this )
            {
                gNearCheckPoint = null;
                gDockIndex = -1;
            }
            
     
        if (collision.gameObject.layer == Layer.Soul)
        {
            mArrive = false;
            mAriveAfter = 0.0f;
        }
    }
    /// <summary>
    /// Adds the price to the checkpoint-spending statistic, plays the ready sound when
    /// Game.gOptimizer is positive, and then activates.
    /// </summary>
    public void OnPaid()
    {	
    	if ( mPrice && mPrice.mPrice != 0)
			LevelStatistics.gCheckPointSpentCntr += mPrice.mPrice;
		
		if (Game.gOptimizer > 0)
			Audio.PlayVolume("chargerready", 1.0f);
			
        Activate();
    }
    /// <summary>
    /// Visibility drives enabling: the script and trigger run only while the renderer is visible.
    /// </summary>
    public void OnBecameVisible()
    {
        enabled = true;
        mCollider.enabled = true;

        if (mEffectRoot) 
            mEffectRoot.SetActiveRecursively(true); // restore some its effects...
    }
    public void OnBecameInvisible()
    {
        enabled = false;
        mCollider.enabled = false;
        

        if (mEffectRoot) 
            mEffectRoot.SetActiveRecursively(false); // supress idle particles while running
    }
}
