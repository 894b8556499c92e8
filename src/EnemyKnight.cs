using System;
using System.Text;
using UnityEngine;

[Serializable]
public class EnemyKnight : EnemyBase
{
	public bool mCanBlock;

	public float mWantBlock;

	public float mBlockTime;

	public int mBlockDamage;

	public float mWantJump;

	public float mJumpDistMin;

	public float mJumpDistMax;

	public float mJumpForceMin;

	public float mJumpForceMax;

	public float HurtAnimTimer;

	public float SpawnAnimTimer;

	public int mFightAnim;

	public GameObject mShadowObject;

	public TrailRenderer mTrail;

	public int mUndeadHealth;

	public GameObject mDieHoverEffect;

	public GameObject mDieEffect;

	public GameObject mMovieEffect0;

	public GameObject mMovieEffect1;

	public GameObject mMovieEffect2;

	public int mCreationPeriodCntr;

	private float mChargeTimer;

	private float mChargeTimeLimit;

	private float mStuckTime;

	private string mRunAnim;

	private float mMovieTime;

	private int mMovieState;

	private int mDieNum;

	public Camera mRebornCutCamera;

	public Camera mFinalDieCutCamera;

	public Material mBloodyMaterial;

	public int mMaxCreatures;

	public ParticleActivate mSummonEffect;

	private int mAllCreatures;

	public EnemyKnight()
	{
		mMaxCreatures = 4;
	}

	public override void Start()
	{
		mDieHoverEffect.SetActiveRecursively(false);
		mDieEffect.SetActiveRecursively(false);
		mMovieEffect0.SetActiveRecursively(false);
		mMovieEffect1.SetActiveRecursively(false);
		mMovieEffect2.SetActiveRecursively(false);
	}

	public override void Init()
	{
		base.Init();
		mChargeTimeLimit = 4f;
		mShadow0 = (Shadow)mShadowObject.AddComponent(typeof(Shadow));
		mShadow0.Init("spot", 120 * 10, 1f);
		mShadow0.SetFadeOutY(20f);
		mEludeCheckDistance = 3f;
		mEludeTimeMax = 0.4f;
		mTurnAngle = 1.2f;
		mStandingTurnAngle = 1.5f;
		mFightAnimsNum = 0;
		for (int i = 0; i < 10; i++)
		{
			if (!animation[new StringBuilder().Append("attack").Append(i).ToString()])
			{
				break;
			}
			mFightAnimsNum++;
		}
		mAnimateHurt = false;
		mCreationPeriodCntr = -1;
		mCreatures = new System.Collections.Generic.List<EnemyBase>();
	}

	public override void Reset(EnemySpawn aSpawn)
	{
		base.Reset(aSpawn);
		mDieNum = 0;
		mRange = 10 * 12;
		HurtAnimTimer = 0f;
		mFightRange = 12f;
		mFightAnim = -1;
		rigidbody.drag = 3f;
		rigidbody.detectCollisions = true;
		mBlockDamage = 0;
		mCanBlock = false;
		mWantJump = -1f;
		mChargeTimer = 0f;
		collider.isTrigger = false;
		mRunAnim = "walk";
		RaycastHit hitInfo = default(RaycastHit);
		mState = EnemyState.SMOKESPAWN;
		if (aSpawn && Physics.Raycast(aSpawn.gameObject.transform.position, Vector3.down, out hitInfo, 100f, Layer.GroundMask))
		{
			float y = hitInfo.point.y + 1f;
			Vector3 position = transform.position;
			position.y = y;
			transform.position = position;
		}
		else
		{
			Debug.Log("nics az enemy alatt talaj !");
		}
		SmokeBorn();
		mHealth = LevelEnhance(mHealth);
	}

	public virtual void SetFightRange()
	{
		if (mState != EnemyState.FIGHTRANGE)
		{
			Audio.PlayVolumePitch(mAudioSource, "manangry", 1f, 0.8f + UnityEngine.Random.value * 0.3f, true);
			animation.CrossFade("attackStart", 0.15f);
			animation.CrossFadeQueued("attackStuck", 0.15f);
			mState = EnemyState.FIGHTRANGE;
			if (!(UnityEngine.Random.value <= 0.4f))
			{
				Audio.PlayVolumePitch(mAudioSource, new StringBuilder().Append("sword").Append(UnityEngine.Random.Range(0, 2)).ToString(), 0.5f, 1f + UnityEngine.Random.value / 2f, true);
			}
			else
			{
				Audio.PlayVolumePitch(new StringBuilder().Append("sword").Append(UnityEngine.Random.Range(0, 2)).ToString(), 0.5f, 1f + UnityEngine.Random.value / 2f);
			}
			if ((bool)mTrail)
			{
				mTrail.time = 2f;
			}
			if (mDieNum == 0)
			{
				mStuckTime = 1.5f;
			}
			else
			{
				mStuckTime = 0.8f;
			}
		}
	}

