/*
 * Describes a textured GUI picture that is drawn through a matrix built from hot spot, size,
 * rotation and position. Draw must run inside OnGUI; it optionally prepends one father picture's
 * matrix, draws the texture at its native size scaled by Common.gMulw, then resets GUI matrix and
 * colour.
 */
using System;
[Serializable]
public class ScreenPicture
    {
        public ScreenPicture mFather;
        
        /// <summary>
        /// Screen offset added after positioning, not scaled by gMulw.
        /// </summary>
        public UnityEngine.Vector2 mOffset;
        
        /// <summary>
        /// Pivot in texture pixels; rotation and scaling happen around it, and it lands on mPos.
        /// </summary>
        public UnityEngine.Vector2 mHotSpot;
        
        public float mRot = 0;
        
        public UnityEngine.Vector2 mSize;
        
        public UnityEngine.Vector2 mPos;
        
        public UnityEngine.Texture mTex;
        
        public UnityEngine.Rect mRect;
        
        public string mTexName;
        
        /// <summary>
        /// The texture is loaded from Resources; a missing or zero-sized texture is only logged,
        /// and SetMiddleHotSpot and Draw then use it anyway.
        /// </summary>
        public ScreenPicture(string aTex, float aX, float aY)
        {
            this.mFather = null;
            this.mTexName = aTex;
            this.mPos.x = aX;
            this.mPos.y = aY;
            this.mOffset.x = 0;
            this.mOffset.y = 0;
            this.mHotSpot.x = 0;
            this.mHotSpot.y = 0;
            this.mSize.x = 1;
            this.mSize.y = 1;
            this.mRot = 0;
            this.mTex = ((UnityEngine.Texture)(UnityEngine.Resources.Load(aTex, typeof(UnityEngine.Texture))));
            if ((((((this.mTex == null) 
                        || (this.mTex.width == 0)) 
                        || (this.mTex.height == 0)))))
            {
                UnityEngine.Debug.Log(("texture error : " + aTex));
            }
        }
        
        public ScreenPicture(string aTex, float aX, float aY, float aOffsetX, float aOffsetY)
        {
            this.mFather = null;
            this.mTexName = aTex;
            this.mPos.x = aX;
            this.mPos.y = aY;
            this.mOffset.x = aOffsetX;
            this.mOffset.y = aOffsetY;
            this.mHotSpot.x = 0;
            this.mHotSpot.y = 0;
            this.mSize.x = 1;
            this.mSize.y = 1;
            this.mRot = 0;
            this.mTex = ((UnityEngine.Texture)(UnityEngine.Resources.Load(aTex, typeof(UnityEngine.Texture))));
            if ((((((this.mTex == null) 
                        || (this.mTex.width == 0)) 
                        || (this.mTex.height == 0)))))
            {
                UnityEngine.Debug.Log(("texture error : " + aTex));
            }
        }
        
        public virtual void SetMiddleHotSpot()
        {
            // Example: a 64 by 32 texture gives a hot spot of 32 by 16.
            this.mHotSpot.x = (this.mTex.width / 2f);
            this.mHotSpot.y = (this.mTex.height / 2f);
        }
        
        public virtual UnityEngine.Matrix4x4 GetMatrix()
        {
            var lMulX = Common.gMulw;
            var lMulY = Common.gMulw;
            UnityEngine.Vector3 lPos;
            lPos.x = 0;
            lPos.y = 0;
            lPos.z = 0;
            UnityEngine.Quaternion lRot;
            lRot.w = 0;
            lRot.x = 0;
            lRot.y = 0;
            lRot.z = 0;
            UnityEngine.Vector3 lScale;
            lScale.x = 0;
            lScale.y = 0;
            lScale.z = 0;
            // The hot spot is scaled by gMulw so it matches the scaled rectangle drawn in Draw.
            lPos = new UnityEngine.Vector3((-1 * (this.mHotSpot.x * lMulX)), (-1 * (this.mHotSpot.y * lMulY)), 0);
            lRot = UnityEngine.Quaternion.Euler(0, 0, 0);
            lScale = new UnityEngine.Vector3(1, 1, 1);
            UnityEngine.Matrix4x4 lHotSpotMatrix = UnityEngine.Matrix4x4.TRS(lPos, lRot, lScale);
            lPos = new UnityEngine.Vector3(0, 0, 0);
            lRot = UnityEngine.Quaternion.Euler(0, 0, 0);
            lScale = new UnityEngine.Vector3(this.mSize.x, this.mSize.y, 1);
            UnityEngine.Matrix4x4 lSizeMatrix = UnityEngine.Matrix4x4.TRS(lPos, lRot, lScale);
            lPos = new UnityEngine.Vector3(0, 0, 0);
            lRot = UnityEngine.Quaternion.Euler(0, 0, this.mRot);
            lScale = new UnityEngine.Vector3(1, 1, 1);
            UnityEngine.Matrix4x4 lRotMatrix = UnityEngine.Matrix4x4.TRS(lPos, lRot, lScale);
            // mPos is scaled by gMulw and mOffset is not: pos (100, 50), offset (5, 0) and gMulw 2
            // place the hot spot at (205, 100).
            lPos = new UnityEngine.Vector3((this.mOffset.x + (this.mPos.x * lMulX)), (this.mOffset.y + (this.mPos.y * lMulY)), 0);
            lRot = UnityEngine.Quaternion.Euler(0, 0, 0);
            lScale = new UnityEngine.Vector3(1, 1, 1);
            UnityEngine.Matrix4x4 lPosMatrix = UnityEngine.Matrix4x4.TRS(lPos, lRot, lScale);
            // Applied right to left: shift the hot spot to the origin, scale by mSize, rotate by
            // mRot degrees around z, then move to the final position.
            return ((lPosMatrix * lRotMatrix) * lSizeMatrix) * lHotSpotMatrix;
        }
        
        public virtual void Draw()
        {
            UnityEngine.Matrix4x4 lFatherMatrix = new UnityEngine.Matrix4x4();
            if ((this.mFather != null))
            {
                // Only the immediate father's matrix is used, so the child's origin lands on the
                // father's top-left corner after the father's own transform.
                lFatherMatrix = this.mFather.GetMatrix();
                UnityEngine.GUI.matrix = lFatherMatrix * this.GetMatrix();
            }
            else
            {
                UnityEngine.GUI.matrix = this.GetMatrix();
            }
            UnityEngine.Rect lRect = new UnityEngine.Rect(0, 0, this.mTex.width * Common.gMulw, this.mTex.height * Common.gMulw);
            UnityEngine.GUI.DrawTexture(lRect, this.mTex);
            UnityEngine.GUI.color = UnityEngine.Color.white;
            // Resetting colour and matrix keeps later GUI calls in the same OnGUI unaffected.
            UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.identity;
        }
    }
