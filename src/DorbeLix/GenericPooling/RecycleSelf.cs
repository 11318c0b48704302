/*
 * Calls Recycle on its own object a set delay after each enable.
 */
using System.Collections;
using UnityEngine;

namespace DorbeLix.GenericPooling
{
    public class RecycleSelf : MonoBehaviour
    {
        public float recycleDelay = 2f;

        private void OnEnable()
        {
            StartCoroutine(DelayAndRecycle(recycleDelay));
        }

        private void OnDisable()
        {
            // Cancels the pending delay, so an object that was turned off early is not recycled
            // later by an old timer.
            StopAllCoroutines();
        }

        private IEnumerator DelayAndRecycle(float t)
        {
            yield return new WaitForSeconds(t);
            this.gameObject.Recycle();
        }
    }
}
