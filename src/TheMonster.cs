using UnityEngine;

/// <summary>
/// The boss. It waits until Max comes near, then walks toward him. A drawing that hits it hard
/// stuns it for a while and costs it one of its hits; when they run out it dies. BURBING,
/// VACUM_DRAWING and SPAWN_ATTACK are states MonsterSounds knows but this script never enters.
/// </summary>
public class TheMonster : MonoBehaviour
{
	public enum States
	{
		IDLE,
		WALKING,
		BURBING,
		VACUM_DRAWING,
		STUNNED,
		SPAWN_ATTACK,
		DYING,
		DEAD
	}
	
	public States state = States.IDLE;
	
	/// <summary>
	/// Walking direction, 1 right and -1 left; ChangePauseDirMonster flips the sprite by it.
	/// </summary>
	public int dir = -1;
	
	/// <summary>
	/// Set when one hit is left; MonsterSounds plays the stress music then.
	/// </summary>
	public bool almostDead;
	
	public float wakeDistance = 200;
	public float speed = 15;
	public int hitsToKill = 3;
	public float hitVelocity = 40;
	public float stunTime = 2;
	public float dyingTime = 3;
	public GameObject deathExplosion;
	
	private int hits;
	private float stateStartTime;
	
	void Update()
	{
		if (GameHandler.instance == null) return;
		GameObject max = GameHandler.instance.max;
		if (max == null) return;
		
		switch (state)
		{
			case States.IDLE:
				if (Vector3.Distance(max.transform.position, transform.position) < wakeDistance)
				{
					SetState(States.WALKING);
				}
			break;
			
			case States.WALKING:
				float dx = max.transform.position.x - transform.position.x;
				if (dx > 0) dir = 1;
				if (dx < 0) dir = -1;
				transform.position += new Vector3(dir * speed * Time.deltaTime, 0, 0);
			break;
			
			case States.STUNNED:
				if (Time.time - stateStartTime > stunTime)
				{
					SetState(States.WALKING);
				}
			break;
			
			case States.DYING:
				if (Time.time - stateStartTime > dyingTime)
				{
					SetState(States.DEAD);
					if (deathExplosion != null) Instantiate(deathExplosion, transform.position, transform.rotation);
				}
			break;
			
			case States.DEAD:
				// Kept one frame in DEAD, so MonsterSounds sees it and plays the explosion.
				Destroy(gameObject);
			break;
		}
	}
	
	void OnCollisionEnter(Collision col)
	{
		if (state != States.IDLE && state != States.WALKING) return;
		
		// Strokes carry their Drawing on the object or, for a segment collider, on a parent.
		if (col.gameObject.GetComponent(typeof(Drawing)) == null && Tools.GetComponentInParents(col.transform, typeof(Drawing)) == null) return;
		
		if (col.relativeVelocity.magnitude < hitVelocity)
		{
			SendMessage("SoftHit", SendMessageOptions.DontRequireReceiver);
			return;
		}
		
		hits++;
		if (hits >= hitsToKill)
		{
			SetState(States.DYING);
		} else {
			if (hits == hitsToKill - 1) almostDead = true;
			SetState(States.STUNNED);
		}
	}
	
	private void SetState(States newState)
	{
		state = newState;
		stateStartTime = Time.time;
	}
}
