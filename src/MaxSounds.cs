using UnityEngine;

/// <summary>
/// Holds one AudioSource per sound so several can overlap, and plays them only from Tick, which
/// Metronom calls once per eighth of a measure, so every flag set here sounds on the next eighth
/// beat.
/// </summary>
public class MaxSounds : MonoBehaviour
{
    /// <summary>
    /// Lydene for Max.
    /// </summary>
    public AudioClip jumpClip, extJumpUpClip, extJumpDownClip, maxLandHardSound,
        maxHangSound, maxClimbSound, maxQuickClimbSound, maxSlideSound, maxDeathSound;


	/// <summary>
	/// Ulike kilder til lyd, til muling å spille samtidig.
	/// </summary>
	private AudioSource jumpSnd, maxLandHard, maxSlide, maxClimb,
        maxQuickClimb, maxHang, maxDeath, extremeJumpUp, extremeJumpDown, footstep;

    /// <summary>
    /// Kjenn for å vite hvor Max er og hvordan han beveger seg, utifra metronomen.
    /// </summary>
    public bool grab, jump, run, slide, climb, land, quickClimb, stop;
    
    
    /// <summary>
    /// Read once in Init and not used again by the code in this file.
    /// </summary>
    private MaxStates maxState;

	// Status for ekstremt hopp
    private int extremeJumpState, walkCounter = 0;

    /// <summary>
    /// For å synkronisere lyd med de korrekt beataspektene.
    /// </summary>
    private int curBeatSub8 = 0, curBeatSub4 = 0, oldBeatSub4 = -10, oldBeatSub8 = -10;
	private bool maxRun = true, playBeatSub8 = true, playBeatSub4 = true;


    /// <summary>
    /// Om Max har landet hardt.
    /// </summary>
	private bool landHard = false;

	/// <summary>
	/// For å skru on/off mer hardkoding for debuging formålet.
	/// </summary>
	public bool debug = false;

	/// <summary>
	/// Sjekker at oppstarten har fuget uten feil, dette sjekkes alle steder skriptet brukes.
	/// </summary>
	private bool started = false;

    /// <summary>
    /// Defaults for the volume fields; footstep volume is set back to walkVol on every run tick,
    /// which overrides the 1 set by OnWalkSound.
    /// </summary>
    public float walkVol = 0.5f, jumpVol = 0.6f, extJumpVol = 0.6f, extremeJumpVolume = .1f;

    /// <summary>
    /// Must run before Tick, Update or OnCollisionEnter do anything, since they all return early
    /// until started is true; it reads GameHandler.instance.maxScript, so that object has to exist
    /// first.
    /// </summary>
    public void Init()
	{

        maxState = GameHandler.instance.maxScript.state;
		maxLandHard = gameObject.AddComponent("AudioSource") as AudioSource;
		maxLandHard.clip = maxLandHardSound;
		maxLandHard.playOnAwake = false;
		maxLandHard.loop = false;
		// A rolloff factor of 0 keeps the volume the same however far the listener is from Max.
		maxLandHard.rolloffFactor = 0;
		
		maxClimb = gameObject.AddComponent("AudioSource") as AudioSource;
		maxClimb.clip = maxClimbSound;
		maxClimb.playOnAwake = false;
		maxClimb.rolloffFactor = 0;
		
		maxQuickClimb = gameObject.AddComponent("AudioSource") as AudioSource;
		maxQuickClimb.clip = maxQuickClimbSound;
		maxQuickClimb.playOnAwake = false;
		maxQuickClimb.rolloffFactor = 0;
		
		maxHang = gameObject.AddComponent("AudioSource") as AudioSource;
		maxHang.clip = maxHangSound;
		maxHang.playOnAwake = false;
		maxHang.rolloffFactor = 0;
		
		jumpSnd = gameObject.AddComponent("AudioSource") as AudioSource;
		jumpSnd.clip = jumpClip;
		jumpSnd.playOnAwake = false;
		jumpSnd.rolloffFactor = 0;
		
		maxSlide = gameObject.AddComponent("AudioSource") as AudioSource;
		maxSlide.clip = maxSlideSound;
		maxSlide.playOnAwake = false;
		maxSlide.rolloffFactor = 0;
		
		maxDeath = gameObject.AddComponent("AudioSource") as AudioSource;
		maxDeath.clip = maxDeathSound;
		maxDeath.playOnAwake = false;
		maxDeath.rolloffFactor = 0;

		extremeJumpUp = gameObject.AddComponent("AudioSource") as AudioSource;
		extremeJumpUp.clip = extJumpUpClip;
		extremeJumpUp.playOnAwake = false;
        extremeJumpUp.volume = extJumpVol;
		extremeJumpUp.rolloffFactor = 0;

		extremeJumpDown = gameObject.AddComponent("AudioSource") as AudioSource;
		extremeJumpDown.clip = extJumpDownClip;
		extremeJumpDown.playOnAwake = false;
        extremeJumpDown.volume = extJumpVol;
		extremeJumpDown.rolloffFactor = 0;

		// The footstep source gets no clip here; it stays silent until OnWalkSound hands it a
		// surface sound.
		footstep = gameObject.AddComponent("AudioSource") as AudioSource;
		footstep.volume = walkVol;
		footstep.playOnAwake = false;

		started = true;
	}

