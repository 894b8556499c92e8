/*
 * Shows a tappable price banner over a world object while its renderer is on screen and the
 * Smashball ring is within 10 units of the tag's height, and charges coins when the banner is
 * tapped. Start picks one of two position modes: it follows the holder's transform live when the
 * holder's root has a MovingObject, and otherwise caches a fixed point above the holder (this
 * object stands in when mHolder is unset). Update runs only between OnBecameVisible and
 * OnBecameInvisible, because those callbacks switch the component on and off. Each frame it
 * projects that point to the screen and moves the banner and price text there. A tap goes through
 * onPriceTagButton to Pay, which checks game state, deducts coins and sends OnPaid to this
 * GameObject.
 */
using System;
[Serializable]
[UnityEngine.RequireComponent(typeof(UnityEngine.Renderer))]
public class PriceTag : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Inspector default; Awake replaces it whenever the price config returns a value of zero
        /// or more.
        /// </summary>
        public int mPrice = 50;
        
        public UnityEngine.GameObject mHolder;
        
        public bool mPaid = false;
        
        /// <summary>
        /// World height added above the holder to place the banner; Update subtracts it again so
        /// the ring height test uses the holder's own height.
        /// </summary>
        public float mPriceTagY = 6;
        
        private UIButton mBanner;
        
        /// <summary>
        /// Filled only in fixed mode (root without MovingObject), captured once in Start, already
        /// raised by mPriceTagY.
        /// </summary>
        private UnityEngine.Vector3 mPriceTagFixPos;
        
        private UITextInstance mPriceText;
        
        public bool mLocked = false;
        
        /// <summary>
        /// Set only when the root has a MovingObject; read every frame so the banner follows the
        /// moving holder.
        /// </summary>
        private UnityEngine.Transform mMovingTr;
        
        public bool mActive = true;
        
        protected bool mVisible = false;
        
        /// <summary>
        /// Result of the last ring height test; it keeps its previous value while the tag is paid,
        /// locked or invisible.
        /// </summary>
        protected bool mHeigthOK = false;
        
        /// <summary>
        /// Pixel offsets of the price text from the banner; gYOffset is subtracted, so -8 moves the
        /// text 8 up in UI y.
        /// </summary>
        [NonSerialized]
        public static float gXOffset = 4;
        
        [NonSerialized]
        public static float gYOffset = -8;
        
        public virtual void Awake()
        {
            GamePriceConfig.RefreshActualLevel();
            var n = -1;
            // A negative result means no configured price for this object's name, and the
            // inspector value stays.
            n = GamePriceConfig.GetPrice(this.gameObject.name);
            if (n >= 0) mPrice = n;
        }
        
        public virtual void Start()
        {
            this.mPaid = false;
            UnityEngine.GameObject root = null;
            if (this.mHolder)
            {
                root = this.mHolder.transform.root.gameObject;
            }
            else
            {
                root = this.transform.root.gameObject;
            }
            // The mode is chosen once here; moving the holder under a MovingObject root later does
            // not switch modes.
            if ((MovingObject)root.GetComponent(typeof(MovingObject)))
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
            // The text sits one depth step below the banner's z, and Update keeps that gap when it
            // moves the text.
            this.mPriceText = GuiHandler.The.mBannerPriceNumberFont.addTextInstance(string.Empty, 0, 0, 1f, (int)(this.mBanner.position.z - 1));
            this.mPriceText.alignMode = UITextAlignMode.Center;
            this.mPriceText.verticalAlignMode = UITextVerticalAlignMode.Middle;
            this.mPriceText.text = this.mPrice.ToString();
            this.mPriceText.hidden = true;
            // Update stays off until OnBecameVisible turns the component on.
            this.enabled = false;
        }
        
        public virtual void Update()
        {
            if (((((this.mPaid == false) 
                        && (this.mLocked == false)) 
                        && (this.mVisible == true))))
            {
                UnityEngine.Vector3 ringPos = Smashball.mRingPos;
                UnityEngine.Vector3 tagPos;
                tagPos.x = 0;
                tagPos.y = 0;
                tagPos.z = 0;
                if (this.mMovingTr)
                {
                    // In moving mode the transform position is already the holder's base height.
                    tagPos = this.mMovingTr.position;
                }
                else
                {
                    tagPos = this.mPriceTagFixPos;
                    // Example: holder at y 20 with mPriceTagY 6 is cached as 26 and restored to 20
                    // here; a ring at y 28 differs by 8, so the banner may show.
                    tagPos.y = (tagPos.y - this.mPriceTagY);
                }
                if (((UnityEngine.Mathf.Abs((ringPos.y - tagPos.y)) <= 10)))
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
                // Both parts are unhidden together, and only on the frame the banner was hidden,
                // so this runs once per appearance.
                if ((this.mBanner.hidden == true))
                {
                    this.mBanner.hidden = false;
                    this.mPriceText.hidden = false;
                }
                UnityEngine.Vector3 screenPos;
                screenPos.x = 0;
                screenPos.y = 0;
                screenPos.z = 0;
                if (this.mMovingTr)
                {
                    UnityEngine.Vector3 worldPos;
                    worldPos.x = 0;
                    worldPos.y = 0;
                    worldPos.z = 0;
                    worldPos = this.mMovingTr.position;
                    worldPos.y = (worldPos.y + this.mPriceTagY);
                    screenPos = CameraMove.WorldToScreenPoint(worldPos);
                }
                else
                {
                    screenPos = CameraMove.WorldToScreenPoint(this.mPriceTagFixPos);
                }
                // Shifts y down by the screen height: with height 768, a projected y of 600
                // becomes -168.
                screenPos.y = (screenPos.y - UnityEngine.Screen.height);
                screenPos.z = this.mBanner.position.z;
                this.mBanner.position = screenPos;
                // A zero or negative price shows the banner alone; the text unhidden above is
                // hidden again on the same frame.
                if ((this.mPrice > 0))
                {
                    screenPos.x = (screenPos.x + PriceTag.gXOffset);
                    screenPos.y = (screenPos.y - PriceTag.gYOffset);
                    screenPos.z = (this.mBanner.position.z - 1);
                    this.mPriceText.position = screenPos;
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
            // Null checks let Lock run before Start has created the banner and text.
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
            // Unlocking does not unhide anything; the next Update decides visibility again.
            this.mLocked = false;
        }
        
        public virtual void onPriceTagButton()
        {
            var z = Smashball.GetCoins();
            // Example: 40 coins against a price of 50 opens the buy menu instead of paying.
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
            // Refuses when the game is not real; when Smashball exists but health is at or below
            // zero; when a dock index is set but nothing is picked up; or when no Smashball exists
            // and coins would really be charged. Pay(false) without a Smashball still succeeds.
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
            // Coins are deducted only for a real payment of a nonzero price; Pay(false) marks the
            // tag paid for free.
            if ((aRealy && (this.mPrice != 0)))
            {
                Smashball.AddCoin((-1 * this.mPrice));
            }
            // The one-argument SendMessage requires a receiver, so some component on this
            // GameObject is expected to implement OnPaid.
            this.gameObject.SendMessage("OnPaid");
            return true;
        }
        
        public virtual bool IsVisible()
        {
            // Reports the banner's state, not the renderer's; false while paid, locked, invisible
            // or off height.
            return (this.mBanner.hidden == false);
        }
        
        public virtual void Reprice()
        {
            // Clearing mPaid lets the next Update show the banner again if the other conditions
            // hold.
            this.mPaid = false;
        }
        
        public virtual void OnBecameInvisible()
        {
            this.mVisible = false;
            // Disabling stops Update until the renderer is seen again.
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
