/*
 * Turns this object's collisions into Smashball reactions. Swamp contact calls SwampFall. While
 * mGear > 0, a non-destructable wall drops the gear to 0 and may show a spin-fail hint. With gear
 * 0, walls play a slam sound and spawn debris or effects by tag, then ground contacts go to
 * BallGroundColl and all other contacts to FlashEffect.
 */
using UnityEngine;

[System.Serializable]
public class BallCollison : MonoBehaviour {

    public int mOnGround = 0;


	// Use this for initialization
	public void Start () {
	
	}
	
    public void OnCollisionEnter(Collision collision)
    {
        if (!Smashball.The)
            return;

        // Checked before the gear branches, so a swamp hit still runs them afterwards.
        if (collision.gameObject.layer == Layer.Swamp) 
            Smashball.The.SwampFall(collision.contacts[0]);

        if (Smashball.The.mGear > 0)
        {            
            if (collision.gameObject.layer == Layer.Wall && collision.gameObject.tag != "destructable")
            {
                // The hint appears at the first contact point only when not already visible, so
                // repeated wall hits do not restart it.
                if (HintManager.The && Smashball.The.mGear > 0 && HintManager.The.gSpinFailHint && !HintManager.The.gSpinFailHint.IsVisible())
                {
                    HintManager.The.gSpinFailHint.gameObject.transform.position = collision.contacts[0].point;
                    HintManager.The.gSpinFailHint.Show(3);
                }

                Smashball.The.ChangeGear(0);
            }
        }
        else
        {
            if (collision.gameObject.layer == Layer.Wall)
            {
                // Volume 0.4 to 0.8 and pitch 0.85 to 1.1 vary each slam; Random.value 0.5 gives
                // 0.6 and 0.975.
                Audio.PlayVolumePitch(Audio.gWallSlam, 0.4f + Random.value * 0.4f, 0.85f + Random.value * 0.25f);

                GameObject vGO, vR, vSE;

                if (collision.gameObject.tag == "Untagged")
                {
                    // Integer Random.Range(0, 30) gives 0 to 29, so each ruin count is 1 to 30.
                    Game.The.GetRuin(collision.contacts[0].point, collision.contacts[0].normal, 1 + Random.Range(0, 30), false);
                    Game.The.GetRuin(collision.contacts[0].point, collision.contacts[0].normal, 1 + Random.Range(0, 30), false);

                    // Hits above 80 damage add a rupture at the contact, pushed 0.1 along the
                    // normal off the surface, except in NORTHPOLE levels.
                    if(Smashball.The.GetDamage() > 80 && Game.mLevelType != LevelType.NORTHPOLE)
                    {
                        vGO = Resources.Load("Rupture/Rupture") as GameObject;
                        vR = Object.Instantiate(vGO) as GameObject;
                        vR.transform.position = collision.contacts[0].point + collision.contacts[0].normal * 0.1f;

                        int vAngle = Random.Range(0, 360);
                        Quaternion q = vR.transform.localRotation;
                        Vector3 angles = q.eulerAngles;
                        angles.z = vAngle;
                        q.eulerAngles = angles;
                        vR.transform.localRotation = q;

                        // The target is one unit out along the normal, so the rupture faces away
                        // from the wall.
                        vR.transform.LookAt(collision.contacts[0].point + collision.contacts[0].normal);

                        Game.The.GetRuin(collision.contacts[0].point, 20 + Random.Range(0, 10), false);
                    }
                }

                if (collision.gameObject.tag == "push_energy")
                {
                    if(Smashball.The.GetDamage() > 20)
                    {
                        vGO = Resources.Load("EnergyWallImpact") as GameObject;
                        vSE = Object.Instantiate(vGO) as GameObject;
                        vSE.AddComponent(typeof(SelfPurge));
                        vSE.transform.position = collision.contacts[0].point;    
                    }
                }
                
            }

            // In gear 0, every collision on a non-ground layer, walls included, triggers
            // FlashEffect.
            if (collision.gameObject.layer == Layer.Ground)
                Smashball.The.BallGroundColl(collision.contacts[0]);
            else
                Smashball.The.FlashEffect(collision.contacts[0]);
        }
    }

    public void OnCollisionExit(Collision collision)
    {
        if (!Smashball.The)
            return;

        if (collision.gameObject.layer == Layer.Ground)
            Smashball.The.BallGroundLeave();
    }

}
