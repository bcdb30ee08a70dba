/*
 * Spins its GameObject around its own Y axis every frame at ratationSpeed degrees per second,
 * scaled by Time.deltaTime so speed is independent of frame rate.
 */
using UnityEngine;

namespace Assets.Source.GarageSystem
{
    public class GarageRotator : MonoBehaviour
    {
        Transform owner;
        public float ratationSpeed = 5f;
        float time;
        Vector3 rotationDir = Vector3.zero;

        public void Start()
        {
            owner = transform;
        }
        public void Update()
        {
            autoRotate();
        }

        void autoRotate()
        {
            time = Time.deltaTime;

            rotationDir = new Vector3(0, time * ratationSpeed, 0);
            owner.Rotate(rotationDir, Space.Self);
        }
    }
}
