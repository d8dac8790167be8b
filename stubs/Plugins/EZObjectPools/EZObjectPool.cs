// Working replacement of the EZ Object Pools pool component, written for this project from its callers:
// a named pool of clones of Template, made as they are asked for (the pools here grow as needed) and handed out
// inactive-to-active at a given position and rotation.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public GameObject Template;
        public string PoolName;
        public bool AutoResize;

        private readonly List<GameObject> objects = new List<GameObject>();

        // The clone is made inactive, so it runs no Awake/OnEnable until it is handed out.
        private GameObject MakeObject()
        {
            if (Template == null) return null;
            bool old = Template.activeSelf;
            Template.SetActive(false);
            GameObject obj = Instantiate(Template, transform);
            Template.SetActive(old);
            objects.Add(obj);
            return obj;
        }

        public bool TryGetNextObject(Vector3 pos, Quaternion rot, out GameObject obj)
        {
            obj = null;
            objects.RemoveAll(o => o == null);
            for (int i = 0; i < objects.Count; i++)
                if (!objects[i].activeSelf) { obj = objects[i]; break; }
            if (obj == null && AutoResize)
                obj = MakeObject();
            if (obj == null) return false;
            obj.transform.position = pos;
            obj.transform.rotation = rot;
            obj.SetActive(true);
            return true;
        }
    }
}
