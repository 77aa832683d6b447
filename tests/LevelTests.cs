/*
 * Plays levels through the host's commands as taps, covering unlocking, passengers, lift motion,
 * boarding and pay, winning, crashing, time-out, restart, pause and the test keys. Each test
 * starts from the menu with prefs wiped, reads the screen through Shown and moves time with wait
 * steps, so the asserted times and positions follow from those step lengths.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Play {
	[Fact]
	public void StartLevelBuildsFloorsTimerAndScoreOnlyWhenUnlocked () {
		// Saved level 1 unlocks Level2 but not Level3, so the first StartLevel tap builds nothing
		// and no Score appears.
		PlayerPrefs.SetInt("level", 1);
		Run("Menu PlayLevel", "wait 0.1", "Shop ShopNext", "wait 0.1", "Level3 StartLevel", "wait 0.1");
		Assert.Null(Find("Score"));
		Run("Level2 StartLevel", "wait 0.1");
		Assert.Null(Find("ShopUI"));
		Assert.Equal("0 / 100", Shown("Score"));
		Assert.Equal("00:44", Shown("Time"));
		string[] labels = Engine.objects.Where(o => o.name == "Label" && o.activeInHierarchy).Select(o => o.GetComponent<TextMesh>().text).ToArray();
		Assert.Equal(new[] { "1", "2", "3" }, labels);
	}

	[Fact]
	public void PassengerSpawnsWaitsWithDestinationAndLeaves () {
		StartLevel(1);
		// No passenger exists at 1.7 seconds but one does at 2.0, so the first spawn falls between
		// them.
		Run("wait 1.7");
		Assert.Null(Find("Passenger(Clone)"));
		Run("wait 0.3");
		GameObject passenger = Find("Passenger(Clone)");
		Assert.Equal(6.2f, passenger.transform.position.y, 3);
		Run("wait 2.5");
		Assert.Equal("1", Shown("Number"));
		Assert.Contains(System.MathF.Round(passenger.transform.position.x), new[] { -3f, -4f });
		Assert.Equal("up", Shown("Up"));
		Color32 color = Find("Need").GetComponent<SpriteRenderer>().color;
		Run("wait 1");
		Assert.NotEqual(color, Find("Need").GetComponent<SpriteRenderer>().color);
		Run("wait 3");
		// Three seconds later the passenger's second child is hidden, it has walked right past -3,
		// and a second passenger has spawned.
		Assert.False(passenger.transform.GetChild(1).gameObject.activeSelf);
		Assert.True(passenger.transform.position.x > -3);
		Assert.Equal(2, Engine.objects.Count(o => o.name == "Passenger(Clone)"));
	}

	[Fact]
	public void LiftAcceleratesStopsOnFloorAndIsFollowed () {
		// With upgrade2 at level 2, one second of Up must bring the speed to between 7 and 7.2.
		PlayerPrefs.SetInt("upgrade2", 2);
		StartLevel(1);
		Run("Game Up", "wait 1");
		Assert.InRange(GameControll.Instance.speed, 7, 7.2f);
		Assert.NotEqual(0, Find("Wheel0").transform.rotation.z);
		Run("Game Stop", "wait 3");
		// Stop settles the lift exactly on floor 1 at 7.5, the spacing Drive uses, with the camera
		// trailing just below and the cable reaching up to 17.5.
		Assert.Equal(7.5f, LiftY());
		Assert.InRange(Find("Main Camera").transform.position.y, 7.3f, 7.5f);
		Vector3[] cable = Find("Lift").GetComponent<LineRenderer>().positions;
		Assert.Equal((7.5f, 17.5f), (cable[0].y, cable[1].y));
	}

	[Fact]
	public void PassengerBoardsRidesAndPays () {
		StartLevel(1);
		Drive(1);
		Run("wait 3");
		Assert.Equal("1", Shown("Pass"));
		Drive(0);
		Run("wait 3");
		// One ride from floor 1 to floor 0 pays 20 toward level 1's target of 90, shown as "20 /
		// 90".
		Assert.Equal("20 / 90", Shown("Score"));
		Assert.Equal("+20", Shown("TextUp"));
		Assert.Equal(-3.8f, Find("TextUp").transform.position.x, 1);
		Assert.Equal(2 - LiftControll.Instance.liftPlayer.Count + "", Shown("Pass"));
	}

	[Fact]
	public void ReachingTargetWinsSavesAndOpensNextLevel () {
		StartLevel(1);
		// Carries riders between floors 1 and 0 until the End screen appears.
		for (int floor = 1; Find("End") == null; floor = 1 - floor) {
			Drive(floor);
			Run("wait 3");
		}
		Run("wait 2");
		Assert.Equal("YOU WIN", Shown("Result"));
		Assert.Equal("NEXT", Shown("Next"));
		Assert.Equal("win", Shown("Fin"));
		Assert.Contains("sound win", output.ToString());
		// Earned is at least the target of 90, and with no saved money Total equals it.
		int earned = int.Parse(Shown("Earned"));
		Assert.True(earned >= 90);
		Assert.Equal(earned + "", Shown("Total"));
		Assert.Equal((earned, 1), (PlayerPrefs.GetInt("money", 0), PlayerPrefs.GetInt("level", 0)));
		Run("Shop NextLevel", "wait 0.1");
		Assert.Equal("0 / 100", Shown("Score"));
		// Two riders pay at one stop as the target is reached: one win, paid once.
		GameControll.Instance.curMoney = 80;
		GameControll.Instance.GetLevelMoney(Find("Lift"));
		GameControll.Instance.GetLevelMoney(Find("Lift"));
		Run("wait 3");
		Assert.Equal(earned + 100 + "", Shown("Total"));
		Assert.Equal(earned + 100, PlayerPrefs.GetInt("money", 0));
	}

	[Fact]
	public void CrashAndTimeUpLose () {
		StartLevel(1);
		Vector3 camera = Find("Main Camera").transform.position;
		// Going down from the ground floor crashes within 0.6 seconds; the camera is shaken, then
		// back in place a second later.
		Run("Game Down", "wait 0.6");
		Assert.Equal("crash", Shown("Lift"));
		Assert.NotEqual(camera, Find("Main Camera").transform.position);
		Run("wait 1");
		Assert.Equal(camera, Find("Main Camera").transform.position);
		Assert.Equal("CRASH", Shown("Result"));
		Assert.Null(Find("Next"));
		Assert.Equal(new[] { "sound crash", "sound lose" }, output.ToString().Split('\n').Where(l => l == "sound crash" || l == "sound lose"));
		Run("Game Restart", "Shop RestartLevel", "wait 42");
		Assert.Equal("TIME IS UP!", Shown("Result"));
		Assert.Equal("lose", Shown("Fin"));
		// A rider paying after time is up reaches the target too late to win.
		GameControll.Instance.curMoney = 80;
		GameControll.Instance.GetLevelMoney(Find("Lift"));
		Run("wait 1");
		Assert.Equal(0, PlayerPrefs.GetInt("level", 0));
	}

	[Fact]
	public void RestartStartsSameLevelAnew () {
		PlayerPrefs.SetInt("level", 1);
		StartLevel(2);
		// RestartLevel must put the lift back at 0, refill the level 2 clock to 00:44, set the
		// camera to y 6 and leave a single Level(Clone).
		Run("Game Up", "wait 2", "Game Restart", "Shop RestartLevel", "wait 0.1");
		Assert.Equal(0, LiftY());
		Assert.Equal("00:44", Shown("Time"));
		Assert.Equal(6, Find("Main Camera").transform.position.y);
		Assert.Single(Engine.objects, o => o.name == "Level(Clone)");
	}

	[Fact]
	public void PauseStopsTimeUntilResumed () {
		StartLevel(1);
		Run("GMenu Pause", "wait 2");
		Assert.Equal("PAUSE", Shown("Pause"));
		// Two paused seconds leave 00:40 and two resumed seconds bring it to 00:38, so only
		// unpaused time counts.
		Assert.Equal("00:40", Shown("Time"));
		Run("GMenu PauseOff", "wait 2");
		Assert.Null(Find("Pause"));
		Assert.Equal("00:38", Shown("Time"));
	}

	[Fact]
	public void KeysLoseAndWinWithHundred () {
		StartLevel(1);
		// Key Q loses but still pays and saves 100 with no Next button; after a restart, key W
		// wins another 100, making 200 and saving level 1.
		Run("key Q", "wait 2");
		Assert.Equal(("100", "100"), (Shown("Earned"), Shown("Total")));
		Assert.Null(Find("Next"));
		Run("Shop RestartLevel", "key W", "wait 2");
		Assert.Equal(("100", "200", "YOU WIN"), (Shown("Earned"), Shown("Total"), Shown("Result")));
		Assert.Equal((200, 1), (PlayerPrefs.GetInt("money", 0), PlayerPrefs.GetInt("level", 0)));
	}
}
