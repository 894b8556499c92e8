/*
 * A trigger sphere on a Hellhound or Mastodon head turns contacts into effects: walls stun a
 * Mastodon owner, destructables explode, other kinds of enemy are hurt, the player's soul takes
 * damage with a cooldown, and ball hits spawn sparks and drop the ball's gear. SetOwner must run
 * before any trigger, because it picks damage, object killing and cooldown from the owner's type,
 * and most branches read mOwner. Update counts the cooldown down each frame. OwnerDie destroys the
 * collider and rigidbody so the head stops registering contacts.
 */
using UnityEngine;

[System.Serializable]
public class EnemyMastodonHead : MonoBehaviour
{
	public SphereCollider mCollider;
	public Rigidbody mRigidbody;

	private EnemyBase mOwner;
	/// <summary>
	/// Cooldown in seconds between avatar hits; SetOwner overwrites it with 1.0 for Hellhounds and
	/// 0.8 for Mastodons.
	/// </summary>
	private float mHitAvatarTimeLimit = 0.8f;
	private float mHitAvatarTime;
	private float mDamage;
	private bool mObjectKill;

	public virtual void Start () {
		gameObject.layer = Layer.SpecialEnemy;
		// An existing collider is cast to SphereCollider; without one, a trigger sphere of radius
		// 5 is added, centred one unit down and two units back.
		if (collider) {
			mCollider = (SphereCollider) collider;
		} else {
			mCollider = (SphereCollider) gameObject.AddComponent ( typeof(SphereCollider));
			mCollider.radius = 5.0f;
			mCollider.center = new Vector3 ( 0, -1.0f, -2.0f);
			mCollider.isTrigger = true;
		}
	}

	public virtual void SetOwner ( EnemyBase aOwner) {
		mOwner = aOwner;
		// Any other owner type leaves mDamage at 0 and object killing off, and only logs.
		if ( mOwner.mType == EnemyType.HELLHOUND) {
			mDamage = 30;
			mObjectKill = true;
			mHitAvatarTimeLimit = 1.0f;
		}
		else if ( mOwner.mType == EnemyType.MASTODON) {
			mDamage = 35;
			mObjectKill = true;
			mHitAvatarTimeLimit = 0.8f;
		}
		else
			Debug.Log ( "!!! invalid owner for " + gameObject.name);
	}

	public virtual void Update () {
		if ( mHitAvatarTime > 0)
			mHitAvatarTime -= Time.deltaTime;
	}

	public virtual void OnTriggerEnter ( Collider other) {
		//-- railed
		if ( other.gameObject.layer == Layer.Wall) {
			if ( mOwner) {
				if ( mOwner.gameObject) {
					EnemyMastodon mastodon = (EnemyMastodon) mOwner.gameObject.GetComponent ( typeof(EnemyMastodon));
					if ( mastodon)
						mastodon.Stun ();
				}
			}
		}

		//-- can kill objects
		if ( mObjectKill==true && other.gameObject.layer == Layer.Destructable) {
			Destruct destruct = (Destruct) other.gameObject.GetComponent ( typeof(Destruct));
			if ( destruct)
				destruct.Hurt ( 1000, HurtType.EXPLODE);
		}

		//-- other enemies
		if ( other.gameObject.layer == Layer.Enemy) {
			EnemyBase enemy = (EnemyBase) other.gameObject.GetComponent ( typeof(EnemyBase));
			// Mastodons explode any non-Mastodon enemy with 1000 damage. Hellhounds deal 35 plus
			// an integer from 10 to 19, so 45 to 54, to any non-Hellhound. The owner itself is
			// always skipped.
			if ( mOwner.mType == EnemyType.MASTODON && enemy &&
			    enemy != mOwner &&
			    enemy.mType != EnemyType.MASTODON)
				enemy.Hurt ( 1000, HurtType.EXPLODE);
			if ( mOwner.mType == EnemyType.HELLHOUND && enemy &&
			     enemy != mOwner &&
			    enemy.mType != EnemyType.HELLHOUND)
					enemy.Hurt ( 35 + Random.Range ( 10, 20), HurtType.EXPLODE);
		}

		if ( other.gameObject.layer == Layer.Soul &&
		     mHitAvatarTime <= 0) {

			// A Hellhound lands a hit only while in MOVE, and a charged one (mChargeTime not 0)
			// deals double, e.g. 30 becomes 60. The Mastodon branch hits for 35 whatever its
			// state, and restarts the cooldown even when no EnemyMastodon component is found.
			if ( mOwner.mType == EnemyType.HELLHOUND) {
				EnemyHellHound hellhound = (EnemyHellHound) mOwner.gameObject.GetComponent ( typeof(EnemyHellHound));
				if ( hellhound) {
					if ( hellhound.mState == EnemyState.MOVE) {
						hellhound.HitAvatarSuccess ();
						mHitAvatarTime = mHitAvatarTimeLimit;
						if ( hellhound.mChargeTime == 0)
							Smashball.The.Hit ( (int) mDamage);
						else
							Smashball.The.Hit ( (int)(2*mDamage));
						CameraMove.The.Shake ( 0.5f, 0.03f);
					}
				}
			}
			else {
				EnemyMastodon mastodon = (EnemyMastodon) mOwner.gameObject.GetComponent ( typeof(EnemyMastodon));
				if ( mastodon)
					mastodon.HitAvatarSuccess ();
				mHitAvatarTime = mHitAvatarTimeLimit;
				Smashball.The.Hit ( (int)mDamage);
				CameraMove.The.Shake ( 0.5f, 0.05f);
			}

		}
		if ( other.gameObject.layer == Layer.Ball || other.gameObject.layer == Layer.FastBall) {
			//-- animation
			string hitAnimation = null;
			if ( mOwner.mType == EnemyType.HELLHOUND)
				hitAnimation = "QuickSparksLarge";
			else {
				if ( Smashball.The.mGear == 0)
					hitAnimation = "QuickSparksLarge";
				else
					hitAnimation = "FireHurts";
			}
			// The spark effect is turned about the y axis to face along the ball's velocity from
			// before this hit; Atan2(x, z) gives the yaw in degrees, e.g. velocity (1, 0, 1) gives
			// 45.
			Vector3 ballVel = Smashball.The.mBallVelBefore;
			float rot = Mathf.Atan2 ( ballVel.x, ballVel.z) * Mathf.Rad2Deg;;
			GameObject go = (GameObject) Resources.Load ( hitAnimation, typeof ( GameObject));
			GameObject h = (GameObject) Instantiate ( go);
			h.transform.position = other.gameObject.transform.position;
			h.transform.rotation = Quaternion.Euler ( 0, rot, 0);
			h.AddComponent ( typeof(SelfPurge));

			//-- sound
			if ( Smashball.The.GetDamage () > 40)
				Audio.PlayVolumePitch ( "Axe hit armor0" + Random.Range ( 1, 3), 0.5f, 1.0f + Random.value/5);

			//-- reset ball
			if ( Smashball.The.mGear > 0)
				Smashball.The.ChangeGearBack ();
		} 

	}

	public virtual void OwnerDie () {
		if ( mCollider)
			Destroy ( mCollider);
		if ( mRigidbody) {
			Destroy ( mRigidbody);
		}
	}

	public virtual void Main () {}
}
