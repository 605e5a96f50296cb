/*
 * Moves one object particle with a speed and spin picked at random in Start, each axis drawn
 * between its min and max.
 */
using UnityEngine;

namespace Quavelia.PostPoners.Tools
{
    public class ObjParticle : MonoBehaviour
    {
        public Vector3 minVelocity;
        public Vector3 maxVelocity;
        public Vector3 minRotationVelocity;
        public Vector3 maxRotationVelocity;
        public Vector3 startScale;
        public Vector3 endScale;
        public float lifeTime = 2f;

        private float time;
        private Vector3 velocity;
        private Vector3 rotationVelocity;

        private void Start()
        {
            InitParticle();
        }

        private void InitParticle()
        {
            time = 0;
            velocity = new Vector3(Random.Range(minVelocity.x, maxVelocity.x), Random.Range(minVelocity.y, maxVelocity.y), Random.Range(minVelocity.z, maxVelocity.z));
            rotationVelocity = new Vector3(Random.Range(minRotationVelocity.x, maxRotationVelocity.x), Random.Range(minRotationVelocity.y, maxRotationVelocity.y), Random.Range(minRotationVelocity.z, maxRotationVelocity.z));
        }

        /// <summary>
        /// Advances one frame and returns false once lifeTime has passed; ObjParticleSystem calls
        /// it every frame and destroys the particle on false. Example: with lifeTime 2, after 1
        /// second the scale is halfway from startScale to endScale.
        /// </summary>
        public bool UpdateParticles()
        {
            time += Time.deltaTime;
            transform.localScale = Vector3.Lerp(startScale, endScale, time / lifeTime);
            transform.position += velocity * Time.deltaTime;
            // rotationVelocity is in degrees per second, added onto the current Euler angles.
            transform.rotation = Quaternion.Euler(rotationVelocity * Time.deltaTime + transform.eulerAngles);
            return time < lifeTime;
        }
    }
}