	/// <summary>
	/// Håndterer hva som skjer over en kort periode, slik at musikken når rett inn, i forbindelse med den nær beat-tilstanden.
	/// </summary>
	public void Tick()
	{
		if (!started)
			return;

		if (!GameHandler.instance.inGame)
			return;

		// While paused, looping and longer sounds are stopped rather than paused, so they start
		// from the beginning when play resumes.
		if (Time.timeScale == 0)
		{
			extremeJumpDown.Stop();
			extremeJumpUp.Stop();
			footstep.Stop();
			jumpSnd.Stop();
			maxSlide.Stop();
			maxQuickClimb.Stop();
			return;
		}


		// Climb, quick climb, jump and grab flags stay set while their sound is still playing, so
		// the sound plays once it ends, on a later beat.
		if (climb && !maxClimb.isPlaying)
		{
			if(debug)
				Debug.Log("climb");

			maxClimb.Play();
			climb = false;
		}

		if (quickClimb && !maxQuickClimb.isPlaying)
		{
            if (debug)
				Debug.Log("quickClimb");
			maxQuickClimb.Play();
			quickClimb = false;
		}
		// Slide restarts even when it is already playing, with pitch between 1.0 and 1.2 (0.2 to
		// 0.4 plus 0.8).
		if (slide)
		{
			if(debug)
				Debug.Log("slide");
			maxSlide.pitch = Random.Range (0.2f,0.4f) + 0.8f;
			maxSlide.Play();
			slide = false;
		}
		if (jump && !jumpSnd.isPlaying)
		{
			if(debug)
				Debug.Log("jump");
            jumpSnd.volume = jumpVol;
			jumpSnd.Play();
			jump = false;

		}
	
		if (grab && !maxHang.isPlaying)
		{
			if(debug)
				Debug.Log("grab");
			maxHang.Play();
			grab = false;
		}
		
		// The run flag is never cleared here, so a step sounds on every eighth beat until the
		// caller clears it.
		if (run )
		{
			if(debug)
				Debug.Log("run");

            // Pitch cycles over four steps: 1.0, 1.1, 1.2, then a random value between 1.0 and
            // 1.3.
            if (walkCounter == 0)
                footstep.pitch = 1.0f;

            if (walkCounter == 1)
                footstep.pitch = 1.1f;

            if (walkCounter == 2)
                footstep.pitch = 1.2f;

            if (walkCounter == 3)
                footstep.pitch = 0.9f + Random.Range(0.1f, 0.4f);


		    walkCounter++;
			if(walkCounter == 4)
				walkCounter = 0;	

            
            
			footstep.volume = walkVol;
			footstep.Play();
		}
		if (land)
		{
			if(debug)
				Debug.Log("land");
			// State 1 or 2 means Update saw an extreme upward or downward speed; landing from one
			// plays the hard landing and fades the music back up, undoing the fade in Update.
			if(extremeJumpState == 1 || extremeJumpState == 2)
			{
				if(extremeJumpUp.isPlaying)
					extremeJumpUp.Stop();
				if(extremeJumpDown.isPlaying)
					extremeJumpDown.Stop();
				if(!maxLandHard.isPlaying)
					maxLandHard.Play();

				extremeJumpState = 0;
                Debug.Log("landhard");
                AudioMixer.Instance.startFade(.3f, AudioMixer.Instance.MusicLvl, .1f);

			}
			else
			{
				// Ordinary landings reuse the footstep clip with a random pitch between 0.8 and
				// 1.2.
				footstep.pitch = Random.Range(0.8f, 1.2f);
				footstep.Play();
			}
			land = false;
		}
	}

	// Oppdaterer viktige variabler.
	void Update () 
	{
		if(!started)
			return;

        if (AudioMixer.Instance == null)
            return;
		//Sjekk om den er i ekstremt hopp, i en fart spillet runder fra.

		if(rigidbody.velocity.y > 100 && extremeJumpState != 1)
		{
			// The extremeJumpState checks make this fade and sound start only once per direction,
			// not on every frame beyond the threshold.
			AudioMixer.Instance.startFade(AudioMixer.Instance.MusicLvl, .3f, .5f);
			if(!extremeJumpUp.isPlaying)
				extremeJumpUp.Play();
            extremeJumpState = 1;
		}
		if(rigidbody.velocity.y < -100 && extremeJumpState != 2 )
		{
			AudioMixer.Instance.startFade(AudioMixer.Instance.MusicLvl, .3f, .5f);
			if(!extremeJumpDown.isPlaying)
			{
				extremeJumpDown.Play();
				Debug.Log("extremeJumpDown");
			}
            extremeJumpState = 2;
		}
	}

	/// <summary>
	/// Setter walk-lyden om Max har gått på noe, som stein eller papp.
	/// </summary>
	/// <param name="clip">
	/// A <see cref="Object"/>
	/// </param>
	void OnWalkSound(Object clip)
	{
		if (Metronom.getInstance() == null || GameHandler.instance == null
			|| GameHandler.instance.maxScript == null || clip == null)
			return;

		// Sets the footstep clip from the surface Max touched.
		footstep.clip = clip as AudioClip;
		footstep.volume = 1f;
	}

    /// <summary>
    /// Når Max kolliderer med et object ser den på hva objectet betyr, og utifra det sjekker den om det trengs noe gålyd under Max.
    /// </summary>
    /// <param name="collision"></param>
	void OnCollisionEnter(Collision collision)
	{
		if(!started)
			return;

		Transform t = collision.transform;

		ObjectAttributes ob = (ObjectAttributes)t.GetComponent(typeof(ObjectAttributes));
        
		// Walks up the parents until one holds ObjectAttributes, so child colliders use their root
		// object's walk sound.
		while(ob == null && t.parent != null)
		{
			t = t.parent;
			ob = (ObjectAttributes)t.GetComponent(typeof(ObjectAttributes));
		}

		if(ob != null)
		{
			if(ob.walkSound != null)
				OnWalkSound(ob.walkSound);
		}
	}


	/// <summary>
	/// Kalles når Max total dør, før spelet resetter.
	/// </summary>
	public void OnDeath()
	{
	}

}
