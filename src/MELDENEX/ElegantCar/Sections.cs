/*
 * Holds the section prefabs that CarSceneManager picks by 1-based id.
 */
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
        /// Context-menu tool: for each section it disables the root BoxCollider and gives each
        /// direct child whose name contains A or B a BoxCollider if it has none, logging each one
        /// it adds. Only direct children are visited, not deeper descendants.
        /// </summary>
        [ContextMenu("ShowVers")]
        public void Test1()
        {
            foreach (var section in sectionsList)
            {
                var collider = section.GetComponent<BoxCollider>();
                if (collider != null)
                {
                    collider.enabled = false;
                }
                foreach (Transform child in section.transform)
                {
                    if (child.gameObject.name.Contains("A") || child.gameObject.name.Contains("B"))
                    {
                        var childCollider = child.GetComponent<BoxCollider>();

                        if (childCollider == null)
                        {
                            child.gameObject.AddComponent<BoxCollider>();
                            Debug.Log(section.name + ":" + child.name);
                        }
                    }
                }
            }
        }

    }
}
