/*
 * Checks the rules behind the jobs more directly. Trick names come from broadcasting makeTrickName
 * to the player with a made-up TrickVO. Landings and menus are set up by editing state before
 * running frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : Play
{
	string announce(float spin, string stance = null, string obstacle = null, float length = 0, float flip = 0, float loop = 0)
	{
		// The rotation vector carries flip in x, loop in y and spin in z.
		find("Player").BroadcastMessage("makeTrickName", new TrickVO { rotations = new Vector3(flip, loop, spin), startStance = stance, obstacleUsage = obstacle, length = length });
		return trickName;
	}

	[Fact]
	public void TrickNames()
	{
		run("1");
		Assert.Equal("zero spin", announce(0, Stances.SWITCH));
		// Spins are named by rounded size. 170 in switch reads as 180, -365 as a stomped 360, and
		// 420 as 360 alone but 450 with off. A zero spin to a cliff gives an empty name.
		Assert.Equal("switch 180°", announce(170, Stances.SWITCH));
		Assert.Equal("stomped 360°", announce(-365));
		Assert.Equal("360°", announce(420));
		Assert.Equal("450° off", announce(420, obstacle: "off"));
		Assert.Equal("", announce(0, obstacle: "to cliff"));
		Assert.Equal("backflip", announce(0, flip: -360));
		Assert.Equal("Lincoln Loop", announce(0, loop: 360));
		// A length of 1.9 shows no size, while 2 shows 20 feet.
		announce(0, length: 1.9f);
		Assert.Equal("", get<Text>("Trick Size").text);
		announce(0, length: 2);
		Assert.Equal("20 feet", get<Text>("Trick Size").text);
	}

	[Fact]
	public void TheBonusPictureFlashesFrom1350Degrees()
	{
		run("1");
		// At 1340 degrees the bonus keeps zero scale after five frames; at 1350 it grows and is
		// fully opaque.
		announce(1340);
		run("5");
		Assert.Equal(0, find("Bonus").transform.localScale.x);
		announce(1350);
		run("5");
		Assert.True(find("Bonus").transform.localScale.x > 0);
		Assert.Equal(1, get<Image>("Bonus").color.a);
	}

	[Fact]
	public void LandingAlongTheTravelKeepsTheSpeedSidewaysCrashes()
	{
		run("40");
		// The text "before" shows whether a landing rewrote the name. Landing in line clears it
		// and keeps speed above .5, while landing turned to 90° leaves it and stops the rider.
		get<Text>("Trick Name").text = "before";
		vo.position.y = .2f;
		run("1");
		until(() => enabled<RiderGroundState2D>());
		Assert.Equal("", trickName);
		Assert.True(body.velocity.magnitude > .5f);
		get<Text>("Trick Name").text = "before";
		vo.position.y = .2f;
		player.eulerAngles = new Vector3(0, 0, 90);
		run("1");
		until(() => enabled<RiderGroundState2D>());
		Assert.Equal("before", trickName);
		Assert.Equal(0, body.velocity.magnitude);
	}

	[Fact]
	public void EachMenuShowsItsSubscreen()
	{
		string[] screens = { "Main Menu", "Help Menu", "Credits", "Level Select" };
		run("click Menu setExpanded true");
		// A null means none of the four screens is found, and an unknown menu name falls back to
		// the main menu.
		foreach ((string menu, string shown) in new[] { ("controls", "Help Menu"), ("levelSelect", "Level Select"), ("options", null), ("unknown", "Main Menu") })
		{
			run("click Menu setMenu " + menu);
			// A missing screen comes back as null from find, which the Where treats as false.
			Assert.Equal(new[] { shown }.Where(s => s != null), screens.Where(s => find(s)));
		}
	}
}
