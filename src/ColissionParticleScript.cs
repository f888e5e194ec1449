using UnityEngine;

public class ColissionParticleScript : MonoBehaviour {

        public GameObject particleSystem;
        
        // Minimum squared velocity required to trigger the particles
        public int minCollisionVelocity;
        
        void Start () {
        
        }
        
        void OnCollisionEnter (Collision collision) {
            
            // The value is compared with sqrMagnitude, so an entry of 25 means a speed of 5.
            if (collision.relativeVelocity.sqrMagnitude > minCollisionVelocity) {
                // One effect per contact point, so a single impact can spawn several effects.
                for (int i = 0; i < collision.contacts.Length; i++) {
                        ContactPoint point = collision.contacts[i];
                        
                        // Create a particle system at the place of the collision
                        Instantiate (particleSystem, point.point, Quaternion.AngleAxis (180, Vector3.forward));
                }
            }
            
        }
}
