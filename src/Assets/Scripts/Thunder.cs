// Thunder: the electric skill at the top gear ("thunder" prefab); follows the ball and zaps enemies and objects nearby.
using System;
using UnityEngine;

[Serializable]
public class Thunder : MonoBehaviour
{
	/// <summary>
	/// Read once in Awake from the ball's thunder skill. If no ball exists yet it stays 0 and every
	/// zap deals 0 damage.
	/// </summary>
	public int mBallSkill;
	public float mRange = 10.0f;
	public float mZapTime = 0.5f;
	public int mDamagePerSkill = 15;

	private float mTimer;

	public virtual void Awake()
	{
		if (Smashball.The)
			mBallSkill = Smashball.The.mSkillThunder;
	}

	public virtual void Update()
	{
		if (!Smashball.The || Smashball.mHealth <= 0)
			return;
		// Follows the ball every frame, not only on zap frames, so the sphere below is centred on
		// the ball.
		transform.position = Smashball.The.GetBallPosition();
		mTimer += Time.deltaTime;
		if (mTimer < mZapTime)
			return;
		// Reset to 0 rather than reduced by mZapTime, so time left over from a long frame is
		// dropped.
		mTimer = 0;
		// Damage grows linearly with the skill, e.g. skill 3 × 15 = 45 per zap.
		int damage = mBallSkill * mDamagePerSkill;
		Collider[] hits = Physics.OverlapSphere(transform.position, mRange, Layer.ThunderMask);
		for (int i = 0; i < hits.Length; i++)
		{
			EnemyBase enemy = (EnemyBase)hits[i].gameObject.GetComponent(typeof(EnemyBase));
			if (enemy)
			{
				if (enemy.mHealth > 0)
					enemy.Hurt(damage, HurtType.THUNDER);
				// An enemy hit is never also looked up as a Destruct. A dead enemy (health 0 or
				// less) is skipped.
				continue;
			}
			Destruct destruct = (Destruct)hits[i].gameObject.GetComponent(typeof(Destruct));
			if (destruct)
				destruct.Hurt(damage, HurtType.THUNDER);
		}
	}
}
