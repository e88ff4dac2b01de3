/*
 * Tests the scene's moving parts one by one: the camera, the cow and car, lights and lightning,
 * shadows, the road and spline paths, the line renderer and the graphics helpers. Each test drives
 * a fresh Play run with waits and input. Many end with play.Output(), whose own assertion fails
 * the test if an exception was printed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
	[Fact]
	public void CameraTurnsAtTheEdgesHoldsAndScrollZoomsAndPans()
	{
		using (Play play = new Play()) {
			play.StartPlaying();
			Camera cam = Camera.main;
			// The top right corner turns the camera right and up, and it keeps the turn once the pointer leaves the edges.
			play.Run("mouse 900 570", "wait 2", "mouse 480 300", "wait 1");
			// The corner turn leaves a yaw of 0.5° to 1.4° and lifts the 30° pitch to between
			// 28.5° and 29.5°.
			Assert.InRange(cam.transform.eulerAngles.y, 0.5f, 1.4f);
			Assert.InRange(cam.transform.eulerAngles.x, 28.5f, 29.5f);
			play.Run("mouse 900 570", "scroll 1");
			// One scroll step narrows the field of view from 40 to 35, and the step back restores
			// 40.
			Assert.Equal(35, cam.fov);
			float panned = cam.transform.position.x;
			Assert.True(panned > 10);	// zooming in pans toward the pointer
			play.Run("scroll -1");
			Assert.Equal(40, cam.fov);
			Assert.InRange(cam.transform.position.x, 1, panned * 0.9f);	// zooming out eases back
			play.Output();
		}
	}

	[Fact]
	public void CowIdlesTurnsAtTheCarWalksAndMoos()
	{
		using (Play play = new Play()) {
			Cow cow = Play.Get<Cow>("Cow");
			play.Run("wait 0.6");
			// At 0.6 s the cow is still idle at its start point, facing 270°.
			Assert.Equal(new Vector3(-28, 0, -11.6f), cow.transform.position);
			Assert.Equal(270, cow.transform.eulerAngles.y, 2);
			play.Run("wait 0.4");	// the car has come up to it: it turns, walking on the spot
			Assert.InRange(cow.transform.eulerAngles.y, 271, 300);
			Assert.True(cow.animation.IsPlaying("Walk"));
			Assert.Equal(new Vector3(-28, 0, -11.6f), cow.transform.position);
			// By 2.6 s it faces 0°, and over the next 6 s it walks north (z grows) and then idles.
			play.Run("wait 1.6");
			Assert.Equal(0, cow.transform.eulerAngles.y, 2);
			bool walked = false, idled = false;
			for (int i = 0; i < 60; i++) {
				play.Run("wait 0.1");
				walked |= cow.animation.IsPlaying("Walk") && cow.transform.position.z > -11.5f;
				idled |= walked && cow.animation.IsPlaying("Idle");
			}
			Assert.True(walked && idled);
			Assert.Equal(-28, cow.transform.position.x, 2);	// straight on, away from the road
			// Together with the earlier waits, this brings the total to about 60.6 s.
			play.Run("wait 52");	// the first moo comes within 60 s
			Assert.Contains("sound: moo 1", play.Output());
		}
	}

	[Fact]
	public void ATornadoThrowsTheCowIntoSpaceAndItRevivesWhereItLands()
	{
		using (Play play = new Play()) {
			play.StartPlaying();
			Cow cow = Play.Get<Cow>("Cow");
			GameManager.Singleton.SpawnTornado(cow.transform.position, 0);
			play.Run("wait 10");
			// After 10 s the cow is above 300 and wearing its helmet. The loop then waits up to 30
			// s for its movement to switch back on, which happens when it lands.
			Assert.True(cow.transform.position.y > 300 && cow.spaceHelmet.activeSelf);
			for (int i = 0; i < 300 && !cow.GetComponent<CowMovement>().enabled; i++)
				play.Run("wait 0.1");
			play.Run("wait 0.2");
			UILabel[] texts = Play.Get<HUD>("HUD").m_floatTextManager.GetComponentsInChildren<UILabel>();
			Assert.Contains(texts, t => t.text == "COWSTRANAUT!");
			string output = play.Output();
			Assert.Contains("sound: ching 5\n", output);	// 5000 points
			Assert.Contains("sound: thud 2", output);
			// It is kinematic just after landing, and 3 s later its scale has gone back to one.
			Assert.True(cow.rigidbody.isKinematic);
			play.Run("wait 3");
			Assert.Equal(Vector3.one, cow.transform.localScale);
		}
	}

	[Fact]
	public void ACowSmashedBelowSpaceScoresPlainly()
	{
		using (Play play = new Play()) {
			play.StartPlaying();
			Cow cow = Play.Get<Cow>("Cow");
			int before = GameManager.Singleton.GetScore();
			cow.Fling();
			cow.rigidbody.velocity = Vector3.up * 70;	// about 250 high
			play.Run("wait 15");
			// Below space only the flung and smashed scores count, and the cow walks again without
			// the helmet.
			Assert.Equal(cow.flungScore + cow.smashedScore, GameManager.Singleton.GetScore() - before);
			Assert.False(cow.spaceHelmet.activeSelf);
			Assert.True(cow.GetComponent<CowMovement>().enabled);
		}
	}

	[Fact]
	public void NightLightsAndHouseLightsSwitchWithFlicker()
	{
		using (Play play = new Play()) {
			NightLight head = Play.Get<NightLight>("LampHead");
			House house = Play.Get<House>("House");
			// At 9.1 s the lamp head is off and the house emission is off. Over the next 3 s the
			// head flickers (active but not drawn) and settles on.
			play.Run("wait 9.1");
			Assert.False(head.gameObject.activeSelf);
			Assert.Equal("EMISSION_OFF", house.renderer.material.shaderKeywords[0]);
			bool flickered = false;
			for (int i = 0; i < 60; i++) {
				play.Run("wait 0.05");
				flickered |= head.gameObject.activeSelf && !head.renderer.enabled;
			}
			Assert.True(flickered && head.gameObject.activeSelf && head.renderer.enabled);
			Assert.Equal("EMISSION_ON", house.renderer.material.shaderKeywords[0]);
			// Turning off with true keeps the head active for a moment, and it is gone by 2.1 s.
			head.TurnLightOff(true);	// as the good weather does
			house.TurnLightOff(true);
			play.Run("wait 0.1");
			Assert.True(head.gameObject.activeSelf);
			play.Run("wait 2");
			Assert.False(head.gameObject.activeSelf);
			Assert.Equal("EMISSION_OFF", house.renderer.material.shaderKeywords[0]);
		}
	}

	[Fact]
	public void LightningFlashesAlongItsCurveWithThunderAndStrikesAgain()
	{
		using (Play play = new Play()) {
			// At 8.3 s the flash is almost full red; by 8.9 s it has dropped to 0.1–0.3, and by
			// 11.1 s to 0. By 20.1 s "thunder 1" has been printed twice.
			play.Run("wait 8.3");
			Material flash = Camera.main.transform.FindChild("Plane").renderer.material;
			Assert.True(flash.color.r > 0.9f);
			play.Run("wait 0.6");
			Assert.InRange(flash.color.r, 0.1f, 0.3f);
			play.Run("wait 2.2");
			Assert.Equal(0, flash.color.r);
			play.Run("wait 9");
			Assert.Equal(2, Count(play.Output(), "sound: thunder 1"));
		}
	}

	[Fact]
	public void CarDrivesItsPathAndWaitsWithANodWhileTheCowIsInItsTrigger()
	{
		using (Play play = new Play()) {
			Transform car = GameObject.Find("Car").transform;
			Collider trigger = car.GetComponent<MoveAlongPath>().trigCollider;
			Collider cow = GameObject.Find("Cow").collider;
			play.Run("wait 0.5");
			// At 0.5 s the car is 3 to 5 units from (-40, 0, -10). Within the next second it nods
			// forward 1° to 10° as it stops with its trigger on the cow.
			Assert.InRange(Vector3.Distance(car.position, new Vector3(-40, 0, -10)), 3, 5);
			bool nodded = false;
			for (int i = 0; i < 20; i++) {
				play.Run("wait 0.05");
				nodded |= car.eulerAngles.x > 1 && car.eulerAngles.x < 10;
			}
			Vector3 stopped = car.position;
			Assert.True(nodded && trigger.bounds.Intersects(cow.bounds));
			play.Run("wait 1");
			Assert.Equal(stopped, car.position);
			// Waits up to 10 s for the car to move again.
			for (int i = 0; i < 100 && car.position == stopped; i++)
				play.Run("wait 0.1");
			Assert.False(trigger.bounds.Intersects(cow.bounds));	// on once the cow has left
			play.Run("wait 1");
			// One second after moving off it has gone 6 to 9 units.
			Assert.InRange(Vector3.Distance(car.position, stopped), 6, 9);
			play.Output();
		}
	}

	[Fact]
	public void ShadowStaysOnTheGroundUnderItsObjectFadesWithHeightAndGoesWithIt()
	{
		using (Play play = new Play()) {
			Transform mailbox = GameObject.Find("Mailbox").transform;
			Transform shadow = GameObject.Find("Shadow").transform;
			play.Run("wait 0.1");
			// The shadow is unparented at start, so it keeps to the ground while its object rises.
			Assert.Null(shadow.parent);
			mailbox.position = new Vector3(8, 4, 12);
			mailbox.rotation = Quaternion.Euler(0, 45, 0);
			play.Run("wait 0.1");
			Assert.Equal(new Vector3(8, 0, 12), shadow.position);
			Assert.Equal(45, shadow.eulerAngles.y, 2);
			// Worked value: 1 − 4.75²/64 = 1 − 22.5625/64 ≈ 0.6475.
			Assert.Equal(1 - 4.75f * 4.75f / 64, shadow.renderer.material.color.a, 3);	// the box centre is 4.75 up, m_maxDist 8
			// Destroying the mailbox also removes its shadow.
			Object.Destroy(mailbox.gameObject);
			play.Run("wait 0.1");
			Assert.Null(GameObject.Find("Shadow"));
			play.Output();
		}
	}

	[Fact]
	public void SmokeCameraFadeInSamplesAndRenderQueue()
	{
		using (Play play = new Play()) {
			Transform smoke = GameObject.Find("Smoke").transform;
			// At 0.02 s the camera fade is almost opaque, and the smoke already has a random
			// heading, a random scale between 0.9 and 1.1 other than 1, and a scrolled texture.
			play.Run("wait 0.02");
			Material fade = GameObject.Find("iTween Camera Fade").renderer.material;
			Assert.True(fade.color.a > 0.9f);
			Assert.NotEqual(0, smoke.eulerAngles.y);
			Assert.InRange(smoke.localScale.y, 0.9f, 1.1f);
			Assert.NotEqual(1, smoke.localScale.y);
			Assert.True(smoke.renderer.material.mainTextureOffset.y > 0);
			play.Run("wait 0.98");
			// By 1 s the windmill sits at 90°; the sign is at x 37 at 1.1 s and x 35 at 2.1 s,
			// when the fade is clear.
			Assert.Equal(90, GameObject.Find("Windmill").transform.eulerAngles.z, 1);
			play.Run("wait 0.1");
			Assert.Equal(37, GameObject.Find("Sign").transform.position.x, 2);
			play.Run("wait 1");
			Assert.Equal(0, fade.color.a);
			Assert.Equal(35, GameObject.Find("Sign").transform.position.x, 2);
			// The "gui" command clicks the link, which is printed as an OpenURL line.
			play.Run("gui http://itween.pixelplacement.com");
			Assert.Contains("OpenURL: http://itween.pixelplacement.com", play.Output());
			play.Run("wait 6");
			Assert.Equal(4000, GameObject.Find("Rain").renderer.material.renderQueue);
		}
	}

	[Fact]
	public void RoadMeshLiesAlongItsSplineOnTheTerrainAndDrawsGizmos()
	{
		using (Play play = new Play()) {
			Road road = Play.Get<Road>("Road");
			play.Run("wait 0.1");
			Vector3[] v = road.GetComponent<MeshFilter>().mesh.vertices;
			// 5 points × 5 divisions gives 25 segments and 26 samples, so 52 vertices, with 6
			// indices per segment giving 150.
			Assert.Equal(2 * (5 * 5 + 1), v.Length);	// 5 points, 5 divisions, two vertices a sample
			Assert.Equal(3 * 2 * 5 * 5, road.GetComponent<MeshFilter>().mesh.triangles.Length);
			Assert.All(v, p => Assert.Equal(0, p.y));
			Assert.Equal(6, Vector3.Distance(v[0], v[1]), 3);
			Assert.Equal(road.path[0], (v[0] + v[1]) * 0.5f);
			// v[50] and v[51] are the last sample's pair, centred on the last path point.
			Assert.Equal(road.path[4], (v[50] + v[51]) * 0.5f);
			Assert.Same(road.mat, road.renderer.material);
			Assert.DoesNotContain("Error", play.Output());
			road.SendMessage("OnDrawGizmosSelected");
			string gizmos = play.Output();
			Assert.Equal(25, Count(gizmos, "gizmo: cube"));
			Assert.Equal(25, Count(gizmos, "gizmo: line"));
			Road hill = new GameObject("Hill road").AddComponent<Road>();
			// A copy raised 20 units is still drawn at ground height.
			hill.path = new SplinePath(road.path.ToArray().Select(p => p + Vector3.up * 20).ToArray());
			hill.CreateInEdit();
			hill.SendMessage("OnDrawGizmosSelected");
			Assert.Contains("gizmo: cube (50.0, 0.0, -12.0)", play.Output());
		}
	}

	[Fact]
	public void LineRendererBuildsAStripWithColoursWidthsAndMaterial()
	{
		using (Play play = new Play()) {
			LineRendererII line = new GameObject("Line").AddComponent<LineRendererII>();
			Material mat = new Material();
			line.SetMaterial(mat);
			line.SetClosed(false);
			line.SetPositions(0, new[] { new Vector3(0, 5, 0), new Vector3(10, 5, 0), new Vector3(20, 5, 0), new Vector3(30, 5, 0) });
			line.SetWidth(2, 4);
			line.SetColors(Color.red, Color.blue);
			Mesh mesh = line.GetComponent<MeshFilter>().mesh;
			// Width and colour use t = index / 4. Point 0 gets half of width 2; point 3 is at t
			// 0.75, with width 3.5 and half 1.75. Every point is laid at height 0.
			Assert.Equal(new Vector3(0, 0, -1), mesh.vertices[0]);
			Assert.Equal(new Vector3(30, 0, 1.75f), mesh.vertices[7]);
			Assert.Equal(Color.Lerp(Color.red, Color.blue, 0.25f), mesh.colors[3]);
			// Three colours spread over the four points, and the last point gets blue.
			line.SetColors(Color.red, Color.green, Color.blue);
			Assert.Equal(Color.Lerp(Color.red, Color.green, 2 / 3f), mesh.colors[2]);
			Assert.Equal(Color.blue, mesh.colors[7]);
			// Sets points 2 and 3 from index 2 and leaves points 0 and 1 as they were.
			line.SetColors(2, new[] { Color.black, Color.white });
			Assert.Equal(new[] { Color.red, Color.Lerp(Color.red, Color.green, 2 / 3f), Color.black, Color.white }, mesh.colors.Where((c, i) => i % 2 == 1));
			// Moving a single point recentres its vertex pair on the new position.
			line.SetPosition(1, new Vector3(10, 0, 5));
			Assert.Equal(new Vector3(10, 0, 5), (mesh.vertices[2] + mesh.vertices[3]) * 0.5f);
			Assert.Same(mat, line.GetMaterial());
			play.Output();
		}
	}

	[Theory]
	[InlineData(LineRendererII.UpType.WorldUp, 0, 0, -1)]
	[InlineData(LineRendererII.UpType.WorldForward, 0, 1, 0)]
	public void LineRendererSpreadsItsWidthAcrossItsUp(LineRendererII.UpType up, float x, float y, float z)
	{
		using (new Play()) {
			LineRendererII line = new GameObject("Line").AddComponent<LineRendererII>();
			line.SetUpType(up);
			line.SetClosed(false);
			// Beyond the terrain, so the strip is not laid onto the ground.
			line.SetPositions(0, new[] { new Vector3(0, 5, 1500), new Vector3(10, 5, 1500), new Vector3(20, 5, 1500) });
			line.SetWidth(2, 2);
			Vector3[] vertices = line.GetComponent<MeshFilter>().mesh.vertices;
			// WorldUp spreads the width along z, and WorldForward along y, by ±1 for width 2.
			Assert.Equal(new Vector3(10, 5, 1500) + new Vector3(x, y, z), vertices[2]);
			Assert.Equal(new Vector3(10, 5, 1500) - new Vector3(x, y, z), vertices[3]);
		}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LineRendererClosesTheStripOnlyWhenClosed(bool closed)
	{
		using (new Play()) {
			LineRendererII line = new GameObject("Line").AddComponent<LineRendererII>();
			line.SetClosed(closed);
			// Counter-clockwise seen from above.
			line.SetPositions(0, new[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 0, 10), new Vector3(0, 0, 10) });
			Mesh mesh = line.GetComponent<MeshFilter>().mesh;
			// Three quads use 18 indices; closing adds a fourth, from point 3 (vertices 6 and 7)
			// back to point 0.
			Assert.Equal(closed ? 24 : 18, mesh.triangles.Length);
			Assert.Equal(closed, mesh.triangles.Skip(18).SequenceEqual(new[] { 6, 1, 0, 7, 1, 6 }));
			// Each point's first vertex lies outside the square and its second inside, the ends too, so no quad crosses over.
			System.Func<Vector3, bool> outside = v => v.x < 0 || v.x > 10 || v.z < 0 || v.z > 10;
			for (int i = 0; i < 4; i++)
				Assert.True(outside(mesh.vertices[2 * i]) && !outside(mesh.vertices[2 * i + 1]));
		}
	}

	[Fact]
	public void SplinePathSamplesMeasuresPlacesTakesClicksAndDrawsItself()
	{
		using (Play play = new Play()) {
			SplinePath path = Play.Get<Road>("Road").path;
			// Two per segment on five points gives 11 samples, with path points 0, 2 and 4 at
			// samples 0, 5 and 10.
			List<Vector3> samples = path.SplineVectorsFromPath(2);
			Assert.Equal(11, samples.Count);
			Assert.Equal(path[0], samples[0]);
			Assert.Equal(path[2], samples[5]);
			Assert.Equal(path[4], samples[10]);
			Assert.InRange(path.PathLength, 100.3f, 102f);
			SplinePath loop = Play.Get<MoveAlongPath>("Car").m_path;
			GameObject marker = new GameObject("Marker");
			// Halfway along the car's loop is its point 2, with the marker's right pointing mostly
			// along +z.
			loop.PutOnPath(marker, 0.5f);
			Assert.Equal(loop[2], marker.transform.position);
			Assert.True(marker.transform.right.z > 0.8f);

			PathEditor editor = marker.AddComponent<PathEditor>();
			// Space enables editing, which the edit test below also needs before it can add
			// points.
			play.Run("key Space");
			for (int i = 0; i < 3; i++)
				play.Run("mouse 700 100", "press", "wait 0.1", "release");
			Assert.Equal(0, editor.callbacks);
			// The three slow clicks at 700 add points without a callback; two quick clicks at 480
			// bring the size to 5 and the callback count to 2. The last point sits at the centre
			// column, 0.5 up.
			play.Run("mouse 480 100", "press", "release", "press", "release");
			Assert.Equal(5, editor.path.Size);
			Assert.Equal(2, editor.callbacks);
			Assert.True(editor.path[0].x > 0);
			Assert.Equal(new Vector3(0, 0.5f, editor.path[4].z), editor.path[4]);

			play.Output();
			GameObject.Find("Car").SendMessage("OnDrawGizmos");
			new SplinePath(loop.ToArray().Take(3).ToArray()).DrawPathGizmo(marker.transform);
			string gizmos = play.Output();
			// The car's five-point loop draws 5 spheres and 25 lines, and the three-point path
			// draws 3 spheres and no lines.
			Assert.Equal(5 + 3, Count(gizmos, "gizmo: sphere"));
			Assert.Equal(5 * 5, Count(gizmos, "gizmo: line"));	// none for three points
		}
	}

	[Theory]
	[InlineData(480, 100, 1)]
	[InlineData(-1, 100, 0)]
	[InlineData(961, 100, 0)]
	[InlineData(480, -1, 0)]
	[InlineData(480, 601, 0)]
	public void PathEditIgnoresAPointerOutsideTheScreen(int x, int y, int added)
	{
		using (Play play = new Play()) {
			PathEditor editor = new GameObject("Editor").AddComponent<PathEditor>();
			// With this test's mouse positions, the screen is taken to be 960 by 600: the centre
			// adds one point, and a pixel past any edge adds none.
			play.Run("key Space", $"mouse {x} {y}", "press");
			Assert.Equal(added, editor.path.Size);
		}
	}

	[Fact]
	public void GraphicsUtilityMakesQuadsTangentsGradientsHeadingsAndGroundPoints()
	{
		using (new Play()) {
			GameObject made = GraphicsUtility.MakeQuad(4, new Material(), new Vector3(5, 1, 5), Quaternion.Euler(0, 45, 0));
			Assert.Equal(new Vector3(5, 1, 5), made.transform.position);
			Assert.Equal(45, made.transform.eulerAngles.y, 3);
			Mesh quad = made.GetComponent<MeshFilter>().mesh;
			// A size-4 quad puts its corner at (2, 0, 2), half the size from its centre.
			Assert.Equal(new Vector3(2, 0, 2), quad.vertices[3]);
			quad.RecalculateNormals();
			Assert.All(quad.normals, n => Assert.Equal(Vector3.up, n));
			GraphicsUtility.CalculateMeshTangents(quad);
			Assert.All(quad.tangents, t => Assert.Equal(new Vector4(1, 0, 0, -1), t));
			Color[] gradient = new Color[5];
			// Three colours over five slots put green at slot 2, with slot 1 halfway between red
			// and green.
			GraphicsUtility.MakeLinearGradient(new[] { Color.red, Color.green, Color.blue }, ref gradient);
			Assert.Equal(new Color(0.5f, 0.5f, 0), gradient[1]);
			Assert.Equal(Color.green, gradient[2]);
			Assert.Equal(Color.blue, gradient[4]);
			// The heading ignores y: (3, 7, 0) gives 90° and (0, 0, −1) gives 180°.
			Assert.Equal(90, GraphicsUtility.GetYRotFromVec(new Vector3(3, 7, 0)).eulerAngles.y, 3);
			Assert.Equal(180, GraphicsUtility.GetYRotFromVec(new Vector3(0, 0, -1)).eulerAngles.y, 3);
			// Points above or below the terrain drop to height 0, and a point off the terrain
			// stays as it is.
			Assert.Equal(new Vector3(3, 0, 4), GraphicsUtility.AlignToGround(new Vector3(3, 50, 4)));
			Assert.Equal(new Vector3(3, 0, 4), GraphicsUtility.AlignToGround(new Vector3(3, -50, 4)));
			Assert.Equal(new Vector3(5000, 50, 0), GraphicsUtility.AlignToGround(new Vector3(5000, 50, 0)));
		}
	}

	[Fact]
	public void TerrainHeightComesFromTheTerrainAloneAndIsZeroOffIt()
	{
		using (new Play()) {
			GameManager game = GameManager.Singleton;
			// Lowering the terrain by 3 gives −3 on it from any height, and 0 off it at x 5000.
			game.terrain.transform.position = Vector3.down * 3;
			Assert.Equal(-3, game.GetTerrainHeight(new Vector3(-20, 50, 20)), 3);	// under the house
			Assert.Equal(-3, game.GetTerrainHeight(new Vector3(0, -500, 0)), 3);
			Assert.Equal(0, game.GetTerrainHeight(new Vector3(5000, 0, 0)));
		}
	}

	/// <summary>
	/// Counts the lines that begin with the given text, so a match further into a line is not
	/// counted.
	/// </summary>
	static int Count(string text, string part) { return text.Split('\n').Count(line => line.StartsWith(part)); }
}

/// <summary>Edits a path by clicks each frame, as a path tool would.</summary>
public class PathEditor : MonoBehaviour
{
	public SplinePath path = new SplinePath();
	public int callbacks;

	/// <summary>
	/// Edits the path on every frame, and each callback adds one to the count.
	/// </summary>
	void Update() { path.PathEdit(() => callbacks++); }
}
