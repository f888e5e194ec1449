/*
 * Plays a three-part death explosion. On the first Update that runs while time is not paused, it
 * starts exp1's emitter at once and asks Tools.Invoke to start exp2 and exp3 after waitTime2 and
 * waitTime3 seconds.
 */
using UnityEngine;

public class MonsterDeathExplosion : MonoBehaviour {
        public GameObject exp1;
        public GameObject exp2;
        public GameObject exp3;
        public float waitTime2;
        public float waitTime3;
        
        bool acticated;
        
        void Start () {
        
        }
        
        void Update () {
                // Returning while paused delays the whole sequence until time resumes.
                if (Time.timeScale == 0) {
                        return;
                }
                if (!acticated) {
                        Exp1 ();
                        Tools.Invoke ("Exp2", waitTime2, gameObject);
                        Tools.Invoke ("Exp3", waitTime3, gameObject);
                        // The flag keeps the sequence from restarting on later frames.
                        acticated = true;
                }
                
        }
        
        public void Exp1 () {
                exp1.particleEmitter.emit = true;
        }
        
        public void Exp2 () {
                exp2.particleEmitter.emit = true;
        }
        
        public void Exp3 () {
                exp3.particleEmitter.emit = true;
        }
}
