/*
 * Checks particle effects against the rest of the game. Fire and fountain emitters and the
 * monster's death explosion follow the Pause toggle. Impacts on a drawing and touches on an ink
 * pickup spawn particle prefabs only past a threshold or for Max. Flying ink reaches the pen while
 * a LookAfterDrawing turns toward the pen's look point. OutlinedParticles keeps an outline system
 * and a fill system in step.
 */
using UnityEngine;
using Xunit;

public class EffectsTests
{
	/// <summary>
	/// Emission starts off, so any emission seen later was turned on by the code under test.
	/// </summary>
	static GameObject Emitter(string name, Transform parent)
	{
		GameObject go = new GameObject(name, typeof(ParticleEmitter), typeof(ParticleAnimator));
		go.transform.parent = parent;
		go.particleEmitter.emit = false;
		return go;
	}

	[Fact]
	public void FireFountainAndExplosionFollowThePause()
	{
		Levels.NewSession();
		FireParticleController fire = null;
		GameObject jet = null;
		Levels.Game game = new Levels.Game(() =>
		{
			fire = Levels.Add<FireParticleController>("Fire", new Vector3(20, 0, 0));
			fire.killer = Levels.Box("Killer", Vector3.zero, Vector3.one).gameObject;
			fire.killer.transform.parent = fire.transform;
			fire.ps1 = Emitter("Front", fire.transform);
			fire.ps2 = Emitter("Back", fire.transform);
			jet = Emitter("Jet", Levels.Add<FountainPauseMode>("Fountain", Vector3.zero).transform);
		});
		game.Begin();
		Levels.Seconds(2.1f);
		// After 2.1 seconds the killer box has been rescaled and moved up. The front emitter's
		// force lies between minForce and maxForce.
		Assert.Equal(2.79f, fire.killer.transform.localScale.y, 3);
		Assert.Equal(4, fire.killer.transform.localPosition.y, 3);
		Assert.InRange(((ParticleAnimator)fire.ps1.GetComponent(typeof(ParticleAnimator))).force.y, fire.minForce, fire.maxForce);

		// The first press pauses. The fire and fountain emitters deactivate, and an explosion
		// added while paused does not emit.
		Levels.Press("Pause");
		MonsterDeathExplosion boom = Levels.Add<MonsterDeathExplosion>("Explosion", Vector3.zero);
		boom.exp1 = Emitter("1", boom.transform);
		boom.exp2 = Emitter("2", boom.transform);
		boom.exp3 = Emitter("3", boom.transform);
		boom.waitTime2 = 0.5f;
		boom.waitTime3 = 1;
		Levels.Frames(2);
		Assert.False(fire.ps1.active || fire.ps2.active || jet.active || boom.exp1.particleEmitter.emit);

		// The second press resumes. exp1 emits at once, exp2 after waitTime2 0.5 (checked at 0.6
		// s) and exp3 after waitTime3 1 (checked at 1.1 s).
		Levels.Press("Pause");
		Assert.True(fire.ps1.active && fire.ps2.active && jet.active);
		Assert.True(boom.exp1.particleEmitter.emit && !boom.exp2.particleEmitter.emit);
		Levels.Seconds(0.6f);
		Assert.True(boom.exp2.particleEmitter.emit && !boom.exp3.particleEmitter.emit);
		Levels.Seconds(0.5f);
		Assert.True(boom.exp3.particleEmitter.emit);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void HardImpactsOnADrawingAndMaxsTouchSpawnParticles()
	{
		Levels.NewSession();
		InkParticleScript ink = null;
		Levels.Game game = new Levels.Game(() =>
		{
			ink = Levels.Add<InkParticleScript>("Ink Pickup", new Vector3(-10, 5, 0));
			ink.particleSystem = Levels.Prefab("Rain", typeof(ParticleEmitter));
			ink.dustParticleSystem = Levels.Prefab("Dust", typeof(ParticleEmitter));
		});
		game.Begin();
		game.pen.drawingAttributes.particleEffect = Levels.Prefab("Sparks", typeof(ParticleEmitter));
		Levels.Stroke(0, new Vector3(-30, 30, 0), new Vector3(-20, 30, 0), new Vector3(-10, 30, 0));
		Component drawing = (Component)Object.FindObjectOfType(typeof(Drawing));

		// A vertical impact of 10 and a crate entering the pickup spawn nothing. With y raised to
		// 11 and Max entering, four emitters appear.
		Collision hit = new Collision { relativeVelocity = new Vector3(30, 10, 0), contacts = new[] { new ContactPoint(), new ContactPoint { point = new Vector3(3, 2, 0) } } };
		drawing.SendMessage("OnCollisionEnter", hit);
		ink.SendMessage("OnTriggerEnter", Levels.Box("Crate", Vector3.zero, Vector3.one));
		Levels.Frames(1);
		Assert.Empty(Object.FindObjectsOfType(typeof(ParticleEmitter)));
		hit.relativeVelocity.y = 11;
		drawing.SendMessage("OnCollisionEnter", hit);
		ink.SendMessage("OnTriggerEnter", game.max.collider);
		Levels.Frames(1);
		Object[] spawned = Object.FindObjectsOfType(typeof(ParticleEmitter));
		Assert.Equal(4, spawned.Length);
		// One emitter sits at the second contact's point and one is turned 180 degrees about z.
		// Another stands at the pickup.
		Assert.Equal(new Vector3(3, 2, 0), ((Component)spawned[1]).transform.position);
		Assert.Equal(180, ((Component)spawned[0]).transform.rotation.eulerAngles.z, 3);
		Assert.Equal(ink.transform.position, ((Component)spawned[3]).transform.position);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void InkFliesToThePenAndTheDrawingLooksAtIt()
	{
		Levels.NewSession();
		// A fixed seed makes the ink's random flight the same on every run.
		Random.seed = 21;
		LookAfterDrawing look = null;
		Levels.Game game = new Levels.Game(() => look = Levels.Add<LookAfterDrawing>("Face", new Vector3(-30, 10, 0)));
		game.Begin();
		Levels.MouseTo(new Vector3(30, 10, 0));
		GameObject flight = new GameObject("Ink", typeof(LineRenderer), typeof(TimedTrail));
		flight.transform.position = new Vector3(60, -30, 0);
		MonoBehaviour toPen = (MonoBehaviour)flight.AddComponent(typeof(InkFollowPen));

		// The ink component destroys itself on arrival, within 600 frames. Its last position must
		// be within 5 units of the pen tip, which is penPosition plus penEnd's local offset.
		Levels.Until(() => !toPen, 600);
		Assert.True(Vector3.Distance(game.pen.penPosition + game.pen.penEnd.transform.localPosition, toPen.transform.position) < 5);

		// Max has idled all along, so the drawing has turned its top to the pen.
		Vector3 toLookPoint = game.pen.lookPoint.transform.position - (game.handler.penCam.transform.position - game.handler.cam.transform.position) - look.transform.position;
		Assert.True(Vector3.Distance(toLookPoint.normalized, look.transform.rotation * Vector3.up) < 0.01f);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void OutlinedParticlesGrowThenShrinkAndDieInBothSystems()
	{
		Levels.NewSession();
		OutlinedParticles outlined = null;
		Levels.Load(() =>
		{
			outlined = (OutlinedParticles)new GameObject("Smoke", typeof(ParticleEmitter), typeof(OutlinedParticles)).GetComponent(typeof(OutlinedParticles));
			outlined.particleFill = new GameObject("Fill", typeof(ParticleEmitter));
			outlined.outlineWidth = 1;
			outlined.particleEmitter.particles = new[] { new Particle { energy = 2, size = 3 }, new Particle { energy = 0.2f, size = 0.7f } };
		});
		Levels.Frames(1);
		Particle[] outline = outlined.particleEmitter.particles;
		Particle[] fill = outlined.particleFill.particleEmitter.particles;
		// The fill is the outline less outlineWidth 1, so 3.5 gives 2.5. A shrinking particle's
		// fill can reach -0.8 while its outline is still above 0.
		Assert.Equal(3.5f, outline[0].size, 3);
		Assert.Equal(2.5f, fill[0].size, 3);
		Assert.Equal(-0.8f, fill[1].size, 3);
		Assert.True(outline[1].size > 0 && fill[1].energy > 0);

		Levels.Frames(1);
		fill = outlined.particleFill.particleEmitter.particles;
		// On the next frame the short-lived particle's outline and fill energies are 0, while the
		// long-lived fill keeps 2.
		Assert.Equal(new[] { 0f, 2, 0 }, new[] { outlined.particleEmitter.particles[1].energy, fill[0].energy, fill[1].energy });
	}
}
