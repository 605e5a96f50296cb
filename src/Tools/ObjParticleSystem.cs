using System.Collections.Generic;
using UnityEngine;

namespace Quavelia.PostPoners.Tools
{
    /// <summary>
    /// Handles all of the instantiated object particles
    /// </summary>
    public class ObjParticleSystem : MonoBehaviour
    {
        public ObjParticle prefab;

        private List<ObjParticle> particles = new List<ObjParticle>();

        /// <summary>
        /// Instantiates requested amount of particles at the object
        /// </summary>
        /// <param name="amount"></param>
        public void CreateParticles(int amount)
        {
            for (int i = 0; i < amount; i++)
            {
                // Spawned with no parent at this object's position, so particles then move in
                // world space independently.
                ObjParticle particle = Instantiate(prefab);
                particles.Add(particle);
                particle.transform.position = transform.position;
            }
        }

        /// <summary>
        /// Removes all instantiated particles instantly
        /// </summary>
        public void ClearAll()
        {
            // Also destroys particles that are still alive.
            for (int i = 0; i < particles.Count; i++)
            {
                Destroy(particles[i].gameObject);
            }
            particles.Clear();
        }

        // Update is called once per frame
        void Update()
        {
            UpdateParticles();
        }

        /// <summary>
        /// calls the update particles method
        /// </summary>
        private void UpdateParticles()
        {
            // Iterating backwards lets RemoveAt run without skipping the next element.
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                if (!particles[i].UpdateParticles())
                {
                    // Destroy before RemoveAt, because the list index is still needed to reach the
                    // object.
                    Destroy(particles[i].gameObject);
                    particles.RemoveAt(i);
                }
            }
        }
    }
}
