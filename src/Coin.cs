/*
 * Spawns collectible coins and runs each coin's life as a small state machine. Drop turns an
 * amount into coins of one type or mixed types, parents them under a MovingObject root or a shared
 * Coins object, and is gated by the global gDropRate. A coin slides out while its appear animation
 * plays and then lies on the ground; after Pickup it flies to the ball, where its value is added.
 * The pickup count can lower gDropRate for later drops. Steal makes a coin fly from the ball into
 * an enemy instead, falling back to the ball if the enemy is gone.
 */
using UnityEngine;

[System.Serializable]
public class Coin : MonoBehaviour
{
	/// <summary>
	/// Shared parent for coins that have no MovingObject root; GetRoot finds or creates it on first
	/// need.
	/// </summary>
	[System.NonSerialized] static public GameObject gCoins;
    GameObject mThief;
    public GameObject mPrefab;
    public Renderer mRenderer;
    public float mLifeTime;
    public float mSpeed;
    /// <summary>
    /// Horizontal velocity in units per second, applied only while the appear animation plays.
    /// </summary>
    public Vector3 mSlideVec;
    /// <summary>
    /// State 4, flying into a thief, is set only by Steal.
    /// </summary>
    public int mState; // 0 is falling down, 1 is on ground, 2 is pickeedup
    /// <summary>
    /// Chance that a Drop call spawns anything: 1 means every call, and it falls to 0.1 once
    /// pickups pass the level's cap.
    /// </summary>
    [System.NonSerialized] static public float gDropRate = 1;
    public GameObject mEffect;
    //  types
    public CoinType mType = CoinType.BRONZE;

    //  looted from defeated enemy
    static public void LuckyDrop(GameObject aObject)
    {
        //  lucky drop?
        int rand = Random.Range(0, 100);
        // Passes exactly one gold coin's value, so Drop makes one gold coin.
        if (rand < GameConfig.gGoldCoinPrecent)
            Drop(aObject, GameConfig.gGoldCoinValue, CoinType.GOLD);
    }
    // drop coins near specific object
    static public void Drop(GameObject aObject, int aNum, CoinType aType)
    {
        // Random.value lies within 0 to 1, so a rate of 1 never returns here; at 0.1 about nine
        // calls in ten do.
        if (Random.value > gDropRate) 
        	return;
        if ( aNum == 0) return;
        
        
        GameObject root = GetRoot(aObject);
        
        int i;
        GameObject go = null;
        // The else below pairs with the CHANGED test. GOLD makes aNum / gGoldCoinValue coins and
        // drops the remainder, other single types make aNum coins, and CHANGED splits aNum into
        // mixed coins.
        if ( aType != CoinType.CHANGED)
        if (aType == CoinType.GOLD)
        {
            
            int count = aNum / GameConfig.gGoldCoinValue;
            for (i = 0; i < count; i++) go = CreateCoin(aType, root.transform, aObject.transform.position);
        }
        else
        {
        
        for (i = 0; i < aNum; i++) go = CreateCoin(aType, root.transform, aObject.transform.position);
        }else
        { // new thiks...
             // Greedy split: gold first, but only when Random.value exceeds 0.3 (about 70 percent
             // of calls), then silver, then bronze for the rest. With gold worth 10 and silver
             // worth 5, 27 becomes two gold, one silver and two bronze; when gold is skipped it
             // becomes five silver and two bronze.
             int value = aNum;
             if (Random.value > 0.3f)
             while ( value >= GameConfig.gGoldCoinValue) {
                 go = CreateCoin(CoinType.GOLD, root.transform, aObject.transform.position);
                 value -= GameConfig.gGoldCoinValue;
             }
            
            while ( value >= GameConfig.gSilverCoinValue) {
                 go = CreateCoin(CoinType.SILVER, root.transform, aObject.transform.position);
                 value -= GameConfig.gSilverCoinValue;
             }
             
             for (i = 0; i < value; i++) go = CreateCoin(CoinType.BRONZE, root.transform, aObject.transform.position);
            
        }
    }
    
