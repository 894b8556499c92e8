/*
 * Holds fixed physics layer numbers and bitmasks built from them for raycasts and collision
 * queries; a mask sets bit 1 << layer for each included layer.
 */
using UnityEngine;

[System.Serializable]
public class Layer : MonoBehaviour
{
    public static int Ground = 8;
    public static int Swamp = 20;
    public static int Wall = 14;
    public static int WallObject = 12;
    public static int BallWall = 29;
    public static int Enemy = 11;
    public static int Destructable = 19;
    public static int Soul = 17;
    public static int Ball = 10;
    public static int FastBall = 15;
    public static int LittleEnemy = 30;
    public static int SpecialEnemy = 31;
    public static int JustPlayer = 21;
    public static int EnemyMask = 1 << Layer.Enemy;
    public static int GroundMask = 1 << Layer.Ground;
    public static int WallMask = 1 << Layer.Wall;
    public static int BallWallMask = 1 << Layer.BallWall;
    /// <summary>
    /// Masks are ORed, so LandMask = 256 | 1048576 = 1048832, which matches the ground and swamp
    /// layers.
    /// </summary>
    public static int LandMask = 1 << Layer.Ground | 1 << Layer.Swamp;
    public static int ShadowMask = 1 << Layer.Ground | 1 << Layer.Swamp | 1 << Layer.Wall;
    /// <summary>
    /// Covers both kinds of enemy, destructables and walls.
    /// </summary>
    public static int ThunderMask = 1 << Layer.Enemy | 1 << Layer.LittleEnemy | 1 << Layer.Destructable | 1 << Layer.Wall;

    public virtual void Main()
    {
    }
}
