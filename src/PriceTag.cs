using System;
[Serializable]
[UnityEngine.RequireComponent(typeof(UnityEngine.Renderer))]
public class PriceTag : UnityEngine.MonoBehaviour
    {
        public int mPrice = 50;
        
        public UnityEngine.GameObject mHolder;
        
        public bool mPaid = false;
        
        public float mPriceTagY = 6;
        
        private UIButton mBanner;
        
        private UnityEngine.Vector3 mPriceTagFixPos;
        
        private UITextInstance mPriceText;
        
        public bool mLocked = false;
        
        private UnityEngine.Transform mMovingTr;
        
        public bool mActive = true;
        
        protected bool mVisible = false;
        
        protected bool mHeigthOK = false;
        
        [NonSerialized]
        public static float gXOffset = 4;
        
        [NonSerialized]
        public static float gYOffset = -8;
        
        public virtual void Awake()
        {
            GamePriceConfig.RefreshActualLevel();
            var n = -1;
            n = GamePriceConfig.GetPrice(this.gameObject.name);
            if (n >= 0) mPrice = n;
        }
        
        public virtual void Start()
        {
            this.mPaid = false;
            UnityEngine.GameObject x = null;
            if (this.mHolder)
            {
                x = this.mHolder.transform.root.gameObject;
            }
            else
            {
                x = this.transform.root.gameObject;
            }
            if ((MovingObject)x.GetComponent(typeof(MovingObject)))
            {
                if (this.mHolder)
                {
                    this.mMovingTr = this.mHolder.transform;
                }
                else
                {
                    this.mMovingTr = this.transform;
                }
            }
            else
            {
                if (this.mHolder)
                {
                    this.mPriceTagFixPos = this.mHolder.transform.position;
                }
                else
                {
                    this.mPriceTagFixPos = this.transform.position;
                }
                this.mPriceTagFixPos.y = (this.mPriceTagFixPos.y + this.mPriceTagY);
            }
            this.mBanner = GuiHandler.The.GetPickUpBanner("pickup_check.png");
            this.mBanner.onTouchDown += sender => this.onPriceTagButton();
            this.mPriceText = GuiHandler.The.mBannerPriceNumberFont.addTextInstance(string.Empty, 0, 0, 1f, (int)(this.mBanner.position.z - 1));
            this.mPriceText.alignMode = UITextAlignMode.Center;
            this.mPriceText.verticalAlignMode = UITextVerticalAlignMode.Middle;
            this.mPriceText.text = this.mPrice.ToString();
            this.mPriceText.hidden = true;
            this.enabled = false;
        }
        
        public virtual void Update()
        {
            if (((((this.mPaid == false) 
                        && (this.mLocked == false)) 
                        && (this.mVisible == true))))
            {
                UnityEngine.Vector3 x = Smashball.mRingPos;
                UnityEngine.Vector3 t;
                t.x = 0;
                t.y = 0;
                t.z = 0;
                if (this.mMovingTr)
                {
                    t = this.mMovingTr.position;
                }
                else
                {
                    t = this.mPriceTagFixPos;
                    t.y = (t.y - this.mPriceTagY);
                }
                var i = x.y;
                var v = t.y;
                if (((UnityEngine.Mathf.Abs((i - v)) <= 10)))
                {
                    this.mHeigthOK = true;
                }
                else
                {
                    this.mHeigthOK = false;
                }
            }
            if ((((((((this.mVisible == true) 
                        && (this.mHeigthOK == true)) 
                        && (this.mPaid == false)) 
                        && (this.mLocked == false)) 
                        && (this.mActive == true)))))
            {
                if ((this.mBanner.hidden == true))
                {
                    this.mBanner.hidden = false;
                    this.mPriceText.hidden = false;
                }
                UnityEngine.Vector3 l;
                l.x = 0;
                l.y = 0;
                l.z = 0;
                if (this.mMovingTr)
                {
                    UnityEngine.Vector3 d;
                    d.x = 0;
                    d.y = 0;
                    d.z = 0;
                    d = this.mMovingTr.position;
                    d.y = (d.y + this.mPriceTagY);
                    l = CameraMove.WorldToScreenPoint(d);
                }
                else
                {
                    l = CameraMove.WorldToScreenPoint(this.mPriceTagFixPos);
                }
                l.y = (l.y - UnityEngine.Screen.height);
                l.z = this.mBanner.position.z;
                this.mBanner.position = l;
                if ((this.mPrice > 0))
                {
                    l.x = (l.x + PriceTag.gXOffset);
                    l.y = (l.y - PriceTag.gYOffset);
                    l.z = (this.mBanner.position.z - 1);
                    this.mPriceText.position = l;
                }
                else
                {
                    if ((this.mPriceText.hidden == false))
                    {
                        this.mPriceText.hidden = true;
                    }
                }
            }
            else
            {
                if ((this.mBanner.hidden == false))
                {
                    this.mBanner.hidden = true;
                    this.mPriceText.hidden = true;
                }
            }
        }
        
        public virtual void Lock()
        {
            this.mLocked = true;
            if ((this.mBanner != null))
            {
                this.mBanner.hidden = true;
            }
            if ((this.mPriceText != null))
            {
                this.mPriceText.hidden = true;
            }
        }
        
        public virtual void Unlock()
        {
            this.mLocked = false;
        }
        
        public virtual void onPriceTagButton()
        {
            var z = Smashball.GetCoins();
            if ((z >= this.mPrice))
            {
                this.Pay(true);
            }
            else
            {
                GuiHandler.The.PopBuyMenu();
            }
        }
        
        public virtual bool Pay(bool aRealy)
        {
            if (((false == GuiHandler.IsGameReal()) || (((bool)(Smashball.The)) && ((Smashball.mHealth <= 0) || ((CheckPoint.gDockIndex >= 0) && (Smashball.The.mPickedUp == false)))) || (!((bool)(Smashball.The)) && aRealy)))
            {
                return false;
            }
            this.mPaid = true;
            if ((this.mBanner != null))
            {
                this.mBanner.hidden = true;
            }
            if ((this.mPriceText != null))
            {
                this.mPriceText.hidden = true;
            }
            if ((aRealy && (this.mPrice != 0)))
            {
                Smashball.AddCoin((-1 * this.mPrice));
            }
            this.gameObject.SendMessage("OnPaid");
            return true;
        }
        
        public virtual bool IsVisible()
        {
            return (this.mBanner.hidden == false);
        }
        
        public virtual void Reprice()
        {
            this.mPaid = false;
        }
        
        public virtual void OnBecameInvisible()
        {
            this.mVisible = false;
            this.enabled = false;
            if ((this.mBanner != null))
            {
                this.mBanner.hidden = true;
            }
            if ((this.mPriceText != null))
            {
                this.mPriceText.hidden = true;
            }
        }
        
        public virtual void OnBecameVisible()
        {
            this.mVisible = true;
            this.enabled = true;
        }
        
        public virtual void Main()
        {
        }
    }
