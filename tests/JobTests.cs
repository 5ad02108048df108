/*
 * Plays the game through the helpers of Play, one test per behaviour. Each test feeds input lines
 * or waits with until for a flag of RiderVO or for a rider state component to be enabled. It then
 * checks scene objects found by name, the rider's Rigidbody2D, the UI texts and what was written
 * to the console.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of JOBS.md, in its order.
public class JobTests : Play
{
	[Fact]
	public void StartClosesTheMenuAndLoadsTheLevel()
	{
		run("2");
		Assert.NotNull(find("level-coc(Clone)"));
		Assert.NotNull(find("Corner"));
		Assert.Null(find("Full Screen"));
		Rect boundary = get<MirotroFollowCam>("Main Camera").boundary;
		// The four edges are compared as one tuple, so a failure shows all of them.
		Assert.Equal((-40f, -80f, 40f, 10f), (boundary.xMin, boundary.yMin, boundary.xMax, boundary.yMax));
		Assert.InRange(find("Main Camera").transform.position.x, -40, 40);
		// The terrain in the scene must be the very object held statically, and the static feature
		// list must hold its feature once and nothing else.
		Assert.Same(find("Terrain"), SerializableTerrain.terrain);
		Assert.Single(TerrainFeature.terrainFeatures, f => f == get<TerrainFeature>("Terrain"));
	}

	[Fact]
	public void TheRiderSpeedsUpDownhillAndSteers()
	{
		run("20");
		float y = player.position.y, speed = body.velocity.magnitude;
		run("20");
		// Going downhill shows as a lower y and a higher speed after twenty more frames.
		Assert.True(player.position.y < y && body.velocity.magnitude > speed);
		run("10 left");
		// The expected angle is 180 minus nine steps of .04 radians. That is 9 × .04 × 57.2958 ≈
		// 20.63°, giving about 159.37°, compared to two decimals.
		Assert.Equal(180 - 9 * .04f * Mathf.Rad2Deg, player.eulerAngles.z, 2);
		Assert.Equal("carve-right", get<Animation>("Rider").clip);
		run("10 1000,300");
		Assert.Equal("carve-left", get<Animation>("Rider").clip);
		// After the return reset, a long carve left and then a short one must leave the rider in
		// the switch stance with the switch clip.
		run("1", "1 return", "80 left", "30", "2 left");
		Assert.Equal(Stances.SWITCH, vo.stance);
		Assert.Equal("switch-left", get<Animation>("Rider").clip);
	}

	[Fact]
	public void SpacePops()
	{
		run("20", "1 space", "1");
		// Carriage returns are stripped, so the two output lines match whichever line ending is
		// written.
		Assert.Contains("pop!\nsound jump", output.ToString().Replace("\r", ""));
		Assert.True(enabled<RiderAirState2D>());
		run("1");
		Assert.True(enabled<RiderGroundState2D>());
	}

	[Fact]
	public void TheLipLaunchesTheRider()
	{
		until(() => vo.lip);
		run("2");
		Assert.True(enabled<RiderAirState2D>());
		Assert.NotNull(find("Shadow Plane"));
	}

	[Fact]
	public void InTheAirLeftSpinsAndZGrabsMute()
	{
		until(() => vo.lip);
		run("2", "5 left z");
		Assert.Equal("mute", get<Animation>("Rider").clip);
		// Five frames with left held give four steps of 15 × .98 = 14.7°, 58.8° in all, so 121.2°
		// to one decimal. The trick name stays hidden in the air.
		Assert.Equal(180 - 4 * 15 * .98f, player.eulerAngles.z, 1);
		Assert.Equal(0, get<Text>("Trick Name").color.a);
	}

	[Fact]
	public void TheLandingAnnouncesTheTrickThenFades()
	{
		until(() => vo.lip);
		until(() => enabled<RiderAirState2D>());
		run("25 left");
		until(() => enabled<RiderGroundState2D>());
		Assert.Equal("stomped 360°", trickName);
		// Twelve frames after landing the name is fully shown; 130 frames later it has faded to
		// clear.
		run("12");
		Assert.Equal(1, get<Text>("Trick Name").color.a);
		run("130");
		Assert.Equal(0, get<Text>("Trick Name").color.a);
	}

	[Fact]
	public void TheBoxIsARailThatSpinsAndSaysOff()
	{
		until(() => vo.box);
		run("1");
		Assert.True(enabled<RiderRailState2D>());
		// On the box the rider has no horizontal speed, and nothing containing "Error" has been
		// written.
		Assert.Equal(0, body.velocity.x);
		Assert.DoesNotContain("Error", output.ToString());
		until(() => enabled<RiderAirState2D>());
		run("23 left");
		until(() => enabled<RiderGroundState2D>());
		Assert.EndsWith("° off", trickName);
	}

	[Fact]
	public void OnTheGroundTheCliffResetsInTheAirItLifts()
	{
		until(() => vo.cliff);
		run("1");
		atStartPoint();
		// Position plus velocity times fixedDeltaTime is where the rider will be one physics step
		// later. This waits for the frame before it drops below -19.5, then pops and spins.
		until(() => player.position.y + body.velocity.y * Time.fixedDeltaTime < -19.5f);
		run("1 space", "24 left");
		until(() => enabled<RiderGroundState2D>());
		Assert.EndsWith("° to cliff", trickName);
		// The size must be two digits, from 20 to 99 feet.
		Assert.Matches("^[2-9][0-9] feet$", get<Text>("Trick Size").text);
	}

	[Fact]
	public void APineTreeCutsTheSpeedOncePerEntry()
	{
		until(() => vo.pineTree);
		float speed = body.velocity.magnitude;
		run("1");
		// Entering the tree leaves about a tenth of the speed, between 9% and 11%. A second frame
		// inside must not cut it again, so the speed grows.
		Assert.InRange(body.velocity.magnitude, speed * .09f, speed * .11f);
		speed = body.velocity.magnitude;
		run("1");
		Assert.True(body.velocity.magnitude > speed);
	}

	[Fact]
	public void RocksResetTheRider()
	{
		run("25 right");
		until(() => player.position.x > 4);
		until(() => player.position.x < 2);
		atStartPoint();
	}

	[Fact]
	public void ReturnATapOfThreeFingersOrLeavingTheViewResets()
	{
		// Three resets are tried in turn: the return key, which also leaves the rider nearly
		// still; an input with three points; and a body moved far above the view.
		run("30 right", "1", "1 return");
		atStartPoint();
		Assert.InRange(body.velocity.magnitude, 0, .05f);
		run("30 right", "1", "1 10,10 500,10 900,10");
		atStartPoint();
		body.position = new Vector2(0, 1000);
		run("1");
		atStartPoint();
	}

	[Fact]
	public void TrailsFollowTheStateAndGo()
	{
		until(() => vo.lip);
		run("2");
		Transform airTrail = player.Cast<Transform>().Single(t => t.name.StartsWith("Air Trail"));
		until(() => enabled<RiderGroundState2D>());
		// On landing the air trail is moved under Trails, and a ground trail becomes the player's
		// child.
		Assert.Same(find("Trails").transform, airTrail.parent);
		Assert.Single(player.Cast<Transform>(), t => t.name.StartsWith("Ground Trail"));
		run("2250");
		// A destroyed object tests false in Unity, so after 2250 frames the air trail must be
		// gone. Switching level empties Trails.
		Assert.False(airTrail.gameObject);
		run("click Menu switchToLevelAndPlay level-coc");
		Assert.Empty(find("Trails").transform.Cast<Transform>());
	}

	[Fact]
	public void TheShadowShowsInTheAirOffsetAndShrunk()
	{
		until(() => vo.lip);
		run("10");
		Transform shadow = find("Shadow Plane").transform, rider = find("Rider").transform;
		// In the air the shadow plane sits right of and below the rider at a quarter scale, while
		// the Shadow object stays on the player.
		Assert.True(shadow.position.x > rider.position.x && shadow.position.y < rider.position.y);
		Assert.Equal(.25f, shadow.localScale.x);
		Assert.Equal(player.position, find("Shadow").transform.position);
		until(() => enabled<RiderGroundState2D>());
		Assert.Null(find("Shadow Plane"));
	}

	[Fact]
	public void TheCameraFollowsTheRider()
	{
		run("200");
		Vector3 camera = find("Main Camera").transform.position;
		Assert.Equal((player.position.x, player.position.y - 25), (camera.x, camera.y));
	}

	[Fact]
	public void PinchingZoomsAndTheSizeIsKept()
	{
		// The two pinches set the orthographic size to 150 and then 350. A new GameScene within
		// the test must show 350 again.
		run("20 300,400,-10,0 700,400,10,0", "30");
		Assert.Equal(150, get<Camera>("Main Camera").orthographicSize, 0);
		run("20 100,400,10,0 900,400,-10,0", "40");
		Assert.Equal(350, get<Camera>("Main Camera").orthographicSize, 0);
		scene = new GameScene();
		run("40");
		Assert.Equal(350, get<Camera>("Main Camera").orthographicSize, 0);
	}

	[Fact]
	public void TheMenuPausesShowsItsScreensAndSwitchesLevel()
	{
		run("2", "click Menu setExpanded true");
		Assert.Null(find("Player"));
		Assert.NotNull(find("Main Menu"));
		run("click Menu setMenu credits");
		Assert.NotNull(find("Credits"));
		Assert.Null(find("Main Menu"));
		GameObject level = find("level-coc(Clone)");
		run("click Menu switchToLevelAndPlay level-coc", "1");
		// The old level clone is destroyed and so tests false, while a new clone and the rider's
		// start point come back.
		Assert.False(level);
		Assert.NotNull(find("level-coc(Clone)"));
		Assert.NotNull(find("Corner"));
		atStartPoint();
	}

	[Fact]
	public void MuteIsKeptAndSilencesThePop()
	{
		// Mute set in the options must hold in a new GameScene. The toggle shows it, and a pop
		// still prints but writes no sound line.
		run("click Menu setExpanded true", "click Options setMuteSoundEffects true");
		scene = new GameScene();
		Assert.True(get<Toggle>("Options").isOn);
		run("20", "1 space");
		Assert.Contains("pop!", output.ToString());
		Assert.DoesNotContain("sound", output.ToString());
	}

	[Fact]
	public void TheRiderTakesItsColoursOrGreyForABadValue()
	{
		// The jacket's red lands on material 1, and the bad pants value 12345 greys material 0.
		// Material 3 keeps its colour: 0x66/255 = .4 red and 0x1A/255 ≈ .102 blue.
		prefs("color jacket\tFF0000\ncolor pants\t12345\n");
		scene = new GameScene();
		Material[] materials = get<Renderer>("Cube").materials;
		Assert.Equal(new Color(.5f, .5f, .5f), materials[0].color);
		Assert.Equal(new Color(1, 0, 0), materials[1].color);
		Assert.Equal(new Color(0x66 / 255f, 0, 0x1A / 255f), materials[3].color);
	}

	[Fact]
	public void TheForestGrowsTwoTreesAFrameClearOfColliders()
	{
		run("50");
		// Fifty frames grow 100 trees, two a frame. By 110 frames there are 200 and the generator
		// is disabled, with each tree scaled .5 to 1 and placed between x 10 and 35.
		Assert.Equal(100, find("Forest").transform.Cast<Transform>().Count(t => t.name.StartsWith("tree ")));
		run("60");
		Transform[] trees = find("Forest").transform.Cast<Transform>().Where(t => t.name.StartsWith("tree ")).ToArray();
		Assert.Equal(200, trees.Length);
		Assert.False(get<AlpineForestGenerator>("Forest").enabled);
		Assert.All(trees, t => Assert.InRange(t.localScale.x, .5f, 1));
		Assert.All(trees, t => Assert.InRange(t.position.x, 10, 35));
	}

	[Fact]
	public void PTakesAScreenshotAndEscapeQuits()
	{
		run("1 p");
		// P writes a screenshot line without quitting. Escape sets hasQuit, which is checked after
		// one more frame.
		Assert.Contains("screenshot Screenshot.png at 4x", output.ToString());
		Assert.False(Application.hasQuit);
		run("1 escape", "1");
		Assert.True(Application.hasQuit);
	}
}
