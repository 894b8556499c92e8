/*
 * Gives a breakable scene object hit points, takes damage from ball hits, falls and nearby
 * explosions, and on death swaps its intact model for parts, spawns debris, sounds, effects and
 * coin drops. Start rolls the coin drop from a static counter shared by all instances, scales the
 * rolled health, applies the start rotation, clones the material and effect prefabs, and puts the
 * object to sleep with its script and collider off. Collision and trigger callbacks route damage
 * into Hurt, which holds the destruction logic and sets mDestructed so later hits are ignored.
 * OnBecameVisible and OnBecameInvisible switch the script, collider and looping audio so that
 * on-screen objects react, while Update ticks repeated fast-ball damage and fades the hurt flash.
 */
using UnityEngine;

[System.Serializable]
public class Destruct : RuneKeeper
{
    /// <summary>
    /// Common parent for the destroy-effect clones of every instance; Start finds it by name or
    /// creates it once, and later instances reuse the stored reference.
    /// </summary>
    [System.NonSerialized] public static GameObject gDestructEffects;

    /// <summary>
    /// Static count of Start calls that rolled a coin drop, shared by every instance. Starting at
    /// 100 makes the first roll open a new window whenever the per-object value is 100 or less.
    /// </summary>
    [System.NonSerialized] static public int mDestructCntr = 100;
    /// <summary>
    /// Position inside the current window of rolling objects whose Start gets a non-zero coin drop.
    /// </summary>
    [System.NonSerialized] static public int mCoindropHelper;

    /// <summary>
    /// Field values serialized on the object replace these defaults when Unity deserializes it.
    /// </summary>
    public Destruct()
    {
        // -1 is the marker that makes Start roll the drop; a value of zero or more set on the
        // object is kept as is.
        mCoinDrop = -1;
        mStartRotationY = YRotationMode.NONE;
        mPlayHurtSound = true;
        mDoEffect = true;
        mTargetHurtColor = new Color(0.8f, 0.2f, 0.2f, 1.0f);

        mAudioType = AudioType.NONE;
        mHurtAudioType = AudioType.NONE;
        mDebrisType = DebrisType.NONE;
        mSpecialType = SpecialType.NONE;
        mNumOfDebris = 3;
    }

    /// <summary>
    /// Current hit points: rolled in Start from mMinHealth plus up to mDeltaHealth, then scaled;
    /// Hurt subtracts from it and may leave it negative.
    /// </summary>
    float mHealth;

    /// <summary>
    /// Index of the next "explodeN" clip. Each qualifying lethal hit that finds such a clip plays
    /// it and advances, so an object can break in stages before it is fully destroyed.
    /// </summary>
    int mExplodeCnt;
    public float mMinHealth;
    public float mDeltaHealth;
    /// <summary>
    /// A lethal hit destroys the object only if it exceeds this value or the ball gear is above
    /// zero; PlayHurtSound also uses it as the threshold for wood and, at half, for stone.
    /// </summary>
    public float mMinFinalDamage;
    public int mCoinDrop;

    public GameObject mWhole;
    public GameObject mParts;
    /// <summary>
    /// When set, mWhole is hidden instead of destroyed at death and later receives a SelfPurge
    /// component.
    /// </summary>
    public bool mActiveParts;

    public bool mRotateParts;
    /// <summary>
    /// When set, OnBecameVisible leaves the collider off.
    /// </summary>
    public bool mWakingObject;
    public GameObject mAttachedObject;
    /// <summary>
    /// Rigidbody object that Hurt launches with an impulse and torque at death; its collider stays
    /// off until then.
    /// </summary>
    public GameObject mWakeObject;
    public AudioSource mAudioSource;
    public AttackWaveBond mAttackWave;

    public YRotationMode mStartRotationY;
    bool mPlayHurtSound;

    /// <summary>
    /// At death, children whose names contain "!kill" are destroyed once the current explode clip
    /// has had time to play.
    /// </summary>
    public bool mKillObjects;
    public bool mStopEmitParticles;
    /// <summary>
    /// When set, death destroys the whole root at once; otherwise the object stays with its
    /// collider off and is either animated or hidden.
    /// </summary>
    public bool mDestructDelete;
    public bool mFlashing;

    /// <summary>
    /// Cloned in Start and assigned to every non-particle renderer, so the hurt tint set through it
    /// shows on the whole object and no other object.
    /// </summary>
    public Material mMaterial;
    public bool mDoEffect;
    public float mHitShake;
    public float mFinalShake;
    /// <summary>
    /// True while repeated ball damage is active; Update then calls Hurt at intervals and Hurt
    /// multiplies damage by 10 unless flashing.
    /// </summary>
    bool mDevastHurt;
    float mDevastHurtTime;

    /// <summary>
    /// Flash tint currently on mMaterial; Hurt sets it to mTargetHurtColor and Update fades it back
    /// to black.
    /// </summary>
    Color mHurtColor;
    public Color mTargetHurtColor;
    public GameObject mRotDestroyEffect;
    public GameObject mDestroyEffect;

    public GameObject mCritter;
    public GameObject mRootObject;
    /// <summary>
    /// transform.up as captured in Start; given to the spawned critter as its direction.
    /// </summary>
    Vector3 mCritterVector;

    Animation mAnimation;

    /// <summary>
    /// Set once the full destruction has run; Hurt, OnBecameVisible and OnBecameInvisible do
    /// nothing after that.
    /// </summary>
    public bool mDestructed;

    Shadow mShadow;

