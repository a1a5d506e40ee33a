// Stand-in for EZObjectPools' EZObjectPool: hidden clones of a template kept as children.
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public GameObject template;
        public int poolSize;
        // Makes one more clone when every one is in use.
        public bool autoResize;

        // Each clone wakes active, then hides, so a script's first OnDisable comes from the pool.
        void Awake()
        {
            for (int i = 0; i < poolSize; i++)
            {
                MakeObject();
            }
        }

        GameObject MakeObject()
        {
            GameObject g = Instantiate(template, transform);
            g.SetActive(false);
            return g;
        }

        public bool TryGetNextObject(Vector3 pos, Quaternion rot)
        {
            GameObject obj;
            return TryGetNextObject(pos, rot, out obj);
        }

        /// <summary>
        /// Places and shows the first hidden clone; false (obj null) when none is free and the
        /// pool does not grow.
        /// </summary>
        public bool TryGetNextObject(Vector3 pos, Quaternion rot, out GameObject obj)
        {
            obj = null;
            foreach (Transform t in transform)
            {
                if (!t.gameObject.activeSelf)
                {
                    obj = t.gameObject;
                    break;
                }
            }
            if (obj == null)
            {
                if (!autoResize)
                {
                    return false;
                }
                obj = MakeObject();
            }
            obj.transform.position = pos;
            obj.transform.rotation = rot;
            obj.SetActive(true);
            return true;
        }
    }
}
