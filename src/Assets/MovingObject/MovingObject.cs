/*
 * Moves an object around a loop of waypoints at its own height, and carries the Smashball's prefab
 * while the ball rides on it. Start appends the starting position as the last waypoint, flattens
 * every waypoint to the object's height, and aims at the first one. Update accelerates the object
 * until its distance from the previous waypoint exceeds the current leg's length. It then brakes
 * to a stop and turns toward the next waypoint, wrapping around the list. The trigger callbacks
 * parent the prefab to this object on entry and unparent it on exit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MovingObject : MonoBehaviour {
    public List<GameObject> mWayPoints;
    public Vector3 mDir;
    public float mDeltaSpeed;
    public float mMaxSpeed;
    /// <summary>
    /// Squared length of the current leg. Braking starts once the squared distance from the
    /// previous waypoint passes it.
    /// </summary>
    public float mDistanceLimitSqr;

    /// <summary>
    /// 0 means accelerating and 1 means braking.
    /// </summary>
    private int mState;
    private float mSpeed;
    private int mTargetIndex;

    public MovingObject()
    {
        mWayPoints = new List<GameObject>();
    }

    public virtual void Start()
    {
        if (mMaxSpeed == 0)
            mMaxSpeed = 15f;
        if (mDeltaSpeed == 0)
            mDeltaSpeed = 0.2f;
        if (mWayPoints.Count == 0)
        {
            enabled = false;
            return;
        }
        GameObject startPointObject = new GameObject(gameObject.name + "_startpoint");
        startPointObject.transform.position = gameObject.transform.position;
        // The extra point closes the loop. With waypoints A and B the order becomes A, B, start,
        // and then wraps back to A.
        mWayPoints.Add(startPointObject);
        for (int i = 0; i < mWayPoints.Count; i++)
        {
            float height = gameObject.transform.position.y;
            var way = mWayPoints[i].transform.position;
            way.y = height;
            mWayPoints[i].transform.position = way;
        }
        mSpeed = 0;
        mTargetIndex = 0;
        mState = 0;
        mDir = mWayPoints[mTargetIndex].transform.position - gameObject.transform.position;
        // For the first leg, the previous index is the start point, which sits at the current
        // position. The limit is therefore the squared distance to the first waypoint.
        mDistanceLimitSqr = mDir.magnitude * mDir.magnitude;
        mDir.Normalize();
        gameObject.layer = Layer.JustPlayer;
    }

    public virtual void Update()
    {
        // The braking check runs only when Game.gOptimizer is a multiple of 3, so braking can
        // start a little late.
        if ((Game.gOptimizer % 3) == 0)
        {
            // Adding Count before the modulo keeps the index non-negative. With target 0 and 3
            // waypoints, this gives (0 - 1 + 3) % 3 = 2.
            int prevIndex = mTargetIndex - 1 + mWayPoints.Count;
            prevIndex %= mWayPoints.Count;
            float distanceToTargetSqr = (mWayPoints[prevIndex].transform.position - gameObject.transform.position).sqrMagnitude;
            if (distanceToTargetSqr > mDistanceLimitSqr)
                mState = 1;
        }
        if (mState == 0)
        {
            // Speed grows by mDeltaSpeed per Update call, not per second. With the defaults,
            // reaching 15 from 0 at 0.2 per call takes about 75 calls.
            if (mSpeed < mMaxSpeed)
                mSpeed += mDeltaSpeed;
            else
                mSpeed = mMaxSpeed;
        }
        else if (mState == 1)
        {
            // Braking starts only after the object has passed the leg length, so it stops beyond
            // the waypoint. The new direction is measured from the actual position, which steers
            // it back.
            if (mSpeed > 0.1f)
                mSpeed -= mDeltaSpeed;
            else
            {
                mSpeed = 0;
                mState = 0;
                Vector3 reached = mWayPoints[mTargetIndex].transform.position;
                mTargetIndex++;
                mTargetIndex %= mWayPoints.Count;
                mDir = mWayPoints[mTargetIndex].transform.position - gameObject.transform.position;
                // The next limit is measured from the waypoint just reached, not from where the
                // object stopped.
                mDistanceLimitSqr = (mWayPoints[mTargetIndex].transform.position - reached).sqrMagnitude;
                mDir.Normalize();
            }
        }
        // Unlike the speed changes, the displacement is scaled by frame time.
        gameObject.transform.position = gameObject.transform.position + (mDir * mSpeed * Time.deltaTime);
    }

    public virtual void OnTriggerEnter(Collider aObject)
    {
        if (aObject.gameObject.layer == Layer.Soul)
        {
            Debug.Log("ball attached to island!");
            Smashball.The.mMyPrefab.transform.parent = gameObject.transform;
            Smashball.The.mMovingGround = this;
        }
    }

    public virtual void OnTriggerExit(Collider aObject)
    {
        // The ball is only detached if this object is the one holding it, so leaving one island
        // does not undo entering another.
        if (aObject.gameObject.layer == Layer.Soul && Smashball.The.mMovingGround == this)
        {
            Debug.Log("ball detached");
            Smashball.The.mMyPrefab.transform.parent = null;
            Smashball.The.mMovingGround = null;
        }
    }
}
