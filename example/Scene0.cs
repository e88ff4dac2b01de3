// Scene 0 of the game, built in code as the Unity editor's scene file would hold it: every object,
// component and field the scripts use, with the scene's own values. Art and sounds are blank
// placeholders. Prefabs are built as assets, outside the frame loop and Find*.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Build is the entry point: Player.Start installs it as the level loader and loads level 0. Every
/// other method here is a helper that Build reaches, directly or through BuildTown, BuildHUD and
/// BuildTitles.
/// </summary>
public static class Scene0
{
	/// <summary>
	/// Player.Start names these same three indices in LayerMask.layers. Cameras select them by bit,
	/// so GuiLayer 10 is the mask 1 &lt;&lt; 10 = 1024.
	/// </summary>
	public const int TerrainLayer = 8, HeavyLayer = 9, GuiLayer = 10;

	/// <summary>
	/// The order matters where references are handed over: the camera block yields cameraControl
	/// and BuildHUD returns the HUD, and both must exist before the GameManager is wired to them.
	/// BuildTitles also needs the light made earlier.
	/// </summary>
	public static void Build()
	{
		RenderSettings.fogColor = new Color(0.7f, 0.8f, 0.9f);
		RenderSettings.fogEndDistance = 400;
		RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f);
		// The skybox is a blank material; BuildTitles gives the titles a second blank one as
		// badSkybox.
		RenderSettings.skybox = new Material();

		// The MainCamera tag is what Camera.main looks for. NGUITools.PlaySound plays every clip
		// through an AudioSource on this object.
		GameObject cam = Make("Main Camera", new Vector3(0, 60, -90));
		cam.tag = "MainCamera";
		cam.transform.rotation = Quaternion.Euler(30, 0, 0);
		Camera camera = cam.AddComponent<Camera>();
		camera.fov = 40;
		camera.backgroundColor = new Color(0.5f, 0.7f, 1f);
		// ~1024 is -1025: every layer bit is set except bit 10, so Terrain (8) and CollisionHeavy
		// (9) stay visible.
		camera.cullingMask = ~(1 << GuiLayer);	// the GUI camera draws the GUI layer
		CameraControl cameraControl = cam.AddComponent<CameraControl>();
		CamFadeIn fadeIn = cam.AddComponent<CamFadeIn>();
		fadeIn.time = 2;
		fadeIn.camTex = new Texture2D(1, 1);

		// With orthographicSize 1 the GUI view spans y from -1 to 1, and x from -1.6 to 1.6 at the
		// 960 by 600 aspect of 1.6. This is why HUD positions are values such as 0.8 and -0.6.
		GameObject guiCam = Make("GUI Camera", new Vector3(0, 0, -10), null, GuiLayer);
		Camera gui = guiCam.AddComponent<Camera>();
		gui.orthographic = true;
		gui.orthographicSize = 1;
		// Only this camera has bit 10 set, so NGUITools.FindCameraForLayer(GuiLayer) can return no
		// other camera.
		gui.cullingMask = 1 << GuiLayer;
		// UICamera forwards the mouse, scroll and keys to the static UICamera.fallThrough. Until
		// some script assigns fallThrough, its Update returns at once.
		guiCam.AddComponent<UICamera>();

		Light light = Make("Main Light", new Vector3(0, 100, 0)).AddComponent<Light>();
		light.color = new Color(1f, 0.95f, 0.85f);

		GameObject terrain = Make("Terrain", Vector3.zero, null, TerrainLayer);
		// The box is solid, not a trigger. It is centred at y -1 with a height of 2, so its top
		// face lies at y 0, where the props' origins sit.
		Box(terrain, new Vector3(0, -1, 0), new Vector3(2000, 2, 2000), false);
		Visual(terrain);

		BuildTown();
		HUD hud = BuildHUD();

		GameObject manager = Make("-GameManager", Vector3.zero);
		manager.tag = "GameController";
		GameManager game = manager.AddComponent<GameManager>();
		game.terrain = terrain;
		// TornadoPrefab and Prefab build their objects with Engine.makingAssets set. Per the
		// file's heading, these objects stay out of the frame loop and out of Find*.
		game.tornadoPrefab = TornadoPrefab();
		game.placementCursorPrefab = Prefab("PlacementCursor", "Arrow");
		game.cameraMan = cameraControl;
		game.m_hud = hud;
		game.m_tornadoPlaceCoolDown = 1;
		// The AudioManager sits on the same object as the GameManager and is also handed to it
		// directly as m_audioManager.
		AudioManager audio = manager.AddComponent<AudioManager>();
		audio.score = Clip("ching");
		audio.siren = Clip("siren");
		audio.payoff = Clip("payoff");
		audio.morning = Clip("morning song");
		game.m_audioManager = audio;