	public override void Update()
	{
		base.Update();
		if (!mArenaRestArea && !(mChargeTimer < 0f))
		{
			mChargeTimer -= Time.deltaTime;
		}
		if (mFreezeTime > 0f)
		{
			return;
		}
		if ((UnityEngine.Object)Smashball.The == (UnityEngine.Object)null || (Smashball.mHealth <= 0 && (mState == EnemyState.MOVE || mState == EnemyState.FIGHT)))
		{
			mState = EnemyState.IDLE;
			mLookAtPoint = Vector3.zero;
			mLookingAtTarget = true;
		}
		Creation();
		if (mState != EnemyState.IDLE && rigidbody.IsSleeping())
		{
			rigidbody.WakeUp();
		}
		Vector3 vector = Smashball.mRingPos - transform.position;
		EnemyState enemyState = mState;
		if (enemyState == EnemyState.MOVIE)
		{
			mMovieTime += Time.deltaTime;
			if (!(mMovieTime <= animation["die_first"].length) && mMovieState == 0)
			{
				mRenderer.material = mBloodyMaterial;
				animation.CrossFade("rise", 0.15f);
				Audio.The.PlayAfter(11.6f, "dkres");
				animation.CrossFadeQueued("idle");
				ResetShadows();
				mMovieState = 1;
			}
			if (!animation.IsPlaying("rise") && mMovieState == 1)
			{
				mHealth = LevelEnhance(mUndeadHealth);
				mHealthBar = (HealthBar)gameObject.AddComponent(typeof(HealthBar));
				mLookingAtTarget = false;
				mLookAtPoint = Smashball.mRingPos;
				mState = EnemyState.IDLE;
			}
		}
		else if (enemyState == EnemyState.VICTORY)
		{
			if (Smashball.mHealth > 0)
			{
				animation.CrossFade("idle");
				mState = EnemyState.IDLE;
			}
		}
		else if (enemyState == EnemyState.FIGHTRANGE)
		{
			if (animation.IsPlaying("walk") && !animation.IsPlaying("attackStart"))
			{
				mState = EnemyState.MOVE;
			}
			else if (animation.IsPlaying("attackStuck"))
			{
				mStuckTime -= Time.deltaTime;
				if (!(mStuckTime >= 0f))
				{
					mStuckTime = 0f;
					animation.CrossFade("attackEnd", 0.15f);
					animation.CrossFadeQueued("walk", 0.15f);
				}
			}
		}
		else if (enemyState == EnemyState.FIGHT)
		{
			mLookAtPoint = Smashball.mRingPos;
			if (mFightAnim >= 0)
			{
				if (!animation[new StringBuilder().Append("attack").Append(mFightAnim).ToString()].enabled)
				{
					mFightAnim = -1;
					mState = EnemyState.MOVE;
				}
			}
			else if (!(vector.magnitude <= mFightRange))
			{
				mFightAnim = -1;
				mState = EnemyState.MOVE;
			}
		}
		else if (enemyState == EnemyState.IDLE)
		{
			if (Game.gOptimizer % 3 == 0)
			{
				if (mLookingAtTarget)
				{
					if (!animation["idle"].enabled)
					{
						animation.CrossFade("idle");
					}
				}
				else if (!animation["walk"].enabled)
				{
					animation.CrossFade("walk");
				}
			}
			if ((bool)(UnityEngine.Object)Smashball.The && Smashball.The.IsVulnerable() && !(Mathf.Abs(vector.y) >= mAttackYLimit) && !(vector.magnitude >= mRange))
			{
				mLookAtPoint = Smashball.mRingPos;
				mState = EnemyState.MOVE;
			}
			else if (!rigidbody.IsSleeping())
			{
				rigidbody.Sleep();
			}
		}
		else if (enemyState == EnemyState.SMOKESPAWN)
		{
			if (SpawnAnimTimer != 0f)
			{
				SpawnAnimTimer -= Time.deltaTime;
				if (!(SpawnAnimTimer >= 0f))
				{
					SpawnAnimTimer = 0f;
					mState = EnemyState.MOVE;
				}
			}
			if (!animation.IsPlaying("spawn"))
			{
				mState = EnemyState.MOVE;
			}
		}
		else if (enemyState == EnemyState.CREATION)
		{
			if (!animation.IsPlaying("summon"))
			{
				mState = EnemyState.MOVE;
			}
		}
		else if (enemyState == EnemyState.MOVE)
		{
			float magnitude = vector.magnitude;
			if (!(mChargeTimer >= 0f) && !(magnitude >= 15f) && Smashball.The.IsVulnerable())
			{
				SetFightRange();
			}
			else
			{
				float num = Vector3.Dot(transform.forward, vector);
				bool flag = false;
				if (!(num <= 0f))
				{
					if (mDieNum == 0)
					{
						if (!(magnitude >= 15f))
						{
							flag = true;
						}
					}
					else if (!(magnitude >= 30f))
					{
						flag = true;
					}
				}
				if (flag)
				{
					mRunAnim = "attackWalk";
				}
				else
				{
					mRunAnim = "walk";
				}
				if (Game.gOptimizer % 50 == 0)
				{
					if (!(UnityEngine.Random.value <= 0.5f))
					{
						Audio.PlayVolumePitch("dkstep 01", 0.4f + UnityEngine.Random.value * 0.5f, 1f + UnityEngine.Random.value * 0.5f);
					}
					else
					{
						Audio.PlayVolumePitch("dkstep 02", 0.4f + UnityEngine.Random.value * 0.5f, 1f + UnityEngine.Random.value * 0.5f);
					}
				}
				if (!mArenaRestArea && mDieNum == 1 && mCreationPeriodCntr < 0 && mCreatures.Count < mMaxCreatures && mAimingAtTheBall && !(UnityEngine.Random.value >= 0.05f))
				{
					mCreationPeriodCntr = 99;
					mSummonEffect.Play(true);
					Audio.PlayPitch(mAudioSource, "dkmagic", 1f + UnityEngine.Random.value * 0.5f, true);
					animation.CrossFade("summon");
					animation.CrossFadeQueued(mRunAnim);
					mState = EnemyState.CREATION;
					return;
				}
				float magnitude2 = vector.magnitude;
				if (mRange != 0 && !(magnitude2 <= mRange + 5))
				{
					mState = EnemyState.IDLE;
					return;
				}
				if (!(Mathf.Abs(vector.y) <= mAttackYLimit))
				{
					mState = EnemyState.IDLE;
					return;
				}
				if (rigidbody.isKinematic)
				{
					rigidbody.isKinematic = false;
				}
				mMove = GetMove();
				if (IsDangerAhead())
				{
					return;
				}
				if (!animation["attackWalk"].enabled && !animation["walk"].enabled)
				{
					animation.CrossFade(mRunAnim);
				}
				else if (!animation[mRunAnim].enabled)
				{
					if (mRunAnim == "attackWalk" && !(animation["walk"].time <= animation["walk"].length - 0.3f))
					{
						animation.CrossFade("attackWalk");
					}
					if (mRunAnim == "walk" && !(animation["attackWalk"].time <= animation["attackWalk"].length - 0.3f))
					{
						animation.CrossFade("walk");
					}
				}
				float num6 = mSpeed;
				if (mLookingAtTarget)
				{
					rigidbody.AddForce(mMove * num6 * rigidbody.mass * Time.deltaTime);
				}
				else
				{
					Vector3 forward = gameObject.transform.forward;
					forward.Normalize();
					rigidbody.AddForce(forward * num6 * rigidbody.mass * Time.deltaTime);
				}
			}
		}
		else if (enemyState == EnemyState.DIE)
		{
			if (!animation.IsPlaying("die0") && !mDieEffect.active)
			{
				mDieEffect.transform.parent = null;
				mDieEffect.SetActiveRecursively(true);
				mDieHoverEffect.transform.parent = null;
				mDieHoverEffect.SetActiveRecursively(false);
				mRenderer.enabled = false;
				Hibernate(2f);
			}
		}
		CheckFalling();
		if (mState != EnemyState.CREATION && mState != EnemyState.GAMEOVER && mState != EnemyState.MOVIE && mState != EnemyState.FIGHTRANGE && mState != EnemyState.STARTCHARGE && mState != EnemyState.CHARGE && mState != EnemyState.DIE && !IsPreventJumpWatch())
		{
			Watch(false);
		}
	}

