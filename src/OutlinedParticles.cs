/*
 * Draws each particle of this emitter with an outline by mirroring it into a second, fill emitter.
 * Every LateUpdate it tints this emitter's particles outlineColor, grows or shrinks them by their
 * energy, makes the fill copies outlineWidth smaller and writes both arrays back.
 */
using UnityEngine;

public class OutlinedParticles : MonoBehaviour {

        Particle[] fillParticles;
        Particle[] outlineParticles;
        public Color outlineColor;
        public Color fillColor;
        public float outlineWidth;
        public GameObject particleFill; 
        public float energyDivider = 0.5f;
        public float sizeInc = 0.5f;
        public float sizeDec = 0.5f;
        public bool useMaxVelocity;
        Vector3 pushVel;
        
        void LateUpdate () {
                if (Time.timeScale == 0) {
                        return;
                }
                fillParticles = particleEmitter.particles;
                outlineParticles = particleEmitter.particles;
        
        
                for (int i = 0; i < fillParticles.Length; i++) {
                        outlineParticles[i].color = outlineColor;
                        fillParticles[i].color = fillColor;
                        
                        
                        // Sizes change per frame, not per second: a particle with energy above
                        // energyDivider grows by sizeInc each frame, one below it shrinks by
                        // sizeDec, and one exactly at it keeps its size.
                        if (outlineParticles[i].energy > energyDivider)
                                outlineParticles[i].size += sizeInc;
                        if (outlineParticles[i].energy < energyDivider)
                                outlineParticles[i].size -= sizeDec;
                        
                        // With an outline size of 2.5 and an outlineWidth of 0.3, the fill is 2.2,
                        // so the outline colour shows around it.
                        fillParticles[i].size = outlineParticles[i].size - outlineWidth;
                        
                        // Zero energy ends the particle in both emitters once its outline has
                        // shrunk to nothing.
                        if (outlineParticles[i].size <= 0) {
                                outlineParticles[i].energy = 0;
                                fillParticles[i].energy = 0;
                        }
                }
                // The fill emitter receives this emitter's particles with only colour and size
                // changed, so both sets share the same positions.
                particleFill.particleEmitter.particles = fillParticles;
                particleEmitter.particles = outlineParticles;
        }
}
