/*
 * Keeps per-type pools of enemy GameObjects behind a static instance set in Awake. RegisterSpawn
 * reads a spawn prefab's enemy type and, when that type's pool is empty, starts the Produce
 * coroutine. Produce instantiates a batch below the current checkpoint and hibernates each enemy.
 * GetEnemy hands out the most recently pooled object of a type, and AddEnemy returns one to its
 * pool up to mMaxEnemyNumPerType. HasEnemy maps each type to its list count and serves both the
 * registration and return paths.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public class EnemyFactory : MonoBehaviour
{
	/// <summary>
	/// Awake assigns this, so callers need this component's Awake to have run first; a later
	/// instance's Awake overwrites it.
	/// </summary>
	[System.NonSerialized]
    public static EnemyFactory The;
    
	public int mGolemNum;
	public int mMudGolemNum;
	public int mSkeletonNum;
	public int mShieldSkeletonNum;
	public int mTCWarNum;
   
	public List<GameObject> mGolems = new List<GameObject>();
    public List<GameObject> mMudGolems = new List<GameObject>();
	public List<GameObject> mSnowGolems = new List<GameObject>();
    public List<GameObject> mTCWarriors = new List<GameObject>();
    public List<GameObject> mSnowTCWarriors = new List<GameObject>();
	public List<GameObject> mRopiSkeletons = new List<GameObject>();
	public List<GameObject> mSkeletons = new List<GameObject>();
    public List<GameObject> mShieldSkeletons = new List<GameObject>();
    
    /// <summary>
    /// Serves as both the batch size Produce makes per registered type and the pool cap AddEnemy
    /// enforces.
    /// </summary>
    public int mMaxEnemyNumPerType = 3;

	
	public virtual void Awake()
	{
	   The = this;
	}
   
	public virtual void RegisterSpawn( EnemySpawn aSpawn )
	{
	   // The spawn prefab must carry an EnemyBase; its mType picks the pool.
	   EnemyBase helperBase = ( EnemyBase )aSpawn.mPrefab.GetComponent( typeof ( EnemyBase ) );
       
	   int i = HasEnemy(helperBase.mType);
	   // Only a count of exactly 0 starts a batch; a type HasEnemy does not map gets -1 and
	   // produces nothing.
	   if(i == 0)
	   {
	      StartCoroutine( Produce(aSpawn.mPrefab, mMaxEnemyNumPerType));
	   }
	}
   
	public virtual IEnumerator Produce( GameObject aPrefab, int aNum )
	{
	   GameObject enemy = null;
	   EnemyBase  behav = null;
	   for( int i = 0; i < aNum; i++)
	   {
           enemy = (GameObject)(Instantiate(aPrefab));
           behav = (EnemyBase)(enemy.GetComponent( typeof ( EnemyBase ) ));
           behav.Init();
           // The rigidbody stays inactive from here until after the wait below, so the enemy is
           // initialised and moved with physics off.
           if(enemy.rigidbody)
             enemy.rigidbody.active = false;
           
           // With no current checkpoint, the enemy keeps the position Instantiate gave it.
           // Otherwise it goes 8 units below the checkpoint: a checkpoint at y = 12 gives y = 4.
           CheckPoint chekpoint = Game.The.GetActualCheckPoint();
           if(chekpoint)
           {
               Vector3 helper_pos = chekpoint.gameObject.transform.position;
               helper_pos.y -= 8.0f;
               enemy.transform.position = helper_pos;
               
           }

           // Each enemy yields for 0.2 s, so a batch of 3 takes about 0.6 s and its creation is
           // spread over several frames.
           yield return new WaitForSeconds(0.2f);
          
          if(enemy.rigidbody)
             enemy.rigidbody.active = true;
		   // Hibernate runs last, after physics is active again.
		   behav.Hibernate();
	   }	   
	}
   
	public virtual int HasEnemy( EnemyType aType )
	{
		// Returns the pool size, or -1 for a type with no pool; callers read -1 as an unsupported
		// type.
		switch ( aType )
		{
		  case EnemyType.CLAYGOLEM: return mGolems.Count;
	      case EnemyType.MUDGOLEM: return mMudGolems.Count; 
	      case EnemyType.TCWARRIOR: return mTCWarriors.Count;
	      case EnemyType.SHIELDSKELETON: return mShieldSkeletons.Count;
	      case EnemyType.SKELETON: return mSkeletons.Count;
	      case EnemyType.SKELETONROPI: return mRopiSkeletons.Count;
	      case EnemyType.SNOWGOLEM: return mSnowGolems.Count;
	      case EnemyType.SNOWTCWARRIOR: return mSnowTCWarriors.Count;
		}
		return -1;
	}
   
	public virtual GameObject GetEnemy( EnemyType aType )
	{
		GameObject helperObj = null;
		// Each case takes the last element, so every pool behaves as a stack. An empty pool or an
		// unlisted type returns null, and callers must check for it.
		switch ( aType )
		{
		  case EnemyType.CLAYGOLEM: 
		            if(mGolems.Count > 0)
		            {
		               helperObj = mGolems[mGolems.Count-1];
		               mGolems.Remove(helperObj);
		            }
			break;
	      case EnemyType.MUDGOLEM: 
		            if(mMudGolems.Count > 0)
		            {
		               helperObj = mMudGolems[mMudGolems.Count-1];
		               mMudGolems.Remove(helperObj);
		            }			
			break;
	      case EnemyType.TCWARRIOR: 
		            if(mTCWarriors.Count > 0)
		            {
		               helperObj = mTCWarriors[mTCWarriors.Count-1];
		               mTCWarriors.Remove(helperObj);
		            }		
			break;
	      case EnemyType.SHIELDSKELETON: 
		            if(mShieldSkeletons.Count > 0)
		            {
		               helperObj = mShieldSkeletons[mShieldSkeletons.Count-1];
		               mShieldSkeletons.Remove(helperObj);
		            }		
			break;
	      case EnemyType.SKELETON: 
		            if(mSkeletons.Count > 0)
		            {
		               helperObj = mSkeletons[mSkeletons.Count-1];
		               mSkeletons.Remove(helperObj);
		            }		
			break;
	      case EnemyType.SKELETONROPI: 
		            if(mRopiSkeletons.Count > 0)
		            {
		               helperObj = mRopiSkeletons[mRopiSkeletons.Count-1];
		               mRopiSkeletons.Remove(helperObj);
		            }		
			break;
	      case EnemyType.SNOWGOLEM: 
		            if(mSnowGolems.Count > 0)
		            {
		               helperObj = mSnowGolems[mSnowGolems.Count-1];
		               mSnowGolems.Remove(helperObj);
		            }				
			break;
	      case EnemyType.SNOWTCWARRIOR: 
		            if(mSnowTCWarriors.Count > 0)
		            {
		               helperObj = mSnowTCWarriors[mSnowTCWarriors.Count-1];
		               mSnowTCWarriors.Remove(helperObj);
		            }			
			break;
		}
        return helperObj;
	}
	
	public virtual bool AddEnemy( EnemyBase aBase )
	{
       int helperInt = HasEnemy( aBase.mType);
       // With mMaxEnemyNumPerType at 3, counts 0 to 2 accept the enemy and a count of 3 refuses
       // it. On false, the object is not stored, and the caller still holds it.
       if(helperInt == -1 || helperInt >= mMaxEnemyNumPerType)
          return false;
       
	   switch ( aBase.mType )
		{
		  case EnemyType.CLAYGOLEM: 
		           mGolems.Add(aBase.gameObject);
			break;
	      case EnemyType.MUDGOLEM: 
                   mMudGolems.Add(aBase.gameObject);
			break;
	      case EnemyType.TCWARRIOR: 
                   mTCWarriors.Add(aBase.gameObject);
			break;
	      case EnemyType.SKELETON: 
                   mSkeletons.Add(aBase.gameObject);
			break;
	      case EnemyType.SHIELDSKELETON: 
                   mShieldSkeletons.Add(aBase.gameObject);
			break;
	      case EnemyType.SKELETONROPI: 
                   mRopiSkeletons.Add(aBase.gameObject);
			break;
	      case EnemyType.SNOWGOLEM: 
                   mSnowGolems.Add(aBase.gameObject);
			break;
	      case EnemyType.SNOWTCWARRIOR: 
                   mSnowTCWarriors.Add(aBase.gameObject);
			break;
          default:
              return false;
		}
        return true;
	}
   
	public virtual void OnDestroy()
	{
	   // Clears every slot so the pools keep no references to enemy objects, then lets Unity
	   // unload assets nothing references. The lists keep their length, now filled with nulls.
	   int i=0;
	   for(i=0;i<mGolems.Count;i++)
	      mGolems[i] = null;
	    for(i=0;i<mMudGolems.Count;i++)
	      mMudGolems[i] = null;
	    for(i=0;i<mSkeletons.Count;i++)
	      mSkeletons[i] = null;
	    for(i=0;i<mShieldSkeletons.Count;i++)
	      mShieldSkeletons[i] = null;
	    for(i=0;i<mTCWarriors.Count;i++)
	      mTCWarriors[i] = null;
	    for(i=0;i<mRopiSkeletons.Count;i++)
	      mRopiSkeletons[i] = null;
	    for(i=0;i<mSnowGolems.Count;i++)
	      mSnowGolems[i] = null;
	    for(i=0;i<mSnowTCWarriors.Count;i++)
		  mSnowTCWarriors[i] = null;
	    Resources.UnloadUnusedAssets();
	}
	
	public virtual void Main(){}
}
