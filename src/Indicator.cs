/*
 * Draws an on-screen arrow sprite that points toward a target outside the camera view. The target
 * is either a rune or gate, sharing the one sprite Game.The.mRuneIndicatorPic, or an enemy,
 * borrowing a sprite from the pool Game.The.mEnemyIndicatorPic. Each frame Update decides whether
 * the target needs an arrow and projects the target into viewport space. It then picks an arrow
 * frame from the screen edge the target lies beyond and clamps the sprite inside a border. Enemy
 * sprites go back to the pool through SetPicOff when indicating stops, on disable and on destroy.
 * For rune indicators, SetOwner decides where GetOwnerPosition reads the target position from.
 */
using UnityEngine;

[System.Serializable]
public class Indicator : MonoBehaviour
{
    public bool mRuneIndicator = true;
    public bool mGate = false;
    public int mAnimFrame = 0;
	public Renderer mRenderer = null;
    public UISprite mPic = null;
    public int mEnemyPicIndex = 0;
    public GameObject mOwner = null;
    public bool mUseFixPosition = false;
    public Vector3 mFixPosition = new Vector3();
    public static Indicator gRune;
    public bool mHidden = false;
	public bool mForceSetPicPosition = false;
    /// <summary>
    /// Viewport margin kept between the sprite and the screen edge. It is static, so raising it for
    /// HD in Start changes it for every indicator.
    /// </summary>
    private static float mClampBorderSize = 0.028f;
    /// <summary>
    /// Stored squared so it can be compared with sqrMagnitude without a square root; 90 units
    /// becomes 8100.
    /// </summary>
    private static float mEnemyIndicateDistance = 90 * 90;
    /// <summary>
    /// Last position written to the sprite, so Update writes the position only when it changes.
    /// </summary>
    private Vector3 mLastSetPicPosition = new Vector3(0, 0, 0);

    public virtual void Start ()
    {
        if (UI.isHD())
            mClampBorderSize = 0.038f;
        // -1 means no edge arrow is selected.
        mAnimFrame = -1;
		if ((mRenderer == null) == true)
			mRenderer = gameObject.renderer;
        mPic = null;
	}

    public virtual void SetPicOff()
    {
        // The rune sprite is shared rather than pooled, so it is never handed back.
        if (mRuneIndicator == true)
            return;

        if (mPic != null)
        {
            mPic.hidden = true;
            // Hidden and returned to the pool, where the next enemy indicator in Update can take
            // it.
            Game.The.mEnemyIndicatorPic.Add(mPic);
            mPic = null;
        }
    }

    public virtual void OnDestroy()
    {
        if (mRuneIndicator == true)
            return;

        SetPicOff();
    }

    public virtual void OnEnable()
    {
    }

    public virtual void OnDisable()
    {
        // A rune indicator only hides its shared sprite, while an enemy indicator returns its
        // sprite to the pool.
        if (mRuneIndicator == true)
        {
            if (mPic != null)
                mPic.hidden = true;
        }
        else
            SetPicOff();
    }

