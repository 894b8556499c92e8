/*
 * Trigger volume that asks the camera to turn to heading mRotMode while a soul-layer object stays
 * inside, checking only every ninth optimizer tick.
 */
using UnityEngine;

[System.Serializable]
public class CameraRotate : MonoBehaviour
{
    public int mRotMode;

    public virtual void  OnTriggerStay (Collider aObject)
    {
        if (Game.gOptimizer % 9 != 0)
            return;

        if (aObject.gameObject.layer == Layer.Soul && CameraMove.The)
            CameraMove.The.RotCam(mRotMode);
    }
    
    public virtual void  OnTriggerExit (Collider aObject)
    {
    }

    public virtual void Main() {}
}
