using UnityEngine;

/// <summary>
/// What the hero is doing now and for how many physics steps he has done it.
/// </summary>
public class MaxStates
{
	public enum SubStates
	{
		ON_GROUND_IDLE,
		ON_GROUND_RUNNING,
		ON_GROUND_PUSH_PULL,
		IN_AIR_JUMPING,
		IN_AIR_FALLING,
		DEAD
	}

	public SubStates subState = SubStates.ON_GROUND_IDLE;
	public int subStateDuration;
}
