/*
 * Drives the main gameplay camera. Each frame it eases a look point toward the ball (Smashball),
 * using speed rules chosen by the ball's state. It scales the viewing distance by an eased zoom
 * multiplier and places the camera that far back along its view direction. Turns between four
 * fixed headings, roll wobbles, a vertical sine bob and random jitter are layered on after the
 * position is set. Cut shows another camera for a while, then hands control to a CamContoller that
 * Update follows until it reports done; Cut(Vector3) snaps straight to a point. The statics The
 * and gMain are published in Awake, and the static screen helpers rescale coordinates when an
 * FBO_Screen exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CameraMove : MonoBehaviour
{
    /// <summary>
    /// Euler angles applied to mCameraTr: x is pitch and y is yaw, and at rest the yaw is 45 + 90 *
    /// mCamRotMode.
    /// </summary>
    Vector3 mCamRotVec;
    /// <summary>
    /// Last angles written to the transform. Update reapplies mCamRotVec only when the two differ,
    /// so zeroing this forces a reapply.
    /// </summary>
    public Vector3 mCamRotVecSave;
    [System.NonSerialized]
    public static CameraMove The;
    public Camera mTmpMainCamera;
    [System.NonSerialized]
    public static Camera gMain;
    Vector3 mDir;
    Vector3 mTarget;
    /// <summary>
    /// Smoothed look point that moves toward mTarget at mSpeed units per second; the camera sits
    /// behind it.
    /// </summary>
    Vector3 mTargetNow;
    /// <summary>
    /// Reverse of the camera's view direction, so adding it times a distance steps back from the
    /// look point. It is refreshed whenever the rotation changes.
    /// </summary>
    Vector3 mCameraForward;
    /// <summary>
    /// Zoom factor on the viewing distance, eased toward a per-frame goal in Update.
    /// </summary>
    float mCamDistanceMul;
    float mCamDistanceNow;
    bool mShake;
    int mShakeNum;
    int mShakeNumLimit;
    float mShakeTime;
    Vector3 mShakeVector;
    bool mSinShake;
    float mSinShakeAmp;
    float mSpeedMax;
    float mSpeedDelta;
    float mSpeed;
    float mZoomSpeedMax;
    float mZoomSpeedDelta;
    float mZoomSpeed;
    float mDefaultCamDistance;
    [System.NonSerialized]
    public static float gBossCamDistance;
    float mBossCamDistance;
    public GameObject mPrefab;
    /// <summary>
    /// Set by CameraStop while the ball is inside its trigger; Update pushes the look target out of
    /// this collider's bounds.
    /// </summary>
    public Collider mStopCollider;
    public Transform mCameraTr;
    public CamContoller mController;
    public float mShakeForce;
    public int mCamRotStartFirstTime;
    public bool mDrag;
    int mSavedCullMask;
    [System.NonSerialized]
    public static Camera gCutCamera;
    public bool mHandleSloping;
    /// <summary>
    /// Heading index; yaw is 45 + 90 * mode, so modes 0 to 3 give 45, 135, 225 and 315 degrees.
    /// </summary>
    public int mCamRotMode;
    /// <summary>
    /// Height added to the camera during a turn, equal to the current per-frame yaw step.
    /// </summary>
    float mCamRotHeight;
    float mCamRotHelper;
    float mCamDeltaRot;
    float mCamToRot;
    bool mCamRotBack;
    /// <summary>
    /// Total degrees of the running turn, either 90 or 180.
    /// </summary>
    float mRotationDeg = 90;
    /// <summary>
    /// Seconds left before RotCam accepts another turn.
    /// </summary>
    float mWaitTillNextRot;
    bool mRollShakeBack;
    /// <summary>
    /// Current roll offset in degrees. A nonzero value means a roll shake is running, and
    /// HandleCamRot is blocked meanwhile.
    /// </summary>
    float mRollShakeAngle;
    float mRollShakeStartY;
    bool mRollDir;
    /// <summary>
    /// Direction of the last drag move, reused so the look point can coast after dragging stops.
    /// </summary>
    public Vector3 helperdir = Vector3.zero;

    /// <summary>
    /// Publishes the singleton and the main camera in Awake, so other scripts' Start and Update can
    /// use The and gMain; the GUILayer is added to mPrefab only in debug builds.
    /// </summary>
    public virtual void  Awake ()
    {
        The = this;
        if (Debug.isDebugBuild)
            mPrefab.AddComponent(typeof(GUILayer));

        gMain = mTmpMainCamera;
    }

    public virtual void  Start ()
    {
        // Default pose: 55 degrees pitch and 45 degrees yaw, which is heading mode 0.
        mCamRotVec.x = 55;
        mCamRotVec.y = 45;
        mCamRotVec.z = 0;
        // Base viewing distance is 32 or 37 units, depending on the options setting, then 4 less
        // on phones, e.g. 37 - 4 = 33.
        if (Menu_Options.gCameraNear)
            mDefaultCamDistance = 32.0f;
        else
            mDefaultCamDistance = 37.0f;
        
        if (NativeCodeConnection.IsPhone())
            mDefaultCamDistance -= 4.0f;
        
        mZoomSpeedMax = 0.1f;
        mZoomSpeedDelta = 0.015f;
        mCamDeltaRot = 0;
        mCamToRot = 45 + mCamRotMode * 90;
        mStopCollider = null;
        mDrag = false;
        // Captured so CullDafault has a mask to restore even if CullEverything is never called.
        mSavedCullMask = gMain.cullingMask;
    }
    
    public virtual void  ResetClearMode ()
    {
        // Only the NORTHPOLE and SWAMP level types clear depth alone; every other level clears to
        // the fog colour so the background matches the fog.
        if (Game.mLevelType == LevelType.NORTHPOLE || Game.mLevelType == LevelType.SWAMP)
            SetClearWithDepth();
        else
            SetClearWithFog();
    }

    public virtual void  CullEverything()
    {
        // Saves the current mask for CullDafault, then hides every layer.
        mSavedCullMask = gMain.cullingMask;
        gMain.cullingMask = 0;
    }

    public virtual void  CullDafault()
    {
        gMain.cullingMask = mSavedCullMask;
    }
    
    public virtual void SetClearWithFog ()
    {
        gMain.backgroundColor = RenderSettings.fogColor;
        gMain.clearFlags = CameraClearFlags.SolidColor;
        gMain.DoClear();
    }
    
    public virtual void SetClearWithDepth ()
    {
        gMain.backgroundColor = Color.black;
        gMain.clearFlags = CameraClearFlags.Depth;
        gMain.DoClear();
    }
    
    /// <summary>
    /// Hand-back duration: the active cut camera's CutCamera.mGoBackTime if it has that component,
    /// otherwise 1.5 seconds.
    /// </summary>
    float GetGoBackTime()
    {
        float goback_time = 1.5f;
        
        if (gCutCamera && gCutCamera.gameObject && gCutCamera.gameObject.GetComponent(typeof(CutCamera)))
        {
            CutCamera cut_camera = gCutCamera.gameObject.GetComponent(typeof(CutCamera)) as CutCamera;
            if (cut_camera)
                goback_time = cut_camera.mGoBackTime;
        }
        
        return goback_time;
    }
    
    /// <summary>
    /// Coroutine that shows aCamera for aTime seconds with the UI hidden, then hands back through a
    /// CamContoller. A null camera ends it at once.
    /// </summary>
    public virtual IEnumerator Cut (Camera aCamera, float aTime)
    {  
        if (!aCamera)
            yield break;
        
        UI.instance.Show(false);
        gCutCamera = aCamera;
        gCutCamera.enabled = true;
        gMain.enabled = false;
        // The ball is told the total length of the cut, camera time plus hand-back time, e.g. 3 +
        // 1.5 = 4.5 seconds.
        if (Smashball.The && Smashball.mHealth > 0)
            Smashball.The.Movie(aTime + GetGoBackTime());
        if (Indicator.gRune)
            Indicator.gRune.Hide();
      
        yield return new WaitForSeconds(aTime);
        
        // The blend controller starts from the main camera's pre-cut pose, which is captured here
        // before mCameraTr is moved below.
        GameObject cam_back = new GameObject("camera_back");
        cam_back.transform.position = mCameraTr.position;
        cam_back.transform.rotation = mCameraTr.rotation;
        // Type 2 with the hand-back time. Update drives mCameraTr from this controller until its
        // mState is 2, then releases it.
        CamContoller cam_ctrl = cam_back.AddComponent(typeof(CamContoller)) as CamContoller;
        cam_ctrl.mLerpTime = GetGoBackTime();
        cam_ctrl.mType = 2;
        mController = cam_ctrl;
       
        if (gCutCamera)
        {
            // The main camera jumps to the cut camera's pose, so the blend back starts from where
            // the cut ended.
            mCameraTr.position = gCutCamera.transform.position;
            mCameraTr.rotation = gCutCamera.transform.rotation;
            gCutCamera.enabled = false;
            gCutCamera = null;
        }
        gMain.enabled = true;
    }

    /// <summary>
    /// Snaps the camera onto aPos with no easing. It cancels any cut camera, zeroes speeds and
    /// shakes, resets zoom to 1, and places the camera mDefaultCamDistance behind the point, e.g.
    /// 33 units back along the reversed view of the (55, 45, 0) pose. Boss distance is left out
    /// here; Update adds it on the next frame.
    /// </summary>
    public virtual void  Cut (Vector3 aPos)
    {
        if (gCutCamera)
        {
            gCutCamera.enabled = false;
            gCutCamera = null;
        }
      
        // While the first-time info is up, Update re-enables the UI and camera itself.
        if (!Gui_PauseMenu.gFirstTimeInfo)
        {
            UI.instance.Show(true);
            gMain.enabled = true;
        }
        mSpeed = 0;
        mZoomSpeed = 0;
        mCamDistanceMul = 1.0f;
        mShake = false;
        mSinShake = false;
        mTarget = aPos;
        mTargetNow = mTarget;
        mDir = Vector3.zero;
        // Rotation and mCamRotVecSave are set together, so Update does not reapply the same
        // angles.
        mCameraTr.rotation = Quaternion.Euler(mCamRotVec);
        mCameraForward = mCameraTr.forward * -1;
        mCameraTr.position = mTargetNow + mCameraForward * mDefaultCamDistance * mCamDistanceMul;
        mCamRotVecSave = mCamRotVec;
    }

    /// <summary>
    /// Sets the heading instantly, with no animation; a negative index picks mCamRotStartFirstTime.
    /// Clearing mCamDeltaRot ends any turn in progress.
    /// </summary>
    public virtual void  RotCamNow(int aIndex)
    {
        int mode = aIndex;
        if (aIndex < 0)
            mode = mCamRotStartFirstTime;

        mCamRotMode = mode;
        mCamToRot = 45 + mCamRotMode * 90;
        mCamRotHelper = 0;
        mCamDeltaRot = 0;
        mCamRotVec.y = mCamToRot;
    }	
		
    /// <summary>
    /// Starts an animated turn to heading aIndex. The call is ignored when already at that heading,
    /// while a turn runs, or during the one-second cooldown after a turn.
    /// </summary>
    public virtual void  RotCam(int aIndex)
    {
        if (mCamRotMode == aIndex || mCamDeltaRot != 0 || mWaitTillNextRot != 0)
            return;
        
        int save_mode = mCamRotMode;
        mCamRotMode = aIndex;
        float save_y = mCamRotVec.y;
        mCamToRot = 45 + mCamRotMode * 90;
        
        // If yaw already matches the goal within 0.1 degrees, the goal becomes the current yaw and
        // no turn starts.
        if (Mathf.Abs(save_y - mCamToRot) >= 0.1f)
        {
            mCamRotHelper = 0;

            // One or two steps forward (mod 4) turn yaw upward; anything else turns it downward.
            // Example: 0 to 3 is neither, so yaw goes from 45 down to -45, which HandleCamRot
            // snaps to 315.
            if ((save_mode + 1) % 4 == mCamRotMode || (save_mode + 2) % 4 == mCamRotMode)
                mCamRotBack = false;
            else
                mCamRotBack = true;

            // Opposite headings differ by 2 and take 180 degrees; other changes take 90. A change
            // from 0 to 3 differs by 3 yet is a 90 degree turn.
            if (Mathf.Abs(mCamRotMode - save_mode) == 2)
                mRotationDeg = 180.0f;
            else
                mRotationDeg = 90.0f;
			
            // Small nonzero start value that both marks a turn as running and begins the
            // accumulated degrees.
            mCamDeltaRot = 0.05f;
        }
        else
            mCamToRot = save_y;
    }

    /// <summary>
    /// Advances a turn once per frame, not per second. The step grows by 0.1 each frame until half
    /// the turn is covered, then shrinks, giving ease in and out. For 90 degrees the step reaches
    /// 3.0 after 30 frames, with about 46.5 degrees done, then falls. At the end yaw snaps to
    /// mCamToRot and a one-second cooldown starts.
    /// </summary>
    public virtual void  HandleCamRot ()
    {
        if (mRollShakeAngle != 0)
            return;
			
        if (mCamDeltaRot != 0) 
        {
            float rot = mCamDeltaRot / mRotationDeg;
			
            if (rot <= 0.505f)
                mCamRotHelper += 0.1f;
            else if (mCamRotHelper > 0.1f)
                mCamRotHelper -= 0.1f;
			
            mCamDeltaRot += mCamRotHelper;
			
            if (!mCamRotBack)
                mCamRotVec.y = mCamRotVec.y + mCamRotHelper;
            else
                mCamRotVec.y = mCamRotVec.y - mCamRotHelper;
            
            // The camera rises by the current step, so it is highest mid-turn.
            mCamRotHeight = mCamRotHelper * 1.0f;
			
            if (mCamDeltaRot >= mRotationDeg)
            {
                mCamRotVec.y = mCamToRot;
                mCamDeltaRot = 0;
                mCamRotHeight = 0.0f;
                mRotationDeg = 90.0f;
   
                mWaitTillNextRot = 1.0f;
            }
        }
    }

    /// <summary>
    /// Starts a brief yaw wobble around the current heading; it is skipped during a turn. mRollDir
    /// is the inverse of aDir.
    /// </summary>
    public virtual void  RollShake (bool aDir)
    {
        if (mCamDeltaRot != 0)
            return;

        mRollDir = !aDir;
        mRollShakeStartY = mCamRotVec.y;
        mRollShakeAngle = 0.05f;
        mRollShakeBack = false;
    }

    /// <summary>
    /// Moves the roll offset one degree per frame outward until it passes 6 degrees, then back
    /// again; when it crosses zero, yaw returns exactly to the start. With mRollDir true the offset
    /// runs 0.05, 1.05 ... 6.05, then back down to -0.95, which ends the wobble.
    /// </summary>
    public virtual void  HandleCamRollShake()
    {
        if (mRollShakeAngle != 0) 
        {
            float max_shake = 6.0f;
            float delta = 1.0f;

            if (!mRollDir)
                delta *= -1;

            if (mRollShakeBack == false)
                mRollShakeAngle += delta;
            else
                mRollShakeAngle -= delta;
            
            if ((mRollDir && mRollShakeAngle > max_shake) || (!mRollDir && mRollShakeAngle < -max_shake))
                mRollShakeBack = true;

            mCamRotVec.y = mRollShakeStartY + mRollShakeAngle;

            if ((mRollDir && mRollShakeAngle <= 0) || (!mRollDir && mRollShakeAngle >= 0))
            {
                mCamRotVec.y = mRollShakeStartY;
                mRollShakeAngle = 0;
            }
        }
    }

    /// <summary>
    /// Order each frame: cooldown, an active CamContoller that overrides everything, look-target
    /// and speed choice, zoom, boss distance, position, then rotation effects and shakes on top.
    /// </summary>
    public virtual void Update ()
    {
        // Repeated every frame while the first-time info flag is set.
        if (Gui_PauseMenu.gFirstTimeInfo && !Application.isLoadingLevel)
        {
            UI.instance.Show(true);
            gMain.enabled = true;
            ResetClearMode();
        }
        
        if (mWaitTillNextRot > 0)
        {
            mWaitTillNextRot -= Time.deltaTime;

            if (mWaitTillNextRot < 0)
                mWaitTillNextRot = 0;
        }
        
        // While a controller exists it owns the camera pose, and the rest of Update is skipped. A
        // type 0 controller is never released here. Other types are released once mState is 2, and
        // following resumes in that same frame.
        if (mController)
        {
            if (mController && mController.mState == 0)
                mController.InitAndGo();
          
            if (mController && mController.mType != 0 && mController.mState == 2)
            {
                if (Indicator.gRune)
                    Indicator.gRune.Show();

                UI.instance.Show(true);
                mController.mState = 0;
                mController = null;
            }
            else
            {
                mCameraTr.position = mController.GetCamPos();
                mCameraTr.rotation = mController.GetCamRot();
                mCameraForward = mCameraTr.forward * -1;
                return;
            }
        }

        if (!Smashball.The)
            return;

        // vel is the ball's speed before its current step; it sets both the lead distance and the
        // zoom.
        int hp = Smashball.mHealth;
        float vel = Smashball.The.mBallVelMagBefore;
        
        mTarget = Smashball.mRingPos;
        // When the ball is thrown or loose, the target leads the ring along the ball's velocity by
        // up to 30 units. Lerp clamps, so vel 40 gives 15, and 80 or more gives 30.
        if (Smashball.The.mThrow || !Smashball.The.mPickedUp)
        {
            float new_len = Mathf.Lerp(0,30.0f,vel / 80.0f);
            mTarget += (Smashball.The.mBallRb.velocity.normalized * new_len);
        }
        
        // Inside a stop volume, a ray is cast from 100 units along the collider's right side back
        // toward the target. It hits the collider's surface, moving the target out to that face.
        if (mStopCollider)
        if (mStopCollider.bounds.Contains(mTarget))
        {
            Ray ray = new Ray();
            RaycastHit hit = new RaycastHit();

            ray.origin = mTarget + mStopCollider.transform.right * 100;
            ray.direction = -1 * mStopCollider.transform.right;
		
            if (mStopCollider.Raycast(ray, out hit, 100.0f))
                mTarget = hit.point;
        }
		
        mDir = mTarget - mTargetNow;

        // Distance at which holding the ball starts dragging the camera. It is 5 when sloping
        // handling is on and the ball's mToGroundOptimizer is 1.
        float cam_to_ring_len = 13.5f;

        if (mHandleSloping && Smashball.The && Smashball.The.mToGroundOptimizer == 1)
            cam_to_ring_len = 5.0f;
        
        bool drag = false;
        
        // Branches in priority order pick how fast mTargetNow chases the target. With no health
        // the look point stays still.
        if (hp <= 0)
        { }
        else if (Smashball.The.mController)
        {
            mTarget = Smashball.The.GetBallPosition();
            mDir = mTarget - mTargetNow;
            // Ball held by a controller: the camera follows the ball itself, speeding up by 0.2
            // per frame to 10 units per second.
            mSpeedMax = 10;
            mSpeedDelta = 0.2f;
            if (mSpeed < mSpeedMax)
                mSpeed += mSpeedDelta;
            else
                mSpeed = mSpeedMax;
			
            if (mSpeed > 0.1f && mDir.magnitude > 0.1f)
                mTargetNow += mDir.normalized * mSpeed * Time.deltaTime;
            else
                mSpeed = 0;
        }
        else if (Smashball.The.mMovingGround && !Smashball.The.mPickedUp)
        {
            if (Smashball.The.mThrow)
            {
                helperdir = Vector3.zero;
                mSpeed = 0;
            }
            // Ball on moving ground: speed scales with distance, reaching 80 units per second at
            // 20 units or more, e.g. 10 units away gives 40.
            mSpeedMax = 80;
            mSpeedDelta = 2.0f;
            float new_speed = mDir.magnitude / 20.0f;
            new_speed = Mathf.Clamp01(new_speed);
            mSpeed = Mathf.Lerp(0,mSpeedMax,new_speed);
            if (mSpeed != 0 && mDir.magnitude > 0.1f)
                mTargetNow += mDir.normalized * mSpeed * Time.deltaTime;
        }
        else if (mDir.magnitude > cam_to_ring_len && !Smashball.The.mThrow && Smashball.The.mPickedUp)
        {
            //Camera will dragg target after the magnet
            drag = true;

            // Dragging: speed ramps by 0.5 per frame to 20, and the direction is kept in helperdir
            // for coasting afterwards.
            mSpeedMax = 20;
            mSpeedDelta = 0.5f;
            if (mSpeed < mSpeedMax)
                mSpeed += mSpeedDelta;
            else
                mSpeed = mSpeedMax;

            if (mDir.magnitude > 0.1f)
            {
                mTargetNow += mDir.normalized * mSpeed * Time.deltaTime;
                helperdir = mDir;
            }
        }
        else if (CheckPoint.gDockIndex >= 0)
        {
            // Docked at a checkpoint: speed comes from the distance to the led target, up to 10
            // units per second, but the move heads to the plain ring position.
            mSpeedMax = 10;
            mSpeedDelta = 0.2f;
            float new_speed = mDir.magnitude / 20.0f;
            new_speed = Mathf.Clamp01(new_speed);
            mTarget = Smashball.mRingPos;
            mDir = mTarget - mTargetNow;

            mSpeed = Mathf.Lerp(0,mSpeedMax,new_speed);
            if (mSpeed > 0.1f && mDir.magnitude > 0.1f)
                mTargetNow += mDir.normalized * mSpeed * Time.deltaTime;
            
        }
        else
        {
            if (Smashball.The.mThrow)
            {
                helperdir = Vector3.zero;
                mSpeed = 0;
            }

            // After a drag, the look point coasts along the old direction, losing 0.15 speed per
            // frame, then helperdir is cleared.
            if (helperdir.magnitude > 0.15f)
            {
                if (mSpeed > 0)
                    mSpeed -= 0.15f;
                else
                {
                    mSpeed = 0;
                    helperdir = Vector3.zero;
                }

                mTargetNow += helperdir.normalized * mSpeed * Time.deltaTime;
            }
            else
            {
                mSpeedMax = 100;
                mSpeedDelta = 4.0f;
                float new_speed = mDir.magnitude / 20.0f;
                new_speed = Mathf.Clamp01(new_speed);
                // Thrown: up to 100 units per second by distance. Otherwise the camera moves only
                // with gear above 0 and more than 2 units away, at 1 to 40 units per second, e.g.
                // 10 units away gives 20.5.
                if (Smashball.The.mThrow)
                    mSpeed = Mathf.Lerp(0,mSpeedMax,new_speed);
                else
                {
                    if (Smashball.The.mGear > 0)
                    {
                        if (mDir.magnitude < 2.0f)
                            mSpeed = 0;
                        else
                            mSpeed = Mathf.Lerp(1.0f,40.0f,new_speed);
                    }
                    else
                        mSpeed = 0;
                }
                
                if (mSpeed != 0 && mDir.magnitude > 0.1f)
                    mTargetNow += mDir.normalized * mSpeed * Time.deltaTime;
            }
        }

        if (drag != mDrag)
            mDrag = drag;

        // The zoom goal starts at 0.8 of the full distance, and the ball's state below raises or
        // lowers it.
        float zoom_max = 0.8f;

        float zoom_speed_max = mZoomSpeedMax;
        float zoom_speed_delta = mZoomSpeedDelta;

        // After an explosion the goal rises by 0.5 and the zoom accelerates fast. The delta is
        // (timer * 100) squared, e.g. a timer of 0.1 gives 100 per frame, with the base 0.015 as a
        // floor.
        if (Smashball.The.mAfterBoomTimer > 0)
        {
            zoom_max += 0.5f;

            zoom_speed_max = 50 * mZoomSpeedMax;
            if (zoom_speed_max < mZoomSpeedMax)
                zoom_speed_max = mZoomSpeedMax;

            zoom_speed_delta = (Smashball.The.mAfterBoomTimer * 100) * (Smashball.The.mAfterBoomTimer * 100);
            if (zoom_speed_delta < mZoomSpeedDelta)
                zoom_speed_delta = mZoomSpeedDelta; 
        }
		else if (Smashball.The.mStillHoldTimer > Smashball.mStillHoldTimerMin)
        {
            zoom_max -= 0.2f;
            zoom_speed_max *= 2.0f;
        }
		else
        {
            bool dev_done = (Smashball.The.mGear > 0 && Smashball.The.mDevastTimer < 1.0f);

            if (hp > 0)
            {
                // Gear and speed widen the view: gear 2 at speed 80 gives 0.8 + 0.2 + 0.5 = 1.5.
                zoom_max += 0.1f * Smashball.The.mGear;
                zoom_max += vel / 160;

                if (dev_done)
                {
                    zoom_max += 0.3f;
                    zoom_speed_max *= 2.0f;
                }
            }
            else
                zoom_max -= 0.2f;
            
            if (Smashball.The.mController && Smashball.The.mController.GetComponent(typeof(Catcher)))
            {
                zoom_max += 0.3f;
                zoom_speed_max *= 2.0f;
            }
        }

        // More than 5 seconds after release, the goal is fixed at 0.85, overriding every case
        // above.
        if (Smashball.The.mReleaseTime > 5.0f)
                zoom_max = 0.85f;

        // Zoom speed builds by the delta each frame up to its cap, and the multiplier moves toward
        // the goal at that rate per second. Within 0.1 of the goal it stops, and an overshoot
        // clamps to the goal and resets the speed.
        mZoomSpeed += zoom_speed_delta;
        if (mZoomSpeed > zoom_speed_max)
            mZoomSpeed = zoom_speed_max;

        if (Mathf.Abs(mCamDistanceMul - zoom_max) > 0.1f)
        {
            if (mCamDistanceMul < zoom_max)
            {
                mCamDistanceMul += mZoomSpeed * Time.deltaTime;
                if (mCamDistanceMul > zoom_max)
                {
                    mZoomSpeed = 0;
                    mCamDistanceMul = zoom_max;
                }
            }
            else
            {
                mCamDistanceMul -= mZoomSpeed * Time.deltaTime;
                if (mCamDistanceMul < zoom_max)
                {
                    mZoomSpeed = 0;
                    mCamDistanceMul = zoom_max;
                }
            }
        }
        else
            mZoomSpeed = 0;

        // Boss distance eases toward the requested value at one unit per second, without
        // overshooting it.
        if (mBossCamDistance != gBossCamDistance)
        {
            if (mBossCamDistance > gBossCamDistance)
            {   
                mBossCamDistance -= Time.deltaTime;
                
                if (mBossCamDistance < gBossCamDistance)
                    mBossCamDistance = gBossCamDistance;
            }
            else
            {
                mBossCamDistance += Time.deltaTime;
                if (mBossCamDistance > gBossCamDistance)
                    mBossCamDistance = gBossCamDistance;
            }
        }

        // Example: (37 + 0) * 0.8 = 29.6 units behind the look point. The direction used is last
        // frame's, so rotation changes below show up in next frame's position.
        float cam_dist = (mDefaultCamDistance + mBossCamDistance) * mCamDistanceMul;
        Vector3 result = mTargetNow + mCameraForward * cam_dist;
        result.y += mCamRotHeight;
        mCameraTr.position = result;

        HandleCamRot();
        HandleCamRollShake();
        
        // Angles are written only when they change. Shakes clear mCamRotVecSave, so the clean
        // angles are reapplied next frame and the previous jitter is dropped.
        if (mCamRotVecSave.x != mCamRotVec.x || mCamRotVecSave.y != mCamRotVec.y || mCamRotVecSave.z != mCamRotVec.z)
        {
            Vector3 tmp = mCamRotVec;
            Quaternion tmp2 = mCameraTr.rotation;
            tmp2.eulerAngles = tmp;
            mCameraTr.rotation = tmp2;
            mCameraForward = mCameraTr.forward * -1;
            mCamRotVecSave = mCamRotVec;
        }
        
        // One sine half-wave: time advances 10 per second, so the bob ends after about 0.31
        // seconds, having lowered the camera by up to 2 * mSinShakeAmp.
        if (mSinShake)
        {
            mShakeTime += 10 * Time.deltaTime;
            float shake_height1 = Mathf.Sin(mShakeTime);
            
            shake_height1 *= 2.0f;
            
            if (shake_height1 < 0)
            {
                shake_height1 = 0;
                mShakeTime = 0;
                mSinShake = false;
            }

            float new_height = mCameraTr.position.y - shake_height1 * mSinShakeAmp;
            Vector3 tmp = mCameraTr.position;
            tmp.y = new_height;
            mCameraTr.position = tmp; 
        }

        // Random jitter re-rolled every 0.08 seconds, fading from 0.3 to 0.03 times mShakeForce
        // across mShakeNumLimit steps. The offsets are added to the quaternion's raw x, y and z
        // components, not to Euler angles.
        if (mShake)
        {   
            mShakeTime += Time.deltaTime;
            float ss = Mathf.Lerp(0.0f,1.0f,mShakeTime / 0.08f);
            
            if (mShakeTime > 0.08f)
            {
                mShakeTime = 0;
                mShakeNum++;

                if (mShakeNum >= mShakeNumLimit)
                {
                    mShakeNum = 0;
                    mShake = false;

                    // Clean angles are restored at the end, unless a turn or a roll shake owns the
                    // yaw.
                    if (mRollShakeAngle == 0 && mCamDeltaRot == 0)
                    {
                        mCamRotVec.x = 55f;		
                        mCamRotVec.y = mCamToRot;
                        mCamRotVec.z = 0;
                        mShakeVector = Vector3.zero;
                    }
                } 
                else
                {
                    float force = mShakeForce;
		  
                    mShakeVector.x = Random.Range(-force,force);
                    mShakeVector.y = Random.Range(-force,force);
                    mShakeVector.z = Random.Range(-force,force);

                    float p1 = mShakeNum;
                    float p2 = p1 / mShakeNumLimit;
                        
                    float nn = Mathf.Lerp(1.0f,0.1f,p2);
                    mShakeVector *= nn * 0.3f;
                }
            }

            mShakeVector *= ss;
            
            float new_x = mCameraTr.rotation.x + mShakeVector.x;
            Quaternion tmp = mCameraTr.rotation;
            tmp.x = new_x;
            mCameraTr.rotation = tmp;
            
            float new_y = mCameraTr.rotation.y + mShakeVector.y;
            Quaternion tmp1 = mCameraTr.rotation;
            tmp1.y = new_y;
            mCameraTr.rotation = tmp1;

            float new_z = mCameraTr.rotation.z + mShakeVector.z;
            Quaternion tmp2 = mCameraTr.rotation;
            tmp2.z = new_z;
            mCameraTr.rotation = tmp2;
            
            mCamRotVecSave = Vector3.zero;
            mCameraForward = mCameraTr.forward * -1;
        }
    }
    
    public virtual void Shake (float aTime) => Shake(aTime, 0.02f);
    
    /// <summary>
    /// Counts the 0.08 second steps, e.g. 1.0 seconds gives 12. mShakeTime starts at 1, so the
    /// first frame already rolls an offset. The call is ignored while a sine shake runs, since both
    /// use mShakeTime.
    /// </summary>
    public virtual void Shake (float aTime, float aForce)
    {
        if (mSinShake)
            return;

        mShakeNumLimit = (int)(aTime / 0.08f);
        mShakeNum = 0;
        mShakeTime = 1;
        mShake = true;
        mShakeForce = aForce;
    }
    
    /// <summary>
    /// Starts one downward bob of amplitude aAmp; it is ignored while a jitter shake runs.
    /// </summary>
    public virtual void SinShake (float aAmp)
    {
        if (mShake)
            return;
        
        mSinShakeAmp = aAmp;
        mShakeTime = 0;
        mSinShake = true;
    }
    
    /// <summary>
    /// Converts window coordinates into the FBO render resolution before casting, e.g. x 1000 on a
    /// 1920-wide window with a 960-wide buffer becomes 500.
    /// </summary>
    public static Ray ScreenPointToRay (Vector3 aPoint) 
    {
        Vector3 p = aPoint;
        
        if (FBO_Screen.The)
        {
            float screenW = Screen.width;    
            float screenH = Screen.height;

            p.x = p.x * (FBO_Screen.gResolution.x / screenW);
            p.y = p.y * (FBO_Screen.gResolution.y / screenH);
        }
        
        return gMain.ScreenPointToRay(p);
    }
    
    /// <summary>
    /// Inverse of ScreenPointToRay's scaling: buffer-resolution coordinates from the camera are
    /// mapped back to window pixels.
    /// </summary>
    public static Vector3 WorldToScreenPoint (Vector3 aPos) 
    {
        Vector3 result = gMain.WorldToScreenPoint(aPos);
        
        if (FBO_Screen.The)
        {    
            float screenW = Screen.width;    
            float screenH = Screen.height;
		
            result.x = result.x / (FBO_Screen.gResolution.x / screenW);
            result.y = result.y / (FBO_Screen.gResolution.y / screenH);
        }
        return result;
    }

    public virtual void Main() {}
}