	public override void HurtAnimation(string aAnim)
	{
		mLookAtPoint = Vector3.zero;
		animation.CrossFade(aAnim);
	}

	public override void Hibernate()
	{
		base.Hibernate();
	}

	public override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
		if (collision.gameObject.layer == Layer.Destructable)
		{
			Destruct destruct = (Destruct)collision.gameObject.GetComponent(typeof(Destruct));
			if ((bool)destruct)
			{
				destruct.Hurt(1000, HurtType.BOSS);
			}
		}
		mFallTime = 0f;
		bool flag = false;
		if (collision.gameObject.layer == Layer.WallObject || collision.gameObject.layer == Layer.Wall || collision.gameObject.layer == Layer.Ground || collision.gameObject.layer == Layer.Swamp)
		{
			if (mState == EnemyState.CHARGE)
			{
				mState = EnemyState.MOVE;
			}
			if (mJumpState == JumpState.FLYING && !mShadow0.mOwnerFalling)
			{
				flag = true;
				rigidbody.isKinematic = false;
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
				mJumpState = JumpState.LAND;
			}
		}
		if (collision.gameObject.layer == 10 || collision.gameObject.layer == 15)
		{
			mJumpState = JumpState.LAND;
			rigidbody.isKinematic = false;
			int aDamage = (int)Smashball.The.GetDamage();
			int num = Hurt(aDamage, HurtType.BALL);
			if (mState == EnemyState.BLOCKHURT)
			{
				Impact(aDamage / 4);
				UnityEngine.Object original = Resources.Load("BallFlashEffect");
				Quaternion rotation = default(Quaternion);
				UnityEngine.Object obj = UnityEngine.Object.Instantiate((UnityEngine.Object)original, collision.contacts[0].point, rotation);
				((GameObject)obj).AddComponent(typeof(SelfPurge));
			}
			else if (!flag)
			{
				Impact(aDamage);
			}
			mFightAnim = -1;
		}
	}

	public override int Hurt(int aDamage, HurtType aType)
	{
		int num = base.Hurt(aDamage, aType);
		if (num == 1 && !(UnityEngine.Random.value <= 0.5f))
		{
			Audio.PlayVolumePitch(new StringBuilder().Append("hitarmor").Append(UnityEngine.Random.Range(0, 2)).ToString(), 0.1f + UnityEngine.Random.value * 0.4f, 0.6f + UnityEngine.Random.value * 0.5f);
		}
		if (num == 2)
		{
			Audio.PlayVolumePitch(new StringBuilder().Append("hitarmor").Append(UnityEngine.Random.Range(0, 2)).ToString(), 0.1f + UnityEngine.Random.value * 0.4f, 0.6f + UnityEngine.Random.value * 0.5f);
			if (!(UnityEngine.Random.value <= 0.5f))
			{
				Audio.PlayVolumePitch(mAudioSource, "manhurt", 1f, 0.8f + UnityEngine.Random.value * 0.3f, true);
			}
		}
		return num;
	}

	public override void HurtAvatarRange()
	{
		mChargeTimer = mChargeTimeLimit + UnityEngine.Random.value * 2f;
		float num = 5f;
		Vector3 position = transform.position;
		position.y = Common.GetGroundY(position);
		position.y = position.y + 1f;
		position += transform.forward * num;
		GameObject original = Resources.Load("knightImpactBase") as GameObject;
		UnityEngine.Object obj = UnityEngine.Object.Instantiate(original, position, Quaternion.identity);
		Audio.PlayPitch(mAudioSource, "dkattack", 1f + UnityEngine.Random.value * 0.5f, true);
		Audio.PlayPitch("blow_golemdie0", 1f + UnityEngine.Random.value * 0.25f);
		Vector3 vector = transform.position + transform.forward * num;
		float num2 = 15f;
		float aMaxDamage = 500f;
		Smashball.The.HitRange(vector, num2, aMaxDamage);
		Collider[] array = Physics.OverlapSphere(vector, num2, 2048);
		for (int i = 0; i < array.Length; i++)
		{
			if ((bool)array[i].gameObject && (bool)array[i].gameObject.rigidbody)
			{
				array[i].gameObject.rigidbody.AddExplosionForce(150000f, vector, num2, 0.5f);
				if (!((UnityEngine.Object)array[i].gameObject == (UnityEngine.Object)gameObject) && array[i].gameObject.layer == 11)
				{
					Vector3 vector2 = array[i].gameObject.transform.position - vector;
					float num3 = Mathf.Lerp(aMaxDamage, 0f, vector2.magnitude / num2);
					EnemyBase enemyBase = (EnemyBase)array[i].gameObject.GetComponent(typeof(EnemyBase));
					if ((bool)enemyBase)
					{
						enemyBase.Hurt((int)num3, HurtType.EXPLODE);
						continue;
					}
					Destruct destruct = (Destruct)array[i].gameObject.GetComponent(typeof(Destruct));
					if ((bool)destruct)
					{
						destruct.Hurt(num3, HurtType.EXPLODE);
					}
				}
			}
		}
		Game.The.GetRuin(position, 20 + UnityEngine.Random.Range(0, 25), true, 0.5f);
		Game.The.GetRuin(position, 20 + UnityEngine.Random.Range(0, 25), true, 0.6f);
		Game.The.GetRuin(position, 20 + UnityEngine.Random.Range(0, 25), true, 0.7f);
		CameraMove.The.Shake(0.7f, 0.06f);
	}

	public override void Die(int aDamage)
	{
		if (mState == EnemyState.MOVIE || mState == EnemyState.DIE)
		{
			return;
		}
		mDieNum++;
		if (mDieNum == 1)
		{
			if ((bool)animation && (bool)animation["die_first"])
			{
				Audio.Play("dkdie");
				animation.CrossFade("die_first");
			}
			if ((bool)mHealthBar)
			{
				UnityEngine.Object.Destroy(mHealthBar);
			}
			if ((bool)mRebornCutCamera && Smashball.mHealth > 0)
			{
				StartCoroutine(CameraMove.The.Cut(mRebornCutCamera, animation["rise"].length + animation["die_first"].length));
			}
			FadeOutShadows(2f);
			mState = EnemyState.MOVIE;
			mMovieTime = 0f;
			mMovieState = 0;
		}
		else
		{
			if (mCreatures.Count != 0)
			{
				for (int i = 0; i < mCreatures.Count; i++)
				{
					StartCoroutine(mCreatures[i].Suicide());
				}
			}
			if ((bool)mFinalDieCutCamera && Smashball.mHealth > 0)
			{
				StartCoroutine(CameraMove.The.Cut(mFinalDieCutCamera, animation["die0"].length + 2f));
			}
			mDieHoverEffect.SetActiveRecursively(true);
			base.Die(aDamage);
			Coin.Drop(gameObject, mCoinDrop, CoinType.GOLD);
			Audio.The.PlayAfter(4.1f, "dkblow");
		}
	}

	public virtual void DieFirstEffect()
	{
		mMovieEffect0.SetActiveRecursively(true);
		mMovieEffect2.SetActiveRecursively(true);
	}

	public virtual void RiseEffect()
	{
		mMovieEffect1.SetActiveRecursively(true);
	}

	public virtual void Creation()
	{
		if (mHealth < 0 || mDieNum > 1)
		{
			mCreationPeriodCntr = -1;
		}
		else
		{
			if (mCreationPeriodCntr < 0 || mCreatures.Count >= mMaxCreatures)
			{
				return;
			}
			if (mCreationPeriodCntr % 20 == 0)
			{
				float num = 15f;
				Vector3 position = transform.position;
				position.y = position.y + 5f;
				Vector2 vector = UnityEngine.Random.insideUnitCircle * num;
				position.x = position.x + (5f + vector.x);
				position.z = position.z + (5f + vector.y);
				RaycastHit hitInfo = default(RaycastHit);
				if (Physics.Raycast(position, Vector3.down, out hitInfo, 1000f, Layer.GroundMask))
				{
					mAllCreatures++;
					GameObject gameObject = null;
					if (mAllCreatures % 3 == 0)
					{
						gameObject = CreateEnemy(EnemyType.SKELETON, position);
					}
					else
					{
						gameObject = CreateEnemy(EnemyType.SKELETONROPI, position);
					}
					if ((bool)gameObject && (bool)(EnemyBase)gameObject.GetComponent(typeof(EnemyBase)))
					{
						((EnemyBase)gameObject.GetComponent(typeof(EnemyBase))).SmokeBorn();
					}
					if (mCreatures.Count >= mMaxCreatures)
					{
						mCreationPeriodCntr = -1;
						return;
					}
				}
			}
			mCreationPeriodCntr--;
		}
	}
}
