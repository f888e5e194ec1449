using UnityEngine;

/// <summary>
/// Metronomen bestemmer spillets synkron på melodien og lyden.  Den skal synkronisere alt i spillet, spesielt er den viktige for Max.
/// </summary>
public class Metronom : MonoBehaviour
{
	/// <summary>
	/// Om lyden er oppe å går.
	/// </summary>
	public bool musicPlay;

	/// <summary>
	/// Bpm på lydstykket som spilles av.  Det er dette som bestemme hastigheter på alt i hele spillet.
	/// </summary>
	public int bpm;

	/// <summary>
	/// Hvor mange sekunder en measure er. En measure er en gruppering av beats, og det er denne som gjør lyden loopbar.
	/// </summary>
	public float secondsPerMeasure;

	/// <summary>
	/// Hvilke measure i loopen musikken er på.
	/// </summary>
	public int measure = 0;

	/// <summary>
	/// Tiden frem til et beat.
	/// </summary>
	private float beatTimer;

	/// <summary>
	/// Hvilken 8-delt beat musikken er på.
	/// </summary>
	public int beatSub8Counter;

	/// <summary>
	/// For å ungå å tikke mer en èn gang.
	/// </summary>
	private int oldBeatSub8Counter;

	/// <summary>
	/// for å unngå flere instanser av samme skript, pga andre utenforstående skript som brukes.
	/// </summary>
	private static Metronom instance;

	/// <summary>
	/// Avstand mellom 8-delte beats.
	/// </summary>
	public float beat8;

	/// <summary>
	/// For å representere hvor mye tid som har gått siden det forrige tikket.
	/// </summary>
	private float realtimeDeltaTime = 0;

	/// <summary>
	/// For å måle hvor lang tid det tar med henting av forskjellige instanser av skript i starten av spillet.
	/// </summary>
	private float metronomStartup = 0;

	/// <summary>
	/// For å måle hvor lang tid alle forsinkelsene i spillet har brukt, for å sjekke hvor lang tiden det var før musikken virkelig begynte.
	/// </summary>
	private float startupTime = 0;

	/// <summary>
	/// Antall measures før loopen i lyden starter på nytt.
	/// </summary>
	public int loopLength = 4;

	public GameObject microphone;

	/// <summary>
	/// Skriptet som spiller av musikken, looper optimalt for å unngå metronomen å være tidsnøyaktig, og tilhøret problematisk synkron til høresansen.
	/// </summary>
	private MusicLooperWii musicLooper;

	/// <summary>
	/// Forrige musikk loop som metronomen spilte.
	/// </summary>
	private float lastTime = 0;

	/// <summary>
	/// Neste beat loop-en ligger på.
	/// </summary>
	private float nextBeat = 0;

