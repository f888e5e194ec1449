/*
 * Shared linear interpolation over a duration, timed with Time.realtimeSinceStartup so time scale
 * has no effect. Only one tween exists, so each startTween replaces the previous one for every
 * caller.
 */
using UnityEngine;

public sealed class ValueTween  {	
    ValueTween() {}

    private static ValueTween instance = new ValueTween();

    public static ValueTween Instance
    {
        get
        {
            return instance;
        }
    }

	float valueStart;
	float valueInterval;
	float value;
	float timeStart;
	float timeInterval;
	
	public void startTween(float _startValue, float _endValue, float _time) {	
		valueStart = _startValue;
		valueInterval = _endValue - _startValue;
		
		timeStart = Time.realtimeSinceStartup;
		timeInterval = _time;
	}
	
	/// <summary>
	/// From 0 to 10 over 2, the value is 2.5 after 0.5 and 10 from 2 onward.
	/// </summary>
	public float getValue() {
		if(Time.realtimeSinceStartup > timeStart + timeInterval) {
			return valueStart + valueInterval;
		}
		else {
			return valueStart + valueInterval * ((Time.realtimeSinceStartup - timeStart) / timeInterval);
		}
	}	
	
}
