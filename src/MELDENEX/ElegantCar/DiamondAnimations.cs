/*
 * Plays a burst in which each child in turn flies to target and then hides; when the burst is done
 * the whole object deactivates itself, and each later enable shows the children again and restarts
 * the burst.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace MELDENEX.ElegantCar
{
    public class DiamondAnimations : MonoBehaviour
    {
        public Transform target;

        private Queue<Vector3> posQueue = new Queue<Vector3>();
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        private void OnEnable()
        {
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(true);
            }

            StartCoroutine("animate");
        }

        private void OnDisable()
        {

        }

        IEnumerator animate()
        {
            foreach (Transform child in this.transform)
            {
                // Start positions are queued in the same order the tweens start, and equal 0.5 s
                // tweens finish in that order, so each finished child dequeues its own start
                // position.
                posQueue.Enqueue(child.position);
                child.DOMove(target.position, 0.5f).onComplete = () =>
                {
                    child.gameObject.SetActive(false);
                    if (posQueue.Count > 0)
                    {
                        child.position = posQueue.Dequeue();
                    }
                };
                yield return new WaitForSeconds(0.1f);
            }

            // The last child started 0.1 s earlier, so this wait ends as its 0.5 s tween does.
            yield return new WaitForSeconds(0.4f);

            gameObject.SetActive(false);

        }
    }
}
