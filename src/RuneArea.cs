/*
 * Runs one rune area: on Start it skips areas whose saved state is 1, instantiates a Rune, gathers
 * nearby RuneKeepers within its sphere collider and hands the rune to a random one, pointing the
 * indicator at it. When the keeper drops the rune, RuneDrop points the indicator at the rune
 * instead. When the keeper loses it, Refresh re-gathers and reselects. With no candidates the area
 * itself becomes the keeper and enables its enemy spawn. WorkComplete, reached from the rune's
 * pickup, unregisters the area, switches it off and reports the index to Game.
 */
using System;
using System.Collections.Generic;
[System.Serializable]
public class RuneArea : UnityEngine.MonoBehaviour
    {
        [System.NonSerialized]
        public static int mNumOfRunes;
        
        public UnityEngine.SphereCollider mCollider;
        
        /// <summary>
        /// Must be set to a valid index into Game's rune state array; -1 makes Start log and do
        /// nothing.
        /// </summary>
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
            UnityEngine.GameObject prefab = ((UnityEngine.GameObject)(UnityEngine.Resources.Load("RunePrefab", typeof(UnityEngine.GameObject))));
            UnityEngine.GameObject runeObject = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(prefab)));
            this.mTheRune = ((Rune)(runeObject.GetComponent(typeof(Rune))));
            this.StartCoroutine(this.mTheRune.Setup(this));
            // A list filled in the inspector is kept; only an empty one is filled by the sphere
            // query.
            if ((this.mObjects.Count == 0))
            {
                this.GatherObjects();
            }
            this.SelectKeeper();
            mNumOfRunes++;
            Game.The.mActiveRuneAreas.Add(this);
        }
        
        /// <summary>
        /// True when the keeper is tied to an attack wave: in an arena game, any of its EnemySpawn
        /// waves that is both arena-locked and bound, or a bound AttackWaveBond on it.
        /// </summary>
        public virtual bool IsKeeperBounded()
        {
            if ((this.mKeeper && this.mKeeper.gameObject))
            {
                if ((Game.The && Game.The.mArenaGame))
                {
                    EnemySpawn spawn = ((EnemySpawn)(this.mKeeper.gameObject.GetComponent(typeof(EnemySpawn))));
                    if (spawn)
                    {
                        if ((spawn.mAttackwaves.Count > 0))
                        {
                            for (int i = 0; (i < spawn.mAttackwaves.Count); i++)
                            {
                                if ((spawn.mAttackwaves[i].mArenaLock && spawn.mAttackwaves[i].mBound))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                AttackWaveBond bond = ((AttackWaveBond)(this.mKeeper.gameObject.GetComponent(typeof(AttackWaveBond))));
                if ((bond && bond.mBound))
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
            // The area's own collider is switched on only for the query and is skipped in the loop
            // below.
            this.mCollider.enabled = true;
            UnityEngine.Collider[] colliders = UnityEngine.Physics.OverlapSphere(this.transform.position, this.mCollider.radius);
            for (int i = 0; (i < colliders.Length); (i)++)
            {
                RuneKeeper keeper = ((RuneKeeper)(colliders[i].gameObject.GetComponent(typeof(RuneKeeper))));
                // Candidates hold a RuneKeeper, are not already holding an undropped rune and have
                // not opted out; an object with several colliders is added once per collider,
                // raising its chance of being picked.
                if ((((colliders[i] != this.collider) 
                            && keeper 
                            && (keeper.IsRealRuneKeeper() == false)) 
                            && (keeper.mPreventFromAreaAutoselect == false)))
                {
                    this.mObjects.Add(colliders[i].gameObject);
                }
            }
            this.mCollider.enabled = false;
        }
        
        public virtual void SelectKeeper()
        {
            if ((this.mObjects.Count > 0))
            {
                // Integer Random.Range excludes the maximum, so every index from 0 to Count-1 is
                // possible.
                var index = UnityEngine.Random.Range(0, this.mObjects.Count);
                this.mKeeper = ((RuneKeeper)(this.mObjects[index].GetComponent(typeof(RuneKeeper))));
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
                // Fallback when no candidate is near: the area's enemy spawn is enabled, its
                // collider grows to radius 50, and the area's own RuneKeeper takes the rune.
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
            // After a purchase the indicator is no longer moved to the rune.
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
            // References are cleared before Game is told, and deactivation stops further Updates
            // on this area.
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
            // Exactly 0 right after Drop still reads false until the rune's next Update adds frame
            // time.
            return ((this.mTheRune && (this.mTheRune.mTimeSinceDrop > 0)));
        }
        
        public virtual void BuyRune()
        {
            // onBannerButton completes the area before mRuneBuy is set, so later Drop and RuneDrop
            // calls return early.
            this.mTheRune.onBannerButton();
            this.mRuneBuy = true;
        }
        
        public virtual void Main()
        {
        }
    }
