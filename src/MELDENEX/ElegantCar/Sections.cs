using System.Collections.Generic;
using UnityEngine;

namespace MELDENEX.ElegantCar
{
    public class Sections : MonoBehaviour
    {
        public List<GameObject> sectionsList = new List<GameObject>();

        void Start()
        {



        }

        void Update()
        {
        }

        /// <summary>
        /// An editor-only helper. It disables each prefab's root BoxCollider and adds one to any
        /// child whose name contains "A" or "B" but has none, logging each addition.
        /// </summary>
        [ContextMenu("ShowVers")]
        public void Test1()
        {
            foreach (var VARIABLE in sectionsList)
            {
                var collider = VARIABLE.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    collider.enabled = false;
                }
                foreach (Transform VARIABLE1 in VARIABLE.transform)
                {
                    if (VARIABLE1.gameObject.name.Contains("A") || VARIABLE1.gameObject.name.Contains("B"))
                    {
                        var collider1 = VARIABLE1.GetComponent<BoxCollider>();

                        if (collider1 == null)
                        {
                            VARIABLE1.gameObject.AddComponent<BoxCollider>();
                            Debug.Log(VARIABLE.name + ":" + VARIABLE1.name);
                        }
                    }
                }
            }
        }

    }
}
