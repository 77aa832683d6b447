/*
 * Tests the menu and shop: the license toggle, music, upgrade buying, the level list and its
 * swipe, leaving and replaying, the test buttons, analytics, and progress that outlasts a process.
 * Tests read money, prices and labels from the screen or from widget values, and one test runs the
 * host as two separate processes that share a folder.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : Play {
	[Fact]
	public void MenuTogglesLicenseAndOpensShopWithSavedProgress () {
		// Upgrade1 saved at 3 shows price 500 and a slider at 0.3, a tenth per level.
		PlayerPrefs.SetInt("money", 300);
		PlayerPrefs.SetInt("upgrade1", 3);
		Run("Menu License", "wait 0.1");
		Assert.Equal("Licensed for play only", Shown("LicensePanel"));
		Assert.Null(Find("MainPanel"));
		Run("Menu License", "wait 0.1");
		Assert.Equal("PLAY", Shown("MainPanel"));
		Assert.Null(Find("LicensePanel"));
		Run("Menu PlayLevel", "wait 0.1");
		Assert.Equal("300", Shown("Money"));
		Assert.Equal("500", Shown("Price1"));
		Assert.Equal(0.3f, Find("Slider1").GetComponent<Slider>().value, 3);
	}

	[Fact]
	public void MusicIsMadeOnceAndPlaysMenuThenGameClip () {
		Run("wait 0.1");
		StartLevel(1);
		Assert.Single(Engine.objects, o => o.tag == "sound" && o.activeInHierarchy);
		Assert.Single(Regex.Matches(output.ToString(), "sound menu"));
		Assert.Contains("sound game", output.ToString());
		Run("GMenu GoToMenu", "wait 0.1");
		Assert.Equal(2, Regex.Matches(output.ToString(), "sound menu").Count);
	}

	[Fact]
	public void UpgradeTakesPriceMovesSliderAndHidesAtLevelTen () {
		// With no money the buy is refused: no buy sound, and Upgrade2 reads "cannot buy".
		Run("Menu PlayLevel", "wait 0.1", "Shop BuyUpgrade 2", "wait 0.1");
		Assert.Equal("0", Shown("Money"));
		Assert.Equal("cannot buy", Shown("Upgrade2"));
		Assert.DoesNotContain("sound buy", output.ToString());
		// One GetMOney gives 5000; two upgrade2 buys leave 4700, so together they cost 300.
		Run("GMenu GetMOney", "Shop BuyUpgrade 2", "Shop BuyUpgrade 2", "wait 0.1");
		Assert.Equal("4700", Shown("Money"));
		Assert.Equal("300", Shown("Price2"));
		Assert.Equal("can buy", Shown("Upgrade2"));
		Assert.Equal(0.2f, Find("Slider2").GetComponent<Slider>().value, 3);
		Assert.Contains("sound buy", output.ToString());
		Assert.Equal(2, PlayerPrefs.GetInt("upgrade2", 0));
		// Two more GetMOney calls make 14700; ten upgrade0 buys spend 14100, leaving 600, and at
		// level ten Buy0 is gone.
		Run("GMenu GetMOney", "GMenu GetMOney");
		for (int i = 0; i < 10; i++) {
			Run("Shop BuyUpgrade 0");
		}
		Run("wait 0.1");
		Assert.Equal("600", Shown("Money"));
		Assert.Null(Find("Buy0"));
		Assert.Equal("cannot buy", Shown("Upgrade0"));
		Assert.Equal(600, PlayerPrefs.GetInt("money", 0));
	}

	[Fact]
	public void LevelListOpensUpToSavedLevelAndGoesBack () {
		// Saved level 10 opens Level1 to Level11, locks Level12 and scrolls the list to 0.2.
		PlayerPrefs.SetInt("level", 10);
		Run("Menu PlayLevel", "wait 0.1", "Shop ShopNext", "wait 0.1");
		Assert.Null(Find("Upgrades"));
		Assert.Equal("START", Find("Level1").transform.GetChild(0).GetComponent<Text>().text);
		Assert.Equal("START", Find("Level11").transform.GetChild(0).GetComponent<Text>().text);
		Assert.Equal("LOCKED", Find("Level12").transform.GetChild(0).GetComponent<Text>().text);
		Assert.Equal(0.2f, Find("Scroll").GetComponent<Scrollbar>().value, 3);
		Run("Shop LevelBack", "wait 0.1");
		Assert.Null(Find("Levels"));
		Assert.NotNull(Find("Upgrades"));
		PlayerPrefs.SetInt("level", 48);
		Run("GMenu Replay", "wait 0.1", "Shop ShopNext", "wait 0.1");
		Assert.Equal(1f, Find("Scroll").GetComponent<Scrollbar>().value, 3);
	}

	[Fact]
	public void SwipeFollowsMouseBetweenBorders () {
		// A drag left from 800 to 300 moves Level1 to x 40; very long drags stop at borders where
		// Level48 or Level1 sits at 540.
		Run("Menu PlayLevel", "wait 0.1", "Shop ShopNext", "mouse 800 900", "Content SetActiveSwipe true", "mouse 300 900", "wait 1");
		Assert.Equal(40, Find("Level1").transform.position.x, 1);
		Run("mouse -20000 900", "wait 1");
		Assert.Equal(540, Find("Level48").transform.position.x, 1);
		Run("mouse 20000 900", "wait 1");
		Assert.Equal(540, Find("Level1").transform.position.x, 1);
	}

	[Fact]
	public void LeaveGoesToMenuAndReplayReloadsShop () {
		StartLevel(1);
		Run("GMenu GoToMenu", "wait 0.1");
		Assert.Equal("PLAY", Shown("MainPanel"));
		Assert.Null(Find("Score"));
		StartLevel(1);
		Run("GMenu Replay", "wait 0.1");
		Assert.Equal("0", Shown("Money"));
		Assert.Null(Find("Score"));
	}

	[Fact]
	public void TestButtonsAddMoneyOpenLevelsAndWipe () {
		// GetMOney gives 5000 and OpenLevel unlocks Level48; Cleare sets money and level back to
		// 0.
		Run("Menu PlayLevel", "wait 0.1", "GMenu GetMOney", "GMenu OpenLevel", "wait 0.1", "Shop ShopNext", "wait 0.1");
		Assert.Equal("5000", Shown("Money"));
		Assert.Equal("START", Find("Level48").transform.GetChild(0).GetComponent<Text>().text);
		Run("GMenu Cleare", "wait 0.1");
		Assert.Equal("0", Shown("Money"));
		Assert.Equal(0, PlayerPrefs.GetInt("level", 0));
	}

	[Fact]
	public void ProgressIsKeptAcrossRuns () {
		// A fresh temporary folder is the working directory for both runs, so the second sees only
		// what the first saved.
		string folder = Directory.CreateTempSubdirectory().FullName;
		Host(folder, "Menu PlayLevel", "wait 0.1", "GMenu GetMOney", "Shop BuyUpgrade 3", "GMenu OpenLevel", "wait 0.1");
		string screen = Host(folder, "Menu PlayLevel", "wait 0.1", "Shop ShopNext", "wait 0.1");
		// 4900 is 5000 less upgrade3's first price of 100; Price3 then reads 200.
		Assert.Contains("Money (0.0, 0.0) 4900", screen);
		Assert.Contains("Price3 (0.0, 0.0) 200", screen);
		Assert.Contains("Level48 (9940.0, 960.0) open", screen);
	}

	static string Host (string folder, params string[] lines) {
		var start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Host.dll")) {
			WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true
		};
		using Process host = Process.Start(start);
		// Closing input ends the host's commands, and reading all output before WaitForExit keeps
		// a full pipe from stalling the host.
		host.StandardInput.Write(string.Join("\n", lines) + "\n");
		host.StandardInput.Close();
		string screen = host.StandardOutput.ReadToEnd();
		host.WaitForExit();
		return screen;
	}

	[Fact]
	public void AnalyticsGetTapsAndResults () {
		PlayerPrefs.SetInt("level", 1);
		StartLevel(2);
		Run("GMenu Pause", "GMenu PauseOff", "key Q", "wait 1", "Shop RestartLevel", "key W", "wait 1", "Shop NextLevel", "GMenu GoToMenu");
		Assert.Equal(new[] { "Play Level: 2", "Tap Pause Button", "Tap Resume PW", "Lose", "Restart GM", "Play Level: 2", "Win", "Play Next Level", "Play Level: 3", "Tap Main Menu PW" },
			Regex.Matches(output.ToString(), "analytics (.*)").Select(m => m.Groups[1].Value.Trim()));
	}
}
