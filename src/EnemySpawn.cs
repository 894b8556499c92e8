/*
 * Spawns a limited number of enemies through a state machine advanced by Update, by trigger
 * contacts and by the OfficerDown coroutine. Start resolves the trigger, resets counters and
 * enters INIT_WAIT, and after that wait the first Soul-layer contact issues an enemy. ONE_BY_ONE
 * issues the next enemy after each death plus a cooldown, while CONTINIOUS issues whenever the
 * spot is clear. One issue index may own the rune indicator, and once every issued enemy has died
 * the spawner sleeps and may restart.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class EnemySpawn : RuneKeeper
{
	public int mIssues;

	public GameObject mPrefab;

	public float mRestartTime;

	public int mRestartLimit;

	public bool mLookAtBall;

	public int mRuneIssue;

	public float mInitWaitTime;

	public EnemySpawnTrigger mOutsideTrigger;

	public System.Collections.Generic.List<AttackWaveBond> mAttackwaves;

	private int mDead;

	private GameObject mIsland;

	private float mTime;

	private float mCoolDownTime;

	private Vector3 mGroundPosition;

	private SpawnState mState;

	private Collider mTrigger;

	private float mCheckPlaceDistance;

	private int mStarted;

	private bool mWantedEnemy;

	public SpawnStyle mSpawnStyle;

	public EnemySpawnMode mSpawnMode;

	public int mIssueLimit;

	public EnemySpawn()
	{
		mAttackwaves = new System.Collections.Generic.List<AttackWaveBond>();
		mRestartTime = -1f;
		mRestartLimit = -1;
		mLookAtBall = true;
		mRuneIssue = -1;
		mInitWaitTime = 1f;
	}

	public override void Start()
	{
		enabled = true;
		// The trigger is resolved only once, so restarts reuse it. A missing collider aborts Start
		// before any state is reset.
		if (!mTrigger)
		{
			if (mOutsideTrigger)
			{
				mOutsideTrigger.mSpawn = this;
				mTrigger = (Collider)mOutsideTrigger.gameObject.GetComponent(typeof(Collider));
				if (!mTrigger)
				{
					Debug.Log(gameObject.name + ": trigger not found !!!");
					return;
				}
				mTrigger.gameObject.layer = 2;
				mTrigger.isTrigger = true;
				mTrigger.enabled = true;
			}
			else
			{
				mTrigger = (Collider)GetComponent(typeof(Collider));
				if (!mTrigger)
				{
					Debug.Log(gameObject.name + ": trigger not found !!!");
					return;
				}
				mTrigger.enabled = true;
			}
		}
		AttackWaveBond attackWaveBond = (AttackWaveBond)gameObject.GetComponent(typeof(AttackWaveBond));
		// A spawner with a bound AttackWaveBond sleeps instead of arming.
		if (attackWaveBond && attackWaveBond.mBound)
		{
			Sleep();
			return;
		}
		if (mWantedEnemy)
		{
			mPrefab = (GameObject)Resources.Load("Wanted/DarkSkeletonPrefab");
		}
		EnemyBase enemyBase = (EnemyBase)mPrefab.GetComponent(typeof(EnemyBase));
		if (gameObject.transform.parent && (MovingObject)gameObject.transform.parent.GetComponent(typeof(MovingObject)))
		{
			mIsland = ((MovingObject)gameObject.transform.parent.GetComponent(typeof(MovingObject))).gameObject;
		}
		if (mSpawnStyle == SpawnStyle.CONTINIOUS)
		{
			mCheckPlaceDistance = 2.5f;
			mGroundPosition = transform.position;
			RaycastHit rh = default(RaycastHit);
			// The check point is the land hit within 100 units below, raised by the check radius.
			// Without a hit it stays at the spawner's position.
			if (Physics.Raycast(transform.position, Vector3.down, out rh, 100f, Layer.LandMask))
			{
				mGroundPosition = rh.point;
				mGroundPosition.y += mCheckPlaceDistance;
			}
		}
		mTime = 0f;
		mCoolDownTime = 1f;
		mIssues = 0;
		mDead = 0;
		// Forcing at least 1 lets the death count reach the limit.
		if (mIssueLimit <= 0)
		{
			Debug.Log(gameObject.name + ": set issuelimit first !!!");
			mIssueLimit = 1;
		}
		mState = SpawnState.INIT_WAIT;
		if (!GetComponent(typeof(RuneArea)))
		{
			// Every Start, restarts included, adds the limit again unless a RuneArea is attached.
			LevelStatistics.gMaxEnemyNum += mIssueLimit;
		}
		if (EnemyFactory.The)
		{
			EnemyFactory.The.RegisterSpawn(this);
		}
		else
		{
			Debug.Log("EnemyFactory is not ready!");
		}
		mStarted++;
	}

	public virtual bool Spawn()
	{
		GameObject enemy = EnemyBase.GetEnemy(this);
		// The enemy issued while mIssues equals mRuneIssue owns the rune indicator.
		if (IsRealRuneKeeper() && mIssues == mRuneIssue)
		{
			mRune.mMyArea.mIndicator.SetOwner(enemy);
		}
		mIssues++;
		// With mIssueLimit 3, the third call leaves mIssues at 3 and returns false.
		return mIssues < mIssueLimit;
	}

	public virtual void SetWanted()
	{
		mWantedEnemy = true;
	}

	public virtual bool IsWanted()
	{
		return mWantedEnemy;
	}

	public virtual void Sleep()
	{
		// Disabling the component stops Update until Start re-enables it.
		mState = SpawnState.SLEEPING;
		if (mTrigger.enabled)
		{
			mTrigger.enabled = false;
		}
		enabled = false;
	}

	public override void Update()
	{
		SpawnState spawnState = mState;
		if (spawnState == SpawnState.ACTIVE || spawnState == SpawnState.LIMIT_REACHED || spawnState == SpawnState.WAIT_FOR_TRIGGERSTART)
		{
			return;
		}
		if (spawnState == SpawnState.INIT_WAIT)
		{
			mTime += Time.deltaTime;
			if (mTime > mInitWaitTime)
			{
				mTrigger.enabled = true;
				mTime = 0f;
				mState = SpawnState.WAIT_FOR_TRIGGERSTART;
			}
			return;
		}
		// ONE_BY_ONE waits mCoolDownTime after a death before issuing the next enemy.
		if (spawnState == SpawnState.ONEBYONE_COOLDOWN_SPAWN)
		{
			mTime += Time.deltaTime;
			if (mTime > mCoolDownTime)
			{
				mTime = 0f;
				if (Spawn())
				{
					mState = SpawnState.ACTIVE;
				}
				else
				{
					mState = SpawnState.LIMIT_REACHED;
				}
			}
			return;
		}
		if (spawnState == SpawnState.RUNELOST_SPAWN)
		{
			mTime += Time.deltaTime;
			if (mTime > mCoolDownTime)
			{
				mTime = 0f;
				if (mIssues >= mIssueLimit)
				{
					mState = SpawnState.LIMIT_REACHED;
				}
				else if (mSpawnStyle == SpawnStyle.CONTINIOUS)
				{
					mState = SpawnState.CONTINIOUS_WAIFORNEXT;
				}
				else
				{
					mState = SpawnState.ACTIVE;
				}
				// mIssues holds the rune index only while GetEnemy runs. The count is then
				// restored, so the replacement carrier does not count toward the limit.
				int savedIssues = mIssues;
				mIssues = mRuneIssue;
				GameObject enemy = EnemyBase.GetEnemy(this);
				if (mRune && mRune.mMyArea)
				{
					mRune.mMyArea.mIndicator.SetOwner(enemy);
				}
				mIssues = savedIssues;
			}
			return;
		}
		if (spawnState != SpawnState.CONTINIOUS_WAIFORNEXT)
		{
			return;
		}
		// The check runs only on calls where Game.gOptimizer is a multiple of 7.
		if (mIssues < mIssueLimit && Game.gOptimizer % 7 == 0)
		{
			// On a moving island the ground point is recomputed.
			if (mIsland)
			{
				mGroundPosition = transform.position;
				RaycastHit rh = default(RaycastHit);
				if (Physics.Raycast(transform.position, Vector3.down, out rh, 100f, Layer.LandMask))
				{
					mGroundPosition = rh.point;
					mGroundPosition.y += mCheckPlaceDistance;
				}
			}
			Collider[] colliders = null;
			bool placeFree = true;
			// In arena games, enemy and ground hits block only if they carry an EnemyBase.
			// Elsewhere any enemy-layer collider blocks.
			if (Game.The && Game.The.mArenaGame)
			{
				colliders = Physics.OverlapSphere(mGroundPosition, mCheckPlaceDistance, Layer.EnemyMask | Layer.GroundMask);
				for (int i = 0; i < colliders.Length; i++)
				{
					if ((EnemyBase)colliders[i].gameObject.GetComponent(typeof(EnemyBase)))
					{
						placeFree = false;
					}
				}
			}
			else
			{
				colliders = Physics.OverlapSphere(mGroundPosition, mCheckPlaceDistance, Layer.EnemyMask);
				if (colliders.Length != 0)
				{
					placeFree = false;
				}
			}
			if (placeFree)
			{
				if (Spawn())
				{
					mState = SpawnState.CONTINIOUS_WAIFORNEXT;
				}
				else
				{
					mState = SpawnState.LIMIT_REACHED;
				}
			}
		}
	}

	public virtual System.Collections.IEnumerator OfficerDown(EnemyBase aEnemy)
	{
		if (mWantedEnemy)
		{
			Game.The.QuestComplete();
		}
		// Hibernated enemies and RuneArea spawners are not counted.
		if (!GetComponent(typeof(RuneArea)) && aEnemy.mState != EnemyState.HIBERNATED)
		{
			LevelStatistics.gEnemyNum += 1;
		}
		// The carrier drops the rune only on DIE. Any other exit clears the owner, requests a
		// replacement carrier and skips the death count.
		if (IsRealRuneKeeper() && aEnemy.mSpawnIndex == mRuneIssue)
		{
			if (aEnemy.mState == EnemyState.DIE)
			{
				mRune.Drop(aEnemy.gameObject);
			}
			else
			{
				GameObject noOwner = null;
				mRune.mMyArea.mIndicator.SetOwner(noOwner);
				mState = SpawnState.RUNELOST_SPAWN;
				yield break;
			}
		}
		mDead++;
		if (mDead == mIssueLimit)
		{
			if (mAttackwaves.Count != 0)
			{
				for (int i = 0; i < mAttackwaves.Count; i++)
				{
					mAttackwaves[i].SpawnOff();
				}
				mAttackwaves.Clear();
			}
			Sleep();
			// With mRestartLimit 2, the checks after the first, second and third Start see 0, 1
			// and 2, so the spawner restarts twice. A value of -1 means unlimited.
			if (mRestartTime >= 0f && (mRestartLimit == -1 || mStarted - 1 < mRestartLimit))
			{
				yield return new WaitForSeconds(mRestartTime);
				Start();
			}
		}
		else if (mSpawnStyle == SpawnStyle.ONE_BY_ONE)
		{
			// Other deaths in ONE_BY_ONE start the cooldown for the next issue.
			mTime = 0f;
			mState = SpawnState.ONEBYONE_COOLDOWN_SPAWN;
		}
	}

	public virtual void AWComplete()
	{
		Start();
	}

	public override void OnTriggerStay(Collider aObject)
	{
		// Disabling the trigger makes the first qualifying contact the only one.
		if (mState != SpawnState.WAIT_FOR_TRIGGERSTART || aObject.gameObject.layer != Layer.Soul)
		{
			return;
		}
		mTrigger.enabled = false;
		mTime = 0f;
		if (!Spawn())
		{
			mState = SpawnState.LIMIT_REACHED;
			return;
		}
		if (mSpawnStyle == SpawnStyle.ONE_BY_ONE)
		{
			mState = SpawnState.ACTIVE;
		}
		if (mSpawnStyle == SpawnStyle.CONTINIOUS)
		{
			mState = SpawnState.CONTINIOUS_WAIFORNEXT;
		}
	}

	public override void SetRune(Rune aRune)
	{
		mRune = aRune;
		// Integer Range excludes the max, so mIssues 1 and limit 4 yield 1, 2 or 3.
		mRuneIssue = UnityEngine.Random.Range(mIssues, mIssueLimit);
	}

	public override void LostRune()
	{
	}

	public override void DropRune()
	{
	}

	public virtual bool IsMoving()
	{
		return mIsland;
	}

	public virtual void AddAttackWave(AttackWaveBond aAW)
	{
		mAttackwaves.Add(aAW);
	}

	public override void Main()
	{
	}
}
