/*
 * Checks the Tools helpers: time and text formatting, box and point tests, and switching renderers
 * and objects on and off down a hierarchy.
 */
using UnityEngine;
using Xunit;

public class ToolsTests
{
	/// <summary>
	/// Each box is 2 units wide on every axis, so its faces lie 1 unit from its centre.
	/// </summary>
	static Bounds Box(float x, float y, float z)
	{
		return new Bounds(new Vector3(x, y, z), new Vector3(2, 2, 2));
	}

	[Fact]
	public void TimesAndLongTextsAreFormattedForTheScreen()
	{
		Levels.NewSession();
		// 125 s is 2 min 5 s, and the seconds are padded to two digits.
		Assert.Equal("2:05", Tools.ConvertSecsToTime(125));
		// 3725 s is 1 h 2 min 5 s, and the seconds are dropped; 3599 s gives 0h 59m, so minutes
		// are rounded down.
		Assert.Equal("1h 02m", Tools.ConvertSecsToHoursMinuts(3725));
		Assert.Equal("0h 59m", Tools.ConvertSecsToHoursMinuts(3599));

		// With width 10, "the quick" is 9 characters, and adding " brown" would pass 10, so the
		// line breaks there.
		Assert.Equal("the quick\nbrown fox\njumps", Tools.MakeMultiline("the quick brown fox jumps", 10));
		// A newline already in the text is kept as a break.
		Assert.Equal("one two\nthree four", Tools.MakeMultiline("one two\nthree four", 8));
	}

	[Fact]
	public void BoundsMeetAtTheirEdgesAndObjectsSwitchWithTheirChildren()
	{
		Levels.NewSession();
		Bounds box = Box(0, 0, 0);
		// Faces at x = 1 and y = 1 touch, which counts as meeting, yet z centres 50 apart still
		// meet, so z is not compared.
		Assert.True(Tools.BoundsIntersect(box, Box(2, 2, 50)));
		Assert.False(Tools.BoundsIntersect(box, Box(2.01f, 0, 0)));
		Assert.False(Tools.BoundsIntersect(box, Box(0, -2.01f, 0)));
		// The point sits on a corner in x and y and far off in z, and it still counts as inside.
		Assert.True(Tools.PointInsideBounds(new Vector3(-1, 1, 30), box));
		Assert.False(Tools.PointInsideBounds(new Vector3(0, 1.01f, 0), box));

		GameObject reward = new GameObject("Reward", typeof(MeshRenderer));
		GameObject glow = new GameObject("Glow", typeof(MeshRenderer));
		GameObject spark = new GameObject("Spark", typeof(MeshRenderer));
		// A three-level chain, so each call must reach the grandchild as well as the child.
		glow.transform.parent = reward.transform;
		spark.transform.parent = glow.transform;
		Tools.DeActivateRendererInChildren(reward);
		Assert.False(reward.renderer.enabled || glow.renderer.enabled || spark.renderer.enabled);
		Tools.ActivateRendererInChildren(reward);
		Assert.True(reward.renderer.enabled && glow.renderer.enabled && spark.renderer.enabled);
		Tools.DeActivateObjectAndChildren(reward);
		Assert.False(reward.active || glow.active || spark.active);
		Tools.ActivateObjectAndChildren(reward);
		Assert.True(reward.active && glow.active && spark.active);
	}
}
