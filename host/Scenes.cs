// The two scenes and the prefabs that Unity would load from its scene files, built in code as
// shared/scenes.md lists them: objects in its order, their components and serialized fields.
// Art and sound are placeholders: a Sprite or AudioClip with a name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using BraroLia;

static class Scenes {

	/// <summary>
	/// Engine.LoadScene calls these builders by index after removing the old scene's unkept root
	/// objects, then sends Awake to every active object, so every field set here is in place before
	/// any script's Awake runs.
	/// </summary>
	public static void Register () {
		Engine.scenes[0] = MenuScene;
		Engine.scenes[1] = ShopScene;
	}

	/// <summary>
	/// Objects join Engine.objects in the order they are made here, which is the order
	/// Program.Screen prints them and the order Tap searches for a name.
	/// </summary>
	static void MenuScene () {
		Make("Main Camera", null, 0, 0, "MainCamera").AddComponent<Camera>();
		MP mp = Make("MP").AddComponent<MP>();
		GameObject menuObject = Make("Menu");
		Menu menu = menuObject.AddComponent<Menu>();
		menu.buttonClick = menuObject.AddComponent<AudioSource>();
		menu.click = Clip("click");
		menu.panels = new[] { Label("MainPanel", null, "PLAY").gameObject, Label("LicensePanel", null, "Licensed for play only").gameObject };
		menu.panels[1].SetActive(false);
		// Objects under this inactive parent are templates that Engine.Awake, Frame and Triggers
		// skip, so the Sound template's Music never wakes or marks itself kept. Only a copy made
		// by Instantiate is active, since its root keeps activeSelf true and has no parent.
		GameObject prefabs = Make("Prefabs");
		prefabs.SetActive(false);
		mp.pref = new[] { Sound(prefabs) };
	}

