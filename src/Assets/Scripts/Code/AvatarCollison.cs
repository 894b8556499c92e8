/*
 * Forwards this object's collisions to Smashball.The: ground contact and exit call
 * FingerGroundColl and FingerGroundLeave, an enemy trigger while mGear > 0 calls ChangeGearBack,
 * and a wall hit outside throw or shoot makes mFingerRb non-kinematic when mCtrlSuspend is 0.
 */
using UnityEngine;

[System.Serializable]
public class AvatarCollison : MonoBehaviour {
	
	public void OnCollisionEnter(Collision collision)
    {
        if (Smashball.The && collision.gameObject.layer == Layer.Ground)
            Smashball.The.FingerGroundColl();

        if (collision.gameObject.layer == Layer.Wall && Smashball.The.mCtrlSuspend == 0)
        {
            if (Smashball.The.mThrow || Smashball.The.mShoot)
                return;

            // Ordinary walls release the ring and suspend control for 0.5; destructable ones set
            // -1, which fails the == 0 test above until something else resets it.
            if (collision.gameObject.tag != "destructable" && Smashball.The.mCtrlSuspend <= 0)
            {
                Smashball.The.ReleaseRing();
                Smashball.The.mFingerRb.isKinematic = false;
                Smashball.The.mCtrlSuspend = 0.5f;
            }
            else
            {
                Smashball.The.mFingerRb.isKinematic = false;
                Smashball.The.mCtrlSuspend = -1;
            }
        }
    }

    public void OnCollisionExit(Collision collision)
    {
        if (!Smashball.The)
            return;

        if (collision.gameObject.layer == Layer.Ground)
            Smashball.The.FingerGroundLeave();
    }

    public void OnTriggerEnter(Collider collision)
    {
        if (Smashball.The && Smashball.The.mGear > 0 && collision.gameObject.layer == Layer.Enemy)
            Smashball.The.ChangeGearBack();
    }

}
