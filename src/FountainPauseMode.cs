/*
 * Hides every particle-emitting object under this one while the game is paused and shows them
 * again on resume. Start collects the GameObjects of all ParticleEmitter components in the
 * hierarchy, this object's own included. Update flips them once per pause change, using the
 * deactivated flag to remember which state it last applied.
 */
using UnityEngine;

public class FountainPauseMode : MonoBehaviour {
    
    public GameObject [] gos;
    
    bool deactivated;
    
    void Start () {
        Component [] gokom = gameObject.GetComponentsInChildren (typeof(ParticleEmitter));
        gos = new GameObject[gokom.Length];
        for (int i = 0; i < gokom.Length; i++) {
            gos[i] = ((ParticleEmitter)gokom[i]).transform.gameObject;    
        }
    }  
      
        
        void Update () {
                if (Time.timeScale == 0 && !deactivated) {
                            for (int i = 0; i < gos.Length; i++) {
                                // Entries whose object has been destroyed compare equal to null
                                // and are skipped.
                                if (gos[i] != null) {
                                    gos[i].gameObject.active = false;
                                }
                            }
                    deactivated = true;
                }
                if (Time.timeScale != 0 && deactivated) {
                        for (int i = 0; i < gos.Length; i++) {
                                if (gos[i] != null) {
                                    gos[i].gameObject.active = true;
                                }
                            }
                    deactivated = false;
                }
        }
}
