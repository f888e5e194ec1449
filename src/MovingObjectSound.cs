using UnityEngine;

/// <summary>
/// Horisontalt skript for å spille av lyden til bevegende objekter.
/// Må lages en instans av dette skriptet i hvert objekt som skal ha lyd.
/// </summary>
public class MovingObjectSound : MonoBehaviour
{
	/// <summary>
	/// Om lyden til objektet skal endre seg med den forskjellige farten.
	/// </summary>
	public bool changePitch;
	
	/// <summary>
	/// Verdiene mellom hvilket område lyden skal endre seg innenfor.
	/// </summary>
	public float maxSpeed, minSpeed, maxVolume = 1f, minVolume = 0.5f;
	
	/// <summary>
	/// Skriptet som matcher volumet til de forskjellige 'skriptene' som spiller av
	/// lyd. Pga AudioComponent sitt programmeringsvaner og dets egenhenter.
	/// </summary>
	private Audio audioScript;
	
	/// <summary>
	/// Lydfiler som kan velges.
	/// </summary>
	public AudioClip moveSound, hoverSound, colissionSound;
	
	/// <summary>
	/// Sjekker om objektet er en fast flåte, for å spille av rotasjonslyd.
	/// </summary>
	public bool isRotating;
	
	/// <summary>
	/// Et annet objekt med rigidbody å kalkere hastigheten til.
	/// </summary>
	public Rigidbody AnotherRigidBody;
	
	/// <summary>
	/// Legges til dersom partiklene redigeres ut ifra lyden. For eksempel ved gyset.
	/// </summary>
	public GameObject particleSystem;
	
	private Rigidbody moveBody;

	/// <summary>
	/// For å kalkere hvor lyden må avspilles, og verdien som gjør at skriptet skjønner at den må sette i gang lyden.
	/// </summary>
	public int minCrashVel = 100;

	/// <summary>
	/// For å skru av og på de skrivene brukt for å teste dette skriptet. Fungerer kun for lokalt nivå.
	/// </summary>
	public bool debug = false;
	
	/// <summary>
	/// Finner relevante ting i spillet for å passe med lyden.
	/// </summary>
	void Start()
	{
		// Speed is read from AnotherRigidBody when one is set, otherwise from this object's own
		// rigidbody.
		if (AnotherRigidBody == null)
			moveBody = gameObject.rigidbody;
		else
			moveBody = AnotherRigidBody;
		

		
		//Spammer voldig mye warnings om den ikke har denne verdien satt.
		if(audioScript == null)
		{
			audioScript = (Audio)gameObject.GetComponent(typeof(Audio));
		}
	}
	
	//Kalkerer hvilken verdier for volum og tonehøyde hvert objekt skal høres ut i ifra farten.
	void Update ()
	{
		//Musikken skal ikke hørres når "filmen er satt på pause".
		if(Time.timeScale != 0)
		{
			
			if (debug)
			{
				if (isRotating)
					Debug.Log (rigidbody.angularVelocity.magnitude); 
				else
					Debug.Log (gameObject.rigidbody.velocity.magnitude);
			}
			
			// Rotating objects use angular speed and moving ones use linear speed, and exactly one
			// of these runs each frame.
			if(isRotating)
				RotatingObject();
			
			if(!isRotating)
				MovingObject();
		}
	}
	
	/// <summary>
	/// Spiller lyden som om tingen roterer.
	/// </summary>
	void RotatingObject()
	{
		//Roterende flåte.
		if(moveBody.angularVelocity.magnitude > minSpeed)
		{
			//gjort sånn i tilfelle pausing spilte av lyden igjen av seg selv.
			if(!audio.isPlaying)
				audioScript.play = true;
			
			// Pitch goes from 0.6 at rest to 1.1 at maxSpeed; with maxSpeed 10 and speed 5 the
			// pitch is 0.6 + 5 / 20 = 0.85. A maxSpeed of 0 gives a division by zero.
			if(changePitch)
				audio.pitch = 0.6f + Mathf.Abs(Mathf.Clamp(moveBody.angularVelocity.magnitude / (maxSpeed * 2), 0, 1));
			
			//takes the absolute value to make this work in both directions.
			audioScript.volume = minVolume + Mathf.Abs(Mathf.Clamp(moveBody.angularVelocity.magnitude / maxSpeed, 0, 1) * (minVolume - maxVolume));
			
		}
		// A speed exactly equal to minSpeed meets neither test, so the sound is left as it is.
		if(moveBody.angularVelocity.magnitude < minSpeed)
		{
			
			audio.Stop();
			audioScript.play = false;
		}
	}
	
	

	/// <summary>
	/// Spiller lyden som om tingen er i bevegelse.
	/// </summary>
	void MovingObject()
	{
		//She moves para mover.
		if(moveBody.velocity.magnitude > minSpeed)
		{
			if(moveSound != null && audio.clip != moveSound)
				audio.clip = moveSound;
			
			if(!audio.isPlaying)
				audioScript.play = true;
			
			
			// Uses the same pitch rule as the rotating case: 0.6 plus the speed over twice
			// maxSpeed, capped at 1.1.
			if(changePitch)
				audio.pitch = 0.6f + Mathf.Abs(Mathf.Clamp(moveBody.velocity.magnitude / (maxSpeed * 2), 0, 1));
			
			//takes the absolute value to make this work in both directions.
			audioScript.volume = minVolume + Mathf.Abs(Mathf.Clamp(moveBody.velocity.magnitude / maxSpeed, 0, 1) * (minVolume - maxVolume));
		}
		if(moveBody.velocity.magnitude < minSpeed)
		{
			// With a hover clip, the object keeps playing that clip while still instead of going
			// silent.
			if(hoverSound != null)
			{
				if(audio.clip != hoverSound)
					audio.clip = hoverSound;
				if(!audio.isPlaying)
					audioScript.play = true;
			}
			else
			{
				audio.Stop();
				audioScript.play = false;
			}
			
		}
	}
	
	
	/// <summary>
	/// Spiller av puff-lyd om uunderlig liten.
	/// </summary>
	/// <param name='other'>
	/// The tingen som man traff
	/// </param>
	void OnCollisionEnter(Collision other)
	{
		if(colissionSound != null)
		{
			// Only impacts whose summed force is above minCrashVel make a sound; a weaker one
			// plays neither the surface sound nor the collision sound.
			if(other.impactForceSum.magnitude > minCrashVel)
			{
				Transform t = other.transform;
				
				ObjectAttributes ob = (ObjectAttributes)t.GetComponent(typeof(ObjectAttributes));
				
				while(ob == null && t.parent != null)
				{
					t = t.parent;
					ob = (ObjectAttributes)t.GetComponent(typeof(ObjectAttributes));
				}
				
				if(ob != null)
				{
					// The surface's own walk sound plays at the first contact point, with z set to
					// 0, together with this object's collision sound.
					if(ob.walkSound != null)
						Tools.MakeSoundObject(new Vector3(other.contacts[0].point.x, other.contacts[0].point.y, 0), ob.walkSound, 200);
				}
				
				Tools.MakeSoundObject(gameObject, new Vector3(other.contacts[0].point.x, other.contacts[0].point.y, 0), colissionSound, 200);
			}
		}
	}
}
