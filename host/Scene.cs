// The scene that Unity's scene file and prefabs held, built in code (shared/SCENE.md): the game's
// objects with their inspector fields, the prefabs, pools, tags and blank placeholder resources.
// The host and the tests load this same scene.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds every game object in code and keeps the references that Program reads for its status line
/// and drives through Tap, Native and the scroll command.
/// </summary>
public class Scene
{
	/// <summary>Real shop items per category; each category also has its random item last.</summary>
	public const int ItemsPerCategory = 3;
	/// <summary>
	/// Every placeholder AudioClip gets this same length.
	/// </summary>
	const float ClipLength = 0.5f;

	/// <summary>
	/// Maps a tap name to all buttons registered under it. One name can hold several buttons;
	/// "result" is registered once on the score board and once on the leaderboard, and Tap presses
	/// the first one active in the hierarchy.
	/// </summary>
	public readonly Dictionary<string, List<tk2dUIItem>> Buttons = new Dictionary<string, List<tk2dUIItem>>();
	public GameObject AndroidManagerObject, ShopTotalRoot, PauseScreen, ScoreBoard, LeaderboardRoot, UIRootMainMenu, UIRootPlay;
	public GameObject[] ShopRoots;
	/// <summary>
	/// Indexed by shop panel. Only entries 1 to 3 (body, wing, girl) are filled by BuildShop, and
	/// entry 0 stays null.
	/// </summary>
	public CellSkin[][] Cells = new CellSkin[4][];
	public CellCoin[] Packs;
	public Transform ContentRoot;
	public DisplayNumber Score, Coins, TotalCoins, Best;
	public DisplayTime Timer;
	/// <summary>
	/// The store product ids, copied by reflection from the IABManager instance in BuildShop.
	/// </summary>
	public string[] Skus;

	float winHalfHeight => (float)Screen.height / Screen.width;

	/// <summary>Builds the scene with the prefs of that file, then loads it.</summary>
	public static Scene Load(string prefsFile)
	{
		Engine.Reset();
		GoogleIAB.Reset();
		PoolManager.Pools.Clear();
		PlayerPrefs.Load(prefsFile);
		var scene = new Scene();
		scene.Build();
		Engine.Load();
		return scene;
	}

	/// <summary>Taps a named button; false when it is hidden or its collider is off.</summary>
	public bool Tap(string name, int index = 0)
	{
		// Finds the first active shop root. Only panels 1 to 3 have cells; 0 is the category list
		// and 4 holds the coin packs. Index 3 is each category's random item, so "tap buy 3" on
		// the body panel buys the item with id 999.
		if (name == "buy" || name == "select")
		{
			int panel = System.Array.FindIndex(ShopRoots, r => r.activeInHierarchy);
			if (panel < 1 || panel > 3 || index < 0 || index >= Cells[panel].Length) return false;
			CellSkin cell = Cells[panel][index];
			return Item(name == "buy" ? cell.ButtonBuy : cell.ButtonSelect).SimulateClick();
		}
		if (name == "pack")
			return index >= 0 && index < Packs.Length && Packs[index].GetComponentsInChildren<tk2dUIItem>(true)[0].SimulateClick();
		if (!Buttons.TryGetValue(name, out List<tk2dUIItem> items)) return false;
		// Several buttons can share a name, and only one that is active in the hierarchy can be
		// pressed.
		tk2dUIItem shown = items.FirstOrDefault(i => i.gameObject.activeInHierarchy);
		return shown != null && shown.SimulateClick();
	}

	static tk2dUIItem Item(GameObject go) { return go.GetComponent<tk2dUIItem>(); }

	/// <summary>The phone answers, as Unity's UnitySendMessage does.</summary>
	public void Native(string method, string arg)
	{
		// A missing argument becomes an empty string, so the receiving method always gets a
		// string.
		AndroidManagerObject.SendMessage(method, arg ?? string.Empty);
	}