	static void ShopScene () {
		GameObject cam = Make("Main Camera", null, -3.55f, 2, "MainCamera");
		// Make sets only x and y, so the camera's z is set here.
		cam.transform.position = new Vector3(-3.55f, 2, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<CamJoltBihavior>();
		MP mp = Make("MP").AddComponent<MP>();

		GameObject audio = Make("Audio");
		// Both sources sit on one object, where GetComponent<AudioSource> would give only the
		// first, so the array is filled directly.
		AudioSource[] sources = { audio.AddComponent<AudioSource>(), audio.AddComponent<AudioSource>() };
		AudioControll audioControll = audio.AddComponent<AudioControll>();
		audioControll.source = sources;
		audioControll.soundClip = new[] { Clip("crash"), Clip("lift"), Clip("buy") };
		audioControll.loseWin = new[] { Clip("win"), Clip("lose") };

		GameObject gMenuObject = Make("GMenu");
		AudioSource gMenuSource = gMenuObject.AddComponent<AudioSource>();
		GMenu gMenu = gMenuObject.AddComponent<GMenu>();
		gMenu.buttonClick = gMenuSource;
		gMenu.click = Clip("click");

		GameControll game = Make("Game").AddComponent<GameControll>();
		game.upgrade = new int[4];
		game.textUp = Make("TextUp");
		game.textUp.AddComponent<TextMesh>().text = "+20";
		game.textUp.SetActive(false);

		ShopControll shop = Make("Shop").AddComponent<ShopControll>();
		GameObject shopUI = Make("ShopUI");
		shop.Money = Label("Money", shopUI);
		GameObject upgrades = Make("Upgrades", shopUI);
		shop.buyPanel = new Image[4];
		shop.upgradeSlider = new Slider[4];
		shop.CenaText = new Text[4];
		// Each pass builds row i: Upgrade{i} with an Image, a Slider child and a Buy child holding
		// the Price label. Index i of buyPanel, upgradeSlider and CenaText therefore belongs to
		// one row; for i = 2 the label is Price2 under Buy2 under Upgrade2.
		for (int i = 0; i < 4; i++) {
			GameObject upgrade = Make("Upgrade" + i, upgrades);
			shop.buyPanel[i] = upgrade.AddComponent<Image>();
			shop.upgradeSlider[i] = Make("Slider" + i, upgrade).AddComponent<Slider>();
			shop.CenaText[i] = Label("Price" + i, Make("Buy" + i, upgrade));
		}
		GameObject levels = Make("Levels", shopUI);
		shop.scroll = Make("Scroll", levels).AddComponent<Scrollbar>();
		GameObject content = Make("Content", levels, 540, 960);
		SwipePanelLevel swipe = content.AddComponent<SwipePanelLevel>();
		swipe.leftBorderX = -8860;
		swipe.speed = 10;
		for (int i = 0; i < 48; i++) {
			// Buttons sit 200 apart along x, so Level48 (i = 47) is 9400 right of Level1. The
			// object name counts from 1 while level.name gets i, so Level3 gets 2.
			GameObject levelButton = Make("Level" + (i + 1), content, 200 * i, 0);
			LevelControll level = levelButton.AddComponent<LevelControll>();
			level.name = i;
			level.panel = levelButton.AddComponent<Image>();
			level.panelColor = Art("open");
			level.Text = Label("State", levelButton, "LOCKED");
			level.number = Label("Number", levelButton);
		}
		// With Levels inactive, its 48 LevelControll scripts get no Awake now; a later
		// SetActive(true) on Levels awakes its whole subtree.
		levels.SetActive(false);

		GameObject gameUI = Make("GameUI");
		game.gameMoney = Label("Score", gameUI);
		game.gameTime = Label("Time", gameUI);
		GameObject strelka = Make("Strelka", gameUI, 0, 0, "strelka");
		Make("Up", strelka).AddComponent<SpriteRenderer>().sprite = Art("up");
		Make("Down", strelka).AddComponent<SpriteRenderer>().sprite = Art("down");
		// GetChild counts children in the order they were parented, so 0 is Up and 1 is Down.
		strelka.transform.GetChild(0).gameObject.SetActive(false);
		strelka.transform.GetChild(1).gameObject.SetActive(false);
		gameUI.SetActive(false);

		GameObject end = Make("End");
		shop.finPanel = Make("Fin", end).AddComponent<Image>();
		shop.finalMoneys = new[] { Label("Earned", end), Label("Total", end), Label("Result", end) };
		shop.nextButton = Label("Next", end, "NEXT").gameObject;
		end.SetActive(false);
		GameObject pause = Label("Pause", null, "PAUSE").gameObject;
		pause.SetActive(false);
		// The same root Pause object is gMenu.panel[0] and shop.panel[5].
		gMenu.panel = new[] { pause };

		shop.panel = new[] { shopUI, gameUI, upgrades, levels, end, pause };
		shop.cenaInt = new[] { 100, 200, 300, 500, 800, 1200, 1700, 2300, 3000, 4000, 5000 };
		shop.upgradeInt = new int[4];
		shop.finPanelSprite = new[] { Art("win"), Art("lose") };
		shop.animValue = 5;
		shop.buyPanelSprite = new[] { Art("can buy"), Art("cannot buy") };

		GameObject prefabs = Make("Prefabs");
		prefabs.SetActive(false);
		mp.pref = new[] { Sound(prefabs) };
		// Floor and Passenger are templates outside the Level tree. Engine.Copy redirects only
		// references that point inside the copied tree, so a level copy keeps locElements and
		// every playerPrefab entry on these originals, while floors, curElement, endElement and
		// the lift's fields point into the copy.
		shop.levelPrefab = Level(prefabs, Floor("Floor", prefabs, 0, 0), Passenger(prefabs));
	}

	static GameObject Sound (GameObject prefabs) {
		GameObject sound = Make("Sound", prefabs, 0, 0, "sound");
		Music music = sound.AddComponent<Music>();
		music.source = sound.AddComponent<AudioSource>();
		music.menu = Clip("menu");
		music.game = Clip("game");
		return sound;
	}

	static GameObject Level (GameObject prefabs, GameObject floor, GameObject passenger) {
		GameObject level = Make("Level", prefabs);
		SpawnControll spawn = level.AddComponent<SpawnControll>();
		// curElement starts on Floor1, 7.5 above Floor0.
		spawn.floors = new List<GameObject> { Floor("Floor0", level, -5, 0), Floor("Floor1", level, -5, 7.5f) };
		spawn.locElements = floor;
		spawn.curElement = spawn.floors[1];
		spawn.strelka = new GameObject[2];
		spawn.playerPrefab = Enumerable.Repeat(passenger, 17).ToArray();
		Box(Make("Ground", level, -6.92f, -3.5f, "ground"), 3, 2);
		spawn.endElement = Make("Roof", level, 0, 0, "ground");
		Box(spawn.endElement, 3, 2);

		// Lift shares Ground's x, but along y their centres are 3.5 apart. 3.5 * 2 = 7 is not
		// under 3 + 2 = 5, so Collider2D.Overlaps reports no contact when a level copy appears.
		GameObject liftObject = Make("Lift", level, -6.92f, 0, "lift");
		SpriteRenderer sprite = liftObject.AddComponent<SpriteRenderer>();
		sprite.sprite = Art("lift");
		Box(liftObject, 3, 3);
		liftObject.AddComponent<LineRenderer>();
		liftObject.AddComponent<Line>().endPos = spawn.endElement;
		LiftControll lift = liftObject.AddComponent<LiftControll>();
		lift.crachSprite = Art("crash");
		lift.lift = sprite;
		lift.liftPlayer = new List<GameObject>();
		lift.wheel = new[] { Wheel("Wheel0", liftObject, -1), Wheel("Wheel1", liftObject, 1) };
		lift.pass = Make("Pass", liftObject, 0, 1);
		lift.pass.AddComponent<TextMesh>();
		lift.pass.AddComponent<MeshRenderer>();
		return level;
	}

	static Transform Wheel (string name, GameObject lift, float x) {
		GameObject wheel = Make(name, lift, x, 1.5f);
		wheel.AddComponent<SpriteRenderer>().sprite = Art("wheel");
		return wheel.transform;
	}

	static GameObject Floor (string name, GameObject parent, float x, float y) {
		GameObject floor = Make(name, parent, x, y);
		FloorControll floorControll = floor.AddComponent<FloorControll>();
		// Range(1, 20) yields 1 through 20, so the sprites are floor1 to floor20.
		floorControll.floorSprite = Enumerable.Range(1, 20).Select(i => Art("floor" + i)).ToArray();
		floor.AddComponent<SpriteRenderer>();
		floorControll.textMesh = Make("Label", floor, 2, 2);
		floorControll.textMesh.AddComponent<TextMesh>();
		floorControll.textMesh.AddComponent<MeshRenderer>();
		// Dovod sits 1.92 left of its floor, so Floor0's lands at (-6.92, 0), on the Lift's
		// centre. Triggers then sends OnTriggerEnter2D to the Lift's scripts on the copy's first
		// frame. Floor1's Dovod, at y 7.5, gives 15, not under 3 + 1 = 4, so no contact.
		Box(Make("Dovod", floor, -1.92f, 0, "dovod"), 1, 1);
		return floor;
	}

	static GameObject Passenger (GameObject prefabs) {
		GameObject passenger = Make("Passenger", prefabs);
		// After a 180-degree turn about y, rotation * (1, 0, 0) is (-1, 0, 0), so
		// Transform.Translate with a positive x moves the passenger toward negative x.
		passenger.transform.rotation = Quaternion.Euler(0, 180, 0);
		PlayerControll player = passenger.AddComponent<PlayerControll>();
		player.speed = 2;
		// Six colours go from red through yellow (255, 255) to green, all with blue 0 and full
		// alpha.
		player.waitColor = new[] { Color(255, 0), Color(255, 90), Color(255, 170), Color(255, 255), Color(170, 255), Color(0, 255) };
		Box(passenger, 0.6f, 2);
		GameObject body = Make("Body", passenger);
		body.AddComponent<Animator>();
		body.AddComponent<SpriteRenderer>().sprite = Art("passenger");
		GameObject need = Make("Need", passenger);
		need.AddComponent<SpriteRenderer>().sprite = Art("bubble");
		GameObject number = Make("Number", need, 0, 1.5f);
		number.AddComponent<TextMesh>();
		number.AddComponent<MeshRenderer>();
		need.SetActive(false);
		return passenger;
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to it. The parent setter
	/// keeps world rotation, so a child of a turned parent, such as Body under Passenger, gets the
	/// parent's inverse as localRotation and stays unturned in the world.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged") {
		GameObject obj = new GameObject(name) { tag = tag };
		obj.transform.parent = parent?.transform;
		obj.transform.localPosition = new Vector3(x, y, 0);
		return obj;
	}

	static Text Label (string name, GameObject parent, string text = "") {
		Text label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static void Box (GameObject obj, float width, float height) {
		obj.AddComponent<Collider2D>().size = new Vector2(width, height);
	}

	static Color32 Color (byte red, byte green) => new Color32(red, green, 0, 255);
	/// <summary>
	/// Each call makes a new object, so two calls with one name give different references.
	/// </summary>
	static Sprite Art (string name) => new Sprite { name = name };
	static AudioClip Clip (string name) => new AudioClip { name = name };
}
