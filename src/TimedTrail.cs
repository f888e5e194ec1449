using UnityEngine;
using System.Collections;

/// <summary>
/// Draws where its object has been during the last `time` seconds (real time) in its
/// LineRenderer, oldest point first.
/// </summary>
public class TimedTrail : MonoBehaviour
{
	public float time = 0.3f;
	
	LineRenderer line;
	ArrayList points = new ArrayList();
	ArrayList times = new ArrayList();
	bool killed;
	
	void Start()
	{
		line = (LineRenderer) GetComponent(typeof(LineRenderer));
		line.useWorldSpace = true;
	}
	
	void Update()
	{
		if (killed) return;
		
		float now = Time.realtimeSinceStartup;
		points.Add(transform.position);
		times.Add(now);
		
		// The point just added is never too old, so the loop stops at it at the latest.
		while ((float) times[0] < now - time)
		{
			points.RemoveAt(0);
			times.RemoveAt(0);
		}
		
		line.SetVertexCount(points.Count);
		for (int i = 0; i < points.Count; i++)
		{
			line.SetPosition(i, (Vector3) points[i]);
		}
	}
	
	public void Kill()
	{
		killed = true;
		line.SetVertexCount(0);
	}
}
