/*
 * Cycles a hazard between an idle phase of mWaitTime seconds and an active phase of mBlowTime
 * seconds, timed by mTime. On each switch it toggles the head animation, the particle effects and
 * the looping audio. While active, an object on the Soul layer inside the trigger either has this
 * slider's constant force applied to Smashball (non-fire) or takes mDamage at shrinking intervals
 * (fire). Leaving the trigger clears the force if Smashball's current slider is this one.
 */
using UnityEngine;
public class Slider : MonoBehaviour {
  public   float mHitTimeLimitBase;
  private  float mTime;
  private  float mHitTime;
  public   float mHitTimeLimit;
  public   int mDamage;
  public   bool mFire;
  public   float mStrength;
  public   float mWaitTime;
  public   float mBlowTime;
  public   Vector3 mDir;
  public   bool mActive;
  public   GameObject mHead;
  public   Renderer mHeadRenderer;
  public   GameObject mEffect0;
  public   GameObject mEffect1;
  public   GameObject mEffect2;
  public   ParticleActivate mPassiveEffectRoot;
  public   ParticleActivate mEffectRoot;
  public   AudioSource mAudio;
  private  Animation mHeadAnim;
  public   Slider()
  {
    mHitTimeLimitBase = 0.4f;
    mWaitTime = 5f;
    mBlowTime = 3f;
  }

  public virtual void Start()
  {
    // mDir is the forward direction scaled by mStrength.
    mDir = transform.forward;
    mDir *= mStrength;
    mTime = 0f;
    mActive = false;
    mHeadAnim = mHead.animation;
    mHeadAnim.Play("closed");
    mAudio = ((AudioSource)(gameObject.GetComponent(typeof(AudioSource))));
    return;
  }

  public virtual void OnTriggerStay(Collider aObject)
  {
    if (!mFire)
    {
      // Non-fire sliders push only while Smashball reports itself vulnerable.
      if (mActive && (aObject.gameObject.layer == Layer.Soul) && Smashball.The && Smashball.The.IsVulnerable())
      {
        Smashball.The.AddConstantForce(this);
      }
    }
    else if (mActive && mHitTime <= 0f && (aObject.gameObject.layer == Layer.Soul))
    {
      // Each fire hit shortens the next interval by 0.02. From the 0.4 base the waits go 0.38,
      // 0.36 and so on, until the limit is reset at the next activation.
      mHitTimeLimit -= 0.02f;
      mHitTime = mHitTimeLimit;
      Smashball.The.Hit(mDamage);
    }
    return;
  }

  public virtual void Update()
  {
    mTime += Time.deltaTime;
    // The hit cooldown counts down here, so OnTriggerStay can hit again once it reaches zero or
    // below.
    if (mHitTime > 0f)
    {
      mHitTime -= Time.deltaTime;
    }
    if (mActive)
    {
      // The active phase ends after mBlowTime. Effects switch back to the passive root when an
      // effect root is set, and the head plays closing and then closed.
      if (mTime > mBlowTime)
      {
        mActive = false;
        mTime = 0f;
        if (mFire && mAudio)
        {
          // The one-shot sound plays only when the head is on screen; the looping source is
          // stopped either way.
          if (mHeadRenderer.isVisible)
          {
            Audio.Play3D("dragon_off", transform.position, mAudio.minDistance, mAudio.maxDistance);
          }
          mAudio.Stop();
        }
        if (mEffectRoot)
        {
          mEffectRoot.Activate(false);
          mPassiveEffectRoot.Activate(true);
        }
        else
        {
          mEffect0.particleEmitter.emit = false;
          mEffect1.particleEmitter.emit = false;
          mEffect2.particleEmitter.emit = false;
        }
        mHeadAnim.CrossFade("closing");
        mHeadAnim.CrossFadeQueued("closed");
      }
      else
      {
        // Restores the opened pose if no opening or opened clip is running, for example after the
        // queued crossfade has ended.
        if (!mHeadAnim["opening"].enabled && !mHeadAnim["opened"].enabled)
        {
          mHeadAnim.Play("opened");
        }
        if (mFire && mAudio && !mAudio.isPlaying)
        {
          mAudio.Play();
        }
      }
    }
    else if (mTime > mWaitTime)
    {
      mActive = true;
      mTime = 0f;
      if (mFire && mAudio)
      {
        if (mHeadRenderer.isVisible)
        {
          Audio.Play3D("dragon_on", transform.position, mAudio.minDistance, mAudio.maxDistance);
        }
        mAudio.Play();
      }
      // The hit interval resets to its base at the start of each active phase.
      mHitTimeLimit = mHitTimeLimitBase;
      if (mEffectRoot)
      {
        mEffectRoot.Activate(true);
        mPassiveEffectRoot.Activate(false);
      }
      else
      {
        mEffect0.particleEmitter.emit = true;
        mEffect1.particleEmitter.emit = true;
        mEffect2.particleEmitter.emit = true;
      }
      mHeadAnim.CrossFade("opening");
      mHeadAnim.CrossFadeQueued("opened");
    }
    else
    {
      // While idle, the closed pose is kept and any looping fire audio is stopped.
      if (!mHeadAnim["closing"].enabled && !mHeadAnim["closed"].enabled)
      {
        mHeadAnim.Play("closed");
      }
      if (mFire && mAudio && mAudio.isPlaying)
      {
        mAudio.Stop();
      }
    }
    return;
  }

  public virtual void OnTriggerExit(Collider collision)
  {
    // Only non-fire sliders clear the force, and only when Smashball's current slider is this one,
    // so another slider's push is left in place.
    if (!mFire)
    {
      if ((Smashball.The.mSlider == this))
      {
        Smashball.The.AddConstantForce(null);
      }
    }
    return;
  }

}
