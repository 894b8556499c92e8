using System;
using System.Collections.Generic;
[System.Serializable]
public class RuneArea : UnityEngine.MonoBehaviour
    {
        [System.NonSerialized]
        public static int mNumOfRunes;
        
        public UnityEngine.SphereCollider mCollider;
        
        public int mRuneIndex = -1;
        
        public List<UnityEngine.GameObject> mObjects;
        
        public EnemySpawn mSecureEnemySpawn;
        
        public Indicator mIndicator;
        
        public bool mRuneBuy = false;
        
        private RuneKeeper mKeeper;
        
        private Rune mTheRune;
        
        public RuneArea()
        {
            this.mObjects = new List<UnityEngine.GameObject>();
        }
        
        public virtual void Start()
        {
            if ((this.mRuneIndex == -1))
            {
                UnityEngine.Debug.Log(("Set valid rune index for area : " + this.gameObject.name));
                return;
            }
            if ((Game.The.mRuneAreasState[this.mRuneIndex] == 1))
            {
                this.gameObject.SetActiveRecursively(false);
                return;
            }
            UnityEngine.GameObject ej = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("RunePrefab", typeof(UnityEngine.GameObject))));
            UnityEngine.GameObject el = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(ej)));
            this.mTheRune = ((Rune)(el.GetComponent(typeof(Rune))));
            this.StartCoroutine(this.mTheRune.Setup(this));
            if ((this.mObjects.Count == 0))
            {
                this.GatherObjects();
            }
            this.SelectKeeper();
            mNumOfRunes++;
            Game.The.mActiveRuneAreas.Add(this);
        }
        
        public virtual bool IsKeeperBounded()
        {
            if ((this.mKeeper && this.mKeeper.gameObject))
            {
                if ((Game.The && Game.The.mArenaGame))
                {
                    EnemySpawn ee = ((EnemySpawn)(this.mKeeper.gameObject.GetComponent(typeof(EnemySpawn))));
                    if (ee)
                    {
                        if ((ee.mAttackwaves.Count > 0))
                        {
                            for (int v = 0; (v < ee.mAttackwaves.Count); v++)
                            {
                                if ((ee.mAttackwaves[v].mArenaLock && ee.mAttackwaves[v].mBound))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                AttackWaveBond en = ((AttackWaveBond)(this.mKeeper.gameObject.GetComponent(typeof(AttackWaveBond))));
                if ((en && en.mBound))
                {
                    return true;
                }
            }
            return false;
        }
        
        public virtual void Refresh()
        {
            this.mObjects.Clear();
            this.GatherObjects();
            this.SelectKeeper();
        }
        
        public virtual void GatherObjects()
        {
            this.mCollider.enabled = true;
            UnityEngine.Collider[] eh = UnityEngine.Physics.OverlapSphere(this.transform.position, this.mCollider.radius);
            for (int er = 0; (er < eh.Length); (er)++)
            {
                RuneKeeper eo = ((RuneKeeper)(eh[er].gameObject.GetComponent(typeof(RuneKeeper))));
                if ((((eh[er] != this.collider) 
                            && eo 
                            && (eo.IsRealRuneKeeper() == false)) 
                            && (eo.mPreventFromAreaAutoselect == false)))
                {
                    this.mObjects.Add(eh[er].gameObject);
                }
            }
            this.mCollider.enabled = false;
        }
        
        public virtual void SelectKeeper()
        {
            if ((this.mObjects.Count > 0))
            {
                var x = UnityEngine.Random.Range(0, this.mObjects.Count);
                this.mKeeper = ((RuneKeeper)(this.mObjects[x].GetComponent(typeof(RuneKeeper))));
                if ((!this.mKeeper || !this.mKeeper.gameObject))
                {
                    UnityEngine.Debug.Log(("rune keepr not found " + this.gameObject.name));
                    return;
                }
                this.mKeeper.SetRune(this.mTheRune);
                this.mIndicator.SetOwner(this.mKeeper.gameObject);
            }
            else
            {
                UnityEngine.Debug.Log("rune area is not valid!");
                this.mSecureEnemySpawn.enabled = true;
                this.mCollider.enabled = true;
                this.mCollider.radius = 50;
                this.mSecureEnemySpawn.SetRune(this.mTheRune);
                this.mObjects.Add(this.gameObject);
                this.mKeeper = ((RuneKeeper)(this.mObjects[0].GetComponent(typeof(RuneKeeper))));
                this.mKeeper.SetRune(this.mTheRune);
                UnityEngine.Debug.Log((((this.gameObject.name + " - self runekeeper : ")) + this.mKeeper.gameObject.name));
                this.mIndicator.SetOwner(this.mKeeper.gameObject);
            }
        }
        
        public virtual void RuneDrop()
        {
            if (this.mRuneBuy)
            {
                return;
            }
            if ((this.mIndicator && this.mTheRune))
            {
                this.mIndicator.SetOwner(this.mTheRune.gameObject);
            }
        }
        
        public virtual void WorkComplete()
        {
            this.mKeeper = null;
            this.mTheRune = null;
            Game.The.mActiveRuneAreas.Remove(this);
            this.mSecureEnemySpawn.enabled = false;
            this.mIndicator.enabled = false;
            if (this.gameObject.GetComponent(typeof(GuiHint))) UnityEngine.Object.Destroy(((GuiHint)(this.gameObject.GetComponent(typeof(GuiHint)))));
            this.gameObject.SetActiveRecursively(false);
            Game.The.PickupRune(this.mRuneIndex);
        }
        
        public virtual bool IsRuneDropped()
        {
            return ((this.mTheRune && (this.mTheRune.mTimeSinceDrop > 0)));
        }
        
        public virtual void BuyRune()
        {
            this.mTheRune.onBannerButton();
            this.mRuneBuy = true;
        }
        
        public virtual void Main()
        {
        }
    }
