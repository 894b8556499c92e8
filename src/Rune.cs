/*
 * Controls one collectible rune and its on-screen pickup banner for a RuneArea. Setup, run as a
 * coroutine by the area, hooks up the banner, parks the rune below the current checkpoint and
 * deactivates it after 0.2 seconds. A keeper later calls Drop, which places it on the ground at
 * the keeper, shows the banner and starts the drop timer. After 0.8 seconds a Soul-layer trigger
 * contact or a banner tap runs onBannerButton, which completes the area and leaves the object to
 * its self-purge components.
 */
using System;
using System.Collections;
using System.Collections.Generic;
[Serializable]
public class Rune : UnityEngine.MonoBehaviour
    {
        public UnityEngine.GameObject mRuneModel;
        
        public UnityEngine.GameObject mEffectRoot;
        
        public UnityEngine.Renderer mRuneMeshRenderer;
        
        private UIButton mBanner;
        
        private bool mReady = false;
        
        public RuneArea mMyArea;
        
        /// <summary>
        /// -1 means not dropped yet; RuneKeeper and RuneArea test its sign to tell a held rune from
        /// a dropped one.
        /// </summary>
        public float mTimeSinceDrop;
        
        public UnityEngine.AudioSource mAudio;
        
        /// <summary>
        /// Reference value of 100, converted once by UI.getH in Setup; calling Setup again would
        /// convert it a second time.
        /// </summary>
        private float mYOffset;
        
        public Rune()
        {
            this.mYOffset = 100;
        }
        
        public virtual void Start()
        {
        }
        
        public virtual IEnumerator Setup(RuneArea aArea)
        {
            this.mMyArea = aArea;
            this.mBanner = GuiHandler.The.GetPickUpBanner("pickup_rune.png");
            this.mBanner.onTouchUpInside += sender => this.onBannerButton();
            this.mReady = true;
            // Marks the rune as held by a keeper and not yet dropped.
            this.mTimeSinceDrop = -1;
            this.mYOffset = UI.getH(this.mYOffset);
            if (Game.The)
            {
                var checkPoint = Game.The.GetActualCheckPoint();
                if (checkPoint)
                {
                    var pos = checkPoint.gameObject.transform.position;
                    // Parked 8 units below the checkpoint until a keeper drops it.
                    pos.y = (pos.y - 8);
                    this.gameObject.transform.position = pos;
                }
            }
            yield return new UnityEngine.WaitForSeconds(0.2f);
            // The 0.2 second wait lets the banner hookup and placement run before the object, and
            // with it Update, is switched off.
            this.gameObject.SetActiveRecursively(false);
        }
        
        public virtual void Lost()
        {
            // Refresh makes the area pick a new keeper; it is only valid after Setup has linked
            // mMyArea.
            if ((this.mReady))
            {
                this.mMyArea.Refresh();
            }
            else
            {
                UnityEngine.Debug.Log("rune is not ready...something is very bad!");
            }
        }
        
        public virtual void Drop(UnityEngine.GameObject aGO)
        {
            // Once the rune is bought, later drops are ignored.
            if ((this.mMyArea && this.mMyArea.mRuneBuy))
            {
                return;
            }
            if (aGO.transform.root.gameObject.GetComponent(typeof(MovingObject)))
            {
                // Parenting to a MovingObject root makes the rune ride along with the moving
                // structure.
                this.transform.parent = aGO.transform.root.gameObject.transform;
            }
            this.transform.position = aGO.transform.position;
            UnityEngine.RaycastHit hit = default(UnityEngine.RaycastHit);
            UnityEngine.Vector3 rayStart = this.transform.position;
            rayStart.y = (rayStart.y + 6);
            // Ray from 6 units above the keeper down 20 units; a ground hit places the rune 3
            // above the ground, otherwise 2 above the keeper.
            if ((UnityEngine.Physics.Raycast(rayStart, UnityEngine.Vector3.down, out hit, 20, Layer.GroundMask)))
            {
                UnityEngine.Vector3 pos = this.transform.position;
                pos.y = (hit.point.y + 3);
                this.transform.position = pos;
            }
            else
            {
                UnityEngine.Vector3 pos = this.transform.position;
                pos.y = (aGO.transform.position.y + 2);
                this.transform.position = pos;
            }
            this.mBanner.hidden = false;
            this.gameObject.SetActiveRecursively(true);
            // Starting at 0 makes Update count up; IsPickable turns true after 0.8 seconds.
            this.mTimeSinceDrop = 0;
            Audio.Play(Audio.gRuneShow);
            this.mMyArea.RuneDrop();
        }
        
        public virtual bool IsPickable()
        {
            return (this.mTimeSinceDrop > 0.8f);
        }
        
        public virtual void Update()
        {
            // The timer counts only once dropped, and only while the object is active.
            if (this.mTimeSinceDrop >= 0)
            {
                this.mTimeSinceDrop = (this.mTimeSinceDrop + UnityEngine.Time.deltaTime);
            }
            if ((this.mReady && (this.mBanner.hidden == false)))
            {
                UnityEngine.Vector3 screenPos = CameraMove.WorldToScreenPoint(this.transform.position);
                screenPos.y = (screenPos.y - UnityEngine.Screen.height);
                // Same screen-height shift as other banners, plus the scaled offset to lift the
                // banner above the rune.
                screenPos.y = (screenPos.y + this.mYOffset);
                screenPos.z = this.mBanner.position.z;
                this.mBanner.position = screenPos;
            }
        }
        
        public virtual bool IsActive()
        {
            return (this.mBanner.hidden == false);
        }
        
        public virtual void onBannerButton()
        {
            // The pickup effect is spawned only if the rune is active; a bought rune that was
            // never dropped gets no effect.
            if ((this.gameObject.active))
            {
                var prefab = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("RuneEffectPickup")));
                var effect = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(prefab)));
                effect.AddComponent(typeof(SelfPurge));
                Common.ObjectAttach(this.gameObject, effect);
            }
            // Reactivated so the self-purge components enabled below can run.
            this.gameObject.SetActiveRecursively(true);
            Audio.Play(Audio.gRuneGot);
            this.mBanner.hidden = true;
            // Completion runs before the model is destroyed, and the area clears its own rune
            // reference there.
            this.mMyArea.WorkComplete();
            UnityEngine.Object.Destroy(this.mRuneModel);
            ((TimerSelfPurge)(this.mEffectRoot.GetComponent(typeof(TimerSelfPurge)))).enabled = true;
            ((SelfPurge)(this.GetComponent(typeof(SelfPurge)))).enabled = true;
            var runeCount = Prefs.GetInt("masterofrunes", 0);
            runeCount++;
            Prefs.SetInt("masterofrunes", runeCount);
            if ((runeCount <= 1000))
            {
                // Integer division: 15 runes report 1 and 1000 runes report 100; counts above 1000
                // are not reported.
                GameCenterBinding.reportAchievement("masterofrunes", (runeCount / 10));
            }
        }
        
        public virtual void OnTriggerStay(UnityEngine.Collider aObject)
        {
            if (((this.mBanner.hidden == false) 
                        && ((aObject.gameObject.layer == Layer.Soul) 
                        && (this.IsPickable() && this.mRuneModel))))
            {
                this.onBannerButton();
            }
        }
        
        public virtual void Main()
        {
        }
    }
