/*
 * Sizes and colours a two-layer flame from one fireSize value, then keeps it flickering. Start
 * fits the killer object's box collider and transform to the flame height and configures the front
 * and back child particle emitters and animators. It then starts a chain in which
 * ChangeAnimatorForce sets a random upward force on both animators and asks Tools.Invoke to call
 * it again after 0.2 to activity seconds. Update switches the ps1 and ps2 objects off while time
 * is paused and back on otherwise.
 */
using UnityEngine;

public class FireParticleController : MonoBehaviour {
        private ParticleAnimator frontAnimator;
        private ParticleAnimator backAnimator;
        private ParticleEmitter frontEmitter;
        private ParticleEmitter backEmitter;
        public GameObject killer;
        private BoxCollider Bc;
        private Audio audioScript;

        
        public Color frontColor = Color.white;
        public Color backColor = Color.red;
        public GameObject ps1;
        public GameObject ps2;
        private bool isStarted;
        public float fireSize = 10f;
        public float maxForce = 50f;
        public float minForce = 10f;
        float randomXForce = 15;
        
        float activity = 2;
        
        void Start () {
                // Every size below uses 90% of the inspector value. With fireSize 10 this gives 9,
                // so the killer's y scale is 2.79, its local y is 4, the front particles are size
                // 9 and the back ones 8.1.
                fireSize *= 0.9f;
                audioScript = (Audio)GetComponent (typeof(Audio));
                Bc = (BoxCollider)killer.transform.GetComponent (typeof(BoxCollider));
                Bc.size = new Vector3 (6, 8, 10);
                killer.transform.localScale = new Vector3 (1, fireSize * 0.31f, 1);
                killer.transform.localPosition = new Vector3 (0, fireSize - 5, 0); 
                // The first two animators and emitters found in the children are taken as front
                // and back, so hierarchy order decides which is which, and at least two of each
                // must exist.
                Component [] animators = GetComponentsInChildren (typeof(ParticleAnimator));
                frontAnimator = (ParticleAnimator)animators [0];
                backAnimator = (ParticleAnimator)animators [1];
                Component [] emitters = GetComponentsInChildren (typeof(ParticleEmitter));                
                frontEmitter = (ParticleEmitter)emitters [0];
                backEmitter = (ParticleEmitter)emitters [1];
                
                frontEmitter.minSize = fireSize;
                frontEmitter.maxSize = fireSize;
                backEmitter.minSize = fireSize - fireSize * 0.1f;
                backEmitter.maxSize = fireSize - fireSize * 0.1f;
                
                // Back particles get more energy than front ones (1.62 against 1.35 for fireSize
                // 9), while both layers emit at the same rate of 2 × fireSize.
                frontEmitter.minEnergy = fireSize * 0.15f;
                frontEmitter.maxEnergy = fireSize * 0.15f;
                backEmitter.minEnergy = fireSize * 0.18f;
                backEmitter.maxEnergy = fireSize * 0.18f;
                
                frontEmitter.minEmission = fireSize * 2f;
                frontEmitter.maxEmission = fireSize * 2f;
                backEmitter.minEmission = fireSize * 2f;
                backEmitter.maxEmission = fireSize * 2f;
                
                Color [] colorAnimationFront = new Color[5];
                Color [] colorAnimationBack = new Color[5];
                
                // Front colours 0 and 1 keep the default all-zero Color, so front particles start
                // fully transparent and take frontColor for the last three steps; back particles
                // use backColor throughout.
                for (int i = 0; i < colorAnimationFront.Length; i++) {
                        if (i > 1) {
                                colorAnimationFront [i] = frontColor;
                        }
                        colorAnimationBack [i] = backColor;
                        
                }
                
                frontAnimator.colorAnimation = colorAnimationFront;
                backAnimator.colorAnimation = colorAnimationBack;
                Tools.Invoke ("ChangeAnimatorForce", Random.Range (0.2f, activity), gameObject);
                isStarted = true;
        }
        
        /// <summary>
        /// Unity calls OnEnable before Start, so on the first enable audioScript is still null and
        /// this returns, leaving Start to begin the force chain; later enables play the sound and
        /// schedule another call.
        /// </summary>
        void OnEnable () {
                if (audioScript == null)
                        return;
                audioScript.PlaySound ();
                Tools.Invoke ("ChangeAnimatorForce", Random.Range (0.2f, activity), gameObject);
                
        }
        
        public void ChangeAnimatorForce () {
        
                // Both layers get the same force so they sway together: x between -randomXForce
                // and randomXForce (±15), y between minForce and maxForce, and z zero.
                Vector3 pForce = new Vector3 (Random.Range (-randomXForce, randomXForce), Random.Range (minForce, maxForce), 0);
                frontAnimator.force = pForce;
                backAnimator.force = pForce;
                // Rescheduling itself keeps the flame's direction changing at random intervals for
                // as long as the chain keeps running.
                Tools.Invoke ("ChangeAnimatorForce", Random.Range (0.2f, activity), gameObject);
                
        }
        
        void Update () {
                // Checked every frame, so a pause or a resume is picked up on the next Update.
                if (Time.timeScale == 0) {
                        ps1.active = false;
                        ps2.active = false;
                } else {
                        ps1.active = true;
                        ps2.active = true;
                }
                
                
        }
}
