using System;
[Serializable]
public class ScreenPicture
    {
        public ScreenPicture mFather;
        
        public UnityEngine.Vector2 mOffset;
        
        public UnityEngine.Vector2 mHotSpot;
        
        public float mRot = 0;
        
        public UnityEngine.Vector2 mSize;
        
        public UnityEngine.Vector2 mPos;
        
        public UnityEngine.Texture mTex;
        
        public UnityEngine.Rect mRect;
        
        public string mTexName;
        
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
            this.mHotSpot.x = (this.mTex.width / 2f);
            this.mHotSpot.y = (this.mTex.height / 2f);
        }
        
        public virtual UnityEngine.Matrix4x4 GetMatrix()
        {
            var e = Common.gMulw;
            var s = Common.gMulw;
            UnityEngine.Vector3 q;
            q.x = 0;
            q.y = 0;
            q.z = 0;
            UnityEngine.Quaternion m;
            m.w = 0;
            m.x = 0;
            m.y = 0;
            m.z = 0;
            UnityEngine.Vector3 i;
            i.x = 0;
            i.y = 0;
            i.z = 0;
            q = new UnityEngine.Vector3((-1 * (this.mHotSpot.x * e)), (-1 * (this.mHotSpot.y * s)), 0);
            m = UnityEngine.Quaternion.Euler(0, 0, 0);
            i = new UnityEngine.Vector3(1, 1, 1);
            UnityEngine.Matrix4x4 p = UnityEngine.Matrix4x4.TRS(q, m, i);
            q = new UnityEngine.Vector3(0, 0, 0);
            m = UnityEngine.Quaternion.Euler(0, 0, 0);
            i = new UnityEngine.Vector3(this.mSize.x, this.mSize.y, 1);
            UnityEngine.Matrix4x4 l = UnityEngine.Matrix4x4.TRS(q, m, i);
            q = new UnityEngine.Vector3(0, 0, 0);
            m = UnityEngine.Quaternion.Euler(0, 0, this.mRot);
            i = new UnityEngine.Vector3(1, 1, 1);
            UnityEngine.Matrix4x4 h = UnityEngine.Matrix4x4.TRS(q, m, i);
            q = new UnityEngine.Vector3((this.mOffset.x + (this.mPos.x * e)), (this.mOffset.y + (this.mPos.y * s)), 0);
            m = UnityEngine.Quaternion.Euler(0, 0, 0);
            i = new UnityEngine.Vector3(1, 1, 1);
            UnityEngine.Matrix4x4 z = UnityEngine.Matrix4x4.TRS(q, m, i);
            return ((z * h) * l) * p;
        }
        
        public virtual void Draw()
        {
            UnityEngine.Matrix4x4 e = new UnityEngine.Matrix4x4();
            if (((this.mFather == null) == false))
            {
                e = this.mFather.GetMatrix();
                UnityEngine.GUI.matrix = e * this.GetMatrix();
            }
            else
            {
                UnityEngine.GUI.matrix = this.GetMatrix();
            }
            UnityEngine.Rect w = new UnityEngine.Rect(0, 0, this.mTex.width * Common.gMulw, this.mTex.height * Common.gMulw);
            UnityEngine.GUI.DrawTexture(w, this.mTex);
            UnityEngine.GUI.color = UnityEngine.Color.white;
            UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.identity;
        }
    }