    // optional root by non-root object
    static GameObject GetRoot(GameObject aObject)
    {
        // Coins under a root carrying MovingObject are parented to that root so they move with it;
        // all others go under the shared Coins object.
        GameObject root = null;

        // optional root
        if (aObject.transform.root != aObject && aObject.transform.root.gameObject.GetComponent(typeof(MovingObject)))
            root = aObject.transform.root.gameObject;

        //  default root
        if (!gCoins)
        {
            gCoins = GameObject.Find("Coins");
            if (!gCoins)
            {
                gCoins = new GameObject("Coins");
                gCoins.transform.localPosition = Vector3.zero;
                gCoins.transform.localRotation = Quaternion.identity;
            }
        }

        //  favor optional
        if (root == null)
            root = gCoins;

        return root;
    }

    static GameObject CreateCoin(CoinType aType, Transform aRootTr, Vector3 aPos)
    {
        // Types with no branch here, such as CHANGED, create nothing and return null. A new coin
        // is parented first, then placed at aPos in world space with a random turn about the
        // vertical; potions are raised 3.5 units.
        GameObject go = null;

        if (aType == CoinType.BRONZE)
            go = Instantiate(Game.The.mCoinCopper) as GameObject;
        if (aType == CoinType.SILVER)
            go = Instantiate(Game.The.mCoinSilver) as GameObject;
        if (aType == CoinType.GOLD)
            go = Instantiate(Game.The.mCoinGold) as GameObject;
        if (aType == CoinType.BLOOD){
        	aPos.y += 3.5f;
            go = Instantiate(Game.The.mCoinPotion) as GameObject;
            }
        if (go)
        {
            go.transform.parent = aRootTr;
            go.transform.position = aPos;
            go.transform.Rotate(0, Random.Range(0, 360), 0);
        }
       
        return go;
    }

    //  throw a coin at smashball
    static public void Steal(GameObject aObject)
    {
        // Starts a copper coin at the ball in state 4 so Update flies it into aObject, and lowers
        // the pickup counter by one.
        GameObject go = Instantiate(Game.The.mCoinCopper) as GameObject;
        go.transform.position = Smashball.The.GetBallPosition();
        go.transform.Rotate(0, Random.Range(0, 360), 0);

        // The Coin script is looked up in children, and Update always moves mPrefab rather than
        // this object's own transform.
        Coin coin = (Coin)go.GetComponentInChildren(typeof(Coin));
        coin.mState = 4;   // thief
        coin.mThief = aObject;
        coin.gameObject.layer = 22;

        go.layer = 22;

        LevelStatistics.gCoinPickupCntr--;
    }