    public override void Start()
    {
        // Only objects still carrying the -1 marker take part in the shared coin-drop rotation.
        if (mCoinDrop < 0)
        {
            // Global defaults, replaced by the current level's values when a level config exists.
            int lAcutual = GameConfig.gBaseCoindropPerObjects;
            int lMin = GameConfig.gBaseCoindropPerObjectsMinValue;
            int lMax = GameConfig.gBaseCoindropPerObjectsMaxValue;
            if (GamePriceConfig.gActualLevel != null)
            {
                lAcutual = GamePriceConfig.gActualLevel.mCoinDropPerObject;
                lMin = GamePriceConfig.gActualLevel.mCoinDropPerObjectMin;
                lMax = GamePriceConfig.gActualLevel.mCoinDropPerObjectMax;
            }

            // The counter splits objects into windows of lAcutual. Example with lAcutual 10: the
            // counter resets to 0, the helper rolls 0..9 (say 4), and among the next ten rolling
            // objects only the one seeing counter 4 gets coins; the eleventh opens a new window.
            if (mDestructCntr >= lAcutual)
            {
                mDestructCntr = 0;
                mCoindropHelper = Random.Range(0, lAcutual);
            }

            // The integer Random.Range excludes its upper bound, so the +1 lets lMax itself be
            // rolled.
            if (mDestructCntr == mCoindropHelper)
                mCoinDrop = Random.Range(lMin, lMax + 1);
            else
                mCoinDrop = 0;
            
            mDestructCntr++;			
        }

        // Adds to the level's total of destructibles; Hurt raises gDestructNum on destruction, so
        // both counts skip excluded objects.
        if (!mPreventFromStatistics)
            LevelStatistics.gMaxDestructNum++;

        // barrel or crate
        if ( renderer && renderer.material && mMaterial == null && mDebrisType == DebrisType.WOOD && rigidbody ) {
            if ( !mPreventFromRandomExplode && !mRandomExplode && Random.Range(0, GameConfig.gExplodePerObjects) == 3 )
                mRandomExplode = true;
            // then change the material =)
            if ( mRandomExplode ) {
                if ( renderer.material.name.Contains("barrel") ) //Barrel m1 (Instance) (UnityEngine.Material)
                    renderer.material = (Material)Instantiate(Resources.Load("barrel_explode"));
                if ( renderer.material.name.Contains("crate") )
                    renderer.material = (Material)Instantiate(Resources.Load("crate_explode"));
            }
        }

        // Objects left on the default layer are moved to Destructable, which is one of the layers
        // that Explode's overlap mask searches.
        if (gameObject.layer == 0)
            gameObject.layer = Layer.Destructable;

        // Broken parts stay hidden until Hurt activates them at death.
        if (mParts)
            mParts.SetActiveRecursively(false);

        // Example: mMinHealth 50 and mDeltaHealth 20 give 50..70; a roll of 63.7 is cast to 63
        // before scaling, so the fraction is lost.
        mHealth = mMinHealth + Random.Range(0, mDeltaHealth);

        // mLevelEnhance selects EnemyBase's scaling; otherwise the static gObjetHPMul multiplier
        // below is used.
        if (mLevelEnhance)
            mHealth = EnemyBase.LevelEnhance((int)mHealth);
        else
            mHealth = LevelEnhance((int)mHealth);

        // Adds one of 0, 90, 180 or 270 degrees to the yaw of the root, or of this object when
        // there is no root.
        if (mStartRotationY == YRotationMode.RECTANGULAR)
        {
            int lAngle = Random.Range(0, 4);
            if (mRootObject)
                mRootObject.transform.eulerAngles =
                    mRootObject.transform.eulerAngles = new Vector3(mRootObject.transform.eulerAngles.x, mRootObject.transform.eulerAngles.y + lAngle * 90, mRootObject.transform.eulerAngles.z);
            else
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + lAngle * 90, transform.eulerAngles.z);
        }
        // Random yaw of 0..359 degrees, since the integer Random.Range excludes 360.
        if (mStartRotationY == YRotationMode.RANDOM)
            if (mRootObject)
                mRootObject.transform.Rotate(0, Random.Range(0, 360), 0);
            else
                transform.Rotate(0, Random.Range(0, 360), 0);

        mExplodeCnt = 0;
        // Objects tagged "waked" by an earlier destruction keep simulating; all others start
        // asleep.
        if (rigidbody && gameObject.tag != "waked")
            rigidbody.Sleep();

        // A black hurt color means no flash, which is also the state Update stops fading at.
        mHurtColor.r = 0.0f;
        mHurtColor.g = 0.0f;
        mHurtColor.b = 0.0f;

        // Instantiate makes a private copy of the material, so tint changes do not reach other
        // objects that use the original asset.
        if (mMaterial)
        {
            mMaterial = (Material)Instantiate(mMaterial);
            GameObject lGo = null;
            if (mRootObject)
                lGo = mRootObject;
            else
                lGo = gameObject;
            Component[] lRendererList = lGo.GetComponentsInChildren(typeof(Renderer));
            for (int i=0; i<lRendererList.Length; i++)
            {
                Renderer lRenderer = lRendererList[i] as Renderer;
                ParticleRenderer lParticleRenderer = lRenderer as ParticleRenderer;
                // Particle renderers keep their own material so particles are not tinted.
                if (lRenderer != null && lParticleRenderer == null)
                    lRenderer.material = mMaterial;
            }
        }

