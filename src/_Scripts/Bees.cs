/*
 * Moves a bee swarm out to a random escape point when an object on the Soul layer touches its
 * trigger, and back home on the next touch. Its collider, audio and per-frame updates run only
 * while it is rendered visible.
 */
using UnityEngine;

[System.Serializable]
public class Bees : MonoBehaviour
{
	/// <summary>
	/// Cycle: 0 at home, 2 flying out, 1 parked at the escape point, 4 flying home; Update moves
	/// the swarm only in states 2 and 4.
	/// </summary>
	private int mState;
	
	private Vector3 mStartPosVec;
	private Vector3 mEscapePos;
	
	public Renderer mRenderer;
	public Collider mCollider;
	public AudioSource mAudioSource;
	public Bees ()
	{
	}
	
	public virtual void  Start ()
	{
		transform.LookAt (transform.position + transform.forward);
		
		mState = 0;
		mStartPosVec = transform.position;
		
		Vector2 newPos = Random.insideUnitCircle;
		Vector3 newPos3 = default(Vector3);
		newPos3.x = newPos.x;
		newPos3.y = 0;
		newPos3.z = newPos.y;
		// Random horizontal direction times an integer Random.Range result, so the escape point
		// lies 30 to 49 units from the start.
		mEscapePos = newPos3.normalized * Random.Range (30, 50);
		mEscapePos.y = 0;
		mEscapePos = mStartPosVec + mEscapePos;
		
		mCollider.enabled = false;
		
		this.enabled = false;
		if (mAudioSource)
			mAudioSource.enabled = false;
	}
	
	public virtual void  OnTriggerStay (Collider aObject)
	{
		if (mState == 0 || mState == 1)
			if (aObject.gameObject.layer == Layer.Soul) {
				this.enabled = true;
				if (mState == 0)
					mState = 2;
				if (mState == 1)
					mState = 4;
			}
	}
	
	public virtual void  Update ()
	{
		if (mState == 2 || mState == 4) {
			Vector3 dirVec = default(Vector3);
			if (mState == 2)
				dirVec = mEscapePos - transform.position;
			if (mState == 4)
				dirVec = mStartPosVec - transform.position;
			// Steps 0.2 units per frame until within 1 unit of the target (squared distance 1),
			// then stops updating and moves to the next resting state.
			if (dirVec.sqrMagnitude > 1) {
				dirVec.Normalize ();
				transform.position += dirVec * 0.2f;
			} else {
				this.enabled = false;
				if (mState == 2)
					mState = 1;
				if (mState == 4)
					mState = 0;
			}
		}
	}
	
	public virtual void  OnBecameVisible ()
	{
		this.enabled = true;
		if (mAudioSource) {
			mAudioSource.enabled = true;
			mAudioSource.Play ();
		}
		mCollider.enabled = true;
	}
	
	/// <summary>
	/// Leaving view disables updates, so a swarm in flight pauses until it becomes visible again.
	/// </summary>
	public virtual void  OnBecameInvisible ()
	{
		if (mAudioSource) {
			mAudioSource.Stop ();
			mAudioSource.enabled = false;
		}
		mCollider.enabled = false;
		this.enabled = false;
	}
}
