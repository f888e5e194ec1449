/*
 * Spawns ink and dust effect prefabs at this object's position whenever the object held in
 * GameHandler.instance.max touches it, whether as a trigger or as a solid collider. Start runs a
 * one-time spawn, gated by a flag on GameHandler that is shared across all instances. Either
 * prefab may be left unset; a null one is skipped.
 */
using UnityEngine;

public class InkParticleScript : MonoBehaviour {

        public GameObject particleSystem;
        public GameObject dustParticleSystem;
        
        
        public int minCollisionVelocity;
        
        /// <summary>
        /// Only the first instance ever spawns this, since inkPickupMade is global. The spawned
        /// effects are destroyed in the same frame they are made.
        /// </summary>
        void Start () {
                // Setting the flag before spawning means every later Start skips this block for as
                // long as the flag stays true.
                if (!GameHandler.instance.inkPickupMade) {
                        GameHandler.instance.inkPickupMade = true;
                        if (particleSystem != null) {
                                GameObject rain = (GameObject)Instantiate (particleSystem, transform.position, transform.rotation);
                                Destroy (rain);
                        }
                        if (dustParticleSystem != null) {
                                GameObject rain2 = (GameObject)Instantiate (dustParticleSystem, transform.position, transform.rotation);
                                Destroy (rain2);
                        }
                }
        }
        
        void OnTriggerEnter (Collider other) {
        
                // Effects spawned here are not destroyed and there is no cooldown, so each new
                // contact by max adds another pair.
                if (other.gameObject == GameHandler.instance.max) {
                        if (particleSystem != null) {
                                Instantiate (particleSystem, transform.position, transform.rotation);
                        }
                        if (dustParticleSystem != null) {
                                Instantiate (dustParticleSystem, transform.position, transform.rotation);
                        }
                }
                
        }
        
        void OnCollisionEnter (Collision other) {
        
                // Same spawn as in OnTriggerEnter, for the case where this object's collider is
                // not a trigger.
                if (other.gameObject == GameHandler.instance.max) {
                        if (particleSystem != null) {
                                Instantiate (particleSystem, transform.position, transform.rotation);
                        }
                        if (dustParticleSystem != null) {
                                Instantiate (dustParticleSystem, transform.position, transform.rotation);
                        }
                }
                
        }
}