        if (mDoEffect)
        {
            // Default effects depend on the level type: snowy variants on the north pole level,
            // general ones elsewhere.
            if (!mRotDestroyEffect)
                if (Game.mLevelType == LevelType.NORTHPOLE)
                    mRotDestroyEffect = Resources.Load("SnowyDestroyedEffect_X", typeof(GameObject)) as GameObject;
                else
                    mRotDestroyEffect = Resources.Load("GolemDestroyedEffect", typeof(GameObject)) as GameObject;
            if (!mDestroyEffect)
                if (Game.mLevelType == LevelType.NORTHPOLE)
                    mDestroyEffect = Resources.Load("SnowyCollapseEffect", typeof(GameObject)) as GameObject;
                else
                    mDestroyEffect = Resources.Load("GeneralDestroyEffect", typeof(GameObject)) as GameObject;

            if (!gDestructEffects)
            {
                gDestructEffects = GameObject.Find("DestructEffects");
                if (!gDestructEffects)
                {
                    gDestructEffects = new GameObject("DestructEffects");
                    gDestructEffects.transform.localPosition = Vector3.zero;
                    gDestructEffects.transform.localRotation = Quaternion.identity;
                }
            }

            // Each object gets its own inactive clone under gDestructEffects; Hurt moves and
            // activates it at death.
            mDestroyEffect = (GameObject)Instantiate(mDestroyEffect);
            mDestroyEffect.transform.parent = gDestructEffects.transform;
            mDestroyEffect.SetActiveRecursively(false);
            mRotDestroyEffect = (GameObject)Instantiate(mRotDestroyEffect);
            mRotDestroyEffect.transform.parent = gDestructEffects.transform;
            mRotDestroyEffect.SetActiveRecursively(false);
        }
        mCritterVector = transform.up;
        mDevastHurt = false;
        mDevastHurtTime = 0;
        // The script stays disabled until OnBecameVisible enables it, which Unity only calls for
        // objects with a renderer.
        if (renderer)
            enabled = false;
        // The collider is turned off, and the rigidbody put to sleep, until the object becomes
        // visible, except on objects already launched ("waked").
        if (renderer && collider && gameObject.tag != "waked")
            ColliderOff();
        if (mWakeObject && mWakeObject.collider)
            mWakeObject.collider.enabled = false;

        // Animation is taken from the parts if present, else from this object, else from the root;
        // staged clips and "explode" are played on it.
        mAnimation = animation;
        if ( mParts )
            mAnimation = mParts.animation;
        else
            if ( !mAnimation && mRootObject )
                mAnimation = mRootObject.animation;

        mDestructed = false;
        // Looping sound that plays while visible and stops when hidden or destroyed.
        mAudioSource = (AudioSource)gameObject.GetComponent(typeof(AudioSource));

