/*
 * Spins the object about axis in local space, at speed degrees per second scaled by frame time.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace fenladex.animation
{
    public class Rotator : MonoBehaviour
    {
        public Vector3 axis;

        public float speed;

        // Update is called once per frame
        void Update()
        {
            transform.Rotate(axis, speed*Time.deltaTime);
        }
    }
}