	/// <summary>
	/// The parent is set before the local position, so x and y are relative to the parent. When
	/// active is false the object is created inactive, as the hidden panels are.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x = 0f, float y = 0f, bool active = true)
	{
		var go = new GameObject(name, active);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static tk2dSprite Sprite(GameObject go, string spriteName)
	{
		var sprite = go.AddComponent<tk2dSprite>();
		sprite.SetSprite(spriteName);
		return sprite;
	}

	static tk2dSprite Sprite(string name, Transform parent, string spriteName, float x = 0f, float y = 0f)
	{
		return Sprite(Obj(name, parent, x, y), spriteName);
	}

	static tk2dSpriteAnimator Anim(GameObject go, string spriteName)
	{
		Sprite(go, spriteName);
		return go.AddComponent<tk2dSpriteAnimator>();
	}

	/// <summary>
	/// Collider depth is always 1; only width and height vary.
	/// </summary>
	static BoxCollider Box(GameObject go, float width, float height)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 1f);
		return box;
	}

	/// <summary>An animated object with a trigger box and a tag, as the game's hazards and pickups are.</summary>
	static GameObject Animated(string name, string tag, string clip, float width, float height)
	{
		GameObject go = Obj(name, null);
		go.tag = tag;
		Anim(go, clip);
		Box(go, width, height);
		return go;
	}

	static AudioClip Clip(string name) { return new AudioClip(name, ClipLength); }
	/// <summary>
	/// Names the clips name0 up to name(count-1); Clips("Melody", 8) gives Melody0 to Melody7.
	/// </summary>
	static AudioClip[] Clips(string name, int count) { return Enumerable.Range(0, count).Select(i => Clip(name + i)).ToArray(); }

	static AudioSource Audio(GameObject go, string clip, bool loop = false)
	{
		var source = go.AddComponent<AudioSource>();
		source.clip = Clip(clip);
		source.loop = loop;
		return source;
	}

	static TextMesh Text(string name, Transform parent, string text)
	{
		var mesh = Obj(name, parent).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// Each digit starts as Number_0. Program.Read takes the last character of the sprite name as
	/// the digit shown.
	/// </summary>
	static tk2dSprite[] Digits(GameObject go, int count)
	{
		return Enumerable.Range(0, count).Select(i => Sprite("Digit" + i, go.transform, "Number_0")).ToArray();
	}

	static DisplayNumber Number(string name, Transform parent, int count, int digitsNum = 1, float x = 0f, float y = 0f)
	{
		GameObject go = Obj(name, parent, x, y);
		var number = go.AddComponent<DisplayNumber>();
		number.NumbersSprite = Digits(go, count);
		number.DigitsNum = digitsNum;
		number.align = DisplayNumber.Align.AlignCenter;
		return number;
	}

	/// <summary>
	/// Seconds get three digits to the left and hundredths get two digits to the right, with
	/// DigitsNum 2. Program.Status prints them as seconds.hundredths.
	/// </summary>
	static DisplayTime TimeDisplay(string name, Transform parent, float x = 0f, float y = 0f)
	{
		GameObject go = Obj(name, parent, x, y);
		var time = go.AddComponent<DisplayTime>();
		time.scriptDN_Sec = Number("Seconds", go.transform, 3, 1, -0.15f);
		time.scriptDN_MilliSec = Number("Hundredths", go.transform, 2, 2, 0.15f);
		return time;
	}

	static CountNumber Counter(string name, Transform parent)
	{
		var counter = Obj(name, parent).AddComponent<CountNumber>();
		counter.scriptDisplayNumber = Number("Number", counter.transform, 7);
		return counter;
	}

	/// <summary>
	/// The click sends method to target. A null tapName leaves the button out of Buttons, so only
	/// Tap's buy, select and pack paths can reach it.
	/// </summary>
	tk2dUIItem Button(string tapName, GameObject go, GameObject target, string method, float width = 0.3f, float height = 0.2f)
	{
		Box(go, width, height);
		var item = go.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
		if (tapName == null) return item;
		if (!Buttons.ContainsKey(tapName)) Buttons[tapName] = new List<tk2dUIItem>();
		Buttons[tapName].Add(item);
		return item;
	}

	/// <summary>
	/// Here the trailing floats are a position. In the other overload they are the collider's width
	/// and height, and every button made through this one gets the default 0.3 by 0.2 box.
	/// </summary>
	tk2dUIItem Button(string tapName, Transform parent, GameObject target, string method, float x = 0f, float y = 0f)
	{
		GameObject go = Obj(tapName, parent, x, y);
		Sprite(go, "Button_" + tapName);
		return Button(tapName, go, target, method);
	}

	/// <summary>
	/// Pools and spawners take prefabs as transforms, so only the transform of the asset is kept.
	/// </summary>
	static Transform Prefab(GameObject go) { return go.MakeAsset().transform; }

	static Transform SoundPrefab(string name, int clips)
	{
		GameObject go = Obj(name, null);
		go.AddComponent<AudioSource>();
		var shot = go.AddComponent<PlaySoundOneShot>();
		shot.Clips = Clips(name, clips);
		// The last clip index; one clip gives 0.
		shot.MaxIndex = clips - 1;
		return Prefab(go);
	}

	void Build()
	{
		// winHalfHeight is Screen.height over Screen.width, so an 800 by 480 screen gives about
		// 1.67 and height about 3.33. Spawners below sit at or above height.
		float halfHeight = winHalfHeight, height = halfHeight * 2f;

		// SystemManager comes first: its Awake sets the sizes that the others read.
		GameObject systemObject = Obj("SystemManager", null);
		var system = systemObject.AddComponent<SystemManager>();

		GameObject rig = Obj("CameraRig", null);
		GameObject mainCamera = Obj("Main Camera", rig.transform);
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		system.UICamera = Obj("UICamera", null).AddComponent<Camera>();
		system.transBgSkyRoot = Obj("BgSkyRoot", rig.transform).transform;
		system.transBgSideRoot = Obj("BgSideRoot", rig.transform).transform;

		Transform scroll = Obj("ScrollObject", null).transform;
		system.transScrollObject = scroll;
		GameObject land = Obj("Land", scroll, 0f, 0.1f);
		tk2dSprite landSprite = Sprite(land, "Land0");
		system.goLandObjects = new[] { land };
		system.animHole = Anim(Obj("Hole", scroll, 0f, 0.3f), "Hole_Idle");

		// The spawners and background clouds below name "Pool" as their pool.
		foreach (string poolName in new[] { "Pool", "Sound", "UI" })
			Obj(poolName, null).AddComponent<SpawnPool>().poolName = poolName;

		// Placeholder resources: animation libraries and effect materials for each real item.
		for (int i = 0; i < ItemsPerCategory; i++)
		{
			foreach (string kind in new[] { "Body", "Wing", "Girl" })
			{
				GameObject library = Obj(kind + i + "SpriteAnimation", null);
				library.AddComponent<tk2dSpriteAnimation>();
				// Keys look like "tk2dSpriteAnimation/Body0SpriteAnimation", the path that Library
				// loads below.
				Resources.Add("tk2dSpriteAnimation/" + kind + i + "SpriteAnimation", library.MakeAsset());
			}
			Resources.Add("Material/ECPlayer" + i, new Material { name = "ECPlayer" + i });
			// Integer division: with ItemsPerCategory at 3, i / 20 is 0 on every pass, so each
			// pass names ECWing0.
			Resources.Add("Material/ECWing" + i / 20, new Material { name = "ECWing" + i / 20 });
		}
		// Loads item 0's animation library for a kind, used as the starting look for the player
		// and the girl.
		tk2dSpriteAnimation Library(string kind) =>
			((GameObject)Resources.Load("tk2dSpriteAnimation/" + kind + "0SpriteAnimation")).GetComponent<tk2dSpriteAnimation>();

		// UI roots, 10 units to the side where the UI camera looks.
		Transform ui = Obj("UIRoot", null, 10f, halfHeight).transform;
		UIRootMainMenu = Obj("UIRootMainMenu", ui);
		UIRootPlay = Obj("UIRootPlay", ui);

		// Play HUD
		Score = Number("Score", UIRootPlay.transform, 7, 1, 0f, 1.6f);
		Coins = Number("Coins", UIRootPlay.transform, 6, 1, 0.7f, 1.6f);
		Timer = TimeDisplay("PlayTimer", UIRootPlay.transform, 0f, 1.3f);
		var timerFade = Timer.gameObject.AddComponent<FadeEffectTimer>();
		// The fade covers all five timer digits: three for seconds and two for hundredths.
		timerFade.sprites = Timer.scriptDN_Sec.NumbersSprite.Concat(Timer.scriptDN_MilliSec.NumbersSprite).ToArray();
		system.scriptDisplayNumberScore = Score;
		system.scriptDN_CurCoinNum = Coins;

		// Player
		GameObject playerObject = Obj("Player", null, 0f, 0.4f);
		var player = playerObject.AddComponent<JumpPlayer>();
		Box(playerObject, 0.28f, 0.3f);
		player.transAnimRoot = Obj("AnimRoot", playerObject.transform).transform;
		player.scriptMoveEffect = player.transAnimRoot.gameObject.AddComponent<MoveEffect>();
		player.animBody = Anim(Obj("Body", player.transAnimRoot), "Fly0");
		player.animBody.Library = Library("Body");
		player.animWing = Anim(Obj("Wing", player.transAnimRoot), "Fly");
		player.animWing.Library = Library("Wing");
		player.spriteWhiteBody = Sprite("WhiteBody", player.transAnimRoot, "Fly0");
		player.spriteWhiteWing = Sprite("WhiteWing", player.transAnimRoot, "Fly");
		player.DieRing = Sprite("DieRing", playerObject.transform, "DieRing").gameObject;
		player.EffectLight = Sprite("EffectLight", playerObject.transform, "EffectLight").gameObject;
		player.ScrollObject = scroll;
		player.scriptDT_PlayTimer = Timer;
		player.scriptFET_PlayTimer = timerFade;
		player.MelodySoundNum = 8;
		GameObject melody = Obj("SoundMelody", null);
		melody.AddComponent<AudioSource>();
		// The melody gets MelodySoundNum clips, eight here, named Melody0 to Melody7.
		melody.AddComponent<PlaySoundMelody>().Clips = Clips("Melody", player.MelodySoundNum);
		player.Prefab_SoundMelody = Prefab(melody);
		player.Prefab_SoundHeart = SoundPrefab("SoundHeart", 1);
		player.Prefab_SoundMiddleStar = SoundPrefab("SoundMiddleStar", 1);

		// The camera's scripts come after the player's: the camera's Start reads JumpPlayer.upperLimit.
		mainCamera.AddComponent<CameraICanFly>();
		mainCamera.AddComponent<CameraActionHit>();

		var fade = Obj("Fade", rig.transform).AddComponent<FadeInOutSprite>();
		fade.sprite = Sprite(fade.gameObject, "Fade");
		fade.TargetObject = systemObject;
		// When the fade-in completes, the fade sends PlayEndToMainMenu to the SystemManager
		// object.
		fade.Message_FadeInComplete = "PlayEndToMainMenu";
		system.scriptFadeInOutSprite = fade;

		Obj("InputManager", null).AddComponent<InputManager>();
		AndroidManagerObject = Obj("AndroidManager", null);
		AndroidManagerObject.AddComponent<AndroidManager>();
		GameObject achievements = Obj("AchievementManager", null);
		achievements.tag = "AchievementManager";
		achievements.AddComponent<AchievementManager>();

		// Sound
		GameObject soundObject = Obj("SoundManager", null);
		soundObject.AddComponent<AudioListener>();
		var sound = soundObject.AddComponent<SoundManager>();
		// Reflection gives each public AudioSource field of SoundManager its own source, with a
		// clip named after the field. Only the five listed fields loop.
		foreach (FieldInfo field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
		{
			bool loop = new[] { "BGM", "Flying", "Rain", "Surrounding", "TickTock" }.Contains(field.Name);
			field.SetValue(sound, Audio(soundObject, field.Name, loop));
		}
		sound.ClipsDie = Clips("Die", 1);
		sound.ClipsBgm = Clips("Bgm", 1);
		sound.ClipsSurrounding = Clips("Surrounding", 4);
		sound.ClipsMeetGirlVoice = Clips("MeetGirlVoice", 3);

		// Prefabs
		GameObject StarPrefab(int type)
		{
			GameObject go = Animated("Star" + type, "Star", "Star" + type, 0.16f, 0.16f);
			go.AddComponent<StarNew0>();
			return go;
		}
		// The cloud is built before the bird because the bird's Prefab_Cloud refers to it, and the
		// star spawner uses it too.
		Transform cloudPrefab;
		{
			GameObject go = Animated("Cloud", "EnemyAttackCloud", "Cloud_Idle", 0.5f, 0.3f);
			var cloud = go.AddComponent<EnemyCloud>();
			cloud.spriteThunder = Sprite("Thunder", go.transform, "Thunder");
			cloud.TransSign = Sprite("Sign", go.transform, "Sign").transform;
			cloud.Prefab_SoundThunder = SoundPrefab("SoundThunder", 1);
			cloud.audSrcWarning = Audio(go, "Warning");
			cloudPrefab = Prefab(go);
		}
		Transform birdPrefab;
		{
			GameObject go = Animated("Bird", "EnemyAttack", "Enemy0_Idle", 0.3f, 0.2f);
			var bird = go.AddComponent<EnemyNew>();
			bird.TransSign = Sprite("Sign", go.transform, "Sign").transform;
			bird.audSrcWing = Audio(go, "Wing");
			bird.audSrcWarning = Audio(go, "Warning");
			bird.Prefab_Cloud = cloudPrefab;
			birdPrefab = Prefab(go);
		}
		Transform ChasingPrefab(string name, int type)
		{
			// For "Bee" this gives clip Bee_Fall and a sound named Bee. The type index tells the
			// two chasing enemies apart.
			GameObject go = Animated(name, "EnemyAttackChasing", name + "_Fall", 0.15f, 0.15f);
			var meteor = go.AddComponent<Meteor>();
			meteor.TypeIndex = type;
			meteor.animWhite = Anim(Obj("White", go.transform), name + "_Fall");
			meteor.audSrcBee = Audio(go, name);
			return Prefab(go);
		}
		Transform linePrefab;
		{
			GameObject go = Obj("Line", null);
			go.tag = "Line";
			Sprite(go, "Line");
			Box(go, 2.2f, 0.1f);
			go.AddComponent<Line>();
			linePrefab = Prefab(go);
		}
		// Two goal effects are made, with directions -1 and 1.
		Transform GoalPrefab(float direction)
		{
			GameObject go = Obj("EffectGoal", null);
			Anim(go, "EffectGoal0");
			go.AddComponent<EffectGoal>().MoveDirection = direction;
			return Prefab(go);
		}
		// The sprite is named after the prefab, for example "Rain".
		Transform SimplePrefab<T>(string name) where T : MonoBehaviour
		{
			GameObject go = Obj(name, null);
			Sprite(go, name);
			go.AddComponent<T>();
			return Prefab(go);
		}

		// Spawners
		var stars = Obj("StarSpawner", null, 0f, height).AddComponent<StarSpawner>();
		stars.PoolName = "Pool";
		stars.Prefab_Star = new[] { Prefab(StarPrefab(0)), Prefab(StarPrefab(1)) };
		stars.Prefab_Enemy = birdPrefab;
		stars.Prefab_EnemyCloud = cloudPrefab;
		stars.ScrollObject = scroll;
		var meteors = Obj("MeteorSpawner", null, 0f, height).AddComponent<MeteorSpawner>();
		meteors.PoolName = "Pool";
		meteors.Prefabs_ChasingEnemy = new[] { ChasingPrefab("Bee", 0), ChasingPrefab("Mosquito", 1) };
		meteors.transScrollObject = scroll;
		// Lines spawn one unit above the star and meteor spawners, floatings 0.2 above and hearts
		// 0.5 above.
		var lines = Obj("LineSpawner", null, 0f, height + 1f).AddComponent<LineSpawner>();
		lines.PoolName = "Pool";
		lines.Prefab_Line = linePrefab;
		lines.transScrollObject = scroll;
		var objects = Obj("ObjectSpawner", null).AddComponent<ObjectSpawner>();
		objects.Prefab_EffectGoal = new[] { GoalPrefab(-1f), GoalPrefab(1f) };
		objects.Prefab_EffectEatStar = SimplePrefab<EffectEatStar>("EffectEatStar");
		Obj("FloatingsSpawner", null, 0f, height + 0.2f).AddComponent<FloatingsSpawner>().Prefabs_Floating = new[] { SimplePrefab<Floating>("Floating") };

		// The girl starts inactive and hangs under the scroll object, so she moves with the
		// scrolled world.
		GameObject girlObject = Obj("Girl", scroll, 0f, 0f, false);
		girlObject.tag = "Girl";
		Anim(girlObject, "Fly").Library = Library("Girl");
		Box(girlObject, 0.25f, 0.3f);
		var girl = girlObject.AddComponent<Girl>();
		girl.audSrcBgGirl = Audio(girlObject, "BgGirl");
		girl.TransSign = Sprite("Sign", girlObject.transform, "Sign").transform;
		var hearts = Obj("HeartSpawner", null, 0f, height + 0.5f).AddComponent<HeartSpawner>();
		hearts.TransScrollRoot = scroll;
		hearts.GoGirl = girlObject;

		// Background: sky layer, clouds, seasonal side layer, night stars, rain, flash.
		var sky = Obj("Sky", system.transBgSkyRoot).AddComponent<JG_BGLayerVerticalMove>();
		tk2dSprite skySprite = Sprite(sky.gameObject, "Sky0");
		sky.PrefixName = "Sky";
		sky.ScrollObject = scroll;
		sky.RelativePosY = 0.1f;
		system.scriptsBgLayer_Sky = new[] { sky };
		// The side layer is managed by DayManager through scriptsBLVMS, so SystemManager's side
		// list is left empty.
		system.scriptsBgLayer_Side = new JG_BGLayerVerticalMove[0];

		var scrollBg = Obj("ScrollBgRoot", null).AddComponent<ScrollBgRoot>();
		scrollBg.ScrollObject = scroll;
		scrollBg.RelativePosY = 0.5f;
		GameObject cloudsRoot = Obj("BgObjectRoot", scrollBg.transform);
		var bgCloud = Obj("BgCloud", null);
		Sprite(bgCloud, "BgCloud0");
		var bgCloudScript = bgCloud.AddComponent<BgCloud>();
		bgCloudScript.PoolName = "Pool";
		bgCloudScript.SpriteNamePrefix = "BgCloud";
		bgCloudScript.SpeedX = 0.05f;
		var bgObjects = Obj("BgObjectSpawner", null, 0f, height).AddComponent<JG_BgObjectSpawner>();
		bgObjects.PoolName = "Pool";
		// The cloud object built above becomes the spawner's prefab here.
		bgObjects.Prefab_BgObject = Prefab(bgCloud);
		bgObjects.transBasis = Obj("BgBasis", null).transform;
		bgObjects.transScrollBgRoot = scrollBg.transform;
		bgObjects.TransBgObjectRoot = cloudsRoot.transform;
		bgObjects.minGap = 0.3f;
		bgObjects.maxGap = 0.8f;
		bgObjects.SpriteNum = 3;
		bgObjects.SpriteHalfWidth = 0.1f;
		bgObjects.SpeedH = 0.05f;
		system.scriptBgObjectSpawner1 = bgObjects;

		var side = Obj("SideLayer", system.transBgSideRoot).AddComponent<BgLayerVerticalMoveSeason>();
		Sprite(side.gameObject, "Side0_0_0");
		// The side layer has its own sprite plus four child sprites, all starting as Side0_0_0.
		side.sprites = Enumerable.Range(0, 4).Select(i => Sprite("Side" + i, side.transform, "Side0_0_0")).ToArray();
		side.PrefixName = "Side";
		side.ScrollObject = scroll;
		side.RelativePosY = 0.3f;
		side.updateTime = 0.01f;

		var day = Obj("DayManager", null).AddComponent<DayManager>();
		day.spritesBg = new[] { skySprite };
		day.spriteBgMain = Sprite("SkyMain", system.transBgSkyRoot, "SkyMain");
		day.spriteLand = landSprite;
		day.scriptsBLVMS = new[] { side };
		day.CloudsRoot = cloudsRoot;
		day.GoBgStars = Enumerable.Range(0, 5).Select(i =>
		{
			// The stars step right and up: star 0 sits at (-0.8, halfHeight) and star 4 at (0.8,
			// halfHeight + 1.2).
			GameObject star = Sprite("BgStar" + i, system.transBgSkyRoot, "BgStar", -0.8f + 0.4f * i, halfHeight + 0.3f * i).gameObject;
			star.AddComponent<BgStar>();
			return star;
		}).ToArray();

		var rain = Obj("RainManager", null).AddComponent<RainManager>();
		rain.Prefab_Rain = SimplePrefab<Rain>("Rain");
		rain.TransRainRoot = Obj("RainRoot", rig.transform).transform;
		Sprite("WhiteScreen", rig.transform, "WhiteScreen").gameObject.AddComponent<WhiteScreen>();

		// Main menu
		var uiManager = Obj("UIManager", null).AddComponent<UIManager>();
		uiManager.UIRootMainMenu = UIRootMainMenu;
		uiManager.UIRootPlay = UIRootPlay;
		uiManager.Title = Sprite("Title", UIRootMainMenu.transform, "Title", 0f, 1f).gameObject;
		uiManager.TouchToPlay = Sprite("TouchToPlay", UIRootMainMenu.transform, "TouchToPlay", 0f, -0.5f).gameObject;
		Best = Number("Best", UIRootMainMenu.transform, 7, 1, 0f, 0.5f);
		uiManager.scriptDN_Best = Best;
		uiManager.spritesMainMenu = new[] { uiManager.Title.GetComponent<tk2dSprite>(), uiManager.TouchToPlay.GetComponent<tk2dSprite>() };
		var menuButtons = new List<Collider>();
		// The play button is an invisible area two units wide and the full screen height.
		tk2dUIItem play = Button("play", Obj("PlayArea", UIRootMainMenu.transform), systemObject, "ButtonPlayClicked", 2f, height);
		menuButtons.Add(play.collider);
		tk2dUIItem shop = Button("shop", UIRootMainMenu.transform, systemObject, "OpenShop", 0.7f, -1.2f);
		system.scriptTSU_ShopButton = shop.gameObject.AddComponent<TransScaleUpDown>();
		tk2dUIItem mute = Button("mute", UIRootMainMenu.transform, systemObject, "SetFunctionMuteOnOffMainMenu", -0.7f, -1.2f);
		sound.muteButtonMain = mute.gameObject.AddComponent<tk2dUIToggleButton>();
		menuButtons.Add(shop.collider);
		menuButtons.Add(mute.collider);
		// Pairs of tap name and method. i / 2 is the column, so the five buttons sit at x = -0.8,
		// -0.4, 0, 0.4 and 0.8.
		string[] social = { "leaderboard", "ShowLeaderboard", "achievements", "ShowAchievement", "gplus", "OpenGooglePlusPage", "facebook", "OpenFacebookPage", "share", "ShareGooglePlus" };
		for (int i = 0; i < social.Length; i += 2)
			menuButtons.Add(Button(social[i], UIRootMainMenu.transform, systemObject, social[i + 1], -0.8f + 0.4f * (i / 2), -1.5f).collider);
		// The menu collider list holds play, shop, mute and the five social buttons.
		uiManager.ColsButton = menuButtons.ToArray();

		// Result panels, beside the menu root: UIManager shows and hides them itself.
		void ResultPanel(GameObject root, out CountNumber counter, out DisplayTime time, out tk2dSpriteAnimator body, out tk2dSpriteAnimator wing)
		{
			counter = Counter("ScoreCounter", root.transform);
			time = TimeDisplay("ScoreTime", root.transform, 0f, -0.3f);
			body = Anim(Obj("FlyBody", root.transform), "Fly0");
			wing = Anim(Obj("FlyWing", root.transform), "Fly");
			Button("result", root.transform, uiManager.gameObject, "ForceStopCountingScore", 0f, 0.2f);
		}
		// The score board starts hidden; the leaderboard root is created active.
		uiManager.ScoreBoard = ScoreBoard = Obj("ScoreBoard", ui, 0f, 0f, false);
		ResultPanel(ScoreBoard, out uiManager.scriptCN_ScoreBoard, out uiManager.scriptDT_ScoreBoard, out uiManager.animFlyBodyScoreBoard, out uiManager.animFlyWingScoreBoard);
		LeaderboardRoot = Obj("LeaderboardRoot", ui);
		ResultPanel(LeaderboardRoot, out uiManager.scriptCN_Leaderboard, out uiManager.scriptDT_Leaderboard, out uiManager.animFlyBodyLeaderboard, out uiManager.animFlyWingLeaderboard);
		GameObject leaderboardObject = Obj("LeaderboardManager", null);
		leaderboardObject.tag = "LeaderboardManager";
		var leaderboard = leaderboardObject.AddComponent<LeaderboardManager>();
		leaderboard.LeaderboardRoot = LeaderboardRoot;
		leaderboard.scrollArea = Obj("ScrollArea", LeaderboardRoot.transform, 0f, -0.5f).AddComponent<tk2dUIScrollableArea>();
		// The scroll command moves this content root's y.
		ContentRoot = Obj("Content", leaderboard.scrollArea.transform).transform;
		leaderboard.ContentRoot = ContentRoot;
		leaderboard.TextMeshPlayerName = Text("PlayerName", LeaderboardRoot.transform, string.Empty);
		leaderboard.RendererPlayerPicture = Obj("PlayerPicture", LeaderboardRoot.transform).AddComponent<Renderer>();
		var ranking = Obj("PlayerRanking", LeaderboardRoot.transform).AddComponent<DisplayNumberScaled>();
		ranking.NumbersSprite = Digits(ranking.gameObject, 6);
		ranking.DigitsNum = 1;
		leaderboard.scriptDN_PlayerRanking = ranking;
		leaderboard.scriptDN_PlayerScore = Number("PlayerScore", LeaderboardRoot.transform, 7);
		leaderboard.DefaultPhoto = new Texture2D { name = "DefaultPhoto" };
		{
			// The leaderboard cell template shares the manager's default photo.
			GameObject go = Obj("LeaderboardCell", null);
			var cell = go.AddComponent<LeaderboardCell>();
			cell.scriptDN_Ranking = Number("Ranking", go.transform, 6);
			cell.scriptDN_Score = Number("Score", go.transform, 7);
			cell.Name = Text("Name", go.transform, string.Empty);
			cell.rendPicture = Obj("Picture", go.transform).AddComponent<Renderer>();
			cell.defaultPhoto = leaderboard.DefaultPhoto;
			leaderboard.Prefab_Cell = Prefab(go);
		}

		// Play screen and pause
		uiManager.PauseButton = Button("pause", UIRootPlay.transform, systemObject, "SetPause", 0.8f, 1.6f).gameObject;
		PauseScreen = Obj("PauseScreen", ui, 0f, 0f, false);
		uiManager.PauseScreen = PauseScreen;
		// Resume sends the same SetPause message as the play screen's pause button.
		Button("resume", PauseScreen.transform, systemObject, "SetPause", 0f, 0.3f);
		Button("menu", PauseScreen.transform, systemObject, "PauseToMainMenu", 0f, -0.1f);
		// The pause screen's mute goes to SoundManager's object, while the main menu's mute goes
		// to SystemManager's.
		tk2dUIItem pauseMute = Button("pausemute", PauseScreen.transform, soundObject, "SetFunctionMuteOnOffPauseScreen", 0f, -0.5f);
		sound.muteButtonPause = pauseMute.gameObject.AddComponent<tk2dUIToggleButton>();

		var tilt = Obj("ShowTilt", ui, 0f, -0.8f, false).AddComponent<ShowTilt>();
		tilt.sprite = Sprite(tilt.gameObject, "Tilt");
		system.scriptShowTilt = tilt;

		BuildShop(systemObject);
	}

	void BuildShop(GameObject systemObject)
	{
		var shop = Obj("ShopManager", null).AddComponent<ShopManager>();
		// The shop sits 20 units to the side, away from the UI root at x = 10.
		ShopTotalRoot = Obj("ShopTotalRoot", null, 20f, 0f);
		shop.ShopTotalRoot = ShopTotalRoot;
		// Five roots: 0 is categories, 1 body, 2 wing, 3 girl and 4 coins. This order is what Tap
		// and Program.Status assume.
		ShopRoots = Enumerable.Range(0, 5).Select(i => Obj("ShopRoot" + i, ShopTotalRoot.transform, 0f, 3f)).ToArray();
		shop.ShopRoots = ShopRoots;
		// Pairs of tap name and ShopManager method for the category buttons on root 0.
		string[] categories = { "body", "BodyButtonClicked", "wing", "WingButtonClicked", "girl", "GirlButtonClicked", "coins", "CoinButtonClicked" };
		for (int i = 0; i < categories.Length; i += 2)
			Button(categories[i], ShopRoots[0].transform, shop.gameObject, categories[i + 1], 0f, 0.6f - 0.4f * (i / 2));
		shop.BackButton = Button("back", ShopTotalRoot.transform, shop.gameObject, "BackButtonClicked", -1.5f, 1.6f).gameObject;
		shop.CoinNumIcon = Obj("CoinNumIcon", ShopTotalRoot.transform, 1.6f, 1.6f);
		// The same display is handed to SystemManager and kept as TotalCoins for the status line.
		systemObject.GetComponent<SystemManager>().scriptDN_TotalCoinNumOnShop = TotalCoins = Number("TotalCoins", shop.CoinNumIcon.transform, 7);
		shop.SpriteSelected = Sprite("SpriteSelected", ShopTotalRoot.transform, "Selected");

		CellSkin[] Category(int panel, string kind, int firstId)
		{
			// Items 0, 1 and 2 cost 0, 3000 and 8000; the random item costs 5000.
			int[] prices = { 0, 3000, 8000 };
			var cells = new List<CellSkin>();
			for (int i = 0; i <= ItemsPerCategory; i++)
			{
				bool random = i == ItemsPerCategory;
				GameObject go = Obj(kind + "Cell" + i, ShopRoots[panel].transform, 0f, 0.6f - 0.4f * i);
				var cell = go.AddComponent<CellSkin>();
				// With firstId 1000 the wing ids are 1000, 1001 and 1002, and the random item is
				// 1999.
				cell.ItemId = random ? firstId + 999 : firstId + i;
				cell.Price = random ? 5000 : prices[i];
				cell.TmPrice = Text("Price", go.transform, string.Empty);
				cell.TmItemName = Text("Name", go.transform, random ? kind + " ?" : kind + " " + i);
				// Buy and select send their messages to the cell's own object.
				cell.ButtonBuy = Button(null, Obj("Buy", go.transform, 0.5f), go, "BuyItem").gameObject;
				cell.ButtonSelect = Button(null, Obj("Select", go.transform, 0.5f), go, "SelectThis").gameObject;
				cell.SpriteSelected = Sprite("Selected", go.transform, "Selected", 0.5f).gameObject;
				cells.Add(cell);
			}
			// Storing the cells in Cells[panel] lets Tap find them by panel and index.
			return Cells[panel] = cells.ToArray();
		}
		shop.scriptsCS_Body = Category(1, "Body", 0);
		shop.scriptsCS_Wing = Category(2, "Wing", 1000);
		shop.scriptsCS_Girl = Category(3, "Girl", 2000);

		var iab = Obj("IABManager", null).AddComponent<IABManager>();
		// The store's product ids, as IABManager holds them.
		Skus = (string[])typeof(IABManager).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
			.First(f => f.FieldType == typeof(string[])).GetValue(iab);
		Packs = Enumerable.Range(0, 4).Select(i =>
		{
			GameObject go = Obj("CoinPack" + i, ShopRoots[4].transform, 0f, 0.6f - 0.4f * i);
			var pack = go.AddComponent<CellCoin>();
			// The pack's integer id matches its position among the four packs.
			pack.IntProductId = i;
			pack.IABProductId = Skus[i];
			pack.TmPrice = Text("Price", go.transform, string.Empty);
			Button(null, Obj("Buy", go.transform, 0.5f), go, "BuyItem");
			return pack;
		}).ToArray();
		iab.scriptsCellCoin = Packs;
	}
}
