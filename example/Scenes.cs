// The engine's part of the game, in place of Unity's editor data: the build's scene list, the objects
// each scene holds with their inspector fields, and the prefabs and assets the scripts load.
// Game logic stays in src/; art is blank placeholders. The tests build the same scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Setup registers one builder per scene name with Host and hands Prefabs to Host.Build; the
/// builders create each scene's objects and fill their inspector fields, using the helpers below.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Fixed PhotonView ids for the MULTIPLAYER and LOBBY objects, so callers such as Program can
	/// address RPCs to those views.
	/// </summary>
	public const int MultiplayerView = 2, LobbyView = 1;
	// Where the redeem panel asks the time; empty: no online source.
	public static string TimeServerUrl = string.Empty;

	public static void Setup()
	{
		Host.Reset();
		Host.AddScene("Titlescreen", Titlescreen);
		Host.AddScene("Loading", () => { });
		Host.AddScene("LOBBY", Lobby);
		Host.AddScene("WORLD_MP", World);
		Host.Build(Prefabs);
	}

	/// <summary>
	/// Sets the parent before the active state; with active false the object starts inactive, as
	/// GAMEMEMORY, FinishHolder and SPECTATOR do, and a null tag leaves the default.
	/// </summary>
	public static GameObject Go(string name, Transform parent = null, string tag = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		if (tag != null) g.tag = tag;
		g.SetActive(active);
		return g;
	}
	/// <summary>
	/// set runs after AddComponent returns, so any code the component runs while being added sees
	/// its fields at their defaults.
	/// </summary>
	public static T Add<T>(GameObject g, Action<T> set = null) where T : Component
	{
		T c = g.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}
	/// <summary>
	/// Labels start empty by default, so Program's Step leaves them out until a script writes text
	/// into them.
	/// </summary>
	static GUIText Label(string name, Transform parent, string text = "") { return Add<GUIText>(Go(name, parent), t => t.text = text); }
	static Text UiText(string name, Transform parent) { return Add<Text>(Go(name, parent)); }
	static GUITexture Button(string name, Transform parent, float x, float y)
	{
		// A 64 by 64 inset with its corner at x, y; the equip cells use x = 70 * i, so cell 3 sits
		// at 210.
		return Add<GUITexture>(Go(name, parent), t => t.pixelInset = new Rect(x, y, 64, 64));
	}
	static Texture2D Art(string path) { return Resources.Load<Texture2D>(path); }
	/// <summary>
	/// The object is named after the last path part, so "Prefabs/UI/Death" gives "Death", and is
	/// stored under the full path, the same string the Resources.Load calls in World use.
	/// </summary>
	static GameObject Prefab(string path, Action<GameObject> build)
	{
		GameObject g = Go(path.Split('/').Last());
		build(g);
		Host.Put(path, g);
		return g;
	}

	static void Prefabs()
	{
		// MainMenuManager.OpenWindow loads "Prefabs/UI/" plus a window name, so these UI prefabs
		// are what its ToggleWindowPanel calls create.
		Prefab("Prefabs/UI/DisconnectedPanel", g => Label("DisconnectedText", g.transform, "Disconnected."));
		Prefab("Prefabs/UI/Shop", g => { });
		Prefab("Prefabs/UI/Death", g =>
		{
			g.tag = "DeathWindow";
			ResultTexts(g.transform);
			Label("KilledByText", g.transform);
			// The spectate button gets its StartSpectatingButton script; the leave button is a
			// bare object.
			Add<DeathWindowPrefab>(g, d =>
			{
				d.SpectateButton = Go("SpectateButton", g.transform);
				Add<StartSpectatingButton>(d.SpectateButton);
				d.LeaveButton = Go("LeaveButton", g.transform);
			});
		});
		Prefab("Prefabs/UI/Win", g => { ResultTexts(g.transform); Add<WinWindowPrefab>(g); });
		Prefab("Prefabs/UI/ItemDetails Equip", g =>
		{
			g.tag = "EquipItemDetailsPanel";
			Add<EquipItemDetailsPrefab>(g, d =>
			{
				d.NameText = Label("ItemNameText", g.transform).gameObject;
				d.DescriptionText = Label("ItemDescriptionText", g.transform).gameObject;
				d.ItemTexture = Add<GUITexture>(Go("ItemTexture", g.transform)).gameObject;
			});
			Add<EquipItemTakeOff>(Button("TakeOffButton", g.transform, 600, 100).gameObject, b => { b.texture = Art("Images/GUI/TakeOff"); b.hoverTexture = Art("Images/GUI/TakeOffHover"); });
		});
		Character("MaleCharacter");
		Character("FemaleCharacter");
		Prefab("Prefabs/LmsStats", g => Add<LmsStats>(g));
		Prefab("Animal", g => { Add<PhotonView>(g); Add<MobAnimator>(g); Add<AnimalNetwork>(g); });
		// These five effects and five sounds are the paths the BulletEffects object loads in
		// World.
		foreach (string effect in new[] { "Dirt", "Blood", "Wood", "Stone", "Water" }) Prefab("Effects/" + effect, g => Add<ParticleSystem>(g));
		foreach (string sound in new[] { "RifleShot", "PistolShot", "MyRifleShot", "MyPistolShot", "BulletWhiz" }) Prefab("Sounds/" + sound, g => Add<AudioSource>(g));
	}

	static void ResultTexts(Transform window)
	{
		foreach (string name in new[] { "PositionKilledText", "KilledPlayersText", "SurvivedTimeText", "EarnedCoinsText" }) Label(name, window);
	}

	static void Character(string name)
	{
		// Male and female characters are built the same way and differ only in name.
		Prefab("Multiplayer/Characters/" + name, g =>
		{
			g.tag = "OtherPlayer";
			Add<PhotonView>(g);
			Add<PlayerCombat>(g, c => c.Health = 100);
			Add<PlayerDeath>(g);
			Add<ThirdPersonUserControl>(g);
			Add<Rigidbody>(g);
			Add<Collider>(g);
			Add<ThirdPersonNetwork>(g);
			Transform cosmetics = Go("CosmeticHolder", Go("PlayerVisuals", g.transform).transform).transform;
			Add<CosmeticsHolder>(cosmetics.gameObject);
			// Children named like the clothing items in InventoryItemList, so
			// CosmeticsHolder.DoVisualClothing shows those listed in the outfit string and hides
			// the rest.
			foreach (string item in new[] { "Cap", "Jacket", "Jeans", "Boots" }) Go(item, cosmetics);
			Add<WeaponHolder>(Go("WeaponHolder", g.transform));
			Add<Collider>(Go("PlayerHitCollider", g.transform));
			// The name tag sits under its own holder and is pointed at the character root.
			Add<PlayerTagFollow>(UiText("PlayerTextTag", Go("PlayerTagHolder", g.transform).transform).gameObject, f => f.playerFollowing = g);
		});
	}

	static void Titlescreen()
	{
		Add<AppSettings>(Go("AppSettings"), a =>
		{
			a.GameName = "Last Man Standing";
			a.IsFreeGame = "1";
			a.GameVersion = "1.96";
			a.AdsString = "ads-on";
			a.BundleNumber = "196";
			a.IsAdmin = "0";
			a.AppPublicKey = "none";
			a.TimeServerUrl = TimeServerUrl;
		});
		Label("VersionText", null);
		// Built inactive; MemoryHolder gets this root rather than the MEMORY child, and
		// MultiplayerMemory's Awake keeps the root alive across scene loads once it runs.
		GameObject memory = Go("GAMEMEMORY", null, null, false);
		Add<MultiplayerMemory>(Go("MEMORY", memory.transform));
		Add<MemoryHolder>(Go("MemoryHolder"), m => m.MemoryObject = memory);
		Add<MainMenuManager>(Go("_Manager"));
		Ads();
		// CoinsManager writes the coin total into the GUIText on its own object, so it goes on
		// this label.
		Add<CoinsManager>(Label("Coins", null).gameObject);
		Label("StatusBarText", null);

		// Program looks up this panel, NameField, MaleCell and FemaleCell by name, so those names
		// must stay as they are.
		GameObject panel = Go("GenderSelectPanel");
		Add<GenderSelectPanelPrefab>(panel, p =>
		{
			p.ServerStatusTextObject = Label("ServerStatusText", panel.transform).gameObject;
			p.SelectableGameObject = Go("Selectable", panel.transform);
			p.GameModeSelectionObject = Go("GameModeSelection", panel.transform);
			p.ButtonsObjectHolder = Go("Buttons", panel.transform);
			p.NameText = UiText("NameText", p.SelectableGameObject.transform);
			p.NameTextField = Add<InputField>(Go("NameField", p.SelectableGameObject.transform));
			// "male" and "female" are the values Program's gender argument selects between.
			Add<GenderCellSelect>(Go("MaleCell", p.ButtonsObjectHolder.transform), c => c.genderCell = "male");
			Add<GenderCellSelect>(Go("FemaleCell", p.ButtonsObjectHolder.transform), c => c.genderCell = "female");
			Label("GameModeText", p.GameModeSelectionObject.transform);
			Add<GameModeAction>(Go("GameModeButton", p.GameModeSelectionObject.transform));
		});

		GameObject redeem = Go("RedeemPanel", null, "RedeemKeyPanel");
		Add<RedeemPanel>(redeem, r =>
		{
			r.RedeemHolder = Go("RedeemHolder", redeem.transform);
			r.RedeemCodeText = UiText("RedeemCodeText", r.RedeemHolder.transform);
			r.RedeemCodeTextField = Add<InputField>(Go("RedeemCodeField", r.RedeemHolder.transform));
			Add<RedeemKeyButton>(Go("RedeemKeyButton", r.RedeemHolder.transform));
			r.FinishHolder = Go("FinishHolder", redeem.transform, null, false);
			r.FinishMessageText = Label("FinishMessageText", r.FinishHolder.transform);
		});

		GameObject plays = Go("GetPlaysPanel", null, "PlaysPanel");
		Add<GetPlaysButtons>(Go("yes", plays.transform));
		Add<GetPlaysButtons>(Go("no", plays.transform));

		GameObject equip = Go("EquipPanel", null, "EquipPanel");
		// Eight cells, the same count InventoryItemFunctions pads the equip list to; each gets a
		// health bar holder, a button and an image, and only the holders go into itemHealthBars.
		Add<PlayerEquipPrefab>(equip, e => e.itemHealthBars = Enumerable.Range(0, 8).Select(i =>
		{
			GameObject bar = Go("CellHealthBarHolder " + i, equip.transform);
			Go("CellHealthBar", bar.transform);
			Add<EquipMainPanelItemDetailsButton>(Button("EquipCell " + i, equip.transform, 70 * i, 0).gameObject);
			Add<GUITexture>(Go("EquipCellItemImage " + i, equip.transform));
			return bar;
		}).ToArray());
	}

	static void Ads()
	{
		GameObject ads = Go("ADS");
		Add<BannerAd>(ads);
		Add<FullscreenAd>(ads);
		Add<RewardAds>(ads);
	}

	static void Lobby()
	{
		GameObject lobby = Go("LOBBY");
		Add<PhotonView>(lobby, v => v.viewID = LobbyView);
		Add<LobbyController>(lobby, c =>
		{
			c.StatusText = Label("StatusText", null);
			c.AvatarTextures = new List<Texture> { Art("Images/Avatars/Empty"), Art("Images/Avatars/Male"), Art("Images/Avatars/Female") };
			c.starTexture = Art("Images/GUI/Star");
			c.greenStar = new Color(0, 1, 0);
			c.goldStar = new Color(1, 0.84f, 0);
			c.blackStar = Color.black;
			// Player1 to Player24 form LobbySlots; Player0, built afterwards, is not in the list.
			c.LobbySlots = Enumerable.Range(1, 24).Select(i => LobbySlot("Player" + i)).ToList();
		});
		Add<LobbyNetworking>(lobby);
		LobbySlot("Player0");
	}

	static GameObject LobbySlot(string name)
	{
		GameObject slot = Go(name);
		Label("PlayerNameText", slot.transform);
		Add<GUITexture>(Go("PlayerAvatar", slot.transform));
		Add<GUITexture>(Go("PlayerStar", slot.transform));
		return slot;
	}

	static void World()
	{
		Vector3 center = new Vector3(1024, 0, 1024);
		GameObject camera = Go("Main Camera", null, "MainCamera");
		// With the centre at (1024, 0, 1024) the camera starts at (1024, 2, 1019).
		camera.transform.position = center + new Vector3(0, 2, -5);
		Add<Camera>(camera);
		Add<AudioSource>(camera);
		// The same (0, 2, -5) offset, which OrbitCamera applies in its own rotation around the
		// object tagged Player.
		Add<OrbitCamera>(camera, o => o.targetOffset = new Vector3(0, 2, -5));
		// A disabled camera that renders into a 320 by 180 texture with a 24-bit depth buffer.
		Add<Camera>(Go("RenderCam"), c => { c.enabled = false; c.targetTexture = new RenderTexture(320, 180, 24); });
		Add<GUITexture>(Go("PausedBG"));
		Add<TOD_Sky>(Go("Sky Dome"));
		Add<GameController>(Go("GameController"));
		Add<WeaponController>(Go("_Controllers"));
		Add<CursorLockHide>(Go("CursorLock"));
		Add<MainMenuManager>(Go("_Manager"));
		Add<Minimap>(Go("Minimap"));
		Add<SettingsManager>(Go("SettingsManager"));
		GameObject manager = Go("_PlayerManager");
		Add<Player>(manager);
		Add<PlayerPositionManager>(manager);

		GameObject inplay = Go("INPLAY");
		Transform hud = inplay.transform;
		// Bar names match UIFunctions.SetBar, which scales each bar along x.
		foreach (string bar in new[] { "HealthBar", "HungerBar", "ThirstBar", "StaminaBar", "TemperatureBar", "RadiationBar" }) Go(bar, hud);
		UiText("PlayersLeftText", hud);
		Text timeLeft = UiText("TimeLeft", hud);
		UiText("PlayerKillsText", hud);
		// UIFunctions.DoStatusBarWarning finds StatusBarText by name; the title screen has its own
		// label of that name.
		Label("StatusBarText", hud);
		// ChatFunctions.AddChatMessage rewrites this text with the whole chat log.
		UiText("ChatText", hud);
		UiText("Coords", hud);
		UiText("InputChatText", hud);
		GameObject send = Go("SendButton", hud);
		GameObject input = Go("InputChat", hud);
		Add<InputField>(input);
		Add<Image>(input);
		// ChatController shares its object with the InputField that Program types into before
		// calling SendChatMessage.
		Add<ChatController>(input, c => c.sendButton = send);
		Add<IngameInventoryButton>(Go("InventoryButton", hud));
		GameObject spectator = Go("SPECTATOR", null, null, false);
		GameObject spectatorCamera = Go("SpectatorCamera", spectator.transform);
		spectatorCamera.transform.position = camera.transform.position;
		Add<Camera>(spectatorCamera);
		Add<MouseLook>(spectatorCamera);

		Add<RadiationController>(Go("RAD CONTROLLER"), r =>
		{
			// The HUD's TimeLeft text is shared with RadiationController.
			r.TimeLeftText = timeLeft;
			r.RadiationSounds = Enumerable.Range(0, 8).Select(i => Resources.Load<AudioClip>("Sounds/Radiation/Rad" + i)).ToArray();
			r.dayAmbient = Resources.Load<AudioClip>("Sounds/DayAmbient");
			r.noFogSkyGradient = new Gradient();
			r.fullFogSkyGradient = new Gradient();
			// Fog gradient from (0.9, 1, 0) to (0.6, 0.7, 0), opaque at both ends; the no-fog
			// gradient keeps its default keys.
			r.fullFogSkyGradient.SetKeys(new[] { new GradientColorKey(new Color(0.9f, 1, 0), 0), new GradientColorKey(new Color(0.6f, 0.7f, 0), 1) }, new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
		});

		GameObject spawns = Go("PlayerSpawns");
		// 23 points in rows of five, 10 apart: point 7 has i % 5 = 2 and i / 5 = 1, so it sits at
		// (1044, 0, 1034); the last row holds three.
		Add<PlayerSpawnPoints>(spawns, s => s.Spawns = Enumerable.Range(0, 23).Select(i =>
		{
			GameObject point = Go("SpawnPoint" + i, spawns.transform);
			point.transform.position = center + new Vector3(10 * (i % 5), 0, 10 * (i / 5));
			return point;
		}).ToList());

		GameObject multiplayer = Go("MULTIPLAYER");
		// RpcHandler is on this object too, so its PhotonView.Get(this) resolves to the view with
		// this id.
		Add<PhotonView>(multiplayer, v => v.viewID = MultiplayerView);
		Add<AudioSource>(multiplayer);
		Add<RpcHandler>(multiplayer);
		Add<GameNetworking>(multiplayer, n =>
		{
			// Loads the prefabs that Prefabs registered; if a path is missing, as gives null and
			// .transform throws.
			n.PlayerPrefabM = (Resources.Load("Multiplayer/Characters/MaleCharacter") as GameObject).transform;
			n.PlayerPrefabF = (Resources.Load("Multiplayer/Characters/FemaleCharacter") as GameObject).transform;
			n.INPLAY_OBJECT = inplay;
			n.SPECTATOR_OBJECT = spectator;
			n.LmsStatManagePrefab = Resources.Load("Prefabs/LmsStats") as GameObject;
		});

		Add<BulletEffectsSoundsManager>(Go("BulletEffects"), b =>
		{
			b.dirtEffectPrefab = Resources.Load("Effects/Dirt") as GameObject;
			b.bloodEffectPrefab = Resources.Load("Effects/Blood") as GameObject;
			b.woodEffectPrefab = Resources.Load("Effects/Wood") as GameObject;
			b.stoneEffectPrefab = Resources.Load("Effects/Stone") as GameObject;
			b.waterEffectPrefab = Resources.Load("Effects/Water") as GameObject;
			b.RifleShotPrefab = Resources.Load("Sounds/RifleShot") as GameObject;
			b.PistolShotPrefab = Resources.Load("Sounds/PistolShot") as GameObject;
			b.MyRifleShotPrefab = Resources.Load("Sounds/MyRifleShot") as GameObject;
			b.MyPistolShotPrefab = Resources.Load("Sounds/MyPistolShot") as GameObject;
			b.BulletWhizPrefab = Resources.Load("Sounds/BulletWhiz") as GameObject;
		});

		Add<PlayerTagController>(Go("PlayerTagController"));

		GameObject animals = Go("AnimalSpawner");
		// With no parent, the local position is the world position (1054, 0, 1054).
		animals.transform.localPosition = center + new Vector3(30, 0, 30);
		Add<AnimalSpawner>(animals, a => a.AnimalToSpawnPrefab = Resources.Load("Animal") as GameObject);

		GameObject rocks = Go("CombinedRocks");
		// Two distinct textures over three rocks: the first and third rock share the stone
		// texture.
		Texture2D stone = Texture(Color.black), moss = Texture(Color.white);
		foreach (Texture2D texture in new[] { stone, moss, stone })
		{
			GameObject rock = Go("Rock", rocks.transform);
			rock.isStatic = true;
			// One triangle per rock, with UVs covering half the texture.
			Mesh mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.up }, triangles = new[] { 0, 1, 2 } };
			mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1) };
			Add<MeshFilter>(rock, f => f.mesh = mesh);
			Add<MeshRenderer>(rock, r => r.material = new Material { mainTexture = texture });
		}
		Add<CombineMeshTexture>(rocks);
	}

	static Texture2D Texture(Color color)
	{
		// A 2 by 2 texture has four pixels, all set to the one colour.
		Texture2D t = new Texture2D(2, 2);
		t.SetPixels(Enumerable.Repeat(color, 4).ToArray());
		return t;
	}
}