		BuildTitles(light);
		// The object is named so that Player's send command can reach it through GameObject.Find.
		Make("-KongAPI", Vector3.zero).AddComponent<KongAPI>();
	}

	static void BuildTown()
	{
		// The big props score the most, so a round that hits them passes the 50,000 bonus.
		House house = Scores(Prop<House>("House", new Vector3(-20, 0, 20), new Vector3(8, 6, 8), 5), 15000, 30000);
		// The house box is 6 high, so the smoke at y 7 floats 1 above the roof. It is offset 2 in
		// x from the house origin.
		GameObject smoke = Make("Smoke", new Vector3(-18, 7, 20), house.transform);
		Visual(smoke);
		smoke.AddComponent<WispySmoke>();
		house.smoke = smoke;
		Split(house, "Foundation");
		Split(Scores(Prop<Church>("Church", new Vector3(20, 0, 30), new Vector3(8, 12, 10), 8), 25000, 50000), "Tower");
		Split(Scores(Prop<Trailer>("Trailer", new Vector3(30, 0, 5), new Vector3(4, 3, 8), 4), 12000, 25000), "Wheels");
		// The tree skips Scores, so its flungScore and smashedScore keep whatever TreeObject
		// starts with.
		Split(Prop<TreeObject>("Tree", new Vector3(-30, 0, 0), new Vector3(2, 8, 2), 2), "Stump");

		// The mailbox is a plain BaseObject with no Split. Its rubble and dust prefabs are built
		// as assets.
		BaseObject mailbox = Prop<BaseObject>("Mailbox", new Vector3(5, 0, 10), new Vector3(1, 1.5f, 1), 1);
		mailbox.smashedForce = 15;
		mailbox.m_rubblePrefab = Prefab("Rubble");
		mailbox.m_dustPoof = Prefab("DustPoof");
		GameObject shadow = Make("Shadow", new Vector3(5, 0, 10), mailbox.transform);
		Visual(shadow);
		shadow.AddComponent<Shadow>().orientShadow = true;

		// The first and last points are both (-40, 0, -10), which is also where the car starts, so
		// the path closes on itself.
		SplinePath carPath = new SplinePath(new[] {
			new Vector3(-40, 0, -10), new Vector3(0, 0, -15), new Vector3(40, 0, -10), new Vector3(0, 0, -5), new Vector3(-40, 0, -10) });
		Car car = Prop<Car>("Car", new Vector3(-40, 0, -10), new Vector3(2, 1.5f, 4), 2);
		MoveAlongPath mover = car.gameObject.AddComponent<MoveAlongPath>();
		mover.m_path = carPath;
		mover.m_speed = 8;
		// The car's own box spans local z from -2 to 2. This trigger is centred at z 4 with a
		// depth of 4, so it spans z 2 to 6, just ahead along the car's local z.
		mover.trigCollider = Box(car.gameObject, new Vector3(0, 1, 4), new Vector3(3, 2, 4), true);

		// The cow stands on the road facing the car, which comes to it within a second.
		GameObject cowObject = Make("Cow", new Vector3(-28, 0, -11.6f));
		cowObject.transform.rotation = Quaternion.Euler(0, 270, 0);
		Box(cowObject, new Vector3(0, 0.75f, 0), new Vector3(1.5f, 1.5f, 1.5f), true);
		Visual(cowObject);
		// The Rigidbody drag matches the 0.3 given to cow.m_drag below.
		cowObject.AddComponent<Rigidbody>().drag = 0.3f;
		CowMovement walk = cowObject.AddComponent<CowMovement>();
		walk.idleTime = 2;
		walk.idleTimeVariation = 1;
		walk.moveTime = 3;
		walk.moveTimeVariation = 1;
		walk.moveSpeed = 2;
		cowObject.AddComponent<Animation>();
		cowObject.AddComponent<AudioSource>();
		Cow cow = cowObject.AddComponent<Cow>();
		cow.m_mass = 0.2f;	// light enough for a tornado to throw it into space
		cow.m_drag = 0.3f;
		// The helmet is a child of the cow and starts inactive on the next line.
		cow.spaceHelmet = Make("SpaceHelmet", new Vector3(-28.5f, 1.5f, -11.6f), cowObject.transform);
		cow.spaceHelmet.SetActive(false);
		cow.mooSounds = new[] { Clip("moo") };
		cow.painSound = Clip("pain");
		cow.landSound = Clip("thud");

		GameObject lamp = Make("Lamp", new Vector3(-5, 0, 30));
		// The pole's trigger box runs from y 0 to 6, and LampHead sits at its top at y 6.
		Box(lamp, new Vector3(0, 3, 0), new Vector3(0.5f, 6, 0.5f), true);
		lamp.AddComponent<Lamp>();
		GameObject head = Make("LampHead", new Vector3(-5, 6, 30), lamp.transform);
		Visual(head);
		head.AddComponent<NightLight>();

		GameObject fence = Make("Fence", new Vector3(10, 0, 0));
		Box(fence, new Vector3(0, 0.75f, 0), new Vector3(6, 1.5f, 0.3f), true);
		Visual(fence);
		// Breaking the fence uses the BrokenFence prefab, built as an asset.
		fence.AddComponent<FragileObject>().m_objectToSpawn = Prefab("BrokenFence");

		Road road = Make("Road", Vector3.zero).AddComponent<Road>();
		road.mat = new Material();
		// The road's five points run from x -50 to 50 with z between -12 and -14, near the car's
		// route.
		road.scale = 6;
		road.path = new SplinePath(new[] {
			new Vector3(-50, 0, -12), new Vector3(-20, 0, -14), new Vector3(0, 0, -12), new Vector3(20, 0, -14), new Vector3(50, 0, -12) });
		// The editor's context menu laid the road mesh when the scene was made.
		road.CreateInEdit();

		GameObject windmill = Make("Windmill", new Vector3(-35, 0, 35));
		Visual(windmill);
		windmill.AddComponent<RotateSample>().amount = new Vector3(0, 0, 90);
		// Visual returns the MeshRenderer, so .gameObject gets back to the Sign object.
		Visual(Make("Sign", new Vector3(35, 2, 35))).gameObject.AddComponent<MoveSample>();
		Make("SampleInfo", Vector3.zero).AddComponent<SampleInfo>();
	}

	/// <summary>
	/// Each widget sits on GuiLayer under the HUD root, so only the GUI camera draws them.
	/// </summary>
	static HUD BuildHUD()
	{
		GameObject root = Make("HUD", Vector3.zero, null, GuiLayer);
		HUD hud = root.AddComponent<HUD>();
		hud.m_restartBut = Pop(Make("RestartButton", new Vector3(0.8f, 0.8f, 0), root.transform, GuiLayer));
		// Pop returns the same object it is given, so the UILabel is read back from the popped
		// object.
		hud.m_score = Pop(Label("Score", root.transform, "0").gameObject).GetComponent<UILabel>();
		hud.m_hiscore = Pop(Label("LastScore", root.transform, "").gameObject).GetComponent<UILabel>();
		// The punch tween shrinks the count from 1.5 to 1 over 0.3 s. At 0.02 s frames each step
		// adds about 0.067, so it takes about 15 frames. It is disabled so it waits for a Play
		// call.
		UILabel count = Label("TornadoCount", root.transform, "5");
		TweenScale punch = count.gameObject.AddComponent<TweenScale>();
		punch.from = Vector3.one * 1.5f;
		punch.to = Vector3.one;
		punch.duration = 0.3f;
		punch.enabled = false;
		hud.m_tornadoCount = Pop(count.gameObject).GetComponent<UILabel>();
		GameObject icon = Make("TornadoIcon", new Vector3(-0.8f, 0.8f, 0), root.transform, GuiLayer);
		icon.AddComponent<UISprite>().spriteName = "tornado";
		hud.m_tornadoIcon = Pop(icon).GetComponent<UISprite>();
		hud.m_bonusText = Label("BonusText", root.transform, "");
		hud.m_tutPanels = Make("TutorialPanel", Vector3.zero, root.transform, GuiLayer);
		Label("TutorialText", hud.m_tutPanels.transform, "Press on the ground, drag to aim, release to drop a tornado");
		hud.m_tutPanels.SetActive(false);

		GameObject texts = Make("FloatingTextManager", Vector3.zero, root.transform, GuiLayer);
		HUDFloatingTextManager floating = texts.AddComponent<HUDFloatingTextManager>();
		hud.m_floatTextManager = floating;
		// Setting makingAssets makes the FloatingText label a template rather than a scene object.
		// The flag must be cleared afterwards, or later objects would become assets too.
		Engine.makingAssets = true;
		UILabel prefab = Label("FloatingText", null, "");
		prefab.transform.localScale = Vector3.one * 0.05f;
		floating.m_floatingText = prefab.gameObject.AddComponent<FloatingText>();
		Engine.makingAssets = false;

		hud.m_endGamePanel = EndGamePanel(root.transform);
		// The mute and fidelity backgrounds are siblings under root, not children of their
		// checkboxes.
		Checkbox("Mute", root.transform).AddComponent<HUDMute>().background = Sprite("MuteBackground", root.transform);
		Checkbox("Fidelity", root.transform).AddComponent<HUDFidelity>().background = Sprite("FidelityBackground", root.transform);
		GameObject tip = Make("Tooltip", Vector3.zero, root.transform, GuiLayer);
		// UITooltip.Awake stores this instance. ShowText then hides TooltipText on an empty string
		// and shows it with any other text.
		tip.AddComponent<UITooltip>().text = Label("TooltipText", tip.transform, "");
		return hud;
	}

	static HUDEndGamePanel EndGamePanel(Transform parent)
	{
		GameObject go = Make("EndGamePanel", Vector3.zero, parent, GuiLayer);
		HUDEndGamePanel panel = go.AddComponent<HUDEndGamePanel>();
		panel.m_score = Label("EndScore", go.transform, "0").gameObject;
		panel.m_restartButton = Make("EndRestartButton", new Vector3(0, -0.6f, 0), go.transform, GuiLayer);
		panel.m_backDrop = Sprite("Backdrop", go.transform).gameObject;
		panel.m_star1 = Sprite("Star1", go.transform).gameObject;
		panel.m_star2 = Sprite("Star2", go.transform).gameObject;
		panel.m_star3 = Sprite("Star3", go.transform).gameObject;
		GameObject list = Make("AchievementsPanel", new Vector3(0, -0.2f, 0), go.transform, GuiLayer);
		// By default UITable lays its children out going down: child i is placed at y = -32 * i.
		panel.m_achievementsTable = Make("AchievementsTable", Vector3.zero, list.transform, GuiLayer).AddComponent<UITable>();
		panel.chingSound = Clip("count");
		// The parts wait hidden for Show's sequence.
		foreach (GameObject part in new[] { panel.m_score, panel.m_restartButton, panel.m_backDrop, panel.m_star1, panel.m_star2, panel.m_star3, panel.m_achievementsTable.gameObject })
			part.SetActive(false);

		// The achievement cell is a template built as an asset. It grows from zero scale over 0.3
		// s and fades in from transparent white over 0.2 s. When the fade ends, UITweener sends
		// RewardAchievement to the cell itself.
		Engine.makingAssets = true;
		GameObject cell = Make("Achievement", Vector3.zero, null, GuiLayer);
		HUDAchievement achievement = cell.AddComponent<HUDAchievement>();
		achievement.nameLabel = Label("Name", cell.transform, "");
		achievement.descLabel = Label("Description", cell.transform, "");
		achievement.badgeSprite = Sprite("Badge", cell.transform);
		achievement.awardedsound = Clip("award");
		TweenScale grow = cell.AddComponent<TweenScale>();
		grow.from = Vector3.zero;
		grow.duration = 0.3f;
		TweenColor fade = cell.AddComponent<TweenColor>();
		fade.from = new Color(1, 1, 1, 0);
		fade.duration = 0.2f;
		fade.eventReceiver = cell;
		fade.callWhenFinished = "RewardAchievement";
		Engine.makingAssets = false;
		panel.m_acheivementTemplate = cell;

		// "big wind" is the only achievement with two conditions; both read Car figures. "fence
		// mender" compares the FragileObject smash count for equality with 0.
		panel.m_achievements = new List<Achievement> {
			Achieve("first smash", "Smash something to bits", Achievement.Score.TenK, Condition("BaseObject", StatEventType.Smashed, 1, CompareType.MoreThan)),
			Achieve("house flipper", "Fling a house", Achievement.Score.TwentyK, Condition("House", StatEventType.Flung, 1, CompareType.MoreThan)),
			Achieve("cow tipper", "Send a cow flying", Achievement.Score.ThirtyK, Condition("Cow", StatEventType.Flung, 1, CompareType.MoreThan)),
			Achieve("fence mender", "Break no fence", Achievement.Score.TenK, Condition("FragileObject", StatEventType.Smashed, 0, CompareType.EqualTo)),
			Achieve("big wind", "Lift a car 100 feet and keep it up 5 seconds", Achievement.Score.FiftyK,
				Condition("Car", StatEventType.Highest, 100, CompareType.MoreThan), Condition("Car", StatEventType.AirTime, 5, CompareType.MoreThan)),
		};
		return panel;
	}

	static void BuildTitles(Light light)
	{
		TitlesManager titles = Make("-Titles", Vector3.zero).AddComponent<TitlesManager>();
		titles.mainLight = light;
		titles.rain = Make("Rain", new Vector3(0, 40, 0));
		titles.rain.AddComponent<ParticleSystem>();
		Visual(titles.rain);
		titles.rain.AddComponent<RenderQueue>();
		titles.lightning = Make("Lightning", Vector3.zero);
		Lightning flash = titles.lightning.AddComponent<Lightning>();
		titles.lightning.AddComponent<AudioSource>();
		// The flash curve rises from 0 to 1 by 0.1, falls to 0.2 by 0.3, and is back to 0 at 1.
		flash.lightningCrv = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.1f, 1), new Keyframe(0.3f, 0.2f), new Keyframe(1, 0));
		flash.lightningSound = Clip("thunder");
		flash.additiveShader = new Shader();
		// Both the lightning and the twister start inactive.
		titles.lightning.SetActive(false);
		titles.twister = Make("Twister", new Vector3(0, 0, 60));
		Make("TwisterFunnel", new Vector3(0, 10, 60), titles.twister.transform).AddComponent<ParticleSystem>();
		titles.twister.SetActive(false);

		// The TitlePanel is a top-level GUI object, not under the HUD. The ad button is also
		// top-level rather than under the panel.
		GameObject panel = Make("TitlePanel", Vector3.zero, null, GuiLayer);
		titles.m_logo = Label("Logo", panel.transform, "STORM").gameObject;
		titles.m_logo.transform.localPosition = new Vector3(0, 0.4f, 0);
		titles.m_button = Make("PlayButton", new Vector3(0, -0.3f, 0), panel.transform, GuiLayer);
		titles.m_adButt = Make("AdButton", new Vector3(0.8f, -0.8f, 0), null, GuiLayer);
		titles.m_adButt.AddComponent<HUDAdvertButton>();
		Pop(titles.m_adButt);
		titles.m_companyLogo = Sprite("CompanyLogo", panel.transform).gameObject;

		// These "bad" settings are darker than Build's: fog ends at 150 instead of 400, and the
		// ambient is 0.2 to 0.3 instead of 0.5.
		titles.badLightIntensity = 0.3f;
		titles.badLightColor = new Color(0.4f, 0.4f, 0.5f);
		titles.badFogColor = new Color(0.2f, 0.2f, 0.25f);
		titles.badFogDist = 150;
		titles.badBgColor = new Color(0.1f, 0.1f, 0.15f);
		titles.badAmbientColor = new Color(0.2f, 0.2f, 0.3f);
		titles.badSkybox = new Material();
	}

	/// <summary>
	/// The tornado prefab has two triggers: an outer sphere of radius 15 centred 5 up holding
	/// OuterForce, and a Core sphere of radius 3 centred 2 up holding InnerForce. The force curve
	/// falls from 1 at 0 to 0.2 at 1, and the Rigidbody is kinematic.
	/// </summary>
	static GameObject TornadoPrefab()
	{
		Engine.makingAssets = true;
		GameObject tornado = Make("Tornado", Vector3.zero);
		TornadoLogic logic = tornado.AddComponent<TornadoLogic>();
		logic.tornadoSound = Clip("whistle");
		OuterForce outer = tornado.AddComponent<OuterForce>();
		outer.power = 300;
		outer.forceCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0.2f));
		SphereCollider reach = tornado.AddComponent<SphereCollider>();
		reach.isTrigger = true;
		reach.radius = 15;
		reach.center = new Vector3(0, 5, 0);
		tornado.AddComponent<Rigidbody>().isKinematic = true;
		// The AudioSource plays the same clip that TornadoLogic holds.
		tornado.AddComponent<AudioSource>().clip = logic.tornadoSound;
		Make("Funnel", new Vector3(0, 10, 0), tornado.transform).AddComponent<ParticleSystem>();
		GameObject core = Make("Core", Vector3.zero, tornado.transform);
		core.AddComponent<InnerForce>();
		SphereCollider eye = core.AddComponent<SphereCollider>();
		eye.isTrigger = true;
		eye.radius = 3;
		eye.center = new Vector3(0, 2, 0);
		Engine.makingAssets = false;
		return tornado;
	}

	/// <summary>A destructible prop: a trigger box on the ground, a mesh, and its script's physics values.</summary>
	static T Prop<T>(string name, Vector3 position, Vector3 size, float mass) where T : BaseObject
	{
		GameObject go = Make(name, position);
		// Centring the box at half the height puts its bottom at the origin. For the house, with a
		// height of 6, the centre is at 3 and the box spans 0 to 6.
		Box(go, new Vector3(0, size.y / 2, 0), size, true);
		Visual(go);
		T prop = go.AddComponent<T>();
		prop.m_mass = mass;
		// Every prop gets a drag of 0.1, whatever its mass.
		prop.m_drag = 0.1f;
		return prop;
	}

	/// <summary>
	/// Scores returns the prop it is given, so it can sit between Prop and Split in one expression.
	/// </summary>
	static T Scores<T>(T prop, int flung, int smashed) where T : BaseObject
	{
		prop.flungScore = flung;
		prop.smashedScore = smashed;
		return prop;
	}

	static void Split(SplitObject prop, string part)
	{
		// The stationary part is a child placed at the prop's own position, and its splitMesh is
		// blank.
		prop.stationaryObj = Make(part, prop.transform.position, prop.transform).transform;
		prop.splitMesh = new Mesh();
	}

	static GameObject Prefab(string name, string child = null)
	{
		Engine.makingAssets = true;
		GameObject go = Make(name, Vector3.zero);
		Visual(go);
		// The child is optional; only PlacementCursor gets one, named Arrow.
		if (child != null)
			Visual(Make(child, Vector3.zero, go.transform));
		Engine.makingAssets = false;
		return go;
	}

	static GameObject Make(string name, Vector3 position, Transform parent = null, int layer = 0)
	{
		GameObject go = new GameObject(name) { layer = layer };
		// The parent is set before the position, so position is taken in world space even for
		// children.
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static Renderer Visual(GameObject go)
	{
		go.AddComponent<MeshFilter>().mesh = new Mesh();
		return go.AddComponent<MeshRenderer>();
	}

	static UILabel Label(string name, Transform parent, string text)
	{
		UILabel label = Make(name, Vector3.zero, parent, GuiLayer).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, Transform parent)
	{
		UISprite sprite = Make(name, Vector3.zero, parent, GuiLayer).AddComponent<UISprite>();
		// The sprite name is the object's name, such as "Star1".
		sprite.spriteName = name;
		return sprite;
	}

	static GameObject Checkbox(string name, Transform parent)
	{
		GameObject go = Make(name, Vector3.zero, parent, GuiLayer);
		go.AddComponent<UICheckbox>();
		return go;
	}

	/// <summary>A widget that pops in with HUDAnimateOnEnable.</summary>
	static GameObject Pop(GameObject go)
	{
		HUDAnimateOnEnable pop = go.AddComponent<HUDAnimateOnEnable>();
		pop.duration = 0.3f;
		pop.popSound = Clip("pop");
		return go;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static Achievement Achieve(string name, string description, Achievement.Score score, params AchievementCondition[] conditions)
	{
		// The params array is copied into a new list, so each achievement owns its own conditions.
		return new Achievement { name = name, description = description, score = score, conditions = new List<AchievementCondition>(conditions) };
	}

	static AchievementCondition Condition(string type, StatEventType eventType, int amount, CompareType compare)
	{
		return new AchievementCondition { objType = type, eventType = eventType, triggerAmount = amount, compareType = compare };
	}
}
