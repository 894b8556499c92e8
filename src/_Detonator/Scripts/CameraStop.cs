/*
 * Trigger volume that makes its collider the camera's stop collider while a soul-layer object is
 * inside, and clears it on exit.
 */
using UnityEngine;

[System.Serializable]
public class CameraStop : MonoBehaviour
{
    public virtual void OnTriggerEnter (Collider aObject) 
    {
        if (aObject.gameObject.layer == Layer.Soul)
            CameraMove.The.mStopCollider = GetComponent(typeof(Collider)) as Collider;
    }

    public virtual void OnTriggerExit (Collider aObject)
    {
        if (aObject.gameObject.layer == Layer.Soul)
            CameraMove.The.mStopCollider = null;
    }

    public virtual void Main() {}
}