	/// <summary>
	/// Metronomens oppstart.
	/// </summary>
	void Awake()
	{	
		metronomStartup = Time.realtimeSinceStartup;

		//Setter loopen til null.
		measure = 0;
		
		// The latest Awake becomes the shared instance returned by getInstance.
		instance = this;
		
		//Tiden det tar for hver measure.
		secondsPerMeasure = 60f / bpm * 4;

		//Tiden det er mellom hver 8-split-beat.
		beat8 = secondsPerMeasure / 8;
		
		// Reset so the listener sits at the microphone's position once Start parents it there.
		transform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Hvis scenen starter midt i en måling, da har du ikke gjort det enda. 
	/// </summary>
	void Start()
	{
		measure = 0;
		Message.Instance.Listen("maxDeath", this);
		Message.Instance.Listen("startFade", this);
		Message.Instance.Listen("endlevelFeedback", this);
		
		// Start fails if no object named "Microphone" exists, since its transform is used right
		// after.
		microphone = GameObject.Find ("Microphone");

		//Gjør mikrofonen til foreldre, for å erstatte Metronomen som Audio Listener i spillet.
		transform.parent = microphone.transform;

		//Velg rot.
		gameObject.transform.localPosition = Vector3.zero;
	}


	/// <summary>
	/// Henter fram musikkloopen.
	/// </summary>
	private void GetMusicloop()
	{
		//Selecter skriptet på første instans som finnes.
		musicLooper = (MusicLooperWii)FindObjectOfType(typeof(MusicLooperWii));
	}

	/// <summary>
	/// Metronomen kan byttes om unde spillets gang, der det er noe som nødvendiggjør det, noe som ikke skjer vanlig, pga bruken av prosesskraft.
	/// </summary>
	/// <param name="newBpm">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void ChangeTempo(int newBpm)
	{
		bpm = newBpm;
		// beat8 is not recalculated here; UpdateDeltaTime works out the eighth length from
		// secondsPerMeasure itself.
		secondsPerMeasure = 60f / bpm * 4;
	}

	/// <summary>
	/// Håndterer hva som skjer etter miniscreenen blir innsatt.
	/// </summary>
	public void HandleShowEndlevelFeedback()
	{
		AudioMixer.Instance.startFade(AudioMixer.Instance.MusicLvl, 0, 1);
	}

	/// <summary>
	/// Starter musikkloopen.
	/// </summary>
	public void HandleStartMusic()
	{
		GetMusicloop();
		resetAll();
		

		startupTime = Time.realtimeSinceStartup - metronomStartup;
		musicPlay = true;
	    // Starts the music looper on measure 0, right after the counters are reset.
	    musicLooper.Tick (measure);
	}

	/// <summary>
	/// Starter opp spillet igjen etter pausen.
	/// </summary>
	public void HandleResumeGame()
	{
		resetAll();
		musicPlay = true;

	}

	/// <summary>
	/// Max er død. Musikken forsvinner og spillet restartes.
	/// </summary>
	public void HandleMaxDeath()
	{
		musicPlay = false;
		resetAll();

	}
	
	
	/// <summary>
	/// Avslutter musikken.
	/// </summary>
	public void KillMusic()
	{
		musicPlay = false;
		resetAll();
	}
	
	/// <summary>
	/// Låst event. Målingen bidrar mest med å sette opp riktig i starten av loopen,
	/// at tickeren her starter riktig slik den skal under gameplay.
	/// </summary>
	public void StartMusic()
	{
		resetAll();
	}


	/// <summary>
	/// Metronomen referert til som en instans.
	/// </summary>
	/// <returns>
	/// A <see cref="Metronom"/>
	/// </returns>
	public static Metronom getInstance()
	{
		return instance;
	}


	/// <summary>
	/// Tikker musikken til de relevante øyeblikkene.
	/// </summary>
	private void UpdateDeltaTime()
	{
		if (musicLooper.audio != null)
		{
			
			if (musicPlay)
			{
				if (musicLooper.activePlayer == -1)
					return;

                // Nothing happens until the playing clip's time moves, so frames where the audio
                // has not advanced add no beats.
                if (lastTime == musicLooper.musicPlayers[musicLooper.activePlayer].audio.time)
                    return;

                lastTime = musicLooper.musicPlayers[musicLooper.activePlayer].audio.time;

				// Eighth-beat slot of the clip's play position, in 0 to 7. At 2 seconds per
				// measure, a time of 3.3 seconds gives 3.3 / 0.25 = 13, and 13 % 8 = 5.
				int beatSub8 = (int)((musicLooper.musicPlayers[musicLooper.activePlayer].audio.time / (secondsPerMeasure / 8))) % 8;

                // Tick adds only one step even when several slots were skipped, so the counter
                // catches up one slot per change in play time.
                if (beatSub8Counter != beatSub8)
                    Tick();
			}
			else
			{
				resetAll();
			}
		}
	}
	
	/// <summary>
	/// Når musikken har tikket tick satt av humm.
	/// </summary>
	private void Tick()
	{
		if (GameHandler.instance == null)
			return;

		//Tikker alle objectene i spillet som skal tikkes. (Lyden som må spilles av.)
		GameHandler.instance.maxSounds.Tick();
		
		//Tiden til neste beat nærmere seg.
		beatSub8Counter++;
		if (beatSub8Counter == 8)
		{
			beatSub8Counter = 0;
			measure++;
			if (measure == loopLength)
			{
				measure = 0;
			}
		}
		// The looper is told about each new measure exactly when the eighth counter wraps to 0.
		if(beatSub8Counter == 0)
			musicLooper.Tick(measure);
	}
	
	
	
	/// <summary>
	/// Resetter alt tilbake til Metronomen sin egentlige oppstart.  Når musikken er slutt.
	/// </summary>
	public void resetAll()
	{
		beatSub8Counter = 0;
		measure = 0;
	}

	

	
	/// <summary>
	/// Oppdaterer metronomen etter hver Update call i spillet.
	/// </summary>
	void Update()
	{
		if (musicPlay)
		{
			UpdateDeltaTime();
		}
	}
}
