/*
 * Supplies the transform and vision radius that ColliderQuery scans from. Position falls back to
 * the world origin when no transform is assigned.
 */
using System;
using UnityEngine;

namespace Lorvevo
{
    [System.Serializable]
    public class Eye
    {
        public Transform transform;
        public float visionRange = 35.0f;
        public float AngleTo(Vector3 dirVec)
        {
            return Vector3.Angle(transform.forward, dirVec);
        }
        public Vector3 Position
        {
            get
            {
                if (!transform)
                {
                    return Vector3.zero;
                }

                return transform.position;
            }
        }
    }
}
