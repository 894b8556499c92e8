// justPlaySfx: added by name in Common.soundTrigger; plays the object of its playSound/playEffect animation events.
using System;
using UnityEngine;

[Serializable]
public class justPlaySfx : MonoBehaviour
{
	public virtual void playSound(UnityEngine.Object aClip)
	{
		// Objects that are not audio clips are ignored.
		if (aClip is AudioClip)
			Common.PlaySFX((AudioClip)aClip, 1.0f);
	}

	public virtual void playEffect(UnityEngine.Object aEffect)
	{
		// Audio clips are played; any other non-null object is instantiated at this transform.
		if (aEffect is AudioClip)
			playSound(aEffect);
		else if (aEffect)
			Instantiate(aEffect, transform.position, transform.rotation);
	}
}
