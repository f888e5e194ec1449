using UnityEngine;
using System.Collections;

/// <summary>
/// The boss. It waits until Max comes near, then walks toward him. A drawing that hits it hard
/// stuns it for a while and costs it one of its hits; when they run out it dies. While walking
/// it attacks on a timer, in turn: it sucks in the drawings in its reach, shoots at Max and
/// summons an enemy, each for attackTime, then walks on.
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
	public float attackInterval = 5;
	public float attackTime = 2;
	public float suckReach = 40;
	public float shotSpeed = 30;
	public float spawnDistance = 10;
	public GameObject inkToVacuumer;
	public GameObject shot;
	public GameObject spawn;
	
	private int hits;
	private float stateStartTime;
	private States[] attacks = { States.VACUM_DRAWING, States.BURBING, States.SPAWN_ATTACK };
	private int nextAttack;
	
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
				if (Time.time - stateStartTime > attackInterval)
				{
					Attack(max);
				}
			break;
			
			case States.VACUM_DRAWING:
			case States.BURBING:
			case States.SPAWN_ATTACK:
				if (Time.time - stateStartTime > attackTime)
				{
					Pen pen = GameHandler.instance.penScript;
					if (pen.state == Pen.PenStates.Suck) pen.state = Pen.PenStates.Inactive;
					SetState(States.WALKING);
				}
			break;
			
			case States.STUNNED:
				if (Time.time - stateStartTime > stunTime)
				{
					SetState(States.WALKING);
				}
			break;
			
			case States.DEAD:
				// DEAD is entered in LateUpdate, so every Update of the next frame, MonsterSounds'
				// among them, sees it once before the boss is gone.
				Destroy(gameObject);
			break;
		}
	}
	
	void LateUpdate()
	{
		if (state == States.DYING && Time.time - stateStartTime > dyingTime)
		{
			SetState(States.DEAD);
			if (deathExplosion != null) Instantiate(deathExplosion, transform.position, transform.rotation);
		}
	}
	
	private void Attack(GameObject max)
	{
		SetState(attacks[nextAttack]);
		nextAttack = (nextAttack + 1) % attacks.Length;
		
		if (state == States.VACUM_DRAWING)
		{
			// The segment colliders in reach tell which drawings are sucked in; their ink is lost.
			Collider[] segments = Physics.OverlapSphere(transform.position, suckReach, 1 << LayerMask.NameToLayer("DrawingColliders"));
			ArrayList sucked = new ArrayList();
			for (int i = 0; i < segments.Length; i++)
			{
				Drawing drawing = (Drawing) Tools.GetComponentInParents(segments[i].transform, typeof(Drawing));
				if (drawing == null || sucked.Contains(drawing)) continue;
				sucked.Add(drawing);
				GameObject ink = (GameObject) Instantiate(inkToVacuumer, segments[i].transform.position, Quaternion.identity);
				((InkToVacuumer) ink.GetComponent(typeof(InkToVacuumer))).monster = gameObject;
				drawing.Delete(false);
			}
			GameHandler.instance.penScript.state = Pen.PenStates.Suck;
		}
		else if (state == States.BURBING)
		{
			GameObject s = (GameObject) Instantiate(shot, transform.position, Quaternion.identity);
			s.rigidbody.velocity = (max.transform.position - transform.position).normalized * shotSpeed;
		}
		else
		{
			Instantiate(spawn, transform.position + new Vector3(dir * spawnDistance, 0, 0), Quaternion.identity);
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
