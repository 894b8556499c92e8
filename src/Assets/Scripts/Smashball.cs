/// <summary>
/// Drives the player's ring-chain-ball rig: a finger ring rigidbody that follows touch or mouse
/// input, a chain of Capsule rigidbodies found at Setup, and a ball rigidbody at the far end. When
/// no catcher holds it, Update raycasts the input onto the ground, moves the kinematic ring there
/// while it is held, and decides pick-up, throw, release, the hold-still charge that ends in Boom,
/// and gear changes. ChangeGear hands gear changes to GearBox, which starts or stops the spinning
/// devastator. The *Phy methods rewrite masses, drags, kinematic flags and constraints for each
/// mode and record the mode in mPhyType, which later checks read. Static fields carry health,
/// coins, ring position, the skin config and skill data kept in Prefs, and GUI, checkpoint and game
/// classes read and write them. Awake must run RefreshSkinConfig before Start calls Setup, and
/// Setup must fill mChainLinks before any method indexes it.
/// </summary>
[System.Serializable]
	public class Smashball : UnityEngine.MonoBehaviour {
		/// <summary>
		/// Set to this instance in Start. Static code and the damage methods reach the live ball
		/// through it, so it stays unset until the first Start runs.
		/// </summary>
		[System.NonSerialized]
			public static Smashball The;
		public UnityEngine.GameObject mMyPrefab;
		/// <summary>
		/// Seconds a single, nearly still touch must last. After the minimum the ball floats up and
		/// charges; after mStillHoldTimerMax Update sets mBoom and throws the ball down.
		/// </summary>
		[System.NonSerialized]
			public static float mStillHoldTimerMin = 0.350f;
		[System.NonSerialized]
			public static float mStillHoldTimerMax = 1.10f;
		public UnityEngine.GameObject mDevastator;
		public UnityEngine.GameObject mSmokeField;
		public UnityEngine.GameObject mCircles;
		/// <summary>
		/// Despite its name, this holds the devastator effect instance that StartDevast spawns.
		/// GearBox destroys it on every gear change before a new one is spawned.
		/// </summary>
		public UnityEngine.GameObject mDevastEffectPrefab;
		public UnityEngine.Transform mBallCenterTr;
		public UnityEngine.ParticleEmitter mSmokeFieldEmitter;
		public UnityEngine.ParticleEmitter mCirclesEmitter;
		public UnityEngine.GameObject mController;
		public UnityEngine.Rigidbody mFingerRb;
		public UnityEngine.Transform mFingerTr;
		public UnityEngine.Transform mFingerMeshTr;
		public UnityEngine.GameObject mRingHoldEffect;
		public UnityEngine.GameObject mHealingEffect;
		public UnityEngine.GameObject mOnBallEffects;
		public UnityEngine.GameObject mOnBallEffectsHelper;
		public UnityEngine.GameObject mAntifireEffect;
		public float mBallSpeedMax;
		public float mBallSpeedDelta;
		public float mBallSpeed;
		/// <summary>
		/// Accumulates only while the CUBE skin spins. HandleDevastator heals when it passes 2.2 -
		/// 0.1 * mGear seconds, and StartDevast starts it at 1.0 so the first heal comes sooner.
		/// </summary>
		public float mDevastHealTimer;
		/// <summary>
		/// Seconds spent in the current gear. GearBox and StartDevast reset it, HandleDevastator
		/// advances it, and Roll refuses a new gear while it lies between 0 and 0.1.
		/// </summary>
		public float mDevastTimer;
		/// <summary>
		/// Seconds of bouncy material left. SetBouncy(true) adds 20 per call, and Update switches
		/// back to Metal once it drops below zero.
		/// </summary>
		public float mBouncyTimer;
		/// <summary>
		/// PickupRing refuses while this is positive. Shoot sets it to 0.5 s so the launched ball
		/// isn't grabbed at once, and Movie sets it to the time it is given.
		/// </summary>
		public float mNotPickupTime;
		public float mStopDevastTime;
		/// <summary>
		/// Current health, static so GUI and game code can read it. Hit, HealPercent and the fall
		/// methods change it, and HealPercent keeps it at or below mMaxHealth.
		/// </summary>
		[System.NonSerialized]
			public static int mHealth;
		/// <summary>
		/// Ring position that EndOfUpdate copies from mFingerTr each frame. HitRange and
		/// IsThereEnoughSpace measure from it, so it lags the ring by at most one frame.
		/// </summary>
		[System.NonSerialized]
			public static UnityEngine.Vector3 mRingPos;
		/// <summary>
		/// Update compares mTrackInput (whether selection is possible this frame) with
		/// mBeforeTrackInput (last frame's value). The true-to-false edge is the lift-off of the
		/// finger, which throws the ball or makes a catcher shoot or drop it.
		/// </summary>
		public bool mBeforeTrackInput;
		public bool mTrackInput;
		/// <summary>
		/// Base damage GetDamage returns while mBoom is set, before the skill bonus and the throw
		/// multiplier are applied.
		/// </summary>
		[System.NonSerialized]
			public static float gBoomDamage = 700.0f;
		/// <summary>
		/// Spin direction. HandleRoller chooses it from the two-finger swipe; it reverses the
		/// rotators in StartDevast, picks the push direction in StopDevast and is passed to the
		/// camera roll shake.
		/// </summary>
		public bool mDevastDir;
		/// <summary>
		/// mThrow marks a ball flying free after Throw or Shoot; mShoot marks only the Shoot case.
		/// StopThrow clears both, and PickupRing and RestPhy call it.
		/// </summary>
		public bool mThrow;
		public bool mShoot;
		/// <summary>
		/// True while the ring is held. PickupRing sets it; ReleaseRing, FallRing and BlowBall
		/// clear it. Hit forces it true just before the death release so ReleaseRing's held branch
		/// runs.
		/// </summary>
		public bool mPickedUp;
		/// <summary>
		/// Ground contact flags kept by BallGroundColl/BallGroundLeave and
		/// FingerGroundColl/FingerGroundLeave. Update reads both to release a landed throw.
		/// </summary>
		public bool mBallGround;
		public bool mFingerGround;
		public bool mUnderFingerControl;
		/// <summary>
		/// Setup sets this on level 0. The first RestPhy then freezes the ball's position and
		/// rotation once and clears it.
		/// </summary>
		public bool mVeryFirstStart;
		public MovingObject mMovingGround;
		public UnityEngine.Transform mBallTr;
		public UnityEngine.Rigidbody mBallRb;
		public float mReleaseTime;
		/// <summary>
		/// Squared distance: 56.25 is 7.5 squared. A finger target farther than this from this
		/// object (twice this when the ball rests on the ground) counts as out of reach.
		/// CatcherControl also uses it to scale its pull force.
		/// </summary>
		public float mSqrLostDistance;
		public float mShootDistance;
		/// <summary>
		/// Set to 25 in Start, so Setup looks for Capsule0 to Capsule24 under the parent object.
		/// </summary>
		public int mMaxChainLinkNum;
		/// <summary>
		/// Chain rigidbodies in Capsule index order. Index 0 is the link whose rotation the *Phy
		/// methods keep upright, and BlowBall detaches the joint on index 5.
		/// </summary>
		public System.Collections.Generic.List<UnityEngine.GameObject> mChainLinks;
		/// <summary>
		/// Ring, sphere and chain link renderers. StartDevast hides them while the devastator
		/// effect is shown, and StopDevast shows them again.
		/// </summary>
		public System.Collections.Generic.List<UnityEngine.Renderer> mMeshRenderers;
		public System.Collections.Generic.List<Shadow> mShadows;
		/// <summary>
		/// Spin level from 0 to mMaxGear. ChangeGear stores the old value in mGearBefore and sets
		/// mGearChange, which GearBox consumes.
		/// </summary>
		public int mGear;
		public int mGearBefore;
		public bool mGearChange;
		/// <summary>
		/// GearBox sets this when it drops to gear 0, and HandleDevastator clears it.
		/// </summary>
		public bool mDevastOverTransient;
		public UnityEngine.TrailRenderer mTrail;
		public UnityEngine.TrailRenderer mBallTrail;
		public UnityEngine.Collider mObjectHelperColl;
		public UnityEngine.Transform mObjectHelperTr;
		/// <summary>
		/// Velocity change that Shoot applies once and then clears. Teleport sets it before calling
		/// Shoot.
		/// </summary>
		public UnityEngine.Vector3 mAimVec;
		/// <summary>
		/// Seconds during which Update won't pick up or steer the ring. Blow sets 0.3 and Shoot
		/// 0.2; Update counts it down and clamps it at 0. ReleaseRing keeps the gear while it is
		/// nonzero.
		/// </summary>
		public float mCtrlSuspend;
		public UnityEngine.GameObject mRingHelper;
		public UnityEngine.SphereCollider mRingCollider;
		/// <summary>
		/// Ball velocity and speed from the previous frame, saved by EndOfUpdate. GetRotPercent and
		/// the release and re-pickup speed limits in Update read this one-frame-old speed.
		/// </summary>
		public UnityEngine.Vector3 mBallVelBefore;
		public float mBallVelMagBefore;
		/// <summary>
		/// Per-frame ring moves recorded while spinning. Update keeps at most 9 after trimming, and
		/// Throw sums them into the direction of a spin throw.
		/// </summary>
		public System.Collections.Generic.List<UnityEngine.Vector3> mDevastThrowDir;
		public int mMaxHealth;
		[System.NonSerialized]
			public static int gCoins;
		public UnityEngine.ConstantForce mConstantForce;
		[System.NonSerialized]
			public static bool gGateExit;
		/// <summary>
		/// Frame divisor for the ground-snap raycast in Update: 1 (every frame) on slopes, 13 on
		/// ground whose normal.y is at least 0.98. PickupRing resets it to 1.
		/// </summary>
		public int mToGroundOptimizer;
		public Slider mSlider;
		public int mPhyType;
		// the values of mPhyType, set by the *Phy methods (Catcher compares (int)PhyType.Replication, the BallMagnetPhy value)
		public enum PhyType { None = 0, Pickedup = 2, Rest = 3, Throw = 4, Replication = 5, Catched = 6, FingerMagnet = 7, Swamp = 8, Break = 9, AbyssFall = 10, Blow = 12, FloatUp = 13 }
		/// <summary>
		/// mTrailTimeTarget is the trail length HandleTrail steers mTrail.time toward; mTrailTime
		/// is the last value it read back.
		/// </summary>
		public float mTrailTimeTarget;
		public float mTrailTime;
		public UnityEngine.AudioSource mRingAudio;
		public UnityEngine.AudioSource mBallAudio;
		public UnityEngine.AudioSource mMusicAudio;
		/// <summary>
		/// Seconds the current still touch has lasted. It is reset to 0 when the touch moves, by
		/// Throw and by Boom.
		/// </summary>
		public float mStillHoldTimer;
		/// <summary>
		/// mAfterBoomTimer runs for 0.8 s after Boom. mBoomCooldown runs for 3 s and blocks a new
		/// charge. mBoom is set when a charge completes and makes the next BallGroundColl call
		/// Boom.
		/// </summary>
		public float mAfterBoomTimer;
		public float mBoomCooldown;
		public bool mBoom;
		/// <summary>
		/// StopMoving sets this to 0.1. While it is positive HandleRoller only counts it down; on
		/// expiry HandleRoller resets the stop counter and the force multiplier.
		/// </summary>
		private float mStopTime;
		public UnityEngine.GameObject mThunder;
		/// <summary>
		/// While set, Update won't automatically re-pick a slow, spinning thrown ball. PickupRing
		/// clears it.
		/// </summary>
		public bool mFromPause;
		/// <summary>
		/// Each unit adds 35 percent in LevelEnhance to the damage the ball takes.
		/// </summary>
		[System.NonSerialized]
			public static int gDamageEnhanceMul;
		/// <summary>
		/// While set, Hit still shows the damage and effects but doesn't lower health.
		/// </summary>
		[System.NonSerialized]
			public static bool gGod;
		public int mRollType;
		public int mSkillHealth;
		public int mSkillDamage;
		public int mSkillThunder;
		public int mMaxGear;
		public ParticleActivate mCollectEnergy;
		/// <summary>
		/// RefreshSkinConfig loads this from the selected skin. The gear limit and every skill
		/// limit array are read from it.
		/// </summary>
		[System.NonSerialized]
			public static BallSkinConfig gSkinConfig;
		public BallSkinType mSkin;
		public UnityEngine.GameObject mSpinPrefab;
		public UnityEngine.GameObject mBoomShockwave;
		public UnityEngine.GameObject mFlashEffectPrefab;
		/// <summary>
		/// mFingerStopCntr counts two-finger frames in which the second finger stays still.
		/// mFingerStopHelper is the StopMoving force multiplier; it starts at 1000 and is reset to
		/// 1000 when mStopTime expires.
		/// </summary>
		public int mFingerStopCntr;
		public int mFingerStopHelper;
		/// <summary>
		/// The lists are created here so Setup can Clear and Add to them. mToGroundOptimizer 1
		/// makes the ground snap run on the first held frame, and mFingerStopHelper 1000 matches
		/// the value HandleRoller restores.
		/// </summary>
		public Smashball ( ) {
			mChainLinks = new System.Collections.Generic.List<UnityEngine.GameObject>();
			mMeshRenderers = new System.Collections.Generic.List<UnityEngine.Renderer>();
			mShadows = new System.Collections.Generic.List<Shadow>();
			mDevastThrowDir = new System.Collections.Generic.List<UnityEngine.Vector3>();
			mToGroundOptimizer = 1;
			mFingerStopHelper = 1000;
		}
		/// <summary>
		/// Reads the selected skin name from Prefs, defaulting to "original", and loads its config,
		/// then tells the GUI the skin changed. Awake calls this before Start, so the skill and
		/// gear methods find gSkinConfig set.
		/// </summary>
		public static void RefreshSkinConfig ( ) {
			string skinName = Prefs.GetString("my_ballskin",
																		"original");
			gSkinConfig = GameConfig.GetBallSkinConfig(skinName);
			GuiHandler.The.BallSkinChanged();
		}
		public static int GetMaxGear ( ) {
			return gSkinConfig.mMaxGear;
		}
		public static string GetSkinName ( ) {
			return gSkinConfig.mName;
		}
		/// <summary>
		/// Walks the skin's per-level point costs, subtracting each cost the total can pay, and
		/// returns what is left toward the next level. Example: with costs 3, 5, 8 and 10 points,
		/// 10-3=7, then 7-5=2, then 2 &lt; 8 stops, so 2 is returned (GetActualSkillLevel gives
		/// level 2 for the same walk). A type matching none of the three branches returns the whole
		/// total.
		/// </summary>
		public static int GetSkillPoints ( SkillType aType ) {
			int actualPoints = GetAllSkillPoints(aType);
			int level = 0;
			if ((aType==SkillType.HEALTH))
			{
				{
					level  = 0;
					for ( ; level<gSkinConfig.mSkillHealthMax; level++ )
					{
						// Points equal to a cost pay it exactly, so 3 points against a first cost
						// of 3 reach level 1 with 0 left over.
						if ((actualPoints>=gSkinConfig.mSkillHealthLimits[level]))
						{
							actualPoints -= gSkinConfig.mSkillHealthLimits[level];
						}
						 else 
						{
							break;
						}
					}
				}
			}
			if ((aType==SkillType.DAMAGE))
			{
				{
					level  = 0;
					for ( ; level<gSkinConfig.mSkillDamageMax; level++ )
					{
						if ((actualPoints>=gSkinConfig.mSkillDamageLimits[level]))
						{
							actualPoints -= gSkinConfig.mSkillDamageLimits[level];
						}
						 else 
						{
							break;
						}
					}
				}
			}
			if ((aType==SkillType.THUNDER))
			{
				{
					level  = 0;
					// THUNDER uses the spin limit arrays, and its points are stored under the
					// "_skill_gear" key.
					for ( ; level<gSkinConfig.mSkillSpinMax; level++ )
					{
						if ((actualPoints>=gSkinConfig.mSkillSpinLimits[level]))
						{
							actualPoints -= gSkinConfig.mSkillSpinLimits[level];
						}
						 else 
						{
							break;
						}
					}
				}
			}
			return actualPoints;
		}
		/// <summary>
		/// Same walk as GetSkillPoints, but it returns how many costs were paid, capped at the
		/// skill's max by the loop bound. A total of zero or an unmatched type gives level 0.
		/// </summary>
		public static int GetActualSkillLevel ( SkillType aType ) {
			int actualPoints = GetAllSkillPoints(aType);
			int level = 0;
			if ((aType==SkillType.HEALTH))
			{
				{
					level  = 0;
					for ( ; level<gSkinConfig.mSkillHealthMax; level++ )
					{
						if ((actualPoints>=gSkinConfig.mSkillHealthLimits[level]))
						{
							actualPoints -= gSkinConfig.mSkillHealthLimits[level];
						}
						 else 
						{
							break;
						}
					}
				}
			}
			if ((aType==SkillType.DAMAGE))
			{
				{
					level  = 0;
					for ( ; level<gSkinConfig.mSkillDamageMax; level++ )
					{
						if ((actualPoints>=gSkinConfig.mSkillDamageLimits[level]))
						{
							actualPoints -= gSkinConfig.mSkillDamageLimits[level];
						}
						 else 
						{
							break;
						}
					}
				}
			}
			if ((aType ==SkillType.THUNDER ))
			{
				{
					level  = 0;
					for ( ; level<gSkinConfig.mSkillSpinMax; level++ )
					{
						if ((actualPoints>=gSkinConfig.mSkillSpinLimits[level]))
						{
							actualPoints -= gSkinConfig.mSkillSpinLimits[level];
						}
						 else 
						{
							break;
						}
					}
				}
			}
			return level;
		}
		/// <summary>
		/// Returns the point cost of the given level for the type, or -1 for a negative level or an
		/// unmatched type.
		/// </summary>
		public static int GetSkillPointLimit ( SkillType aType,
																					 int aLevel ) {
			if ((aLevel<0))
			{
				return -1;
			}
			if ((aType==SkillType.HEALTH))
			{
				return gSkinConfig.mSkillHealthLimits[aLevel];
			}
			 else 
			{
				if ((aType==SkillType.DAMAGE))
				{
					return gSkinConfig.mSkillDamageLimits[aLevel];
				}
				 else 
				{
					if ((aType==SkillType.THUNDER))
					{
						return gSkinConfig.mSkillSpinLimits[aLevel];
					}
				}
			}
			return -1;
		}
		/// <summary>
		/// Cost of the level after the current one, that is, the amount GetSkillPoints' remainder
		/// must reach. Together the two give a progress ratio.
		/// </summary>
		public static int GetSkillPointLimit ( SkillType aType ) {
			int actualLevel = GetActualSkillLevel(aType);
			return GetSkillPointLimit(aType,
																actualLevel);
		}
		/// <summary>
		/// Total points ever spent on the skill, kept per skin under the skin name plus a suffix. A
		/// missing key reads as 0.
		/// </summary>
		public static int GetAllSkillPoints ( SkillType aType ) {
			int actualPoints = 0;
			if ((aType==SkillType.HEALTH))
			{
				actualPoints = Prefs.GetInt(gSkinConfig.mName + "_skill_health",
																		0);
			}
			if ((aType==SkillType.DAMAGE))
			{
				actualPoints = Prefs.GetInt(gSkinConfig.mName + "_skill_damage",
																		0);
			}
			if ((aType==SkillType.THUNDER))
			{
				actualPoints = Prefs.GetInt(gSkinConfig.mName + "_skill_gear",
																		0);
			}
			return actualPoints;
		}
		/// <summary>
		/// Level cap per type from the skin config. An unmatched type gives 0.
		/// </summary>
		public static int GetSkillMax ( SkillType aType ) {
			int max = 0;
			if ((aType==SkillType.HEALTH))
			{
				max = gSkinConfig.mSkillHealthMax;
			}
			if ((aType==SkillType.DAMAGE))
			{
				max = gSkinConfig.mSkillDamageMax;
			}
			if ((aType==SkillType.THUNDER))
			{
				max = gSkinConfig.mSkillSpinMax;
			}
			return max;
		}
		/// <summary>
		/// Adds one point to the stored total and flushes Prefs at once. The pool of unassigned
		/// points is handled separately by AddCommonSkillPoints.
		/// </summary>
		public static void AddSkillPoint ( SkillType aType ) {
			int actualPoints = GetAllSkillPoints(aType);
			actualPoints++;
			if ((aType==SkillType.HEALTH))
			{
				Prefs.SetInt(gSkinConfig.mName + "_skill_health",
										 actualPoints);
			}
			if ((aType==SkillType.DAMAGE))
			{
				Prefs.SetInt(gSkinConfig.mName + "_skill_damage",
										 actualPoints);
			}
			if ((aType==SkillType.THUNDER))
			{
				Prefs.SetInt(gSkinConfig.mName + "_skill_gear",
										 actualPoints);
			}
			Prefs.Save();
		}
		/// <summary>
		/// Recomputes the three skill levels and the gear cap, then keeps the thunder object in
		/// step. An existing thunder built for a different thunder level is destroyed and, if the
		/// level is nonzero, rebuilt whatever the gear. With no thunder, one is created only at the
		/// top gear with a nonzero thunder level.
		/// </summary>
		public virtual void RefreshSkillLevels ( ) {
			mSkillDamage = GetActualSkillLevel(SkillType.DAMAGE);
			mSkillHealth = GetActualSkillLevel(SkillType.HEALTH);
			mSkillThunder = GetActualSkillLevel(SkillType.THUNDER);
			mMaxGear = gSkinConfig.mMaxGear;
			bool createThunder = false;
			// Unity's object-to-bool test is false for null or destroyed objects; this is how
			// existence is checked throughout.
			if ((mThunder))
			{
				Thunder thunderScript = ((Thunder)(mThunder.GetComponent(typeof(Thunder))));
				if (((thunderScript
					) 
					&& (thunderScript.mBallSkill != mSkillThunder)))
				{
					UnityEngine.Object.Destroy(mThunder);
					mThunder = null;
					if ((mSkillThunder != 0))
					{
						createThunder = true;
					}
				}
			}
			 else 
			{
				if ((((mSkillThunder != 0) 
							&& (mGear == mMaxGear))))
				{
					createThunder = true;
				}
			}
			if (createThunder)
			{
				UnityEngine.GameObject thunderPrefab = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("thunder",
																																							 typeof(UnityEngine.GameObject))));
				mThunder = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(thunderPrefab)));
			}
		}
		/// <summary>
		/// Called from Setup. Coins load first, then skill levels, which need the gSkinConfig set
		/// in Awake.
		/// </summary>
		public virtual void Load ( ) {
			LoadCoins();
			RefreshSkillLevels();
		}
		/// <summary>
		/// Writes the static coin count but doesn't flush Prefs. AddCoin flushes when asked to, and
		/// OnDestroy calls this on teardown.
		/// </summary>
		public static void SaveCoins ( ) {
			Prefs.SetInt("num_of_coins",
									 gCoins);
		}
		public static void LoadCoins ( ) {
			gCoins = Prefs.GetInt("num_of_coins",
														0);
		}
		/// <summary>
		/// Destroys the thunder object, which lives outside this object's hierarchy, and stores the
		/// coin count.
		/// </summary>
		public virtual void OnDestroy ( ) {
			if ((mThunder))
			{
				UnityEngine.Object.Destroy(mThunder);
				mThunder = null;
			}
			SaveCoins();
		}
		/// <summary>
		/// One-time wiring called from Start. It creates effects and audio, finds the ring, chain,
		/// sphere and trail by name under the parent object, sets up renderers, shadows and
		/// rigidbody settings, applies held physics, and loads coins and skills. Many later methods
		/// index mChainLinks and use the fields set here.
		/// </summary>
		public virtual void Setup ( ) {
			// The strike-energy effect is attached to this object. Its ParticleActivate becomes
			// mCollectEnergy, which Update turns on while a still touch charges.
			UnityEngine.GameObject effect = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("collectStrikeEnergy",
																																												typeof(UnityEngine.GameObject))));
			UnityEngine.GameObject newEffect = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(effect)));
			Common.ObjectAttach(gameObject,
													newEffect,
													1.0f);
			// One shockwave instance is made here and reused by Boom, which moves and activates
			// it. Die destroys it, after which Boom skips it.
			UnityEngine.GameObject shockWavePrefab = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("BoomShockwave",
																																																		typeof(UnityEngine.GameObject))));
			mBoomShockwave = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(shockWavePrefab)));
			// With the pause menu showing first-time info, the shockwave stays active 6 units
			// below the ball; otherwise it is hidden until the first Boom.
			if ((Gui_PauseMenu.The) 
				&& (Gui_PauseMenu.gFirstTimeInfo))
			{
				UnityEngine.Vector3 dummy = gameObject.transform.position;
				dummy.y -= 6;
				mBoomShockwave.transform.position = dummy;
			}
			 else 
			{
				mBoomShockwave.SetActiveRecursively(false);
			}
			// Snow levels get the snow flash; FlashEffect spawns whichever prefab is chosen here.
			if ((Game.mLevelType==LevelType.NORTHPOLE))
			{
				mFlashEffectPrefab = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("BallSnowFlashEffect")));
			}
			 else 
			{
				mFlashEffectPrefab = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("BallFlashEffect")));
			}
			mCollectEnergy = ((ParticleActivate)(newEffect.GetComponent(typeof(ParticleActivate))));
			mAfterBoomTimer = 0;
			mBoomCooldown = 0;
			mBoom = false;
			// The current checkpoint is marked arrived. PickupRing refuses while the near
			// checkpoint has mArrive set, so the ring can't be grabbed at a checkpoint start.
			CheckPoint.gNearCheckPoint = Game.The.GetActualCheckPoint();
			CheckPoint.gNearCheckPoint.mArrive = true;
			// On level 0, at checkpoint 0, with a GameStart object present, the arrival is cleared
			// and that checkpoint script is enabled. mVeryFirstStart is set for any level 0 start.
			if ((Game.The) 
				&& (Game.The.mLevelIndex == 0))
			{
				if ((Game.The.mActualCheckPointIndex==0))
				{
					UnityEngine.GameObject gameStart = UnityEngine.GameObject.Find("GameStart");
					if (gameStart)
					{
						CheckPoint.gNearCheckPoint.mArrive = false;
						CheckPoint gameStartScript = ((CheckPoint)(gameStart.GetComponent(typeof(CheckPoint))));
						if (gameStartScript)
						{
							gameStartScript.enabled = true;
						}
					}
				}
				mVeryFirstStart = true;
			}
			// The gear 1 effect is preloaded; StartDevast loads the higher gears by name when they
			// are needed.
			mSpinPrefab = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("BallDevast_Lvl1")));
			mMusicAudio = ((UnityEngine.AudioSource)(gameObject.AddComponent(typeof(UnityEngine.AudioSource))));
			mRingAudio = ((UnityEngine.AudioSource)(mRingHelper.GetComponent(typeof(UnityEngine.AudioSource))));
			// The ring, chain, sphere and trail are children of the parent object, so they are
			// searched for there by name.
			UnityEngine.GameObject parent = gameObject.transform.parent.gameObject;
			mBallAudio = ((UnityEngine.AudioSource)(Common.Find("Capsule0",
																													parent).GetComponent(typeof(UnityEngine.AudioSource))));
			mFingerMeshTr = Common.Find("finger_ring",
															 parent).transform;
			mTrail = ((UnityEngine.TrailRenderer)(Common.Find("FingerTrail",
																												parent).GetComponent(typeof(UnityEngine.TrailRenderer))));
			// The ring trail starts at zero length; HandleTrail grows it only during fast throws.
			mTrail.time = 0;
			mTrailTime = mTrail.time;
			// The helper collider is on only while spinning: StartDevast enables it and StopDevast
			// disables it.
			mObjectHelperColl.enabled = false;
			int i = 0;
			UnityEngine.GameObject chain = null;
			mConstantForce = ((UnityEngine.ConstantForce)(mBallRb.GetComponent(typeof(UnityEngine.ConstantForce))));
			{
				i = 0;
				// Links are collected as Capsule0, Capsule1 and so on. More solver iterations and
				// interpolation keep the joints steadier and the motion smooth.
				for ( ; i<mMaxChainLinkNum; i++ )
				{
					chain = Common.Find("Capsule" + i,
															parent);
					if (chain)
					{
						mChainLinks.Add(chain);
						mChainLinks[i].rigidbody.solverIterationCount = 10;
						mChainLinks[i].rigidbody.interpolation = UnityEngine.RigidbodyInterpolation.Interpolate;
					}
				}
			}
			// Renderer list: the ring mesh, SphereMesh, then mesh1, mesh2 and so on inside each
			// link from index 1. All go on the Ball layer, and StartDevast hides exactly these.
			mMeshRenderers.Clear();
			if (mFingerMeshTr.renderer)
			{
				mMeshRenderers.Add(mFingerMeshTr.renderer);
			}
			UnityEngine.GameObject grabMesh = null;
			grabMesh = Common.Find("SphereMesh",
														 parent);
			if (((grabMesh) 
				&& (grabMesh.renderer)))
			{
				mMeshRenderers.Add(grabMesh.renderer);
			}
			{
				i = 1;
				for ( ; i<mChainLinks.Count; i++ )
				{
					grabMesh = Common.Find("mesh" + i,
																 mChainLinks[i]);
					if (((grabMesh) 
						&& (grabMesh.renderer)))
					{
						mMeshRenderers.Add(grabMesh.renderer);
					}
				}
			}
			{
				i = 0;
				for ( ; i<mMeshRenderers.Count; i++ )
				{
					mMeshRenderers[i].gameObject.layer = Layer.Ball;
				}
			}
			// The ball gets more solver iterations than the links (12 against 10) and the same
			// interpolation.
			mBallRb.solverIterationCount = 12;
			mBallRb.interpolation = UnityEngine.RigidbodyInterpolation.Interpolate;
			// Held physics is applied so the chain and link 0 start upright. mPhyType is set back
			// to None further down, which BallGroundColl and RestPhy test.
			PickedupPhy();
			mShadows.Clear();
			// The worm stays off until SwampFall needs it.
			if ((Worm.The))
			{
				Worm.The.enabled = false;
			}
			// Snow levels get dimmer shadow spots.
			float spotIntensity = 0.8f;
			if ((Game.mLevelType==LevelType.NORTHPOLE))
			{
				spotIntensity = 0.3f;
			}
			// Two shadows, under the ball centre and under the ring, both fading with height.
			// StartDevast and SwampFall turn them off.
			Shadow ballShadow = ((Shadow)(mBallCenterTr.gameObject.AddComponent(typeof(Shadow))));
			ballShadow.Init("spot",
											400.0f,
											spotIntensity);
			ballShadow.SetFadeOutY(10);
			mShadows.Add(ballShadow);
			Shadow fingerShadow = ((Shadow)(UnityEngine.GameObject.Find("finger_ring").AddComponent(typeof(Shadow))));
			fingerShadow.Init("ball_ring",
												200.0f,
												spotIntensity);
			fingerShadow.SetFadeOutY(10);
			mShadows.Add(fingerShadow);
			mSmokeFieldEmitter = mSmokeField.particleEmitter;
			mCirclesEmitter = mCircles.particleEmitter;
			mDevastator.SetActiveRecursively(false);
			mPhyType = (int)PhyType.None;
			// Needs gSkinConfig from Awake, and must come before Start computes mMaxHealth from
			// mSkillHealth.
			Load();
			GuiHandler.The.RefreshRuneState();
			GuiHandler.The.RefreshCoinNum();
			mMovingGround = null;
			mDevastTimer = 0;
			// The ball trail is optional; StartDevast and StopDevast toggle it only when it was
			// found.
			if (((UnityEngine.TrailRenderer)(mBallCenterTr.gameObject.GetComponent(typeof(UnityEngine.TrailRenderer)))))
			{
				mBallTrail = ((UnityEngine.TrailRenderer)(mBallCenterTr.gameObject.GetComponent(typeof(UnityEngine.TrailRenderer))));
			}
			CameraMove.The.mStopCollider = null;
			GuiHandler.The.RefreshSpinBar();
		}
		/// <summary>
		/// Runs before Start. It loads the skin config that Setup and the skill methods need and
		/// seeds mRingPos from the ring.
		/// </summary>
		public virtual void Awake ( ) {
			RefreshSkinConfig();
			mRingPos = mFingerTr.position;
		}
		/// <summary>
		/// Sets tuning constants, publishes The, runs Setup, then resets gear, input and throw
		/// state and sets health.
		/// </summary>
		public virtual void Start ( ) {
			mSqrLostDistance = 56.250f;
			mShootDistance = 2.0f;
			mMaxChainLinkNum = 25;
			// Assigned before Setup so anything reaching Smashball.The during setup finds this
			// instance.
			The = this;
			Setup();
			// Computed after Setup because mSkillHealth comes from Load there. Each health skill
			// level adds GameConfig.gSkillHealthIncrease.
			mMaxHealth = GameConfig.gMaxHealth + (mSkillHealth * GameConfig.gSkillHealthIncrease);
			mGear = 0;
			mGearBefore = 0;
			mGearChange = false;
			mUnderFingerControl = false;
			mDevastOverTransient = false;
			mBallSpeedMax = 2.50f;
			mBallSpeedDelta = 0.4f;
			mBallSpeed = 0;
			mCtrlSuspend = 0;
			mTrackInput = false;
			mBeforeTrackInput = mTrackInput;
			mPickedUp = false;
			mShoot = false;
			mBallGround = false;
			mFingerGround = false;
			mFromPause = false;
			mRollType = 0;
			mAimVec = UnityEngine.Vector3.zero;
			// At game time 0 the ball starts at full health. Later starts get half of max for
			// CRAMP and a third otherwise, by integer division: a max of 100 gives 50 or 33.
			if ((Game.The.mGameTime==0))
			{
				mHealth = mMaxHealth;
			}
			 else 
			{
				if ((mSkin==BallSkinType.CRAMP))
				{
					mHealth = (mMaxHealth / 2);
				}
				 else 
				{
					mHealth = (mMaxHealth / 3);
				}
			}
			GuiHandler.The.RefreshHealthBar(mHealth);
			mController = null;
			gGateExit = false;
			// When the lives counter equals the reminder threshold and the reminder is showing,
			// the skills screen opens if unused points remain.
			if ((LevelStatistics.gLives == Gui_Reminder.gShowLives))
			{
				if (((Gui_Reminder.The) 
					&& (Gui_Reminder.The.mShowIt)))
				{
					int unusedSkillPoints = GetUnusedSkillPoints();
					if ((unusedSkillPoints != 0))
					{
						Gui_Skills.The.Activate();
					}
				}
			}
		}
		/// <summary>
		/// Reads the skin name from Prefs rather than from gSkinConfig, and returns that skin's
		/// pool of unassigned points (0 if none is stored).
		/// </summary>
		public static int GetUnusedSkillPoints ( ) {
			string skinName = Prefs.GetString("my_ballskin",
																		"original");
			string key = skinName + "_unused_xp";
			int unusedSkillPoints = Prefs.GetInt(key,
																					 0);
			return unusedSkillPoints;
		}
		/// <summary>
		/// Adds to the current skin's pool of unassigned points; a negative amount is spending.
		/// Spending that would take the pool below zero is logged and dropped without any change;
		/// otherwise spending plays a sound. Positive gains are silent. The skills screen refreshes
		/// only when it is the active frame, and the new value is written to Prefs without
		/// flushing.
		/// </summary>
		public static void AddCommonSkillPoints ( int aSkillPoint ) {
			string skinName = Prefs.GetString("my_ballskin",
																		"original");
			string key = skinName + "_unused_xp";
			int unusedSkillPoints = Prefs.GetInt(key,
																					 0);
			if ((aSkillPoint<0))
			{
				{
					if ((((unusedSkillPoints + aSkillPoint) 
						< 0)))
					{
						UnityEngine.Debug.Log("skill point handling error!!!");
						return;
					}
					// Volume runs from 0.6 to about 0.77 and pitch from 0.5 to 1.0, both driven by
					// Random.value.
					Audio.PlayVolumePitch("skill_up",
																(0.60f + (UnityEngine.Random.value / 6)),
																(0.50f + (UnityEngine.Random.value / 2)));
				}
			}
			unusedSkillPoints += aSkillPoint;
			if (((Gui_Skills.The) 
					 && ((Gui_Frame.gActiveFrame == Gui_Skills.The))))
			{
				{
					Gui_Skills.The.RefreshSkillPoints();
				}
			}
			Prefs.SetInt(key,
									 unusedSkillPoints);
		}
		public static int GetCoins ( ) {
			return gCoins;
		}
		/// <summary>
		/// These overloads default to no save and sound on.
		/// </summary>
		public static void AddCoin ( int aCoin ) {
			AddCoin(aCoin,
							false);
		}
		public static void AddCoin ( int aCoin,
																 bool aSaveItToo ) {
			AddCoin(aCoin,
							aSaveItToo,
							false);
		}
		/// <summary>
		/// Positive amounts are collected, with a sound unless silent. Zero or negative amounts are
		/// ignored entirely when the balance is already 0. A nonzero negative amount shows a
		/// floating number, plays the spend sound and adds its size to the spend statistic.
		/// Example: with 30 coins, AddCoin(-20) leaves 10 and raises gCoinSpentCntr by 20. Every
		/// path that gets through then refreshes whichever coin displays exist.
		/// </summary>
		public static void AddCoin ( int aCoin,
																 bool aSaveItToo,
																 bool aSilent ) {
			if ((aCoin > 0))
			{
				if (!aSilent)
				{
					// Volume runs from 0.4 to about 0.57 and pitch from 0.75 to 1.25.
					Audio.PlayVolumePitch("collect",
																(0.40f + (UnityEngine.Random.value / 6)),
																(0.75f + (UnityEngine.Random.value / 2)));
				}
			}
			 else 
			{
				if ((gCoins==0))
				{
					return;
				}
				if ((aCoin!=0))
				{
					if (Game.The)
					{
						FloatingNumber.Drop(aCoin,
																false,
																UI.getW(140),
																UI.getH(42),
																FloatingNumberType.COIN);
					}
					if (!aSilent)
					{
						Audio.PlayVolume("spend",
														 1.0f);
					}
					// aCoin is negative here, so subtracting it raises the spend counter.
					LevelStatistics.gCoinSpentCntr -= aCoin;
				}
			}
			gCoins += aCoin;
			// Prefs.Save flushes immediately when the caller asks for it.
			if (aSaveItToo)
			{
				SaveCoins();
				Prefs.Save();
			}
			// The achievement is reported once the balance reaches 5000. The static flag and the
			// "rich_ach" key mark it as reported.
			if ((((gCoins>=5000) 
					  && ((Menu_Options.gRichManAchievement==false)))))
			{
				GameCenterBinding.reportAchievement("richman",
																						100);
				Menu_Options.gRichManAchievement = true;
				Prefs.SetInt("rich_ach",
										 1);
			}
			if (GuiHandler.The)
			{
				GuiHandler.The.RefreshCoinNum();
			}
			if (Menu_StartScreen.The)
			{
				Menu_StartScreen.The.RefreshCoinNum();
			}
			if (Menu_Store.The)
			{
				Menu_Store.The.RefreshCoinNum();
			}
		}
		/// <summary>
		/// Damage lands only while health is positive, the ring is held (a hold effect exists) or
		/// the ball is docked at a checkpoint, and no gate exit is under way.
		/// </summary>
		public virtual bool IsVulnerable ( ) {
			return (((((((mHealth > 0) 
							&& (((mRingHoldEffect) || (CheckPoint.gDockIndex >= 0))))) 
						&& (!(gGateExit))))));
		}
		/// <summary>
		/// Linear falloff from the centre out to aRange, measured from mRingPos. Example: range 10,
		/// max 100, ring 4 away gives 1 - 0.4 = 0.6, so Hit(60) is called; at 10 or more nothing
		/// happens.
		/// </summary>
		public virtual void HitRange ( UnityEngine.Vector3 aCenter,
																	 float aRange,
																	 float aMaxDamage ) {
			UnityEngine.Vector3 myPos = mRingPos - aCenter;
			float distance = myPos.magnitude;
			if ((distance >= aRange))
			{
				return;
			}
			distance /= aRange;
			distance = (1.0f - distance);
			float damage = (distance * aMaxDamage);
			Smashball.The.Hit(((int)((damage))));
		}
		/// <summary>
		/// Scales the damage and subtracts it from health, drives the hurt feedback, and runs the
		/// death sequence when health reaches zero.
		/// </summary>
		public virtual void Hit ( int aDamage ) {
			if (!(Smashball.The.IsVulnerable()))
			{
				return;
			}
			if ((aDamage==0))
			{
				return;
			}
			float damage = ((float)(aDamage));
			// Docked at a checkpoint, the ball takes only 10 percent.
			if ((CheckPoint.gDockIndex >= 0))
			{
				damage *= 0.10f;
			}
			if (FBO_Screen.The)
			{
				// Screen hurt strength is measured before LevelEnhance: damage 20 against 100
				// health gives 0.2 * 3.5 = 0.7, clamped to 0.6. IsVulnerable guarantees mHealth is
				// positive here.
				float mul = (damage / mHealth);
				mul *= 3.5f;
				mul = UnityEngine.Mathf.Clamp(mul,
																			0,
																			0.60f);
				FBO_Screen.The.SetHurtModifyer(mul);
			}
			// The floating number and the health loss both use the level-enhanced value.
			damage = ((float)(LevelEnhance(((int)((damage))))));
			FloatingNumber.Drop(((int)((damage))),
													false,
													UnityEngine.Screen.width * 0.5f,
													UI.getRelative(80),
													FloatingNumberType.HEALTH);
			if (!gGod)
			{
				mHealth = ((int)((mHealth - damage)));
			}
			GuiHandler.The.RefreshHealthBar(mHealth);
			// Death order: mPickedUp is forced true and mController cleared so ReleaseRing gets
			// past its guards and clears state. Then Die runs, bullet time starts, BlowBall
			// scatters the rig, and the game ends after 1 s.
			if (mHealth <= 0)
			{
				mPickedUp = true;
				mController = null;
				ReleaseRing();
				Die(true,
						true);
				Game.The.StartBulletTime();
				BlowBall();
				Game.The.OverAfter(1.0f);
				GuiHandler.The.RedScreenDamage(80);
			}
			 else 
			{
				// A spinning ball drops one gear on a hit, and its red flash is doubled, capped at
				// 80.
				bool superHurt = false;
				if ((mGear > 0))
				{
					The.ChangeGearBack();
					superHurt = true;
				}
				Audio.PlayVolumePitch(mRingAudio,
															Audio.gHurt,
															1.0f,
															1.0f + (UnityEngine.Random.value / 2),
															true);
				float scalar = damage;
				if (superHurt)
				{
					scalar *= 2;
				}
				if ((scalar > 80.0f))
				{
					scalar = 80.0f;
				}
				GuiHandler.The.RedScreenDamage((int)(scalar));
			}
		}
		/// <summary>
		/// Knock-back hit. It suspends control for 0.3 s and applies Hit. If the ball survives
		/// without spinning, it lets go of the ring and switches to blow physics. A spinning ball
		/// only loses a gear inside Hit.
		/// </summary>
		public virtual void Blow ( int aDamage ) {
			if (!(Smashball.The.IsVulnerable()))
			{
				return;
			}
			mCtrlSuspend = 0.30f;
			Hit(aDamage);
			if (((mGear==0) 
					 && ((mHealth > 0))))
			{
				{
					RingReleaseEffect(false);
					ReleaseRing();
					BlowPhy();
				}
			}
		}
		public virtual void ChangeGearBack ( ) {
			if ((mGear > 0))
			{
				int gearNum = mGear - 1;
				ChangeGear(gearNum);
			}
		}
		/// <summary>
		/// Same as ChangeGear(aGear, false).
		/// </summary>
		public virtual void ChangeGear ( int aGear ) {
			ChangeGear(aGear,
								 false);
		}
		/// <summary>
		/// Gears above mMaxGear are ignored. Unless forced, setting the current gear does nothing.
		/// Otherwise the change flag is set and GearBox applies it at once, so the flag is already
		/// clear when Update calls GearBox.
		/// </summary>
		public virtual void ChangeGear ( int aGear,
																	 bool aForce ) {
			if ((aGear>The.mMaxGear))
			{
				return;
			}
			if (((mGear!=aGear) 
					 || aForce))
			{
				mGearBefore = mGear;
				mGear = aGear;
				mGearChange = true;
				GearBox();
				GuiHandler.The.RefreshSpinBar();
			}
		}
		/// <summary>
		/// Acts only while the game is active. It removes the thunder and the shockwave, undocks,
		/// drops to gear 0, stops the energy effect, optionally plays the death sound and spawns
		/// the soul effect, and plays the release effect with the hold effect destroyed.
		/// </summary>
		private void Die ( bool aLights,
											 bool aSound ) {
			if ((Game.The.IsActive()))
			{
				if (mThunder)
				{
					UnityEngine.Object.Destroy(mThunder);
					mThunder = null;
				}
				// Increments LevelStatistics.gLives, the counter Start compares against the
				// reminder threshold.
				LevelStatistics.gLives++;
				CheckPoint.gDockIndex = -1;
				UnityEngine.Object.Destroy(mBoomShockwave);
				mCollectEnergy.Activate(false);
				ChangeGear(0);
				if (aSound)
				{
					Audio.Play("die");
				}
				RingReleaseEffect();
				if (aLights)
				{
					UnityEngine.GameObject effect = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("SoulFluidEffect",
																																															 typeof(UnityEngine.GameObject))));
					UnityEngine.GameObject newEffect = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(effect)));
					newEffect.AddComponent(typeof(SelfPurge));
					Common.ObjectAttach(mRingHelper,
															newEffect,
															1.0f);
				}
			}
		}
		/// <summary>
		/// Death scatter. It frees link 5's joint so the rig breaks apart and switches everything
		/// to break physics. The ball is thrown toward the camera with a 45000 impulse, and the
		/// ring along a jittered direction with 35000 while tumbling. Needs at least six links.
		/// </summary>
		private void BlowBall ( ) {
			UnityEngine.ConfigurableJoint joint = ((UnityEngine.ConfigurableJoint)(mChainLinks[5].GetComponent(typeof(UnityEngine.ConfigurableJoint))));
			joint.connectedBody = null;
			joint.xMotion = UnityEngine.ConfigurableJointMotion.Free;
			joint.yMotion = UnityEngine.ConfigurableJointMotion.Free;
			joint.zMotion = UnityEngine.ConfigurableJointMotion.Free;
			mPickedUp = false;
			mThrow = false;
			mShoot = false;
			BreakPhy();
			UnityEngine.Vector3 direction = CameraMove.gMain.transform.position - mBallRb.position;
			direction.Normalize();
			mBallRb.velocity = UnityEngine.Vector3.zero;
			mBallRb.AddForce(direction * 45000,
											 UnityEngine.ForceMode.Impulse);
			direction += (UnityEngine.Random.insideUnitSphere.normalized * 0.4f);
			// Each torque is 1000 plus a random offset from -1000 to 1000, so 0 to 2000 per axis.
			mFingerRb.rigidbody.AddTorque(UnityEngine.Vector3.up * (1000 + UnityEngine.Random.Range(-1000,
																																															1000)),
															 UnityEngine.ForceMode.Impulse);
			mFingerRb.rigidbody.AddTorque(UnityEngine.Vector3.right * (1000 + UnityEngine.Random.Range(-1000,
																																																 1000)),
															 UnityEngine.ForceMode.Impulse);
			mFingerRb.AddForce(direction * 35000,
												 UnityEngine.ForceMode.Impulse);
			// Ring collisions are turned off so the ring doesn't catch on scenery as it flies.
			mFingerRb.detectCollisions = false;
		}
		/// <summary>
		/// Runs while a Catcher holds the ball. With input, it turns the ball toward the ring and
		/// pulls the ring toward the touched point at the catcher's height. On the frame the finger
		/// lifts, the catcher shoots or drops the ball and control ends.
		/// </summary>
		public virtual void CatcherControl ( Catcher aCatcher ) {
			if (mTrackInput)
			{
				// Ring position in ball-local space. atan2(x, z) gives its yaw angle in degrees,
				// and the extra 90 turns the ball side-on to the ring.
				UnityEngine.Vector3 ballToFingerMove = mBallRb.transform.InverseTransformPoint(mRingPos);
				float dif = UnityEngine.Mathf.Atan2(ballToFingerMove.x,
																						ballToFingerMove.z) * UnityEngine.Mathf.Rad2Deg;//RadToDeg
				mBallRb.transform.Rotate(0,
																 90 + dif,
																 0);
				UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();
				UnityEngine.Ray r = new UnityEngine.Ray();
				UnityEngine.Vector3 delta = new UnityEngine.Vector3();
				if (Common.IsEditor())
				{
					r = CameraMove.ScreenPointToRay(UnityEngine.Input.mousePosition);
				}
				 else 
				{
					r = CameraMove.ScreenPointToRay(((UnityEngine.Vector3)(UnityEngine.Input.touches[0].position)));
				}
				// This raycast has no layer mask, unlike the ground-only cast in Update.
				if (UnityEngine.Physics.Raycast(r.origin,
																			 r.direction,
																			 out hit,
																			 1000.0f))
				{
					// The target is 3 above the catcher and 1 unit toward -X from the hit point.
					float targetY = (aCatcher.transform.position.y + 3);
					UnityEngine.Vector3 hitPoint = hit.point;
					hitPoint.y = targetY;
					hitPoint.x = hitPoint.x - 1;
					hit.point = hitPoint;
					delta = hit.point - transform.position;
					aCatcher.UpdateControl(hit.point);
					// The pull force grows with distance: at half of mSqrLostDistance (28.125
					// squared) it is 25500. Lerp clamps it at 50000 beyond the full distance.
					float speed = UnityEngine.Mathf.Lerp(1000,
																							 50000,
																							 (delta.sqrMagnitude / mSqrLostDistance));
					UnityEngine.Vector3 posMove = delta.normalized;
					mFingerRb.AddForce(posMove * speed);
				}
			}
			 else 
			{
				// mBeforeTrackInput true with mTrackInput false marks the lift-off frame.
				if (mBeforeTrackInput)
				{
					{
						// The shoot direction points from this object toward the ball.
						if ((aCatcher.mShootForce > 0))
						{
							UnityEngine.Vector3 direction = mBallRb.transform.position - transform.position;
							aCatcher.Shoot(direction);
						}
						 else 
						{
							UnityEngine.Debug.Log("elengedes");
							aCatcher.Drop();
							Throw();
						}
					}
					mController = null;
				}
			}
		}
		/// <summary>
		/// Per-frame driver. It counts timers down, then handles the catcher path or the touch
		/// path, the release and re-pickup checks, the trail, two-finger gestures and gear effects.
		/// Every exit path goes through EndOfUpdate.
		/// </summary>
		public virtual void Update ( ) {
			// These timers run before the pause check; with timeScale 0, deltaTime is 0 so they
			// don't move anyway.
			if (mBoomCooldown > 0)
			{
				mBoomCooldown -= UnityEngine.Time.deltaTime;
			}
			if (mNotPickupTime > 0)
			{
				mNotPickupTime -= UnityEngine.Time.deltaTime;
			}
			if (mStopDevastTime > 0)
			{
				mStopDevastTime -= UnityEngine.Time.deltaTime;
			}
			if (mAfterBoomTimer > 0)
			{
				mAfterBoomTimer -= UnityEngine.Time.deltaTime;
				if (mAfterBoomTimer < 0)
				{
					mAfterBoomTimer = 0;
				}
			}
			// The healing effect follows 1.2 units above the ball centre.
			if ((mHealingEffect))
			{
				UnityEngine.Vector3 pos = mBallCenterTr.position;
				pos.y += 1.2f;
				mHealingEffect.transform.position = pos;
			}
			// A thrown (not shot) ball climbing faster than 10 gets a downward force proportional
			// to its upward speed: at 15 up and 1/60 s, 15 * 120000 / 60 = 30000.
			if (((mThrow) && (!(mShoot))))
			{
				if (mBallRb.velocity.y > 10)
				{
					mBallRb.AddForce(UnityEngine.Vector3.down * mBallRb.velocity.y * 120000 * UnityEngine.Time.deltaTime);
				}
			}
			// Read before the early returns so mTrackInput is current. mBeforeTrackInput is
			// updated only further down, so frames that return early keep the old edge.
			mTrackInput = Common.IsPossibleSelection();
			// Paused or exiting a gate: only the end-of-frame snapshot runs.
			if ((UnityEngine.Time.timeScale==0) || gGateExit)
			{
				EndOfUpdate();
				return;
			}
			// A slider that has gone inactive has its constant force removed here.
			if (((mSlider) && (!(mSlider.mActive))))
			{
				AddConstantForce(null);
			}
			// Outside active play, the ring is let go once both the ball and the ring touch the
			// ground.
			if (!(Game.The.IsActive()))
			{
				if (((mBallGround) && (mFingerGround)))
				{
					ReleaseRing();
				}
				EndOfUpdate();
				return;
			}
			if (mBouncyTimer > 0)
			{
				mBouncyTimer -= UnityEngine.Time.deltaTime;
				if (mBouncyTimer < 0)
				{
					SetBouncy(false);
				}
			}
			if (mCtrlSuspend > 0)
			{
				mCtrlSuspend -= UnityEngine.Time.deltaTime;
				if (mCtrlSuspend < 0)
				{
					mCtrlSuspend = 0;
				}
			}
			bool noRaycast = false;
			// A catcher in control replaces the whole touch path, and the charge effect is kept
			// off.
			if ((mController))
			{
				mCollectEnergy.Activate(false);
				Catcher c = ((Catcher)(mController.GetComponent(typeof(Catcher))));
				if ((c))
				{
					CatcherControl(c);
				}
			}
			 else 
			{
				if (mTrackInput)
				{
					UnityEngine.Ray ray = new UnityEngine.Ray();
					UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();
					UnityEngine.Vector3 delta = new UnityEngine.Vector3();
					// Charging needs one touch that moved less than sqrt(12), about 3.5 units,
					// this frame. It also needs a non-negative hold timer, gear 0, a held ring
					// that is not thrown or shot, no camera drag, and the boom cooldown over.
					UnityEngine.Vector2 movement = Common.GetInputDelta(0);
					int touchSum = Common.GetTouchCount();
					if (((((((touchSum == 1) && ((movement.sqrMagnitude < 12))))) 
						&& ((mStillHoldTimer >= 0)) 
						&& ((mGear==0)) 
						&& (mPickedUp) 
						&& (!(mShoot)) 
						&& (!(mThrow)) 
						&& (!(CameraMove.The.mDrag))) 
						&& ((mBoomCooldown <= 0))))
					{
						{
							// Past 0.35 s the ball floats up under an upward force each frame and
							// the energy effect shows; at 60 fps that is about 21 frames in.
							if ((mStillHoldTimer > mStillHoldTimerMin))
							{
								if ((mPhyType!=(int)PhyType.FloatUp))
								{
									FloatUpPhy();
								}
								mBallRb.AddForce(UnityEngine.Vector3.up * 40000);
								mCollectEnergy.Activate(true);
							}
							mStillHoldTimer += UnityEngine.Time.deltaTime;
							// Past 1.1 s, mBoom is set and the ball is thrown and slammed down
							// with a 15000 impulse. The explosion happens in BallGroundColl when
							// it lands.
							if ((mStillHoldTimer > mStillHoldTimerMax))
							{
								mBoom = true;
								Throw();
								mCollectEnergy.Activate(false);
								mBallRb.AddForce(UnityEngine.Vector3.down * 15000,
																 UnityEngine.ForceMode.Impulse);
							}
						}
					}
					 else 
					{
						// Leaving a charge restores link 0's X and Z freezes and held physics,
						// because FloatUpPhy cleared the constraints.
						if ((mPhyType==(int)PhyType.FloatUp))
						{
							mChainLinks[0].rigidbody.constraints |= UnityEngine.RigidbodyConstraints.FreezeRotationX;
							mChainLinks[0].rigidbody.constraints |= UnityEngine.RigidbodyConstraints.FreezeRotationZ;
							PickedupPhy();
						}
						mCollectEnergy.Activate(false);
						mStillHoldTimer = 0;
					}
					// The editor uses the mouse; devices use the first touch.
					if (Common.IsEditor())
					{
						ray = CameraMove.ScreenPointToRay(UnityEngine.Input.mousePosition);
					}
					 else 
					{
						ray = CameraMove.ScreenPointToRay(((UnityEngine.Vector3)(UnityEngine.Input.touches[0].position)));
					}
					// Ground-only raycast up to 100 units.
					bool isRaycast = UnityEngine.Physics.Raycast(ray.origin,
																											 ray.direction,
																											 out hit,
																											 100,
																											 Layer.GroundMask);
					UnityEngine.Vector3 targetFingerPos = hit.point;
					noRaycast = false;
					if ((isRaycast))
					{
						// Moves the target back along the ray by 4 / -direction.y, which lifts it
						// exactly 4 units above the hit. With direction.y = -0.5 the step is 8
						// units, and y rises by 8 * 0.5 = 4.
						float distMul = ray.direction.y;
						distMul *= -1;
						distMul = (4 / distMul);
						targetFingerPos += (ray.direction * -distMul);
						// When the hit is above the ring, a second cast runs from beyond the
						// camera back along the camera-to-ring line and finds the surface on the
						// ring's side. The target becomes the ring plus the offset between the two
						// hits, and the hold effect is placed one normal above the second hit.
						if (((hit.point.y > mFingerTr.position.y) 
							&& ((mHealth > 0)))) {
							UnityEngine.Vector3 hittingDir = ray.origin - mFingerTr.position;
							UnityEngine.RaycastHit hit2 = new UnityEngine.RaycastHit();
							if (UnityEngine.Physics.Raycast(mFingerTr.position + 2 * hittingDir,
																						 -1 * hittingDir,
																						 out hit2,
																						 100,
																						 Layer.GroundMask))
							{
								UnityEngine.Vector3 length = hit.point - hit2.point;
								targetFingerPos = mFingerTr.position + length;
								if ((mRingHoldEffect))
								{
									mRingHoldEffect.transform.position = hit2.point + hit2.normal;
								}
							}
							 else 
							{
								// noRaycast marks that the hold effect got no surface placement
								// this frame. It later resets the effect to the ring and lets a
								// free ring be picked up.
								noRaycast = true;
							}
						}
						 else 
						{
							noRaycast = true;
						}
					}
					 else 
					{
						noRaycast = true;
					}
					UnityEngine.Vector3 targetFingerPosToRay = targetFingerPos;
					if (mCtrlSuspend < 0)
					{
						if ((isRaycast))
						{
							{
								bool rayGround = false;
								UnityEngine.RaycastHit rayHit = new UnityEngine.RaycastHit();
								rayGround = UnityEngine.Physics.Raycast(ray.origin,
																												ray.direction,
																												out rayHit,
																												100,
																												Layer.WallMask);
								if (!(rayGround))
								{
									mCtrlSuspend = 0;
									mFingerRb.isKinematic = true;
								}
								 else 
								{
									{
										delta = targetFingerPosToRay - transform.position;
										float ctrlSpeedMul = 500000;
										UnityEngine.Vector3 posMove = delta.normalized;
										mFingerRb.AddForce(posMove * ctrlSpeedMul * 60 * UnityEngine.Time.deltaTime);
										EndOfUpdate();
										return;
									}
								}
							}
						}
					}
					// Without the fall-down helper, a target more than 8 units above or below this
					// object counts as out of reach.
					bool distanceClose = true;
					if (!(Menu_Options.gFalldownHelper))
					{
						float distance = UnityEngine.Mathf.Abs(targetFingerPosToRay.y - transform.position.y);
						if ((distance > 8.0f))
						{
							distanceClose = false;
						}
					}
					// An out-of-reach target or no ground under the input throws the ball (else
					// branch below), unless the fall-down helper is on or the ball is already
					// thrown.
					if (((isRaycast) 
						&& (distanceClose != false)))
					{
						{
							delta = targetFingerPosToRay - transform.position;
							// A ball resting on the ground with the ring in the air and speed
							// under 10 gets twice the reach.
							float lostDist = mSqrLostDistance;
							if (((mBallGround) 
								&& (!(mFingerGround)) 
								&& ((mBallVelMagBefore < 10))))
							{
								lostDist *= 2;
							}
							bool closeFinger = (delta.sqrMagnitude < lostDist);
							// Control applies only within reach and with no suspension running.
							if (((closeFinger) 
								&& mCtrlSuspend == 0))
							{
								{
									// A free or thrown ball is grabbed here. Pickup is skipped
									// while a surface placement exists with the ring in the air,
									// and when a wall is hit before the ground along the ray.
									if ((((!(mPickedUp) 
												|| (mThrow)))))
									{
										{
											if (((!(noRaycast) 
												&& (!(mFingerGround))))) {
												EndOfUpdate(); return;
											}
											UnityEngine.RaycastHit hit2 = new UnityEngine.RaycastHit();
											bool isRaycast2 = UnityEngine.Physics.Raycast(ray.origin,
																																		ray.direction,
																																		out hit2,
																																		100,
																																		Layer.WallMask);
											// With no wall on the ray and health left, the ring is
											// picked up. Otherwise pickup needs the wall hit to be
											// farther from the camera than the ground hit.
											if (((!(isRaycast2)) 
												&& ((mHealth > 0))))
											{
												PickupRing();
											}
											 else 
											{
												UnityEngine.Vector3 dist1 = ray.origin - hit2.point;
												UnityEngine.Vector3 dist2 = ray.origin - hit.point;
												if ((dist1.sqrMagnitude > dist2.sqrMagnitude))
												{
													PickupRing();
												}
												 else 
												{
													EndOfUpdate();
													return;
												}
											}
										}
									}
									// While held, the kinematic ring is teleported to the target
									// each frame, and the chain and ball follow through their
									// joints.
									if ((mPickedUp))
									{
										{
											mUnderFingerControl = true;
											UnityEngine.Vector3 fingerPosBefore = mFingerTr.position;
											mFingerTr.position = targetFingerPosToRay;
											// Ground snap: every mToGroundOptimizer frames, this
											// object is moved to 4 above the ground found within 8
											// units below it. Slopes (normal.y under 0.98)
											// re-check every frame, flat ground every 13th.
											if (((!(mThrow)) 
												&& ((Game.gOptimizer % mToGroundOptimizer) == 0)))
											{
												UnityEngine.RaycastHit ballGroundHit = new UnityEngine.RaycastHit();
												if (UnityEngine.Physics.Raycast(transform.position,
																											 UnityEngine.Vector3.down,
																											 out ballGroundHit,
																											 8.0f,
																											 Layer.GroundMask))
												{
													if ((ballGroundHit.normal.y < 0.98f))
													{
														mToGroundOptimizer = 1;
													}
													 else 
													{
														mToGroundOptimizer = 13;
													}
													float hit4Y = ballGroundHit.point.y + 4;
													UnityEngine.Vector3 newPos = transform.position;
													newPos.y = hit4Y;
													transform.position = newPos;
												}
											}
											// While spinning, this frame's move (this object's
											// position minus the ring's previous position) is
											// stored. The list is trimmed from 10 back to 9
											// entries for Throw to sum.
											if ((mGear>0))
											{
												UnityEngine.Vector3 devastThrowDir = transform.position - fingerPosBefore;
												mDevastThrowDir.Add(devastThrowDir);
												if ((mDevastThrowDir.Count >= 10))
												{
													mDevastThrowDir.RemoveAt(0);
												}
											}
										}
									}
								}
							}
							 else 
							{
								// Reach lost while under control: the release effect plays without
								// destroying the hold effect, and a spinning ball is thrown.
								if ((mUnderFingerControl))
								{
									{
										RingReleaseEffect(false);
										mUnderFingerControl = false;
										if ((mGear > 0))
										{
											Throw();
										}
									}
								}
							}
						}
					}
					 else 
					{
						if (((!(Menu_Options.gFalldownHelper)) 
							&& (!(mThrow)))) {
							RingReleaseEffect(false);
							Throw();
						}
					}
				}
				 else 
				{
					// No input this frame. On the lift-off frame, if undocked, with no suspension
					// running and not yet thrown, the ball is thrown.
					mCollectEnergy.Activate(false);
					noRaycast = true;
					if (((((CheckPoint.gDockIndex == -1) 
							 && ((mCtrlSuspend <= 0)))) 
						&& (!(mTrackInput)) 
						&& (mBeforeTrackInput) 
						&& (!(mThrow))))
					{
						Throw();
					}
				}
				// A thrown ball that has landed with its ring on the ground and moves slower than
				// 30 is let go.
				if ((((CheckPoint.gDockIndex == -1) 
						 && (mThrow) 
						 && (mBallGround) 
						 && (mFingerGround) 
						 && ((mBallVelMagBefore < 30)))))
				{
					ReleaseRing();
				}
				// A spinning thrown ball that has almost stopped (speed between 0 and 10) is
				// grabbed and its ring dropped. When PickupRing succeeds it clears mThrow and sets
				// mPickedUp, so FallRing then acts; that ends the spin unless a non-start
				// checkpoint is near.
				if (((mGear > 0) 
					&& !(mShoot) 
					&& !(mFromPause) 
					&& (CheckPoint.gDockIndex == -1) 
					&& (mThrow) 
					&& (mBallVelMagBefore != 0) 
					&& (mBallVelMagBefore < 10)))
				{
					PickupRing();
					FallRing();
				}
			}
			// Without a surface placement this frame, the hold effect snaps back to the ring's
			// origin.
			if (((noRaycast) 
				&& (mRingHoldEffect)))
			{
				if (mRingHoldEffect.transform.localPosition != UnityEngine.Vector3.zero)
				{
					mRingHoldEffect.transform.localPosition = UnityEngine.Vector3.zero;
				}
			}
			// Time since release grows only while the ring is free; PickupRing and ReleaseRing
			// zero it.
			if (!(mPickedUp))
			{
				mReleaseTime += UnityEngine.Time.deltaTime;
			}
			// Saved here, after all the edge checks that compare it with mTrackInput.
			mBeforeTrackInput = mTrackInput;
			HandleTrail();
			HandleRoller();
			// Applies any gear change made this frame. The devastator timer advances only while
			// spinning.
			GearBox();
			if (mGear > 0)
			{
				HandleDevastator();
			}
			EndOfUpdate();
		}
		/// <summary>
		/// Snapshot taken on every Update exit: the ring position for static readers and the
		/// helper, and the ball velocity that next frame's speed checks and GetRotPercent read.
		/// </summary>
		private void EndOfUpdate ( ) {
			mRingPos = mFingerTr.position;
			mObjectHelperTr.position = mRingPos;
			mBallVelBefore = mBallRb.velocity;
			mBallVelMagBefore = mBallVelBefore.magnitude;
		}
		/// <summary>
		/// Sets a 0.3 s trail target only for a thrown, non-spinning ball whose GetRotPercent is
		/// above 0.7 (speed above 87.5). mTrail.time then moves toward it by 0.05 per frame, so
		/// from 0 it takes six frames to reach 0.3.
		/// </summary>
		private void HandleTrail ( ) {
			if (((mThrow) 
				&& (mGear<=0)))
			{
				float rotPercent = GetRotPercent();
				if (rotPercent > 0.70f)
				{
					mTrailTimeTarget = 0.30f;
				}
				 else 
				{
					mTrailTimeTarget = 0;
				}
			}
			 else 
			{
				mTrailTimeTarget = 0;
			}
			if ((mTrailTime!=mTrailTimeTarget))
			{
				{
					if (mTrailTime < mTrailTimeTarget)
					{
						mTrail.time += 0.050f;
					}
					if (mTrailTime > mTrailTimeTarget)
					{
						mTrail.time -= 0.050f;
					}
					mTrailTime = mTrail.time;
				}
			}
		}
		/// <summary>
		/// Applies a pending gear change. It removes the old spin effect, starts or stops the
		/// devastator with the emitters for the new gear, and adds or removes thunder. Gear 1 shows
		/// smoke only, gears 2 to 5 add circles, and a gear above 5 changes neither the emitters
		/// nor the spin.
		/// </summary>
		private void GearBox ( ) {
			if (mGearChange)
			{
				if (mDevastEffectPrefab)
				{
					UnityEngine.Object.Destroy(mDevastEffectPrefab);
				}
				switch (mGear)
				{
				case 0:
					{
						mDevastOverTransient = true;
						StopDevast();
					}
					break;
				case 1:
					{
						mSmokeFieldEmitter.emit = true;
						mCirclesEmitter.emit = false;
						mDevastOverTransient = false;
						StartDevast();
					}
					break;
				case 2:
					{
						mSmokeFieldEmitter.emit = true;
						mCirclesEmitter.emit = true;
						mDevastOverTransient = false;
						StartDevast();
					}
					break;
				case 3:
					{
						mSmokeFieldEmitter.emit = true;
						mCirclesEmitter.emit = true;
						mDevastOverTransient = false;
						StartDevast();
					}
					break;
				case 4:
					{
						mSmokeFieldEmitter.emit = true;
						mCirclesEmitter.emit = true;
						mDevastOverTransient = false;
						StartDevast();
					}
					break;
				case 5:
					{
						mSmokeFieldEmitter.emit = true;
						mCirclesEmitter.emit = true;
						mDevastOverTransient = false;
						StartDevast();
					}
					break;
				}
				// Thunder exists only at the top gear with a nonzero thunder skill. Leaving the
				// top gear swaps it for a fading smoke effect on the ball.
				if ((mGear == mMaxGear))
				{
					if (((mSkillThunder != 0) 
						&& !(mThunder)))
					{
						UnityEngine.GameObject thunderPrefab = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("thunder",
																																																 typeof(UnityEngine.GameObject))));
						mThunder = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(thunderPrefab)));
					}
				}
				 else 
				{
					if ((mThunder))
					{
						UnityEngine.GameObject fade = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("AfterThunderSmoke",
																																															 typeof(UnityEngine.GameObject))));
						UnityEngine.GameObject newFade = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(fade)));
						Common.ObjectAttach(mBallCenterTr.gameObject,
																newFade);
						UnityEngine.Object.Destroy(mThunder);
						mThunder = null;
					}
				}
				// Restarts the spin timer that Roll checks.
				mDevastTimer = 0;
				mGearChange = false;
			}
		}
		/// <summary>
		/// Button rolls and gesture rolls differ only in the mRollType recorded.
		/// </summary>
		public virtual void ButtonRoll ( ) {
			Roll(1);
		}
		public virtual void FingerRoll ( ) {
			Roll(2);
		}
		/// <summary>
		/// Buys the next gear. It is refused while spinning is blocked (GetSpinState), while a
		/// change is pending, or in the first 0.1 s of a gear, and nothing happens at the top gear.
		/// With enough coins and a nonzero price it raises the gear, spends the price and updates
		/// statistics; going from gear 0 also needs free space. Otherwise the coin prompt shows and
		/// the camera shakes.
		/// </summary>
		private void Roll ( int aRollType ) {
			if ((GetSpinState()!=0))
			{
				return;
			}
			if (((mGearChange) 
					 || (((mDevastTimer > 0) 
							 && ((mDevastTimer < 0.10f))))))
			{
				return;
			}
			int coinNum = GetCoins();
			int needed = Game.The.GetNextGearPrice();
			mRollType = aRollType;
			if ((mGear < mMaxGear))
			{
				// A price of 0 is treated like not having enough coins.
				if (((needed!=0) 
					&& (coinNum >= needed)))
				{
					if (((mGear==0) 
						&& (!IsThereEnoughSpace())))
					{
						return;
					}
					int gearNum = mGear+1;
					ChangeGear(gearNum);
					AddCoin(-needed);
					LevelStatistics.gSpinSpentCntr += needed;
					LevelStatistics.gSSUsed++;
				}
				 else 
				{
					GuiHandler.The.ShowGetCoin(5);
					CameraMove.The.RollShake(mDevastDir);
				}
			}
		}
		/// <summary>
		/// True when a sphere of radius 7.5, centred 6 above the ring, touches nothing on the
		/// WallObject or Wall layers.
		/// </summary>
		public virtual bool IsThereEnoughSpace ( ) {
			UnityEngine.Vector3 spherePos = mRingPos;
			spherePos.y += 6;
			int mask = (1 << Layer.WallObject | 1 << Layer.Wall);
			UnityEngine.Collider[] closeObjects = null;
			closeObjects = UnityEngine.Physics.OverlapSphere(spherePos,
																											 7.50f,
																											 mask);
			return (((closeObjects.Length > 0) 
				? 0 : 1))!=0;
		}
		/// <summary>
		/// Brakes the ball toward a point. With aKey, aPos is a screen point raycast into the world
		/// (the target is 1 above the hit, and stays at the zero vector if nothing is hit);
		/// otherwise aPos is a world point. The target moves 3 units toward the ring, the ball's
		/// motion is zeroed, and a force proportional to the offset times mFingerStopHelper is
		/// applied.
		/// </summary>
		public virtual void StopMoving ( UnityEngine.Vector3 aPos,
																	 bool aKey ) {
			UnityEngine.Vector3 target = new UnityEngine.Vector3();
			if ((aKey))
			{
				UnityEngine.RaycastHit hit = new UnityEngine.RaycastHit();
				UnityEngine.Ray ray = CameraMove.ScreenPointToRay(aPos);
				if (UnityEngine.Physics.Raycast(ray.origin,
																			 ray.direction,
																			 out hit,
																			 1000.0f))
				{
					target = hit.point;
					target.y += 1;
				}
			}
			 else 
			{
				target = aPos;
			}
			UnityEngine.Vector3 toTargetDir = mFingerTr.position - target;
			toTargetDir.Normalize();
			target += 3 * toTargetDir;
			mBallRb.velocity = UnityEngine.Vector3.zero;
			mBallRb.angularVelocity = UnityEngine.Vector3.zero;
			UnityEngine.Vector3 forceToBall = target - mBallRb.position;
			forceToBall *= mFingerStopHelper;
			// The multiplier climbs 1500 per call while under 10000: 1000, 2500, and so on,
			// reaching 10000 after six calls. The 2-unit test is on the target's distance from the
			// world origin.
			if (((mFingerStopHelper < 10000) 
				&& (target.magnitude > 2)))
			{
				mFingerStopHelper += 1500;
			}
			mBallRb.AddForce(forceToBall);
			// Blocks gesture handling in HandleRoller for 0.1 s.
			mStopTime = 0.10f;
		}
		/// <summary>
		/// Two-finger gestures. A fast vertical swipe of the second touch buys a gear, with its
		/// side and direction choosing the spin direction. A still second finger while holding
		/// eventually brakes the ball.
		/// </summary>
		private void HandleRoller ( ) {
			if (mStopTime > 0)
			{
				mStopTime -= UnityEngine.Time.deltaTime;
				if (mStopTime < 0)
				{
					mStopTime = 0;
					mFingerStopCntr = 0;
					mFingerStopHelper = 1000;
				}
			}
			 else 
			{
				if ((UnityEngine.Input.touchCount==2))
				{
					{
						UnityEngine.Touch oneFinger = UnityEngine.Input.touches[0];
						UnityEngine.Touch first = UnityEngine.Input.touches[1];
						bool lastFirst = false;
						if (first.position.x > oneFinger.position.x)
						{
							lastFirst = true;
						}
						// The swipe must move more than UI.getW(25) in one frame. Moving up with
						// the second touch to the right of the first, or down with it to the left,
						// gives mDevastDir false; the other two combinations give true.
						if (first.deltaPosition.y > UI.getW(25))
						{
							{
								if (lastFirst)
								{
									mDevastDir = false;
								}
								 else 
								{
									mDevastDir = true;
								}
								FingerRoll();
							}
						}
						 else 
						{
							if (first.deltaPosition.y < UI.getW(-25))
							{
								{
									if (lastFirst)
									{
										mDevastDir = true;
									}
									 else 
									{
										mDevastDir = false;
									}
									FingerRoll();
								}
							}
						}
						// Holds when the second finger moved under 3 this frame, the ring is held,
						// and the ball is neither thrown nor shot. From the fourth such frame
						// StopMoving runs every frame; the counter resets only when mStopTime
						// expires.
						if (!((UnityEngine.Mathf.Abs(first.deltaPosition.y) >= 3) 
								|| !(mPickedUp) 
								|| (mShoot) 
								|| (mThrow)))
						{
							{
								mFingerStopCntr++;
								if ((mFingerStopCntr > 3))
								{
									StopMoving(first.position,
														 true);
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Per-frame spin upkeep: CUBE skin healing, the spin timer, and clearing the gear-0
		/// transient.
		/// </summary>
		private void HandleDevastator ( ) {
			if ((mSkin==BallSkinType.CUBE))
			{
				mDevastHealTimer += UnityEngine.Time.deltaTime;
				// The heal period shortens by 0.1 s per gear: 2.1 s at gear 1, 1.7 s at gear 5.
				// The healing effect spawns even at full health; only the heal itself needs
				// missing health.
				if (mDevastHealTimer > (2.20f - (mGear * 0.10f)))
				{
					mDevastHealTimer = 0;
					if ((mHealth<mMaxHealth))
					{
						Audio.PlayVolume("heal",
														 0.70f);
						The.HealPercent(5);
						GuiHandler.The.RefreshHealthBar(mHealth);
					}
					UnityEngine.GameObject effect = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("HealingAppearEffect",
																																															 typeof(UnityEngine.GameObject))));
					UnityEngine.GameObject newEffect = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(effect)));
					Common.ObjectAttach(mRingHelper,
															newEffect,
															1.0f);
				}
			}
			if ((mGear>0))
			{
				mDevastTimer += UnityEngine.Time.deltaTime;
			}
			if ((mDevastOverTransient))
			{
				mDevastOverTransient = false;
			}
		}
		/// <summary>
		/// Damage the ball deals: gBoomDamage while booming, 20 per gear while spinning, otherwise
		/// 80 times GetRotPercent. The skill bonus is scaled by GetRotPercent for a plain hit and
		/// by 0.75 while spinning. A thrown ball then doubles the total (triples it for THORN),
		/// including boom damage if mThrow is still set. Example: gear 0 at speed 50 gives rot 0.4,
		/// so base 32 plus 0.4 of the bonus, doubled if thrown.
		/// </summary>
		public virtual float GetDamage ( ) {
			float damage;
			if (mBoom)
			{
				damage = gBoomDamage;
			}
			 else 
			{
				if ((mGear>0))
				{
					damage = mGear * 20;
				}
				 else 
				{
					damage = 80 * GetRotPercent();
				}
			}
			float devastScalar = mSkillDamage * GameConfig.gSkillDamageIncrease;
			if (((mGear == 0) 
				&& !((mBoom))))
			{
				devastScalar *= GetRotPercent();
			}
			if (mGear != 0)
			{
				devastScalar *= 0.75f;
			}
			damage += devastScalar;
			if ((The.mThrow))
			{
				if ((mSkin==BallSkinType.THORN))
				{
					damage *= 3;
				}
				 else 
				{
					damage *= 2;
				}
			}
			return damage;
		}
		/// <summary>
		/// Previous-frame ball speed times 0.008, so 125 units/s gives 1.0. It isn't capped, so
		/// fast throws exceed 1.
		/// </summary>
		public virtual float GetRotPercent ( ) {
			return (mBallVelMagBefore * 0.008f);
		}
		/// <summary>
		/// Returns the zero vector when mBallTr isn't assigned.
		/// </summary>
		public virtual UnityEngine.Vector3 GetBallPosition ( ) {
			if (!(mBallTr))
			{
				return UnityEngine.Vector3.zero;
			}
			return mBallTr.position;
		}
		private void RingReleaseEffect ( ) {
			RingReleaseEffect(true);
		}
		/// <summary>
		/// Acts only while a hold effect exists. aSoulEvaporate also destroys the hold effect, so
		/// the next RingGrabEffect makes a new one and IsVulnerable turns false. A one-shot release
		/// burst is attached either way.
		/// </summary>
		private void RingReleaseEffect ( bool aSoulEvaporate ) {
			if ((mRingHoldEffect))
			{
				if ((aSoulEvaporate))
				{
					UnityEngine.Object.Destroy(mRingHoldEffect);
				}
				UnityEngine.GameObject effect = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("RingReleaseEffect",
																																														 typeof(UnityEngine.GameObject))));
				UnityEngine.GameObject newEffect = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(effect)));
				newEffect.AddComponent(typeof(SelfPurge));
				Common.ObjectAttach(mRingHelper,
														newEffect,
														1.0f);
			}
		}
		/// <summary>
		/// Spawns a grab burst and a lasting hold effect on the ring helper, only when no hold
		/// effect exists. IsVulnerable and RingReleaseEffect key off the hold effect.
		/// </summary>
		private void RingGrabEffect ( ) {
			if ((mRingHoldEffect == null))
			{
				UnityEngine.GameObject effect = null;
				UnityEngine.GameObject newEffect = null;
				effect = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("RingGrabEffect",
																																			typeof(UnityEngine.GameObject))));
				newEffect = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(effect)));
				newEffect.AddComponent(typeof(SelfPurge));
				Common.ObjectAttach(mRingHelper,
														newEffect,
														1.0f);
				effect = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("RingHoldEffect",
																																			typeof(UnityEngine.GameObject))));
				mRingHoldEffect = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(effect)));
				Common.ObjectAttach(mRingHelper,
														mRingHoldEffect,
														1.0f);
			}
		}
		/// <summary>
		/// Launches the ball with mAimVec as a velocity change. Pickup is blocked for 0.5 s and
		/// chain motion is zeroed so old swing doesn't add to the launch. Shoot physics (heavy
		/// ball) is applied, link 0 is freed when not spinning, and control is suspended for 0.2 s.
		/// </summary>
		public virtual void Shoot ( ) {
			if ((gGateExit))
			{
				return;
			}
			mNotPickupTime = 0.50f;
			mShoot = true;
			mThrow = true;
			{
				int i = 0;
				for ( ; i<mChainLinks.Count; i++ )
				{
					mChainLinks[i].rigidbody.velocity = UnityEngine.Vector3.zero;
					mChainLinks[i].rigidbody.angularVelocity = UnityEngine.Vector3.zero;
				}
			}
			mUnderFingerControl = false;
			ThrowPhy(true);
			if ((mGear == 0))
			{
				mChainLinks[0].rigidbody.constraints = UnityEngine.RigidbodyConstraints.None;
			}
			mBallRb.velocity = UnityEngine.Vector3.zero;
			mBallRb.angularVelocity = UnityEngine.Vector3.zero;
			mBallRb.AddForce(mAimVec,
											 UnityEngine.ForceMode.VelocityChange);
			mAimVec = UnityEngine.Vector3.zero;
			mCtrlSuspend = 0.20f;
		}
		/// <summary>
		/// Ends a hold. A spinning ball near a checkpoint, or one whose recent moves sum to under
		/// 2, has its ring dropped in place instead. Otherwise throw physics is applied: a
		/// non-spinning ball keeps its swing, while a spinning one is relaunched along its recent
		/// motion.
		/// </summary>
		public virtual void Throw ( ) {
			if ((gGateExit))
			{
				return;
			}
			if (((CheckPoint.gNearCheckPoint != null) 
				&& (mGear > 0)))
			{
				FallRing();
			}
			 else 
			{
				{
					mStillHoldTimer = 0;
					UnityEngine.Vector3 devastThrowDirSum = new UnityEngine.Vector3();
					if ((mGear > 0))
					{
						{
							int i = 0;
							for ( ; i<mDevastThrowDir.Count; i++ )
							{
								devastThrowDirSum += mDevastThrowDir[i];
							}
						}
						if ((devastThrowDirSum.magnitude < 2))
						{
							FallRing();
							return;
						}
					}
					mThrow = true;
					mUnderFingerControl = false;
					ThrowPhy(false);
					if ((mGear > 0))
					{
						{
							int i = 0;
							for ( ; i<mChainLinks.Count; i++ )
							{
								mChainLinks[i].rigidbody.velocity = UnityEngine.Vector3.zero;
								mChainLinks[i].rigidbody.angularVelocity = UnityEngine.Vector3.zero;
							}
						}
						mBallRb.velocity = UnityEngine.Vector3.zero;
						mBallRb.angularVelocity = UnityEngine.Vector3.zero;
						// The summed motion is capped at 5.5, lifted by 0.25 and applied times 24
						// as a velocity change. Example: the sum (3, 0, 4) has length 5 and
						// becomes (3, 0.25, 4), giving (72, 6, 96).
						if ((devastThrowDirSum.magnitude > 5.50f))
						{
							devastThrowDirSum = devastThrowDirSum.normalized * 5.50f;
						}
						devastThrowDirSum.y += 0.25f;
						mBallRb.AddForce(devastThrowDirSum * 24,
														 UnityEngine.ForceMode.VelocityChange);
					}
				}
			}
		}
		/// <summary>
		/// Clears the throw and shoot flags together.
		/// </summary>
		public virtual void StopThrow ( ) {
			mThrow = false;
			mShoot = false;
		}
		/// <summary>
		/// Grabs the ring unless the near checkpoint is marked arrived, the pickup block is
		/// running, or a gate exit is under way. Only a free or thrown ball is grabbed, and a
		/// thrown one stops throwing first.
		/// </summary>
		public virtual void PickupRing ( ) {
			if (((CheckPoint.gNearCheckPoint) 
				&& CheckPoint.gNearCheckPoint.mArrive))
			{
				return;
			}
			if (mNotPickupTime > 0)
			{
				return;
			}
			if ((gGateExit))
			{
				return;
			}
			if ((mFromPause))
			{
				mFromPause = false;
			}
			// Reset to 1 so the ground snap runs on the next held frame.
			mToGroundOptimizer = 1;
			if ((((!(mPickedUp) 
						 || (mThrow)))))
			{
				{
					if (((mThrow) 
						 || (mShoot)))
					{
						StopThrow();
					}
					RingGrabEffect();
					mPickedUp = true;
					mReleaseTime = 0;
					Audio.PlayVolume("chain-1",
													 0.6f);
					mUnderFingerControl = true;
					PickedupPhy();
				}
			}
		}
		/// <summary>
		/// Catcher hold: the ball is frozen kinematic, and the ring becomes dynamic and heavy with
		/// almost no drag so CatcherControl's forces move it.
		/// </summary>
		public virtual void CatchedPhy ( ) {
			mBallRb.isKinematic = true;
			mFingerRb.isKinematic = false;
			mFingerRb.mass = 20;
			mFingerRb.drag = 0.010f;
			mFingerRb.angularDrag = 0.010f;
			mPhyType = (int)PhyType.Catched;
		}
		/// <summary>
		/// The chain gets heavy drag of 4; the ring and the ball are left as they are.
		/// </summary>
		public virtual void BallMagnetPhy ( ) {
			if ((gGateExit))
			{
				return;
			}
			{
				int i = 0;
				for ( ; i<mChainLinks.Count; i++ )
				{
					mChainLinks[i].rigidbody.mass = PhyParam.mChainLinkMass;
					mChainLinks[i].rigidbody.drag = 4.0f;
					mChainLinks[i].rigidbody.angularDrag = 4.0f;
				}
			}
			mPhyType = (int)PhyType.Replication;
		}
		/// <summary>
		/// Free flight: ring collisions are off, and the ring and ball are dynamic. Shoots and
		/// non-CRAMP throws use a ball 2.5 times PhyParam.mBallMass; CRAMP throws keep it light and
		/// give the ring drag 1. Chain links become light (0.5) with low drag.
		/// </summary>
		public virtual void ThrowPhy ( bool aShoot ) {
			if ((gGateExit))
			{
				return;
			}
			mFingerRb.detectCollisions = false;
			mFingerRb.isKinematic = false;
			mBallRb.isKinematic = false;
			mBallRb.drag = 0.50f;
			mBallRb.angularDrag = 9.0f;
			if (((aShoot) 
						|| (mSkin!=BallSkinType.CRAMP)))
			{
				mFingerRb.drag = PhyParam.mFingerDrag;
				mBallRb.mass = 2.50f * PhyParam.mBallMass;
			}
			 else 
			{
				mFingerRb.drag = 1.0f;
				mBallRb.mass = PhyParam.mBallMass;
			}
			mFingerRb.mass = 1.0f;
			mFingerRb.angularDrag = PhyParam.mFingerAngDrag;
			int i = 0;
			{
				i = 0;
				for ( ; i<mChainLinks.Count; i++ )
				{
					mChainLinks[i].rigidbody.mass = 0.50f;
					mChainLinks[i].rigidbody.drag = 0.10f;
					mChainLinks[i].rigidbody.angularDrag = 5.0f;
				}
			}
			// Vertical velocity is set to 1 whatever it was, so a falling ball starts the throw
			// slightly rising.
			float minYSpeed = 1.0f;
			{
				UnityEngine.Vector3 dummy = mBallRb.velocity;
				dummy.y = minYSpeed;
				mBallRb.velocity = dummy;
			}
			mPhyType = (int)PhyType.Throw;
		}
		/// <summary>
		/// Charge float: heavy chain drag, and link 0's constraints cleared so it can tilt while
		/// the ball rises. Update restores the freezes when the charge ends.
		/// </summary>
		public virtual void FloatUpPhy ( ) {
			if ((gGateExit))
			{
				return;
			}
			mPhyType = (int)PhyType.FloatUp;
			{
				int i = 0;
				for ( ; i<mChainLinks.Count; i++ )
				{
					mChainLinks[i].rigidbody.mass = PhyParam.mChainLinkMass;
					mChainLinks[i].rigidbody.drag = 4.0f;
					mChainLinks[i].rigidbody.angularDrag = 4.0f;
				}
			}
			mChainLinks[0].rigidbody.constraints = UnityEngine.RigidbodyConstraints.None;
		}
		/// <summary>
		/// Releases the ring first, with no gate check. The ring is then pinned kinematic without
		/// collisions, while the chain and ball become ten times heavier and heavily damped. Link 0
		/// is set upright (x 0, z 90) with X and Z rotation frozen.
		/// </summary>
		public virtual void FingerMagnetPhy ( ) {
			ReleaseRing();
			int i = 0;
			{
				i = 0;
				for ( ; i<mChainLinks.Count; i++ )
				{
					mChainLinks[i].rigidbody.mass = 10 * PhyParam.mChainLinkMass;
					mChainLinks[i].rigidbody.drag = 5;
					mChainLinks[i].rigidbody.angularDrag = 5;
				}
			}
			mBallRb.mass = 10 * PhyParam.mBallMass;
			mBallRb.drag = 2;
			mBallRb.angularDrag = 2;
			int minY = 0;
			{
				UnityEngine.Quaternion dummy = mChainLinks[0].rigidbody.rotation;
				UnityEngine.Vector3 angle = dummy.eulerAngles;
				angle.x = minY;
				dummy.eulerAngles = angle;
				mChainLinks[0].rigidbody.rotation = dummy;
			}
			int minZ = 90;
			{
				UnityEngine.Quaternion dummy = mChainLinks[0].rigidbody.rotation;
				UnityEngine.Vector3 angle = dummy.eulerAngles;
				angle.z = minZ;
				dummy.eulerAngles = angle;
				mChainLinks[0].rigidbody.rotation = dummy;
			}
			mChainLinks[0].rigidbody.constraints |= UnityEngine.RigidbodyConstraints.FreezeRotationX;
			mChainLinks[0].rigidbody.constraints |= UnityEngine.RigidbodyConstraints.FreezeRotationZ;
			mFingerRb.detectCollisions = false;
			mFingerRb.isKinematic = true;
			mPhyType = (int)PhyType.FingerMagnet;
		}
		/// <summary>
		/// Everything loose: all bodies dynamic and unconstrained, with the ring at 500, the ball
		/// at 1000 and each link at 3 mass. BlowBall uses this on death.
		/// </summary>
		public virtual void BreakPhy ( ) {
			if ((gGateExit))
			{
				return;
			}
			mFingerRb.detectCollisions = true;
			mFingerRb.constraints = UnityEngine.RigidbodyConstraints.None;
			mFingerRb.mass = 500;
			mFingerRb.drag = 1.0f;
			mFingerRb.angularDrag = 0.50f;
			mFingerRb.isKinematic = false;
			{
				int i = 0;
				for ( ; i<mChainLinks.Count; i++ )
				{
					mChainLinks[i].rigidbody.rigidbody.mass = 3;
					mChainLinks[i].rigidbody.drag = 0.050f;
					mChainLinks[i].rigidbody.angularDrag = 0.050f;
					mChainLinks[i].rigidbody.constraints = UnityEngine.RigidbodyConstraints.None;
				}
			}
			mBallRb.mass = 1000;
			mBallRb.drag = 1.0f;
			mBallRb.angularDrag = 0.50f;
			mBallRb.isKinematic = false;
			mPhyType = (int)PhyType.Break;
		}
		/// <summary>
		/// Held state: the ring is kinematic (Update moves it) and the chain uses PhyParam values.
		/// Link 0 is rotated to x 0, z 90 and frozen on X and Z so the ring stays level, and the
		/// ball is unconstrained. The loop clears every link's constraints first, so link 0's
		/// freezes must be added after it.
		/// </summary>
		public virtual void PickedupPhy ( ) {
			if ((gGateExit))
			{
				return;
			}
			mFingerRb.isKinematic = true;
			{
				int i = 0;
				for ( ; i<mChainLinks.Count; i++ )
				{
					mChainLinks[i].rigidbody.mass = PhyParam.mChainLinkMass;
					mChainLinks[i].rigidbody.drag = PhyParam.mChainDrag;
					mChainLinks[i].rigidbody.angularDrag = PhyParam.mChainAngDrag;
					mChainLinks[i].rigidbody.constraints = UnityEngine.RigidbodyConstraints.None;
				}
			}
			int minY = 0;
			{
				UnityEngine.Quaternion dummy = mChainLinks[0].rigidbody.rotation;
				UnityEngine.Vector3 angle = dummy.eulerAngles;
				angle.x = minY;
				dummy.eulerAngles = angle;
				mChainLinks[0].rigidbody.rotation = dummy;
			}
			int minZ = 90;
			{
				UnityEngine.Quaternion dummy = mChainLinks[0].rigidbody.rotation;
				UnityEngine.Vector3 angle = dummy.eulerAngles;
				angle.z = minZ;
				dummy.eulerAngles = angle;
				mChainLinks[0].rigidbody.rotation = dummy;
			}
			mChainLinks[0].rigidbody.constraints |= UnityEngine.RigidbodyConstraints.FreezeRotationX;
			mChainLinks[0].rigidbody.constraints |= UnityEngine.RigidbodyConstraints.FreezeRotationZ;
			mBallRb.mass = PhyParam.mBallMass;
			mBallRb.drag = PhyParam.mBallDrag;
			mBallRb.angularDrag = PhyParam.mBallAngDrag;
			mBallRb.constraints = UnityEngine.RigidbodyConstraints.None;
			mFingerRb.mass = PhyParam.mFingerMass;
			mFingerRb.drag = PhyParam.mFingerDrag;
			mFingerRb.angularDrag = PhyParam.mFingerAngDrag;
			mPhyType = (int)PhyType.Pickedup;
		}
		/// <summary>
		/// Like PickedupPhy, but the ring stays dynamic so the knock-back moves it. The loop starts
		/// at 1, leaving link 0's mass and drag as they were.
		/// </summary>
		public virtual void BlowPhy ( ) {
			if ((gGateExit))
			{
				return;
			}
			mFingerRb.isKinematic = false;
			{
				int i = 1;
				for ( ; i<mChainLinks.Count; i++ )
				{
					mChainLinks[i].rigidbody.mass = PhyParam.mChainLinkMass;
					mChainLinks[i].rigidbody.drag = PhyParam.mChainDrag;
					mChainLinks[i].rigidbody.angularDrag = PhyParam.mChainAngDrag;
					mChainLinks[i].rigidbody.constraints = UnityEngine.RigidbodyConstraints.None;
				}
			}
			int minY = 0;
			{
				UnityEngine.Quaternion dummy = mChainLinks[0].rigidbody.rotation;
				UnityEngine.Vector3 angle = dummy.eulerAngles;
				angle.x = minY;
				dummy.eulerAngles = angle;
				mChainLinks[0].rigidbody.rotation = dummy;
			}
			int minZ = 90;
			{
				UnityEngine.Quaternion dummy = mChainLinks[0].rigidbody.rotation;
				UnityEngine.Vector3 angle = dummy.eulerAngles;
				angle.z = minZ;
				dummy.eulerAngles = angle;
				mChainLinks[0].rigidbody.rotation = dummy;
			}
			mChainLinks[0].rigidbody.constraints |= UnityEngine.RigidbodyConstraints.FreezeRotationX;
			mChainLinks[0].rigidbody.constraints |= UnityEngine.RigidbodyConstraints.FreezeRotationZ;
			mBallRb.mass = PhyParam.mBallMass;
			mBallRb.drag = PhyParam.mBallDrag;
			mBallRb.angularDrag = PhyParam.mBallAngDrag;
			mBallRb.constraints = UnityEngine.RigidbodyConstraints.None;
			mFingerRb.mass = PhyParam.mFingerMass;
			mFingerRb.drag = PhyParam.mFingerDrag;
			mFingerRb.angularDrag = PhyParam.mFingerAngDrag;
			mPhyType = (int)PhyType.Blow;
		}
		/// <summary>
		/// Landing: damps the chain and ball to 5, zeroes ball motion, makes the ring kinematic and
		/// clears the throw flags. On the level-0 first rest the ball is frozen in position and
		/// rotation instead of playing a sound; otherwise calls made in None or Rest are ignored.
		/// </summary>
		public virtual void RestPhy ( ) {
			if ((gGateExit))
			{
				return;
			}
			if (!(mVeryFirstStart))
			{
				{
					if ((((mPhyType==(int)PhyType.None) 
							 || (mPhyType==(int)PhyType.Rest))))
					{
						return;
					}
					// Range(0, 3) with ints gives 0 to 2, so one of three landing sounds plays.
					Audio.PlayVolume(mBallAudio,
													 "floorland" + UnityEngine.Random.Range(0,
																																	3),
													 0.50f);
				}
			}
			 else 
			{
				mBallRb.constraints = UnityEngine.RigidbodyConstraints.FreezeRotationX
					 | UnityEngine.RigidbodyConstraints.FreezeRotationY 
					 | UnityEngine.RigidbodyConstraints.FreezeRotationZ 
					 | UnityEngine.RigidbodyConstraints.FreezePosition;
				mVeryFirstStart = false;
			}
			mBallRb.isKinematic = false;
			mFingerRb.isKinematic = true;
			if (((mThrow) 
				 || (mShoot) ))
			{
				StopThrow();
			}
			int i = 0;
			{
				i = 0;
				for ( ; i<mChainLinks.Count; i++ )
				{
					mChainLinks[i].rigidbody.drag = 5.0f;
					mChainLinks[i].rigidbody.angularDrag = 5.0f;
				}
			}
			mBallRb.drag = 5.0f;
			mBallRb.angularDrag = 5.0f;
			mBallRb.velocity = UnityEngine.Vector3.zero;
			mBallRb.angularVelocity = UnityEngine.Vector3.zero;
			mPhyType = (int)PhyType.Rest;
		}
		/// <summary>
		/// Sinking: ball collisions and the ring collider are turned off so the rig drops through,
		/// all masses and drags are raised, and motion is zeroed. The release effect also destroys
		/// the hold effect.
		/// </summary>
		public virtual void SwampPhy ( ) {
			if (((mThrow) 
					 || (mShoot) ))
			{
				StopThrow();
			}
			mBallRb.detectCollisions = false;
			RingReleaseEffect();
			mRingCollider.enabled = false;
			mFingerRb.isKinematic = false;
			Audio.PlayVolume("droped",
											 0.3f);
			{
				int i = 0;
				for ( ; i<mChainLinks.Count; i++ )
				{
					mChainLinks[i].rigidbody.rigidbody.mass = 100;
					mChainLinks[i].rigidbody.drag = 10;
					mChainLinks[i].rigidbody.angularDrag = 10;
				}
			}
			mBallRb.mass = 1000;
			mBallRb.drag = 1;
			mBallRb.angularDrag = 1;
			mFingerRb.mass = 100;
			mFingerRb.drag = 10;
			mFingerRb.angularDrag = 10;
			mBallRb.velocity = UnityEngine.Vector3.zero;
			mBallRb.angularVelocity = UnityEngine.Vector3.zero;
			mFingerRb.velocity = UnityEngine.Vector3.zero;
			mFingerRb.angularVelocity = UnityEngine.Vector3.zero;
			mPhyType = (int)PhyType.Swamp;
		}
		/// <summary>
		/// Fall into an abyss, handled once per fall (guarded by mPhyType). Dungeon levels count
		/// falls in Prefs and report 5 percent per fall for up to 20 falls. Snow levels multiply
		/// drag by 5 and splash; other levels cut drag to 5 percent so the rig falls freely. The
		/// game end is scheduled only if health was still positive, then health is zeroed.
		/// </summary>
		public virtual void AbyssFall ( ) {
			if ((mPhyType == (int)PhyType.AbyssFall))
			{
				return;
			}
			Die(false,
					true);
			if ((Game.mLevelType == LevelType.DUNGEON))
			{
				int cntr = Prefs.GetInt("faller",
																0);
				{
					cntr++;
					Prefs.SetInt("faller",
											 cntr);
					if ((cntr <= 20))
					{
						GameCenterBinding.reportAchievement("faller",
																								((float)((cntr * 5))));
					}
				}
			}
			if ((mGear==0))
			{
				mChainLinks[0].rigidbody.constraints = UnityEngine.RigidbodyConstraints.None;
			}
			mPhyType = (int)PhyType.AbyssFall;
			int i = 0;
			float slowDown;
			slowDown = 0;
			if ((Game.mLevelType==LevelType.NORTHPOLE))
			{
				slowDown = 5.0f;
				i = 0;
				for ( ; i<mChainLinks.Count; i++ )
				{
					mChainLinks[i].rigidbody.drag = (mChainLinks[i].rigidbody.drag * slowDown);
				}
				mBallRb.drag = (mBallRb.drag * slowDown);
				mFingerRb.drag = (mFingerRb.drag * slowDown);
				Audio.Play(mBallAudio,
									 "water splash",
									 true);
				UnityEngine.GameObject splashEffect = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("WaterImpactEffect",
																																																	 typeof(UnityEngine.GameObject))));
				UnityEngine.GameObject newSplash = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(splashEffect)));
				TimerSelfPurge purge = ((TimerSelfPurge)(newSplash.AddComponent(typeof(TimerSelfPurge))));
				purge.mLifeTime = 1.0f;
				newSplash.transform.position = mBallRb.position + UnityEngine.Vector3.up;
			}
			 else 
			{
				slowDown = 0.050f;
				i = 0;
				for ( ; i<mChainLinks.Count; i++ )
				{
					mChainLinks[i].rigidbody.drag = (mChainLinks[i].rigidbody.drag * slowDown);
				}
				mBallRb.drag = (mBallRb.drag * slowDown);
				mFingerRb.drag = (mFingerRb.drag * slowDown);
			}
			if ((mHealth > 0))
			{
				Game.The.OverAndDeleteBallAfter(2);
			}
			mHealth = 0;
			GuiHandler.The.RefreshHealthBar(mHealth);
		}
		/// <summary>
		/// On: sets the bouncy material and adds 20 seconds per call, so calls stack; Update turns
		/// it off when the timer runs out. Off: sets Metal and zeroes the timer.
		/// </summary>
		public virtual void SetBouncy ( bool aOn ) {
			if (aOn)
			{
				mBallRb.collider.material = ((UnityEngine.PhysicMaterial)(UnityEngine.Resources.Load("Bouncy",
																																							typeof(UnityEngine.PhysicMaterial))));
				mBouncyTimer += 20;
			}
			 else 
			{
				mBallRb.collider.material = ((UnityEngine.PhysicMaterial)(UnityEngine.Resources.Load("Metal",
																																							typeof(UnityEngine.PhysicMaterial))));
				mBouncyTimer = 0;
			}
		}
		/// <summary>
		/// Swamp death: sink effect, then Die, SwampPhy and shadows off. One time in four
		/// (Range(0,4) gives 0 to 3) it ends plainly. Otherwise the worm devours the ball unless a
		/// ground collider's bounds lie within 32 or an enemy lies within 8; a distance of exactly
		/// 0 is skipped in both checks. The game ends after 2 s with the worm and 1.5 s without,
		/// and only if health was positive.
		/// </summary>
		public virtual void SwampFall ( UnityEngine.ContactPoint aContact ) {
			if ((mHealth <= 0))
			{
				return;
			}
			UnityEngine.Debug.Log("SwampFall");
			Audio.PlayVolumePitch("suckersuck2",
														1.0f,
														1.0f + (UnityEngine.Random.value / 2));
			UnityEngine.GameObject effect = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("SwampSinkEffect",
																																													 typeof(UnityEngine.GameObject))));
			UnityEngine.GameObject newEffect = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(effect)));
			TimerSelfPurge purge = ((TimerSelfPurge)(newEffect.AddComponent(typeof(TimerSelfPurge))));
			purge.mLifeTime = 1.0f;
			newEffect.transform.localPosition = aContact.point + (aContact.normal * 2);
			Die(false,
					true);
			SwampPhy();
			{
				int shadowIndex = 0;
				for ( ; shadowIndex<mShadows.Count; shadowIndex++ )
				{
					mShadows[shadowIndex].enabled = false;
				}
			}
			int i = 0;
			float distance;
			distance = 0;
			bool noGround = true;
			if ((UnityEngine.Random.Range(0,
																		4)==0))
			{
				noGround = false;
			}
			 else 
			{
				{
					i = 0;
					for ( ; i<Game.The.mGround.Count; i++ )
					{
						UnityEngine.Vector3 closestPoint = Game.The.mGround[i].collider.ClosestPointOnBounds(mBallRb.position);
						distance = UnityEngine.Vector3.Distance(mBallRb.position,
																						closestPoint);
						if (((distance != 0) 
							&& (distance < 32)))
						{
							noGround = false;
						}
					}
				}
				if ((EnemyBase.gEnemies))
				{
					{
						global::System.Collections.IEnumerator enemyEnumerator = EnemyBase.gEnemies.transform.GetEnumerator();
						while (enemyEnumerator.MoveNext()) {
							UnityEngine.Transform enemy = ((UnityEngine.Transform)(enemyEnumerator.Current));
							distance = UnityEngine.Vector3.Distance(mBallRb.position,
																							enemy.gameObject.transform.position);
							if (((distance != 0) 
								&& (distance < 8)))
							{
								noGround = false;
							}
						}
					}
				}
			}
			if ((noGround))
			{
				Worm.The.enabled = true;
				if ((mHealth > 0))
				{
					Game.The.OverAndDeleteBallAfter(2);
				}
				Worm.The.Devour(0.20f);
			}
			 else 
			{
				if ((mHealth > 0))
				{
					Game.The.OverAndDeleteBallAfter(1.50f);
				}
			}
			mHealth = 0;
			GuiHandler.The.RefreshHealthBar(mHealth);
		}
		/// <summary>
		/// Drops a held ring where it is. With no near checkpoint, or at the game-start checkpoint,
		/// the gear goes back to 0. At any other near checkpoint that checkpoint is marked arrived
		/// instead, which then blocks PickupRing.
		/// </summary>
		public virtual void FallRing ( ) {
			if ((gGateExit))
			{
				return;
			}
			if ((mPickedUp))
			{
				{
					mUnderFingerControl = false;
					mFingerRb.isKinematic = false;
					mPickedUp = false;
					mThrow = false;
					mShoot = false;
					if ((CheckPoint.gNearCheckPoint == null))
					{
						if ((mGear > 0))
						{
							ChangeGear(0);
						}
					}
					 else 
					{
						if (CheckPoint.gNearCheckPoint.mGameStart)
						{
							if ((mGear > 0))
							{
								ChangeGear(0);
							}
						}
						 else 
						{
							CheckPoint.gNearCheckPoint.mArrive = true;
						}
					}
				}
			}
		}
		/// <summary>
		/// Lets go of a held ring; ignored under a catcher or a slider force. The gear drops to 0
		/// only with no near checkpoint and no control suspension, and rest physics applies only if
		/// the ball ends up at gear 0.
		/// </summary>
		public virtual void ReleaseRing ( ) {
			if ((mController))
			{
				return;
			}
			if ((mConstantForce.enabled))
			{
				return;
			}
			if ((mPickedUp))
			{
				{
					mUnderFingerControl = false;
					if (((CheckPoint.gNearCheckPoint == null) 
						&& (mCtrlSuspend == 0)))
					{
						ChangeGear(0);
					}
					mPickedUp = false;
					mThrow = false;
					mShoot = false;
					mReleaseTime = 0;
					if ((mGear == 0))
					{
						RestPhy();
					}
				}
			}
		}
		/// <summary>
		/// Spin start: helper collider on and camera shake. The devastator is shown with the gear's
		/// effect and music, while the normal meshes, shadows and ball trail are hidden, and the
		/// chain and ball are put to sleep. The heal timer starts at 1.0.
		/// </summary>
		private void StartDevast ( ) {
			mDevastHealTimer = 1.0f;
			mObjectHelperColl.enabled = true;
			CameraMove.The.RollShake(mDevastDir);
			CameraMove.The.Shake(0.40f);
			mDevastator.SetActiveRecursively(true);
			{
				int i = 0;
				for ( ; i<mMeshRenderers.Count; i++ )
				{
					mMeshRenderers[i].enabled = false;
				}
			}
			Audio.The.PlayGearMusic(mMusicAudio,
															mGear);
			Audio.Play(mBallAudio,
								 "rotstart",
								 true);
			{
				int i = 0;
				for ( ; i<mShadows.Count; i++ )
				{
					mShadows[i].enabled = false;
				}
			}
			mDevastTimer = 0;
			object effectTemp = null;
			// Gear 1 uses the prefab preloaded in Setup; higher gears load BallDevast_Lvl plus the
			// gear number.
			if ((mGear==1))
			{
				effectTemp = mSpinPrefab;
			}
			 else 
			{
				effectTemp = UnityEngine.Resources.Load("BallDevast_Lvl" + mGear);
			}
			UnityEngine.GameObject newDevastEffect = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(((UnityEngine.Object)(effectTemp)))));
			mDevastEffectPrefab = newDevastEffect;
			Common.ObjectAttach(mDevastator,
													mDevastEffectPrefab);
			if ((((mBallTrail) 
				&& (mBallTrail.enabled))))
			{
				mBallTrail.enabled = false;
			}
			// Effect rotators spin the other way when mDevastDir is false.
			UnityEngine.Component[] rotators = newDevastEffect.GetComponentsInChildren(typeof(FenneRiaRotator));
			{
				global::System.Collections.IEnumerator rotatorEnumerator = rotators.GetEnumerator();
				while (rotatorEnumerator.MoveNext()) {
					FenneRiaRotator rot = ((FenneRiaRotator)(rotatorEnumerator.Current));
					if (!(mDevastDir))
					{
						rot.rotateYspeed = (rot.rotateYspeed * -1);
					}
				}
			}
			{
				int i = 0;
				for ( ; i<mChainLinks.Count; i++ )
				{
					mChainLinks[i].rigidbody.Sleep();
				}
			}
			mBallRb.rigidbody.Sleep();
		}
		/// <summary>
		/// Spin stop: wakes the rig and restores meshes, shadows, trail and colliders. It then lays
		/// the chain straight along world +X from link 0, each link 0.42 further on and the ball
		/// 1.096 past the last slot; with 25 links the ball ends 25 * 0.42 + 1.096 = 11.596 from
		/// link 0. Rotations are reset: links z 90, ring mesh 0/90/90, ball 0.
		/// </summary>
		private void StopDevast ( ) {
			int i = 0;
			i = 1;
			for ( ; i<mChainLinks.Count; i++ )
			{
				mChainLinks[i].rigidbody.WakeUp();
			}
			mBallRb.rigidbody.WakeUp();
			mObjectHelperColl.enabled = false;
			mRingCollider.enabled = true;
			mDevastator.SetActiveRecursively(false);
			{
				i = 0;
				for ( ; i<mMeshRenderers.Count; i++ )
				{
					mMeshRenderers[i].enabled = true;
				}
			}
			UnityEngine.Vector3 oldTransform = mChainLinks[0].rigidbody.transform.position;
			UnityEngine.Vector3 hexEdgeLength = new UnityEngine.Vector3(1,
																															0,
																															0);
			hexEdgeLength = (hexEdgeLength.normalized * 0.420f);
			int expectedRot = 90;
			UnityEngine.Vector3 minRot = new UnityEngine.Vector3(0, 90, 90);
			UnityEngine.Quaternion dummy = mFingerMeshTr.localRotation;
			dummy.eulerAngles = minRot;
			mFingerMeshTr.localRotation = dummy;
			{
				UnityEngine.Quaternion chainDummy = mChainLinks[0].rigidbody.transform.rotation;
				UnityEngine.Vector3 chainRot = new UnityEngine.Vector3(0, 0, expectedRot);
				chainDummy.eulerAngles = chainRot;
				mChainLinks[0].rigidbody.transform.rotation = chainDummy;
			}
			mChainLinks[0].rigidbody.transform.position = oldTransform;
			mChainLinks[0].rigidbody.velocity = UnityEngine.Vector3.zero;
			mChainLinks[0].rigidbody.angularVelocity = UnityEngine.Vector3.zero;
			UnityEngine.Vector3 nextEdge = oldTransform + hexEdgeLength;
			{
				i = 1;
				for ( ; i<mChainLinks.Count; i++ )
				{
					{
						UnityEngine.Quaternion chainDummy = mChainLinks[i].rigidbody.transform.rotation;
						UnityEngine.Vector3 chainRot = new UnityEngine.Vector3(0, 0, expectedRot);
						chainDummy.eulerAngles = chainRot;
						mChainLinks[i].rigidbody.transform.rotation = chainDummy;
					}
					mChainLinks[i].rigidbody.transform.position = nextEdge;
					mChainLinks[i].rigidbody.velocity = UnityEngine.Vector3.zero;
					mChainLinks[i].rigidbody.angularVelocity = UnityEngine.Vector3.zero;
					nextEdge += hexEdgeLength;
				}
			}
			nextEdge += (hexEdgeLength.normalized * 1.096f);
			mBallRb.transform.position = nextEdge;
			{
				UnityEngine.Quaternion ballRotDummy = mBallRb.transform.rotation;
				UnityEngine.Vector3 ballRot = new UnityEngine.Vector3(0, 0, 0);
				ballRotDummy.eulerAngles = ballRot;
				mBallRb.transform.rotation = ballRotDummy;
			}
			mBallRb.velocity = UnityEngine.Vector3.zero;
			mBallRb.angularVelocity = UnityEngine.Vector3.zero;
			mMusicAudio.Stop();
			Audio.Play(mBallAudio,
								 "slowdown",
								 true);
			mSmokeFieldEmitter.emit = false;
			mCirclesEmitter.emit = false;
			{
				i = 0;
				for ( ; i<mShadows.Count; i++ )
				{
					mShadows[i].enabled = true;
				}
			}
			if (((mBallTrail) 
				&& !(mBallTrail.enabled)))
			{
				mBallTrail.enabled = true;
			}
			mDevastTimer = 0;
			// A held ball (not thrown, Pickedup physics) gets a 10000 impulse with the ring
			// kinematic: along -Z when mDevastDir is set, along +Z otherwise.
			if (((!(mThrow)) 
				&& ((mPhyType==(int)PhyType.Pickedup))))
			{
				mFingerRb.isKinematic = true;
				UnityEngine.Vector3 pushDir = new UnityEngine.Vector3(0,
																												0,
																												1);
				if ((mDevastDir))
				{
					pushDir *= -1;
				}
				mBallRb.AddForce(10000 * pushDir,
												 UnityEngine.ForceMode.Impulse);
			}
			// Starts the 0.5 s after-spin timer.
			mStopDevastTime = 0.50f;
		}
		/// <summary>
		/// Spawns the flash one unit off the contact surface, using the prefab chosen by level type
		/// in Setup.
		/// </summary>
		public virtual void FlashEffect ( UnityEngine.ContactPoint aContact ) {
			if ((mFlashEffectPrefab))
			{
				UnityEngine.GameObject newFlashEffect = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(((UnityEngine.Object)(mFlashEffectPrefab)))));
				newFlashEffect.transform.position = aContact.point + aContact.normal;
				newFlashEffect.AddComponent(typeof(SelfPurge));
			}
		}
		/// <summary>
		/// The ball hits the ground. This is ignored when dead. In None physics the ring is
		/// released, and an impact effect is placed 0.2 off the surface, facing its normal. A
		/// pending boom explodes here, before the ground flag is set.
		/// </summary>
		public virtual void BallGroundColl ( UnityEngine.ContactPoint aContact ) {
			if ((mHealth <= 0))
			{
				return;
			}
			if ((mPhyType==(int)PhyType.None))
			{
				ReleaseRing();
			}
			object tempEffect = null;
			if ((Game.mLevelType==LevelType.NORTHPOLE))
			{
				tempEffect = UnityEngine.Resources.Load("BallHitsSnowEffect");
			}
			 else 
			{
				tempEffect = UnityEngine.Resources.Load("BallHitsGroundEffect");
			}
			UnityEngine.Quaternion contactNormalRot = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.up,
																																											 aContact.normal);
			UnityEngine.GameObject effect = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(((UnityEngine.Object)(tempEffect)),
																																								aContact.point + (aContact.normal * 0.20f),
																																								contactNormalRot)));
			effect.AddComponent(typeof(SelfPurge));
			if ((Game.mLevelType==LevelType.NORTHPOLE))
			{
				Audio.Play(mBallAudio,
									 "snowland-" + UnityEngine.Random.Range(0,
																													2));
			}
			if (mBoom)
			{
				Boom(aContact.point);
			}
			mBallGround = true;
		}
		/// <summary>
		/// Explosion at the contact. It shows the shockwave at the helper turned 90 degrees on X
		/// and starts the 3 s cooldown and the 0.8 s after-timer. It pushes and damages everything
		/// on the enemy, wall and destructable layers within 20, may drop coins, and shakes the
		/// camera. mBoom is cleared last, so GetDamage in the loop still returns boom damage.
		/// </summary>
		public virtual void Boom ( UnityEngine.Vector3 aContactPoint ) {
			if ((mBoomShockwave))
			{
				mBoomShockwave.transform.position = mObjectHelperTr.position;
				mBoomShockwave.transform.rotation = mObjectHelperTr.rotation;
				int expectedRot = 90;
				UnityEngine.Quaternion shockRotDummy = mBoomShockwave.transform.localRotation;
				UnityEngine.Vector3 shockRot = shockRotDummy.eulerAngles;
				shockRot.x = expectedRot;
				shockRotDummy.eulerAngles = shockRot;
				mBoomShockwave.transform.localRotation = shockRotDummy;
				mBoomShockwave.SetActiveRecursively(true);
			}
			if ((FBO_Screen.The))
			{
				FBO_Screen.The.Explode(mObjectHelperTr.position);
			}
			mBoomCooldown = 3;
			mAfterBoomTimer = 0.80f;
			mStillHoldTimer = 0;
			mBallRb.angularVelocity = UnityEngine.Vector3.zero;
			mChainLinks[0].rigidbody.constraints |= UnityEngine.RigidbodyConstraints.FreezeRotationX;
			mChainLinks[0].rigidbody.constraints |= UnityEngine.RigidbodyConstraints.FreezeRotationZ;
			UnityEngine.Vector3 explosionPos = new UnityEngine.Vector3();
			UnityEngine.GameObject effect = null;
			effect = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("BoomExplosion"))));
			effect.AddComponent(typeof(SelfPurge));
			explosionPos = aContactPoint;
			explosionPos.y += 2.50f;
			effect.transform.position = explosionPos;
			effect = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("BoomSmokeField"))));
			explosionPos = aContactPoint;
			explosionPos.y += 2;
			effect.transform.position = explosionPos;
			Audio.PlayVolumePitch("boom",
														1.5f,
														1.0f + (UnityEngine.Random.value * 0.15f));
			UnityEngine.Vector3 direction = new UnityEngine.Vector3();
			int currentDamage = 0;
			float damageRange = 20;
			UnityEngine.Collider[] hit = UnityEngine.Physics.OverlapSphere(aContactPoint,
																																		 damageRange,
																																		 (1 << Layer.Enemy | 1 << Layer.Wall | 1 << Layer.Destructable));
			{
				int i = 0;
				for ( ; i<hit.Length; i++ )
				{
					if ((hit[i].gameObject.rigidbody))
					{
						// An explosion force of 300000 over the 20 range, with upward modifier
						// 0.8, is applied to any hit rigidbody.
						hit[i].gameObject.rigidbody.AddExplosionForce(300000,
																													aContactPoint,
																													damageRange,
																													0.80f);
					}
					if (((hit[i].gameObject!=gameObject) 
						))
					{
						// Damage falls off linearly to 0 at the range edge: with an upper limit of
						// 700, a target 10 away takes 350. Destructables with a rigidbody take
						// half. Enemies are hurt only if they have a non-kinematic rigidbody.
						float upperLimit = GetDamage();
						if (((hit[i].gameObject.layer==Layer.Destructable) 
							&& (hit[i].gameObject.rigidbody)))
						{
							upperLimit /= 2;
						}
						direction = hit[i].gameObject.transform.position - aContactPoint;
						currentDamage = ((int)(UnityEngine.Mathf.Lerp(upperLimit,
																													0,
																													direction.magnitude / damageRange)));
						EnemyBase enemy = ((EnemyBase)(hit[i].gameObject.GetComponent(typeof(EnemyBase))));
						if (((enemy) 
							&& (enemy.rigidbody) 
							&& (!(enemy.rigidbody.isKinematic))))
						{
							enemy.Hurt(currentDamage,
												 HurtType.BALL);
						}
						Destruct destructScript = ((Destruct)(hit[i].gameObject.GetComponent(typeof(Destruct))));
						if ((destructScript))
						{
							destructScript.Hurt(((float)(currentDamage)),
																	HurtType.BALL);
						}
					}
				}
			}
			// Range(1, 4) with ints drops 1 to 3 bronze coins.
			if ((UnityEngine.Random.value < GameConfig.gBoomCoinChance))
			{
				int coinNum = UnityEngine.Random.Range(1,
																					 4);
				Coin.Drop(mBallCenterTr.gameObject,
									coinNum,
									CoinType.BRONZE);
			}
			// The shake starts at 0.03 and grows by 0.01 per damage skill level.
			float camShakeMul = 0.030f + (mSkillDamage * 0.010f);
			CameraMove.The.Shake(0.70f,
													 camShakeMul);
			mBoom = false;
		}
		/// <summary>
		/// Contact flags set and cleared by collision callbacks; Update reads them together.
		/// </summary>
		public virtual void BallGroundLeave ( ) {
			mBallGround = false;
		}
		public virtual void FingerGroundColl ( ) {
			mFingerGround = true;
		}
		public virtual void FingerGroundLeave ( ) {
			mFingerGround = false;
		}
		/// <summary>
		/// Forces gear 0, then moves the whole ball prefab by the offset from the entry to the exit
		/// spawn point and cuts the camera there, rotating it when the exit angle is 0 or more. It
		/// then shoots the ball 25 along the spawn's right axis and 10 up, and re-levels link 0.
		/// </summary>
		public virtual void Teleport ( UnityEngine.GameObject aFrom,
																 UnityEngine.GameObject aTo ) {
			TeleportExit exitScript = ((TeleportExit)(aTo.GetComponent(typeof(TeleportExit))));
			ChangeGear(0);
			CameraMove.The.Cut(aTo.transform.position);
			if ((0 <= exitScript.mCamRotAtExit))
			{
				CameraMove.The.RotCamNow(exitScript.mCamRotAtExit);
			}
			UnityEngine.Vector3 between = exitScript.mSpawnPos.transform.position - aFrom.transform.position;
			Game.The.mBallPrefab.transform.position = Game.The.mBallPrefab.transform.position + between;
			The.mAimVec = exitScript.mSpawnPos.transform.right * 25;
			The.mAimVec.y += 10;
			Shoot();
			int minY = 0;
			{
				UnityEngine.Quaternion dummy = mChainLinks[0].rigidbody.rotation;
				UnityEngine.Vector3 angle = dummy.eulerAngles;
				angle.x = minY;
				dummy.eulerAngles = angle;
				mChainLinks[0].rigidbody.rotation = dummy;
			}
			int minZ = 90;
			{
				UnityEngine.Quaternion dummy = mChainLinks[0].rigidbody.rotation;
				UnityEngine.Vector3 angle = dummy.eulerAngles;
				angle.z = minZ;
				dummy.eulerAngles = angle;
				mChainLinks[0].rigidbody.rotation = dummy;
			}
			mChainLinks[0].rigidbody.constraints |= UnityEngine.RigidbodyConstraints.FreezeRotationX;
			mChainLinks[0].rigidbody.constraints |= UnityEngine.RigidbodyConstraints.FreezeRotationZ;
		}
		/// <summary>
		/// Null removes the force and forgets the slider; otherwise the force is the slider's
		/// direction. ReleaseRing refuses while the force is on, and Update removes it once the
		/// slider goes inactive.
		/// </summary>
		public virtual void AddConstantForce ( Slider aSlider ) {
			if ((aSlider==null))
			{
				mConstantForce.force = UnityEngine.Vector3.zero;
				mConstantForce.enabled = false;
				mSlider = aSlider;
			}
			 else 
			{
				mConstantForce.force = aSlider.mDir;
				mConstantForce.enabled = true;
				mSlider = aSlider;
			}
		}
		/// <summary>
		/// Picks the rotation sound by GetRotPercent band: above 1.5 rot5, above 1.2 rot4, above
		/// 1.0 rot3, above 0.8 rot2, above 0.5 rot1, and none at 0.5 or below (speed 62.5).
		/// </summary>
		public virtual void PlayRotSound ( ) {
			float rot = GetRotPercent();
			if (rot > 1.50f)
			{
				Audio.Play(mBallAudio,
									 "rot5",
									 false);
			}
			 else 
			{
				if (rot > 1.20f)
				{
					Audio.Play(mBallAudio,
										 "rot4",
										 false);
				}
				 else 
				{
					if (rot > 1.0f)
					{
						Audio.Play(mBallAudio,
											 "rot3",
											 false);
					}
					 else 
					{
						if (rot > 0.80f)
						{
							Audio.Play(mBallAudio,
												 "rot2",
												 false);
						}
						 else 
						{
							if (rot > 0.50f)
							{
								Audio.Play(mBallAudio,
													 "rot1",
													 false);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Allows one icy effect at a time on the ball centre; TimerSelfPurge removes it after 15
		/// s.
		/// </summary>
		public virtual void PickupAntiFire ( ) {
			if ((mAntifireEffect))
			{
				return;
			}
			mAntifireEffect = (UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("IcyBallEffect")) as UnityEngine.GameObject);
			Common.ObjectAttach(mBallCenterTr.gameObject,
													mAntifireEffect,
													1.0f);
			TimerSelfPurge purge = ((TimerSelfPurge)(mAntifireEffect.AddComponent(typeof(TimerSelfPurge))));
			purge.mLifeTime = 15;
		}
		/// <summary>
		/// Adds a TimerSelfPurge with zero lifetime to the running effect.
		/// </summary>
		public virtual void StopAntiFire ( ) {
			if ((mAntifireEffect))
			{
				TimerSelfPurge purge = ((TimerSelfPurge)(mAntifireEffect.AddComponent(typeof(TimerSelfPurge))));
				purge.mLifeTime = 0;
			}
		}
		/// <summary>
		/// Returns 1 to block buying a gear and 0 to allow it. It blocks when docked at checkpoint
		/// 0 of level 0, while thrown or shot, or when the ring is free and undocked; otherwise it
		/// allows only while alive and unpaused.
		/// </summary>
		public virtual int GetSpinState ( ) {
			if (((CheckPoint.gDockIndex == 0) 
				&& (Game.The) 
				&& ((Game.The.mLevelIndex == 0))))
			{
				return 1;
			}
			if ((mShoot || mThrow))
			{
				return 1;
			}
			if ((!(mPickedUp) 
				&& (CheckPoint.gDockIndex < 0)))
			{
				return 1;
			}
			if (((((mHealth > 0) 
					) 
					&& ((UnityEngine.Time.timeScale != 0)))))
			{
				return 0;
			}
			return 1;
		}
		/// <summary>
		/// Adds 35 percent per gDamageEnhanceMul unit, truncated: 40 with a multiplier of 2 gives
		/// 40 + 28 = 68. Without a Game it returns the input unchanged.
		/// </summary>
		public virtual int LevelEnhance ( int aDamage ) {
			float damage = ((float)(aDamage));
			int returnPower;
			if ((Game.The))
			{
				int newDamage = 0;
				float extraDamage = damage / 100.0f;
				extraDamage *= 35;
				extraDamage *= gDamageEnhanceMul;
				extraDamage += damage;
				newDamage = ((int)((extraDamage)));
				returnPower = newDamage;
			}
			 else 
			{
				returnPower = aDamage;
			}
			return returnPower;
		}
		/// <summary>
		/// Cutscene hand-off: blocks pickup for aTime, releases the ring, frees the ring rigidbody
		/// and clears any checkpoint dock. FallRing acts only if ReleaseRing was refused and left
		/// the ring held.
		/// </summary>
		public virtual void Movie ( float aTime ) {
			mNotPickupTime = aTime;
			RingReleaseEffect();
			ReleaseRing();
			FallRing();
			mFingerRb.isKinematic = false;
			if ((CheckPoint.gNearCheckPoint))
			{
				CheckPoint.gNearCheckPoint.mArrive = false;
				CheckPoint.gNearCheckPoint = null;
				CheckPoint.gDockIndex = -1;
			}
		}
		/// <summary>
		/// Heals aPercent of mMaxHealth, truncated but at least 1: 5 percent of 150 is 7. The
		/// floating number sits lower when docked, and health is capped at max.
		/// </summary>
		public virtual void HealPercent ( int aPercent ) {
			float onePercent = mMaxHealth * 0.010f;
			int healNum = ((int)((aPercent * onePercent)));
			if ((healNum==0))
			{
				healNum = 1;
			}
			if ((CheckPoint.gDockIndex == -1))
			{
				FloatingNumber.Drop(healNum,
														true,
														UnityEngine.Screen.width * 0.5f,
														UI.getRelative(180),
														FloatingNumberType.HEALTH,
														true);
			}
			 else 
			{
				FloatingNumber.Drop(healNum,
														true,
														UnityEngine.Screen.width * 0.5f,
														UI.getRelative(190),
														FloatingNumberType.HEALTH,
														true);
			}
			mHealth += healNum;
			if ((mHealth > mMaxHealth))
			{
				mHealth = mMaxHealth;
			}
		}
		public virtual void Main ( ) {
		}
	}
