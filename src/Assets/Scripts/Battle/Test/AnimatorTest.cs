/*
 * Caches the Animator on start. On each left-button release it times an empty loop of 100000
 * iterations with DateTime.Now and logs the elapsed milliseconds.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Battle.Test
{
    public class AnimatorTest : MonoBehaviour
    {
        private Animator ani;

        void Start ()
        {
            ani = GetComponent<Animator>();
        }

        private void OnGUI()
        {
        }

        // Update is called once per frame
        private void Update () {
            // GetMouseButtonUp(0) is true only on the frame the left button is released.
            if (Input.GetMouseButtonUp(0))
            {
                DateTime date = DateTime.Now;
                for (int i = 0; i < 100000; i++)
                {
                }
                Debug.Log((DateTime.Now - date).TotalMilliseconds);
            }
        }
    }
}