    public virtual void Hide()
    {
        if (mHidden == false)
        {
            mHidden = true;
            // Changing enabled also triggers OnDisable or OnEnable. The mHidden check stops
            // repeated calls from toggling again.
            enabled = false;
        }

    }
    public virtual void Show()
    {
        if (mHidden == true)
        {
            mHidden = false;
            enabled = true;
        }
    }
    public virtual void Update()
    {
        // Only the rune indicator assigned to gRune runs; every other rune indicator switches
        // itself off.
        if ((mRuneIndicator == true) && (this != gRune))
            enabled = false;
        else
        {
            if ((Smashball.The == null) || (gameObject == null))
                SetPicOff();
            else
            {
                Vector3 lPosition = new Vector3();
                float lAddToPosition = 4.0f;
                if (mRuneIndicator == false)
                {
                    // Position is used enemy
                    lPosition = gameObject.transform.position;

                    // Test used enemy
                    bool lFlag = true;
                    // An enemy gets an arrow only if it is within 10 units of the ring height,
                    // within 90 units of the ring, and its renderer is not visible to any camera.
                    if ((lFlag == true) && (Mathf.Abs(Smashball.mRingPos.y - lPosition.y) > 10.0f))
                        lFlag = false;

                    if (lFlag == true)
                    {
                        Vector3 lV = Smashball.mRingPos;
                        lV -= lPosition;
                        if (lV.sqrMagnitude > mEnemyIndicateDistance)
                            lFlag = false;
                    }
					if ((lFlag == true) && (mRenderer != null) && (mRenderer.isVisible == true))
						lFlag = false;

                    if (lFlag == false)
                    {
                        SetPicOff();
                        return;
                    }

                    // Find
                    if ((mPic == null) && (Game.The.mEnemyIndicatorPic.Count > 0))
					{
                        // Takes the first pooled sprite. If the pool is empty the enemy gets no
                        // arrow this frame.
                        mPic = Game.The.mEnemyIndicatorPic[0];
                        Game.The.mEnemyIndicatorPic.RemoveAt(0);
                    }

                    if (mPic == null)
                        return;
                }
                else
                {
                    if (mPic == null)
                        mPic = Game.The.mRuneIndicatorPic;

                    // Runes are marked 10 units above their position, enemies 4 units.
                    lAddToPosition = 10.0f;

                    if (mOwner != null)
                    {
                        Rune lRune = (Rune)mOwner.GetComponent(typeof(Rune));
                        // While the rune mesh, or the gate itself, is visible, the arrow is hidden
                        // instead of pointing.
                        if ((lRune != null) && (lRune.mRuneMeshRenderer != null) && (lRune.mRuneMeshRenderer.isVisible == true))
                        {
                            if (mPic.hidden == false)
                                mPic.hidden = true;
                            return;
                        }
                    }
                    if ((mGate == true) && (renderer != null) && (renderer.isVisible == true))
                    {
                        if (mPic.hidden == false)
                            mPic.hidden = true;
                        return;
                    }

                    lPosition = GetOwnerPosition();
                }

                // Calc screen position
                Vector3 lPos = CameraMove.gMain.transform.InverseTransformPoint(lPosition + Vector3.up * lAddToPosition);
                // The target is moved into camera space and its depth forced to at least 1, so a
                // point behind the camera (z = -5 becomes 1) still projects to a usable viewport
                // position.
                lPos.z = Mathf.Max(1f, lPos.z);
                Vector3 lv3 = CameraMove.gMain.WorldToViewportPoint(CameraMove.gMain.transform.TransformPoint(lPos));

                mAnimFrame = -1;
                // Vertical edges are tested first, so a target past a corner gets the top or
                // bottom arrow: below 2, above 0, left 3, right 1.
                if (lv3.y < 0)
                    mAnimFrame = 2;
                else if (lv3.y > 1)
                    mAnimFrame = 0;
                else if (lv3.x < 0)
                    mAnimFrame = 3;
                else if (lv3.x > 1)
                    mAnimFrame = 1;

                // An enemy inside the view gets no arrow and its sprite is released, while a rune
                // always shows one.
                if ((mAnimFrame >= 0) || (mRuneIndicator == true))
                {
                    if (mPic.hidden == true)
                        mPic.hidden = false;

                    if (mRuneIndicator == true)
                    {
                        // Force two arrows indicator top
                        if (mAnimFrame < 0)
                            mAnimFrame = 2;

                        if (mPic.getAnimationFrame(0) != mAnimFrame)
                            mPic.setAnimationFrame(0, mAnimFrame);
                    }

                    // Clamp and set pic position
                    lv3.x = Mathf.Clamp(lv3.x, mClampBorderSize, 1 - mClampBorderSize);
                    lv3.y = Mathf.Clamp(lv3.y, mClampBorderSize, 1 - mClampBorderSize);
                    lv3.x = Screen.width * lv3.x;
					// Viewport values become pixels, with y shifted so the top maps to 0 and the
					// bottom to -Screen.height. For example, y 0.25 on an 800-pixel screen gives
					// -600.
					lv3.y = Screen.height * (lv3.y - 1);

					// mForceSetPicPosition skips the unchanged check once and is then cleared.
					if ((mForceSetPicPosition == true) || (lv3.x != mLastSetPicPosition.x) || (lv3.y != mLastSetPicPosition.y))
					{
						// Keeps the sprite's own depth.
						lv3.z = mPic.position.z;
						mPic.position = lv3;
						mLastSetPicPosition = lv3;

						if (mForceSetPicPosition == true)
							mForceSetPicPosition = false;
					}
                }
	            else
				    SetPicOff();
            }
        }
    }

    public virtual Vector3 GetOwnerPosition()
    {
        // Priority: a live owner, then a fixed position, then this object's own transform.
        Vector3 lPos = new Vector3();

        if (mOwner != null)
            lPos = mOwner.transform.position;
        else if (mUseFixPosition == true)
            lPos = mFixPosition;
        else
            lPos = transform.position;

        return lPos;
    }

    public virtual void SetOwner(GameObject aObject)
    {
        if (aObject == null)
        {
            // A null owner clears tracking, so the indicator falls back to its own transform.
            mOwner = aObject;
            mUseFixPosition = false;
            return;
        }

        // A Destruct object is tracked live as it moves.
        Destruct lTest = (Destruct)aObject.GetComponent(typeof(Destruct));
        if (lTest != null)
        {
            mOwner = aObject;
            mUseFixPosition = false;
            return;
        }

        EnemySpawn lTest1 = (EnemySpawn)aObject.GetComponent(typeof(EnemySpawn));
        if (lTest1 != null)
        {
            mOwner = null;
            mUseFixPosition = true;

            // Fix position
            RaycastHit lHit = new RaycastHit();
            // For a spawn point, the target is fixed to the ground found up to 100 units below it,
            // or to the spawn position if no ground is hit.
            if (Physics.Raycast(aObject.transform.position, Vector3.down, out lHit, 100, 1 << Layer.Ground))
                mFixPosition = lHit.point;
            else
                mFixPosition = aObject.transform.position;
            return;
        }

        // Disable indicator indicate
        Indicator lIndicator = (Indicator)aObject.GetComponent(typeof(Indicator));
        // Switches off the object's own enemy indicator so it does not draw a second arrow beside
        // this one.
        if ((lIndicator != null) && (lIndicator.mRuneIndicator == false))
            lIndicator.enabled = false;

        mOwner = aObject;
        mUseFixPosition = false;
    }

    public virtual void Main()
    {
    }
}
