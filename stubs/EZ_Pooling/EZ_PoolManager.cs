// Stand-in for EZ Pooling (EZ_Pooling.EZ_PoolManager), written for this project: one free list per
// prefab; Spawn reuses a despawned instance or clones the prefab, Despawn deactivates for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace EZ_Pooling
{
    public static class EZ_PoolManager
    {
        static readonly Dictionary<Transform, List<Transform>> free = new Dictionary<Transform, List<Transform>>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>(ReferenceEqualityComparer.Instance);

        public static Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            Transform t = null;
            if (free.TryGetValue(prefab, out List<Transform> list))
            {
                list.RemoveAll(x => x == null); // destroyed instances are dropped
                if (list.Count > 0) { t = list[list.Count - 1]; list.RemoveAt(list.Count - 1); }
            }
            if (t == null)
            {
                foreach (Transform gone in new List<Transform>(prefabOf.Keys))
                    if (gone == null) prefabOf.Remove(gone);
                t = Object.Instantiate(prefab, pos, rot);
                prefabOf[t] = prefab;
            }
            t.position = pos;
            t.rotation = rot;
            t.gameObject.SetActive(true);
            t.SendMessage("OnSpawned", null, SendMessageOptions.DontRequireReceiver);
            return t;
        }

        public static void Despawn(Transform instance)
        {
            instance.SendMessage("OnDespawned", null, SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
            if (!prefabOf.TryGetValue(instance, out Transform prefab)) return; // not from the pool: just deactivated
            if (!free.TryGetValue(prefab, out List<Transform> list)) free[prefab] = list = new List<Transform>();
            if (!list.Contains(instance)) list.Add(instance);
        }
    }
}