        mShadow = (Shadow)gameObject.GetComponent(typeof(Shadow));

    }

    public override void Update()
    {
        // Repeated damage while devast mode is on. The interval shrinks with gear: gear 1 gives
        // 0.37 s, gear 5 gives 0.25 s, and gear 0 ends the mode.
        if (mDevastHurt)
        {
            if (Smashball.The.mGear == 0)
            {
                mDevastHurt = false;
                mDevastHurtTime = 0;
                return;
            }

            mDevastHurtTime += Time.deltaTime;
            float lDevastTime = 0.4f - Smashball.The.mGear * 0.03f;
            if (mDevastHurtTime > lDevastTime)
            {
                // mDevastHurt is still true here, so Hurt multiplies this damage by 10 unless the
                // object flashes.
                float lDamageDevast = Smashball.The.GetDamage();
                Hurt(lDamageDevast, HurtType.BALL);
                mDevastHurtTime = 0;
            }
        }
        
		// Fades each color channel by 0.05 per frame, not per second; from 0.8 it takes about 16
		// frames to reach black.
		if ((mFlashing) && ((mHurtColor.r != 0) || (mHurtColor.g != 0) || (mHurtColor.b != 0)))
        {

            if (mHurtColor.r > 0)
                mHurtColor.r -= 0.05f;
            else
                mHurtColor.r = 0;

            if (mHurtColor.g > 0)
                mHurtColor.g -= 0.05f;
            else
                mHurtColor.g = 0;

            if (mHurtColor.b > 0)
                mHurtColor.b -= 0.05f;
            else
                mHurtColor.b = 0;

            // Writes to the cloned material, so every renderer assigned in Start shows the tint.
            mMaterial.color = mHurtColor;
		}
    }

    public override void OnCollisionEnter(Collision collision)
    {
        if (Smashball.The)
        {
            // A fast ball turns on devast mode, a normal ball turns it off, and either deals one
            // immediate hit. The return skips the fall-damage check.
            if (collision.gameObject.layer == Layer.Ball || collision.gameObject.layer == Layer.FastBall) //=Smashball
            {
                if (collision.gameObject.layer == Layer.FastBall)
                    mDevastHurt = true;
                else
                    if (mDevastHurt)
                    {
                        mDevastHurt = false;
                        mDevastHurtTime = 0;
                    }
                float lDamage = Smashball.The.GetDamage();
                Hurt(lDamage, HurtType.BALL);
                return;
            }
        }
        // Impact damage is the rigidbody speed times 2.5 and counts only above 8, so speeds over
        // 3.2 are needed. Example: speed 5 gives 12.5 damage.
        if (collision.gameObject.layer == Layer.Enemy || collision.gameObject.layer == Layer.Wall || collision.gameObject.layer == Layer.Ground)
        {
            if (rigidbody)
            {
                float lDamageFall = rigidbody.velocity.magnitude;
                lDamageFall *= 2.5f;
                if (lDamageFall > 8.0f)
                {
                    // The hurt sound is muted for this call only and turned back on right after.
                    mPlayHurtSound = false;
                    Hurt(lDamageFall, HurtType.FALL);
                    mPlayHurtSound = true;
                }
            }
        }
    }

    public override void OnTriggerEnter(Collider other)
    {
        if (Smashball.The)
        {
            // Same ball handling as OnCollisionEnter, but with no return, so the enemy check below
            // also runs.
            if (other.gameObject.layer == Layer.Ball || other.gameObject.layer == Layer.FastBall)
            {
                if (other.gameObject.layer == Layer.FastBall)
                    mDevastHurt = true;
                else
                    if (mDevastHurt)
                    {
                        mDevastHurt = false;
                        mDevastHurtTime = 0;
                    }
                float lDamage = Smashball.The.GetDamage();
                Hurt(lDamage, HurtType.BALL);
            }
        }

        // Only a hellhound deals damage on trigger contact, a fixed 10 of explosion type.
        if (other.gameObject.layer == Layer.Enemy)
        {
            EnemyBase lEnemy = (EnemyBase)other.gameObject.GetComponent(typeof(EnemyBase));
            if (lEnemy && lEnemy.mType == EnemyType.HELLHOUND)
                Hurt(10, HurtType.EXPLODE);
        }
    }

    public virtual void Hurt(float aDamage, HurtType aType)
    {
        // After full destruction, further hits are ignored, including those from chained
        // explosions.
        if (mDestructed)
            return;

        // Example: a 15-point hit in devast mode on a non-flashing object deals 150.
        if ((mDevastHurt) && (!mFlashing))
            aDamage *= 10;

        mHealth -= aDamage;

        if (mFlashing)
        {
            mHurtColor.r = mTargetHurtColor.r;
            mHurtColor.g = mTargetHurtColor.g;
            mHurtColor.b = mTargetHurtColor.b;
        }

        // Camera shake needs damage above 40 after the devast multiplier.
        if ((mHitShake > 0) && (aDamage > 40))
            CameraMove.The.Shake(mHitShake);

        // Reaching zero health is not enough: if the hit is too weak and gear is 0, health stays
        // negative and only the hurt sound below plays; the next hit strong enough destroys the
        // object.
        if (mHealth <= 0)
        {
            if (aDamage > mMinFinalDamage || Smashball.The.mGear > 0)
            {
                if (mAttachedObject)
                    Destroy(mAttachedObject);
                
                // Yaw from the ball center to the object. Example: direction (1, 0, 0) gives
                // Atan2(1, 0) = 90 degrees. It rotates the parts and the rotating effect.
                float lAngle = 0;
                if (mDoEffect || mRotateParts)
                {
                    Vector3 lDirection = transform.position - Smashball.The.mBallCenterTr.position;
                    lAngle = Mathf.Atan2(lDirection.x, lDirection.z) * Mathf.Rad2Deg;
                }

                if (mWhole)
                {
                    // mWhole is destroyed unless it is this object itself or mActiveParts is set;
                    // in those cases it is only hidden.
                    if (mWhole.GetComponent(typeof(Destruct)) != this && !mActiveParts)
                    {
                        Destroy(mWhole);
                        mWhole = null;
                    }
                    else
                        if (mWhole && mWhole.renderer)
                            mWhole.renderer.enabled = false;
                    if (mParts) mParts.SetActiveRecursively(true);

                    if (mParts && mRotateParts)
                        mParts.transform.Rotate(0, lAngle, 0);
                }
                // Launch force is twice the ball's pre-hit velocity reversed, with y replaced by
                // its length. Example: velocity (0, 0, 5) gives (0, 0, -10), then (0, 10, -10).
                if (mWakeObject && mWakeObject.tag != "waked")
                {
                    Vector3 lPower = -2 * Smashball.The.mBallVelBefore;
                    lPower.y = lPower.magnitude;

                    if (mWakeObject && mWakeObject.collider)
                        mWakeObject.collider.enabled = true;
                    mWakeObject.rigidbody.WakeUp();
                    mWakeObject.rigidbody.AddForce(lPower, ForceMode.Impulse);
                    mWakeObject.rigidbody.AddTorque(Vector3.up * (1000 + Random.Range(-200, 200)), ForceMode.Impulse);
                    mWakeObject.rigidbody.AddTorque(Vector3.right * (800 + Random.Range(-200, 200)), ForceMode.Impulse);
                    // The tag keeps this object from being launched again and keeps its rigidbody
                    // awake in Start.
                    mWakeObject.tag = "waked";
                    
                    // Inactive children are included, and all Destruct objects inside are tagged
                    // so their own Start does not put them to sleep or disable their colliders.
                    Component[] lDestructs = mWakeObject.GetComponentsInChildren(typeof(Destruct), true);
                    for (int i = 0; i < lDestructs.Length; i++)
                        if (lDestructs[i] && lDestructs[i].gameObject)
                            lDestructs[i].gameObject.tag = "waked";
                }
                if (mSpecialType == SpecialType.SNOWMAN)
                    GameCenterBinding.reportAchievement("snowman", 100.0f);

                if (mSpecialType == SpecialType.SWORDHOLDER)
                {
                    SwordHolder lSwordHolder = (SwordHolder)gameObject.GetComponent(typeof(SwordHolder));
                    if (lSwordHolder)
                        lSwordHolder.Explode();
                }

                // The critter is spawned once; clearing mCritter keeps later stage hits from
                // spawning another one.
                if (mCritter)
                {
                    GameObject lCritter = (GameObject)Instantiate(mCritter);
                    lCritter.transform.position = gameObject.transform.position;
                    ((Rat)(lCritter.GetComponent(typeof(Rat)))).mDir = mCritterVector;
                    mCritter = null;
                }
                if (mHealth <= 0)
                {
                    // Staged break: a hit that finds clip "explode" plus mExplodeCnt plays it and
                    // returns without destroying. Example: with explode0 and explode1 present, two
                    // qualifying hits play them and the third runs the full destruction.
                    if (mAnimation && mAnimation["explode" + mExplodeCnt])
                    {
                        PlayHurtSound((int)aDamage);
                        mAnimation.Play("explode" + mExplodeCnt);
                        mExplodeCnt++;
                    }
                    else
                    {
                        // Debris spawns 2 units above the object, mNumOfDebris pieces. Even
                        // indexes pass 20..39 and odd ones pass 20..49 as the second argument.
                        if (mDebrisType != DebrisType.NONE)
                        {
                            Vector3 lPosition = transform.position;
                            lPosition.y += 2.0f;
                            int i = 0;
                            if (mDebrisType == DebrisType.WOOD)
                            {
                                for (i = 0; i < mNumOfDebris; i++)
                                    if (i % 2 == 0)
                                        Game.The.GetWood(lPosition, 20 + UnityEngine.Random.Range(0, 20), true);
                                    else
                                        Game.The.GetWood(lPosition, 20 + UnityEngine.Random.Range(0, 30), true);
                            }
                            if (mDebrisType == DebrisType.BONE)
                            {
                                for (i = 0; i < mNumOfDebris; i++)
                                    if (i % 2 == 0)
                                        Game.The.GetBone(lPosition, 20 + UnityEngine.Random.Range(0, 20), true);
                                    else
                                        Game.The.GetBone(lPosition, 20 + UnityEngine.Random.Range(0, 30), true);
                            }
                            if (mDebrisType == DebrisType.ROCK)
                            {
                                for (i = 0; i < mNumOfDebris; i++)
                                    if (i % 2 == 0)
                                        Game.The.GetRuin(lPosition, 20 + UnityEngine.Random.Range(0, 20), true, 0.0f);
                                    else
                                        Game.The.GetRuin(lPosition, 20 + UnityEngine.Random.Range(0, 30), true, 0.0f);
                            }
                            if (mDebrisType == DebrisType.METAL)
                            {
                                for (i = 0; i < mNumOfDebris; i++)
                                    if (i % 2 == 0)
                                        Game.The.GetShrapnel(lPosition, 20 + UnityEngine.Random.Range(0, 20), true);
                                    else
                                        Game.The.GetShrapnel(lPosition, 20 + UnityEngine.Random.Range(0, 30), true);
                            }
                            else if (mDebrisType == DebrisType.BURNINGWOOD)
                            {
                                if (FBO_Screen.The)
                                    FBO_Screen.The.Explode(transform.position);
                                for (i = 0; i < mNumOfDebris; i++)
                                    if (i % 2 == 0)
                                        Game.The.GetBurningWood(lPosition, 20 + UnityEngine.Random.Range(0, 20), true);
                                    else
                                        Game.The.GetBurningWood(lPosition, 20 + UnityEngine.Random.Range(0, 30), true);
                            }
                        }
                        // The death sound comes from mAudioType. When that is NONE, it is chosen
                        // by debris type instead, with the stone blow as the fallback.
                        if (mAudioType != AudioType.NONE)
                        {
                            if (mAudioType == AudioType.WOOD)
                                if (UnityEngine.Random.Range(0,2)==0)
                                    Audio.Play(Audio.gBoxHit0);
                                else
                                    Audio.Play(Audio.gBoxHit1);
                            else if (mAudioType == AudioType.FIERY)
                                if (UnityEngine.Random.Range(0, 2) == 0)
                                    Audio.Play(Audio.gExplosion0);
                                else
                                    Audio.Play(Audio.gExplosion1);
                            else if (mAudioType == AudioType.IRONGATE)
                            {
                                Audio.PlayVolumePitch(Audio.gGolemBlow, 1f, 1f + Random.value / 4.0f);
                                Audio.PlayVolumePitch("iron gate destroy", 1f, 1f + Random.value * 0.3f); 
                            }
                            else if (mAudioType == AudioType.IRON)
                            {
                                Audio.PlayVolumePitch(Audio.gGolemBlow, 0.8f, 1f + Random.value / 4.0f);
                                Audio.PlayVolumePitch(Audio.gHurt, 1f, 0.85f + Random.value / 4.0f);
                            }
                            else if (mAudioType == AudioType.POTTERY)
                            {
                                Audio.PlayVolumePitch(Audio.gPottery, 0.5f, 1f + Random.value / 5.0f);
                                Audio.Play(Audio.gStoneBlow1);
                            }
                            else if (mAudioType == AudioType.CLAY)
                            {
                                int lSoundNum = Random.Range(0, 3);
                                if (lSoundNum == 0)
                                    Audio.Play(Audio.gStoneBlow0);
                                else if (lSoundNum == 1)
                                    Audio.Play(Audio.gStoneBlow1);
                                else
                                    Audio.Play(Audio.gStoneBlow2);
                            }
                            else if (mAudioType == AudioType.TREE)
                            {
                                // Random.Range(1, 3) picks "treeblow1" or "treeblow2".
                                Audio.PlayVolume("treeblow" + Random.Range(1, 3), 0.7f);
                            }
                            else if (mAudioType == AudioType.MUSHROOM)
                            {
                                Audio.PlayPitch("gombapuff", 1.0f + UnityEngine.Random.value / 4);
                            } else
                                if (mAudioType == AudioType.IRON_2)
                                {
                                    Audio.PlayVolumePitch(Audio.gStoneBlow, 0.8f + Random.value * 0.3f, 1.0f);
                                    Audio.PlayVolumePitch("iron_smash", 1.0f + Random.value * 0.2f, 0.85f + Random.value * 0.4f);
                                    }
                                else
                                    if (mAudioType == AudioType.SILENT)
                                    {
                                    }
                        }
                        else if (mDebrisType == DebrisType.WOOD || mDebrisType == DebrisType.BURNINGWOOD)
                                if (UnityEngine.Random.Range(0, 2) == 0)
                                    Audio.Play(Audio.gBoxHit0);
                                else
                                    Audio.Play(Audio.gBoxHit1);
                        else if (mDebrisType == DebrisType.ROCK)
                        {
                            Audio.PlayVolumePitch(Audio.gStoneBlow, 0.6f, 1f + Random.value / 4.0f);
                            int lSoundNum = Random.Range(0, 3);
                            if (lSoundNum == 0)
                                Audio.Play(Audio.gStoneBlow0);
                            else if (lSoundNum == 1)
                                Audio.Play(Audio.gStoneBlow1);
                            else
                                Audio.Play(Audio.gStoneBlow2);
                        }
                        else if (mDebrisType == DebrisType.BONE)
                        {
                            if (Random.value > 0.5f)
                                Audio.PlayVolumePitch("skeleton_die", 0.7f, 1f + Random.value * 0.5f );
                            else
                                Audio.PlayVolumePitch("skeleton_hit", 0.7f, 1f + Random.value * 0.5f );
                        }
                        else
                            Audio.Play(Audio.gStoneBlow);

                        // Activates the clones made in Start at this position; only the rotating
                        // effect is turned by lAngle, and each gets a SelfPurge component.
                        if (mDoEffect)
                        {
                            mRotDestroyEffect.SetActiveRecursively(true);
                            mRotDestroyEffect.transform.position = transform.position;
                            mRotDestroyEffect.transform.Rotate(0, lAngle, 0);
                            mRotDestroyEffect.AddComponent(typeof(SelfPurge));

                            mDestroyEffect.SetActiveRecursively(true);
                            mDestroyEffect.transform.position = transform.position;
                            mDestroyEffect.AddComponent(typeof(SelfPurge));
                        }

                    
                        // Clears any flash tint, because Update stops once the script is disabled
                        // below.
                        if (mMaterial)
                        {
                            mHurtColor.r = 0.0f;
                            mHurtColor.g = 0.0f;
                            mHurtColor.b = 0.0f;
                            mMaterial.color = mHurtColor;
                        }
                        // Destroy with no delay removes the whole root (or this object) at the end
                        // of the frame; the rest of this method still runs in this frame.
                        if (mDestructDelete)
                        {
                            if (mRootObject)
                                Destroy(mRootObject, 0);
                            else
                                Destroy(gameObject, 0);
                        }
                        else
                        {
                            // A kept object becomes non-solid and either plays "explode" or has
                            // its renderer hidden.
                            ColliderOff();
                            if (mAnimation)
                                mAnimation.Play("explode");
                            else
                                if (renderer)
                                    renderer.enabled = false;

                            // Searches the parts, else the root, else this object; the SelfPurge
                            // already on that root is enabled.
                            if (mKillObjects)
                            {
                                Transform lRootNode = transform;
                                if (mParts)
                                {
                                    lRootNode = mParts.transform;
                                    if (mParts.GetComponent(typeof(SelfPurge)))
                                        ((SelfPurge)mParts.GetComponent(typeof(SelfPurge))).enabled = true;
                                }
                                else if (mRootObject)
                                {
                                    lRootNode = mRootObject.transform;
                                    if (mRootObject.GetComponent(typeof(SelfPurge)))
                                        ((SelfPurge)mRootObject.GetComponent(typeof(SelfPurge))).enabled = true;
                                }

                                // Enumerating a Transform yields only its direct children, so
                                // deeper "!kill" nodes are not found.
                                foreach (Transform lNode in lRootNode)
                                {
                                    if (lNode && lNode.gameObject && lNode.gameObject.name.Contains("!kill"))
                                    {
                                        // Delay equals the length of the explode clip now playing,
                                        // or 0 if none plays.
                                        float lTimeAddOn = GetExplodeAnimLength();
                                        Destroy(lNode.gameObject, lTimeAddOn);
                                    }
                                }
                            }

                            // Particle children marked "!ps" get a TimerSelfPurge component with
                            // zero lifetime.
                            if (mStopEmitParticles)
                            {
                                foreach (Transform lTr in transform)
                                    if (lTr && lTr.gameObject && lTr.gameObject.name.Contains("!ps"))
                                    {
                                        ((TimerSelfPurge)lTr.gameObject.AddComponent(typeof(TimerSelfPurge))).mLifeTime = 0.0f;
                                    }
                            }
                        }

                        DropRune();

                        // The coin amount was fixed in Start; zero skips the regular drop, while
                        // LuckyDrop is always called.
                        if (mCoinDrop != 0)
                            Coin.Drop(gameObject, mCoinDrop, CoinType.CHANGED);
                        Coin.LuckyDrop(gameObject);

                        if (mFinalShake > 0)
                            CameraMove.The.Shake(mFinalShake);

                        // mWhole may already be null here if it was destroyed earlier in this
                        // call.
                        if (mActiveParts && mWhole)
                            mWhole.AddComponent(typeof(SelfPurge));
                        else
                            if (mWhole)
                                Destroy(mWhole);

                        // Matches the gMaxDestructNum count made in Start.
                        if (!mPreventFromStatistics)
                            LevelStatistics.gDestructNum += 1;

                        if (mAudioSource)
                            mAudioSource.Stop();

                        // One blood coin drops when Game.Smash returns true for this damage.
                        if (Game.Smash(0, aDamage))
                            Coin.Drop(gameObject, 1, CoinType.BLOOD);

                        if (mShadow)
                            Destroy(mShadow);

                        if (mAttackWave)
                            mAttackWave.ObjectDestructed(this);

                        // Set before Explode, so a chained explosion that reaches this object
                        // again is ignored by the check at the top.
                        mDestructed = true;

                        if ( mRandomExplode )
                            Explode(aType);

                        // Stops Update; OnBecameVisible will not re-enable the script because
                        // mDestructed is set.
                        enabled = false;
                    }
                }
                return;
            }
        }

        // Hits that do not destroy the object, including too-weak lethal ones, play a hurt sound
        // only above 8 damage.
        if (aDamage > 8.0f)
            PlayHurtSound((int)aDamage);
    }
    
    /// <summary>
    /// Spawns an explosion prefab, shakes the camera and pushes and damages enemies and
    /// destructibles within 12 units. The sound is skipped when the cause was itself an explosion,
    /// so chains stay quieter.
    /// </summary>
    void Explode(HurtType aType)
    {
        GameObject lExplosion = (Resources.Load("ObjectExplosion") as GameObject);
        GameObject lExplose = Instantiate(lExplosion) as GameObject;
        lExplose.AddComponent( typeof(SelfPurge) );
        lExplose.transform.position = transform.position;
        if ( aType != HurtType.EXPLODE )
            Audio.PlayVolumePitch(Audio.gNewExplode, 0.8f, 1.0f );

        Vector3 lDelta=new Vector3();
        int lDmg=0;
        float lRange=12.0f;
        CameraMove.The.Shake(0.6f, 0.06f);
        if (FBO_Screen.The)
            FBO_Screen.The.Explode(transform.position);
        // The bit mask limits OverlapSphere to the Enemy and Destructable layers.
        int lLayer = (1 << Layer.Enemy) | (1 << Layer.Destructable);
        Collider[] lColliders = Physics.OverlapSphere(transform.position, lRange, lLayer);
        for (int i = 0; i < lColliders.Length;i++)
            if (lColliders[i].gameObject)
                if (lColliders[i].gameObject.rigidbody)
                {
                    // Every rigidbody found gets the force, including this object's own.
                    lColliders[i].gameObject.rigidbody.AddExplosionForce(150000, transform.position, lRange, 0.5f);
                    if (lColliders[i].gameObject != gameObject)
                        if (lColliders[i].gameObject.layer == Layer.Enemy || lColliders[i].gameObject.layer == Layer.Destructable)
                        {
                            lDelta = lColliders[i].gameObject.transform.position - transform.position;

                            // Lerp clamps to its ends, so damage falls from 400 at the center to
                            // 50 at the edge. Example: 6 units away gives 50 + 175 = 225.
                            lDmg =(int)(50 + Mathf.Lerp(350, 0, (lDelta).magnitude / lRange));
                            // Enemies are damaged through EnemyBase; otherwise a Destruct on the
                            // object takes the hit and may chain further.
                            EnemyBase lEnemy = (EnemyBase)lColliders[i].gameObject.GetComponent(typeof(EnemyBase));
                            if (lEnemy)
                                lEnemy.Hurt(lDmg, HurtType.EXPLODE);
                            else
                            {
                                Destruct lDestruct = (Destruct)lColliders[i].gameObject.GetComponent(typeof(Destruct));
                                if (lDestruct)
                                    lDestruct.Hurt(lDmg, HurtType.EXPLODE);
                            }
                        }
                }
    }
    /// <summary>
    /// Picks the hit sound from mHurtAudioType; types not listed here play nothing. The flag is
    /// cleared during fall damage.
    /// </summary>
    public virtual void PlayHurtSound(int aDamage)
    {
        if (!mPlayHurtSound)
            return;

        float volume;
        if (mHurtAudioType != AudioType.NONE)
            if (mHurtAudioType == AudioType.WOOD)
            {
                if (aDamage > mMinFinalDamage)
                    Audio.PlayVolumePitch(Audio.gWoodenBox, 0.6f, 1f + Random.value*0.3f);
            }
            else
                if (mHurtAudioType == AudioType.STONE)
                {
                        if (aDamage > mMinFinalDamage*0.5f)
                            Audio.PlayVolumePitch("stonehit" + Random.Range(0, 3), 0.8f, 1f + Random.value*0.3f);
                }
                else
                    if (mHurtAudioType == AudioType.IRON)
                    {
                        if (aDamage != 0)
                        {
                            // Lerp clamps t, so volume grows with damage up to 30. Example: 15
                            // damage gives 0.4, and 30 or more gives 0.8.
                            volume = Mathf.Lerp(0, 0.8f, aDamage / 30.0f);
                            Audio.PlayVolumePitch(Audio.gHurt, volume, 0.85f + Random.value / 4.0f);
                        }
                    }
                    else
                        if (mHurtAudioType == AudioType.IRON_2)
                        {
                            if (aDamage != 0)
                                Audio.PlayVolumePitch("iron_smash", 0.9f + Random.value * 0.2f, 0.85f + Random.value * 0.6f);
                        }
                    else
                        if (mHurtAudioType == AudioType.IRONGATE)
                        {
                            // One hit in three on average adds a second hurt sound on top of the
                            // gate hit.
                            if (Random.Range(0, 3) == 0)
                                Audio.PlayVolumePitch(Audio.gHurt, 1f, 1f + Random.value / 4.0f);
                            Audio.PlayVolumePitch("hit iron gate", 1f, 1f + Random.value* 0.6f );
                        }
                        else
                            if (mHurtAudioType == AudioType.TREE)
                            {
                                if (aDamage != 0)
                                {
                                    // Example: 25 damage gives volume 0.35; 50 or more gives the
                                    // full 0.7.
                                    volume = Mathf.Lerp(0, 0.7f, aDamage / 50.0f);
                                    Audio.PlayVolumePitch("treehit" + Random.Range(0, 2), volume, 1f);
                                }
                            }
                            else if (mHurtAudioType == AudioType.MUSHROOM)
                            {
                                Audio.PlayPitch("gombahit", 1.0f + UnityEngine.Random.value / 4);
                            }
    }

    public override void OnCollisionExit(Collision collision)
    {
        // A fast ball leaving ends devast mode.
        if (mDevastHurt && Smashball.The && collision.gameObject.layer == Layer.FastBall)
        {
            mDevastHurt = false;
            mDevastHurtTime = 0;
        }

        // A normal ball leaving while gear is above 0 starts devast mode. Update then keeps
        // dealing damage after contact until gear drops to 0 or a normal ball hits again.
        if (!mDevastHurt && Smashball.The && collision.gameObject.layer == Layer.Ball && Smashball.The.mGear > 0)
            mDevastHurt = true;
    }

    public override void OnBecameVisible()
    {
        if (!mDestructed)
        {
            // Runs only before destruction: the script is re-enabled, and the collider too unless
            // mWakingObject is set.
            enabled = true;

            if (!mWakingObject)
                ColliderOn();

            if (mAudioSource)
                mAudioSource.Play();
        }
    }
    public override void OnBecameInvisible()
    {
        if (!mDestructed)
        {
            // The collider stays on while the rigidbody is still moving, so off-screen objects in
            // motion keep colliding; it turns off when the body sleeps or when there is none.
            enabled = false;

            if (rigidbody)
            {
                if (rigidbody.IsSleeping())
                    ColliderOff();
            }
            else
                ColliderOff();

            if (mAudioSource)
                mAudioSource.Stop();
        }
    }

    /// <summary>
    /// Returns the length of the most recent stage clip if it is still playing, else the plain
    /// "explode" clip if that plays, else 0. Example: mExplodeCnt 2 checks "explode1".
    /// </summary>
    public virtual float GetExplodeAnimLength()
    {
        float lAnimLen;
        if ( mAnimation ) {
            if ( mExplodeCnt != 0 ) {
                int prevExplodeCnt = mExplodeCnt-1;
                if ( mAnimation["explode" + prevExplodeCnt] && mAnimation.IsPlaying("explode" + prevExplodeCnt) )
                    lAnimLen = mAnimation["explode" + prevExplodeCnt].length;
                else
                if ( mAnimation.IsPlaying("explode") )
                    lAnimLen = mAnimation["explode"].length;
                else
                    lAnimLen = 0.0f;
            } else if ( mAnimation.IsPlaying("explode") )
                lAnimLen = mAnimation["explode"].length;
            else 
                lAnimLen = 0.0f;
        } else 
            lAnimLen = 0.0f;

        return lAnimLen;
    }

    public virtual void ColliderOn()
    {
        collider.enabled = true;
    }
    /// <summary>
    /// Turning the collider off also puts the rigidbody to sleep, so an object stopped this way
    /// stays still until something wakes it.
    /// </summary>
    public virtual void ColliderOff()
    {
        collider.enabled = false;
        if (rigidbody)
            rigidbody.Sleep();
    }

    /// <summary>
    /// Selects EnemyBase's health scaling in Start instead of this class's multiplier.
    /// </summary>
    public bool mLevelEnhance;
    /// <summary>
    /// Keeps the object out of both destruction counters in LevelStatistics.
    /// </summary>
    public bool mPreventFromStatistics;

    /// <summary>
    /// Health multiplier used by LevelEnhance; being static, it applies to every instance.
    /// </summary>
    [System.NonSerialized] public static int gObjetHPMul;
    /// <summary>
    /// Without a running Game the health stays unscaled; otherwise, for example, 60 with a
    /// multiplier of 2 gives 120.
    /// </summary>
    public static int LevelEnhance(int aHP)
    {
        if (!Game.The)
            return aHP;

        return gObjetHPMul * aHP;
    }

    public AudioType mAudioType;
    public AudioType mHurtAudioType;

    /// <summary>
    /// Set on the object or rolled in Start for wooden objects; Hurt calls Explode after
    /// destruction when it is true.
    /// </summary>
    public bool mRandomExplode;
    public bool mPreventFromRandomExplode;

    /// <summary>
    /// Chooses the debris spawner in Hurt and, when mAudioType is NONE, the death sound.
    /// </summary>
    public DebrisType mDebrisType;
    public SpecialType mSpecialType;
    public int mNumOfDebris;

    public override void Main(){}
}
