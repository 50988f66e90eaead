/*
 * Base for repeated proximity scans. Initialize stores the owner and its Eye and creates a
 * fixed-size collider buffer and a result list, so it must run before Update. Each Update gathers
 * the colliders in a sphere around the eye and keeps those a subclass accepts through IsValid. It
 * then passes that list to Process.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lorvevo
{
    [System.Serializable]
    public abstract class ColliderQuery
    {

        [SerializeField]
        private bool enabled = true;
        [SerializeField]
        private int capacity = 16;
        [SerializeField]
        private LayerMask primaryMask = 0;
        private Collider[] colliders;
        public Vector3 VisionOffset = Vector3.zero;


        public GameObject self { get; private set; }
        public Eye eye { get; private set; }
        public List<GameObject> objList { get; private set; }

        public void Initialize(GameObject self, Eye eye)
        {
            this.self = self;
            this.eye = eye;

            colliders = new Collider[capacity];
            objList = new List<GameObject>();
        }
        public void Update()
        {
            if (eye == null)
            {
                Debug.LogError("Eye is null... Vision is Disabled!");
                return;
            }

            // The same list is reused, so Process receives only this scan's matches.
            objList.Clear();
            int resultCount = Physics.OverlapSphereNonAlloc(eye.Position + VisionOffset, eye.visionRange, colliders, primaryMask);
            for (int i = 0; i < resultCount; i++)
            {
                Collider col = colliders[i];
                if (IsValid(col))
                {
                    objList.Add(col.gameObject);
                }
            }

            Process(objList);
        }

        public bool IsEnabled
        {
            get
            {
                return enabled;
            }

        }

        public abstract bool IsValid(Collider col);
        public abstract void Process(List<GameObject> list);
    }
}