    public void Start()
    {
        if (mState == 0)
        {
            if ( mType != CoinType.BLOOD && animation )
			{	// animation is not ready while loading by instantiate
            	animation["appear"].speed = 1.4f;
            	animation.CrossFade("appear");
			}
            mSpeed = 0;
            // A random point inside the unit circle, scaled by 1 to 2 and then by 3.6, gives a
            // horizontal slide speed of up to 7.2 units per second.
            Vector2 slide = Random.insideUnitCircle * (1.0f + Random.value);
            mSlideVec.x = slide.x * 3.6f;
            mSlideVec.y = 0;
            mSlideVec.z = slide.y * 3.6f;
        }
        if (mState == 4)
        {
            if (animation) animation.Play("idle");
            mSpeed = 0;
        }

        mLifeTime = 0;
    }
    public void Update()
    {
        switch (mState)
        {
            case 0: // falling down
            	
                // Potions skip the slide and go straight to lying on the ground.
                if (mType == CoinType.BLOOD)
                {
                    mState = 1;
           			if ( animation) animation.CrossFade("idle");
                	break;
                }
                if ( animation && animation.IsPlaying("appear")) 
                	mPrefab.transform.position += (mSlideVec * Time.deltaTime);
                else{
                	if ( animation) animation.CrossFade("idle");
                    mState = 1;
                }
                break;

            case 1: //  lying on ground

                mLifeTime += Time.deltaTime;

                // After 7 seconds the coin is removed, but only while it is not rendered and on
                // updates where Game.gOptimizer is a multiple of 10; otherwise it keeps waiting.
                if (mLifeTime > 7.0f)
                {
                    //  dissapear
                    if (Game.gOptimizer % 10 == 0 && !mRenderer.isVisible)
                        Destroy(mPrefab);

                    break;
                }

                break;
            case 2: // goint to smashball

                // If the ball is gone or dead mid-flight, the coin falls back to state 1 and can
                // be picked up again.
                if (!Smashball.The || Smashball.mHealth <= 0)
                {
                    mState = 1;
                    break;
                }

                Vector3 toTarget = Smashball.The.GetBallPosition() - mPrefab.transform.position;
                // Speed grows 0.04 units per frame, not scaled by deltaTime. Arrival is declared
                // when the gap is under one step: after 10 frames the speed is 0.4, so any gap
                // under 0.4 counts as inserted.
                mSpeed += 0.04f;
                mPrefab.transform.position += (toTarget.normalized * mSpeed);

                //  inserted?
                if (toTarget.magnitude < mSpeed)
                {
                    //  add coin
                    int coinValue = 0;
                    if (mType == CoinType.BRONZE) coinValue = 1;
                    if (mType == CoinType.SILVER) coinValue = GameConfig.gSilverCoinValue;
                    if (mType == CoinType.GOLD) coinValue = GameConfig.gGoldCoinValue;
					if ( mType == CoinType.BLOOD)
					{
						Audio.PlayVolume("heal", 0.75f);
						coinValue = GameConfig.gBloodCoinValue;
						//  auto heal?
						if ( GameConfig.gBloodCoinHealing != 0)
						{
							Smashball.The.HealPercent( GameConfig.gBloodCoinHealing);
							GuiHandler.The.RefreshHealthBar(Smashball.mHealth);
						}
					}
					
                    Smashball.AddCoin(coinValue);
                    LevelStatistics.gCoinPickupCntr += coinValue;
                    // too much coins, drop rate is decreased
                    if ( GamePriceConfig.gActualLevel != null)
                    if ( GamePriceConfig.gActualLevel.mMaxCoinDrop != 0)
                    if (LevelStatistics.gCoinPickupCntr > GamePriceConfig.gActualLevel.mMaxCoinDrop)
                    {
                    	Coin.gDropRate = 0.1f;
                    	Debug.Log("coin drop dropped to " + Coin.gDropRate);
                    }
                    //  wipe out coin
                    Destroy(mPrefab);
                }
                break;
            case 4: // falling in monster belly

                // If the thief is destroyed, the coin flies to the ball instead and counts as a
                // normal pickup.
                if (mThief == null)
                {
                    mState = 2;
                    break;
                }
                toTarget = mThief.transform.position - mPrefab.transform.position;
                mSpeed += 0.03f;
                mPrefab.transform.position += (toTarget.normalized * mSpeed);
                if (toTarget.magnitude < mSpeed)
                {
                	// Expects an EnemyLarva on the thief, whose mCoinDrop grows by one for each
                	// coin swallowed.
                	mPrefab.transform.position = mThief.transform.position;
                    ((EnemyLarva)mThief.GetComponent(typeof(EnemyLarva))).mCoinDrop += 1;
                    Destroy(mPrefab);
                }
                break;
        }
    }

    public void Pickup()
    {
        // Only a coin lying on the ground can be collected; falling, flying and stolen coins
        // ignore the call.
        if (mState == 1) mState = 2;
    }
}
