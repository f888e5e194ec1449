/*
 * Plays physics-driven sounds for one rigidbody object: a fall clip while it drops fast, a looping
 * drag clip while a grab joint pulls it along the ground, and impact clips on hard collisions.
 * Awake sets up the AudioSource shared by the fall and drag clips, Update drives FallSound and
 * DragSound each frame, and OnCollisionEnter spawns one-shot impact sounds through
 * Tools.MakeSoundObject. The onGround flag links them: a fast fall clears it, a collision or the
 * stopping of the fall clip sets it, and DragSound acts only while it is set.
 */
using UnityEngine;

public class SoundScript : MonoBehaviour {
		
	//Make sure Rigidbody's Collision Detection is set to Continuous, if possible.
	//This way high velocity objects won't pass through any colliders before hitting them.
	//If not, adjust minImpactVel.
		
	public AudioClip colissionSound;
	AudioClip otherColissionSound;
	public AudioClip fallSound;
	public AudioClip dragSound;
	/// <summary>
	/// Relative collision speed that must be exceeded before impact sounds play.
	/// </summary>
	public int minImpactVel = 10;
	/// <summary>
	/// Vertical velocity below which the fall clip starts; negative because it points downward.
	/// </summary>
	public int extremeFall = -50;

	private bool hit;
	
	private AudioSource aS;
	private float volume = 1f;
    private int oldBeatSub8 = -10;
    private Vector3 colPos;
    private AudioClip clip;
    bool onGround;
    bool playBeatSub8;

    void Awake(){
		// An AudioSource is only ensured when a fall or drag clip is set; otherwise aS stays null
		// and Update returns at once.
		if (fallSound || dragSound) {
			if(audio==null) {
				gameObject.AddComponent<AudioSource>();
				aS = audio;
			}
			else {
				aS = audio;
			}
			if(fallSound){
				aS.clip = fallSound;
				// The fall clip waits for FallSound instead of playing when the object appears.
				aS.playOnAwake = false;
			}
		}
	}

    void Update()
    {
        if (GameHandler.instance == null)
            return;
        if (!aS)
            return;

        if (fallSound)
            FallSound();

        if (dragSound)
            DragSound();

       
    }

    /// <summary>
    /// Builds a standalone sound object at colPos with a 0.2 random pitch range, no looping and a
    /// sound distance of 200, then adds EmitEffectSound.
    /// </summary>
    void SpawnSoundObject()
    {
        if (GameHandler.instance == null)
            return;

        GameObject go = new GameObject("colSound");
        go.transform.position = colPos;
        go.AddComponent<AudioSource>();
        go.audio.clip = colissionSound;
        go.audio.playOnAwake = false;

        Audio snd = go.AddComponent<Audio>();
        snd.randomPitch = true;
        snd.pitchRandomness = 0.2f;
        snd.looping = false;
        snd.soundDist = 200;
        snd.volume = volume;

        go.AddComponent<EmitEffectSound>();

    }

    /// <summary>
    /// Same setup as SpawnSoundObject but with the struck surface's clip and without setting
    /// volume.
    /// </summary>
    void SpawnSoundObject2()
    {
        if (GameHandler.instance == null)
            return;

        GameObject go = new GameObject("otherColissionSOund");
        go.transform.position = colPos;
        go.AddComponent<AudioSource>();
        go.audio.clip = otherColissionSound;
        go.audio.playOnAwake = false;

        Audio snd = go.AddComponent<Audio>();
        snd.randomPitch = true;
        snd.pitchRandomness = 0.2f;
        snd.looping = false;
        snd.soundDist = 200;

        go.AddComponent<EmitEffectSound>();

    }

    /// <summary>
    /// With a y velocity of -60 the fall clip starts; once y is back between -1 and 1 it stops and
    /// onGround becomes true.
    /// </summary>
    void FallSound()
    {
        if (GameHandler.instance == null)
            return;
     
		if (fallSound) { //falling
			Vector3 vel = gameObject.rigidbody.velocity;
			if (vel.y < extremeFall) {
				// The isPlaying check keeps the clip from restarting on every frame of the fall.
				if(!aS.isPlaying) {
					onGround = false;
					aS.clip = fallSound;
					aS.Play();
				}
			}
		}
		if (fallSound && aS.isPlaying) {
			Vector3 vel = gameObject.rigidbody.velocity;
			if(vel.y >-1){
				if(gameObject.rigidbody.velocity.y < 1 && !onGround) {
					onGround = true;
					aS.Stop();
					
				}
			}
		}
	}
	
	void DragSound() {
        if (GameHandler.instance == null)
            return;


        // Plays only while grounded, moving faster than 5 horizontally and being the body
        // connected to the grab joint of GameHandler.instance.maxScript; any other grounded frame
        // stops the source.
        if (dragSound && onGround) { //dragging on ground
			if (Mathf.Abs (gameObject.rigidbody.velocity.x) > 5 && GameHandler.instance.maxScript.grabJoint != null &&
                GameHandler.instance.maxScript.grabJoint.connectedBody != null &&
				GameHandler.instance.maxScript.grabJoint.connectedBody.gameObject == gameObject) {
				if(dragSound != null && !aS.isPlaying) {
					aS.clip = dragSound;
					aS.loop = true;
					aS.Play();
				}
			}
			else {
				aS.Stop();
			}
		}
	}
	
	void OnCollisionEnter( Collision collision ) {
		// Any collision, from any direction, sets onGround.
		onGround = true;
        

        // With minImpactVel 10, a relative speed of 12 plays sounds and 8 plays none; this
        // object's clip is passed 250 and the struck surface's walkSound 150.
        if (collision.relativeVelocity.magnitude > minImpactVel)
        {
            volume = 1f;
            colPos = collision.contacts[0].point;
            if (colissionSound != null)
                Tools.MakeSoundObject(gameObject, colPos, colissionSound, 250);

            // otherColissionSound keeps the last struck surface's walkSound, or null when that
            // surface has ObjectAttributes without one.
            ObjectAttributes atr = (ObjectAttributes)collision.gameObject.GetComponent(typeof(ObjectAttributes));
            if (atr != null)
            {
                if (atr.walkSound != null) //play soundx
                {
                    otherColissionSound = atr.walkSound;
                    Tools.MakeSoundObject(colPos, otherColissionSound, 150);

                }
                else
                    otherColissionSound = null;
            }
        }


    }
}
