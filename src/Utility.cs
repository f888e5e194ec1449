using UnityEngine;
using System.Collections;

public class Utility
{
	/// <summary>
	/// Douglas-Peucker reduction of a polyline of Vector3 points, measured in x and y: keeps the
	/// first and last point and, between them, only the points that lie further than tolerance
	/// from the chord of their stretch. Returns a new list in the original order.
	/// </summary>
	public static ArrayList DouglasPeuckerReductionAL(ArrayList points, float tolerance)
	{
		if (points.Count < 3)
			return new ArrayList(points);

		bool[] keep = new bool[points.Count];
		keep[0] = true;
		keep[points.Count - 1] = true;
		Reduce(points, 0, points.Count - 1, tolerance, keep);

		ArrayList result = new ArrayList();
		for (int i = 0; i < points.Count; i++)
		{
			if (keep[i])
				result.Add(points[i]);
		}
		return result;
	}

	static void Reduce(ArrayList points, int first, int last, float tolerance, bool[] keep)
	{
		float maxDistance = 0;
		int farthest = 0;
		for (int i = first + 1; i < last; i++)
		{
			float distance = DistanceToChord((Vector3)points[i], (Vector3)points[first], (Vector3)points[last]);
			if (distance > maxDistance)
			{
				maxDistance = distance;
				farthest = i;
			}
		}

		if (maxDistance > tolerance)
		{
			keep[farthest] = true;
			Reduce(points, first, farthest, tolerance, keep);
			Reduce(points, farthest, last, tolerance, keep);
		}
	}

	static float DistanceToChord(Vector3 p, Vector3 a, Vector3 b)
	{
		float dx = b.x - a.x;
		float dy = b.y - a.y;
		float length = Mathf.Sqrt(dx * dx + dy * dy);
		// A closed stretch has no chord; its distance is then from the shared end point.
		if (length == 0)
			return Mathf.Sqrt((p.x - a.x) * (p.x - a.x) + (p.y - a.y) * (p.y - a.y));
		return Mathf.Abs(dx * (p.y - a.y) - dy * (p.x - a.x)) / length;
	}
}
