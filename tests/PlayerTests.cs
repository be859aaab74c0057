/*
 * Checks the player side inside a running match: bullet impact effects and shot sounds, the pause
 * background, mesh and texture combining, movement and camera, spectator look, per-device UI,
 * character streaming, animal spawning, saved settings and name tags. Most tests start from World,
 * which leaves Ann and one rival in WORLD_MP. They then replay rival actions through PhotonServer,
 * advance time with Host, and assert on objects in the scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class PlayerTests
{
	/// <summary>
	/// Each row gives the collider name, the tag and an explicit type, followed by the expected
	/// returned index and the name of the spawned effect. With type -1 the choice comes from the
	/// name or the tag; for example, Logs gives 1 and Wood. The last row passes type 4 with the
	/// Logs name and gets Blood, so an explicit type overrides the name. Grass matches nothing,
	/// returns -1 and spawns no particles.
	/// </summary>
	[Theory]
	[InlineData("Daylight Water", "", -1, 0, "Water")]
	[InlineData("Logs", "", -1, 1, "Wood")]
	[InlineData("", "building", -1, 1, "Wood")]
	[InlineData("", "terrain", -1, 2, "Dirt")]
	[InlineData("Stones", "", -1, 3, "Stone")]
	[InlineData("", "OtherPlayer", -1, 4, "Blood")]
	[InlineData("Grass", "", -1, -1, null)]
	[InlineData("Logs", "", 4, 4, "Blood")]
	public void ImpactEffect_ByColliderNameTagOrType(string collider, string tag, int type, int expected, string effect)
	{
		World();
		Assert.Equal(expected, BulletEffectsSoundsManager.instance.DoParticleEffects(Vector3.one, collider, tag, type));
		// SingleOrDefault also requires that at most one particle object exists after the call.
		GameObject played = Host.Objects.SingleOrDefault(o => o.GetComponent<ParticleSystem>() != null);
		Assert.Equal(effect, played == null ? null : played.name.Replace("(Clone)", ""));
		Assert.True(played == null || played.GetComponent<ParticleSystem>().isPlaying);
	}

	/// <summary>
	/// Offsets are in world units from the main camera: the shot starts `from` along x and lands
	/// hitSide across and hitAhead forward. The rows show that 100 is within hearing and 700 is
	/// not, that a hit 30 to the side counts as out of view, and that a hit 5 ahead produces a whiz
	/// where 20 ahead does not.
	/// </summary>
	[Theory]
	[InlineData(100, 0, 20, true, true, false)]
	[InlineData(700, 0, 20, false, true, false)]
	[InlineData(100, 30, 20, true, false, false)]
	[InlineData(100, 0, 5, true, true, true)]
	public void ShotOfAnother_FlashAndSoundWithinHearing_ImpactInView_WhizWhenClose(float from, float hitSide, float hitAhead, bool heard, bool seen, bool whiz)
	{
		PhotonPlayer rival = World()[0];
		// The wep RPC must be sent first: it equips the rival's copy with a Rifle whose flash is
		// named after the view id, and the flash lookup below finds it by that name.
		int id = OtherCharacter(rival).GetComponent<PhotonView>().viewID;
		PhotonServer.Rpc(rival, Scenes.MultiplayerView, "wep", id, "Rifle");
		Vector3 cam = Camera.main.transform.position;
		BulletEffectsSoundsManager.instance.CheckDoBulletEffect(cam + new Vector3(from, 0, 0), cam + new Vector3(hitSide, 0, hitAhead), 2, id);
		Assert.Equal(heard, Find(id.ToString()).GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(heard ? 1 : 0, Count("RifleShot(Clone)"));
		Assert.Equal(seen ? 1 : 0, Count("Dirt(Clone)"));
		Assert.Equal(whiz ? 1 : 0, Count("BulletWhiz(Clone)"));
	}

	[Fact]
	public void PauseBackground_IsAnImageOfRenderCamsTargetSize()
	{
		World();
		Texture2D image = CameraRender.RenderGetImage();
		Assert.Same(image, Find("PausedBG").GetComponent<GUITexture>().texture);
		// The image is expected at 320 by 180, and the render camera is switched off again once
		// the image has been taken.
		Assert.Equal(320, image.width);
		Assert.Equal(180, image.height);
		Assert.False(Find("RenderCam").GetComponent<Camera>().enabled);
	}

	/// <summary>
	/// Uses the CombinedRocks group from the world scene. Its children are expected to merge into
	/// one mesh of nine vertices and one atlas four pixels wide, with each child's renderer
	/// disabled. The two UV checks show that coordinates were shifted into their texture's atlas
	/// slot: uv 4 ends at u 1 and uv 1 at u 0.5.
	/// </summary>
	[Fact]
	public void Combine_OneAtlas_RemappedUVs_StaticMeshesMergedAndHidden()
	{
		World();
		GameObject group = Find("CombinedRocks");
		Mesh merged = group.GetComponent<MeshFilter>().mesh;
		Texture2D atlas = (Texture2D)group.GetComponent<MeshRenderer>().material.mainTexture;
		Assert.Equal(9, merged.vertices.Length);
		Assert.Equal(4, atlas.width);
		Assert.Equal(Color.white, atlas.GetPixel(2, 0));
		Assert.Equal(new Vector2(1, 0), merged.uv[4]);
		Assert.Equal(new Vector2(0.5f, 0), merged.uv[1]);
		Assert.All(Enumerable.Range(0, 3), i => Assert.False(group.transform.GetChild(i).GetComponent<Renderer>().enabled));
	}

	/// <summary>
	/// Each array gives the texture index of each part, and grid is the expected atlas width in
	/// pixels. Two parts sharing one texture give 1, five parts over four distinct textures give 2,
	/// and five distinct textures give 4, so duplicate textures are packed only once.
	/// </summary>
	[Theory]
	[InlineData(new[] { 0, 0 }, 1)]
	[InlineData(new[] { 0, 0, 1, 2, 3 }, 2)]
	[InlineData(new[] { 0, 1, 2, 3, 4 }, 4)]
	public void Combine_AtlasGrid_HoldsEachDistinctTextureOnce(int[] textureOfObject, int grid)
	{
		Scenes.Setup();
		Host.LoadLevel("Loading");
		Texture2D[] textures = Enumerable.Range(0, 5).Select(i => new Texture2D(1, 1)).ToArray();
		// Each 1x1 texture gets a different red value, so every atlas pixel can be traced back to
		// its source texture.
		for (int i = 0; i < 5; i++) textures[i].SetPixels(new[] { new Color(i / 10f, 0, 0) });
		GameObject group = null;
		Host.Build(() =>
		{
			group = Scenes.Go("Group");
			foreach (int t in textureOfObject)
			{
				GameObject part = Scenes.Go("Part", group.transform);
				part.isStatic = true;
				Scenes.Add<MeshFilter>(part, f => { f.mesh = new Mesh { vertices = new[] { Vector3.zero } }; f.mesh.uv = new[] { new Vector2(0, 0) }; });
				Scenes.Add<MeshRenderer>(part, r => r.material = new Material { mainTexture = textures[t] });
			}
			Scenes.Add<CombineMeshTexture>(group);
			// The group is moved after the combiner is added. The merged vertices are still
			// expected at zero afterwards, so they stay in the group's local space.
			group.transform.position = new Vector3(5, 0, 0);
		});
		Host.Frame();
		Assert.All(group.GetComponent<MeshFilter>().mesh.vertices, v => Assert.Equal(Vector3.zero, v));
		Texture2D atlas = (Texture2D)group.GetComponent<MeshRenderer>().material.mainTexture;
		Assert.Equal(grid, atlas.width);
		int[] distinct = textureOfObject.Distinct().ToArray();
		// Slots are filled in order of first appearance, row by row: slot s is at x = s % grid, y
		// = s / grid. For example, slot 2 in a grid of 2 is pixel (0, 1).
		for (int slot = 0; slot < distinct.Length; slot++) Assert.Equal(textures[distinct[slot]].GetPixel(0, 0), atlas.GetPixel(slot % grid, slot / grid));
	}

	/// <summary>
	/// speed is the fraction of 5 units moved in one second. Running gives 5, walking or being in
	/// water gives 2.5, and an open window or paused input gives none. The camera is yawed 90
	/// degrees so that Vertical input should move along +x, which shows that movement follows the
	/// camera. The camera itself is expected to end 5 units behind the player on x.
	/// </summary>
	[Theory]
	[InlineData("run", 1f)]
	[InlineData("walk", 0.5f)]
	[InlineData("water", 0.5f)]
	[InlineData("window", 0f)]
	[InlineData("paused", 0f)]
	public void Moves_CameraRelative_HalfWalkingOrInWater_NoneWhenBlocked(string state, float speed)
	{
		World();
		ThirdPersonUserControl control = Me.GetComponent<ThirdPersonUserControl>();
		// Only the walk row turns running off, so the water row shows that water halves the speed
		// even while running.
		control.IsRunning = state != "walk";
		control.isInWater = state == "water";
		control.IsAnyWindowOpen = state == "window";
		GameController.instance.pausedInput = state == "paused";
		Camera.main.transform.rotation = Quaternion.Euler(0, 90, 0);
		Vector3 start = Me.transform.position;
		Host.SetAxis("Vertical", 1);
		Host.Run(1);
		Assert.Equal(5 * speed, Me.transform.position.x - start.x, 2);
		Assert.Equal(start.z, Me.transform.position.z, 2);
		Assert.Equal(Me.transform.position.x - 5, Camera.main.transform.position.x, 2);
	}

	[Fact]
	public void Crouch_WhileAiming_BringsTheCameraCloser()
	{
		World();
		Find("_Controllers").GetComponent<WeaponController>().isAimingGun = true;
		ThirdPersonUserControl control = Me.GetComponent<ThirdPersonUserControl>();
		OrbitCamera orbit = Camera.main.GetComponent<OrbitCamera>();
		control.ToggleCrouch();
		Host.Frame();
		// Crouching while aiming should place the camera at the length of the crouch offset from
		// the player. Toggling crouch again should restore the standing target offset with height
		// 2.1.
		Assert.Equal(new Vector3(0.65f, 1.5f, -0.4f).magnitude, Vector3.Distance(Camera.main.transform.position, Me.transform.position), 2);
		control.ToggleCrouch();
		Assert.Equal(new Vector3(0.65f, 2.1f, -0.4f), orbit.targetOffset);
	}

	/// <summary>
	/// Health is dropped to zero first so the death window exists and spectator mode can be started
	/// from it. After one frame of Mouse Y 10 and Mouse X 2, the pitch reads 300 (that is, -60
	/// wrapped into 0 to 360) and the yaw reads 30.
	/// </summary>
	[Fact]
	public void Look_OnTheSpectatingCamera_PitchClamped_CursorLocked()
	{
		World();
		PlayerFunctions.AddPlayerHealth(-100, "Bob");
		GameObject.FindWithTag("DeathWindow").GetComponent<DeathWindowPrefab>().StartSpectatorMode();
		Host.SetAxis("Mouse Y", 10);
		Host.SetAxis("Mouse X", 2);
		Host.Frame();
		Transform look = Find("SpectatorCamera").transform;
		Assert.Equal(300, look.localEulerAngles.x, 1);
		Assert.Equal(30, look.localEulerAngles.y, 1);
		Assert.False(Cursor.visible);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
	}

	[Theory]
	[InlineData(DeviceType.Handheld, true)]
	[InlineData(DeviceType.Desktop, false)]
	public void InventoryButton_OnlyOnHandheld(DeviceType device, bool shown)
	{
		// The device type is set in the before action, so it applies before the first scene loads.
		World(null, 1, () => Host.deviceType = device);
		Assert.Equal(shown, Find("InventoryButton") != null);
	}

	[Fact]
	public void OwnCharacterStreamed_OthersLerpToWhatTheySend_TheirHitColliderOff()
	{
		PhotonPlayer rival = World()[0];
		// The local character streams its position, its rotation and a health of 100 under its own
		// view id.
		Assert.Equal(new object[] { Me.transform.position, Me.transform.rotation, 100 }, PhotonServer.Streams[Me.GetComponent<PhotonView>().viewID]);
		Assert.True(Me.transform.FindChild("PlayerHitCollider").gameObject.activeSelf);
		GameObject other = OtherCharacter(rival);
		int id = other.GetComponent<PhotonView>().viewID;
		Assert.Equal("FemaleCharacter(Clone)" + id, other.name);
		Assert.False(other.GetComponent<PlayerCombat>().isLocal);
		Assert.False(other.transform.FindChild("PlayerHitCollider").gameObject.activeSelf);
		// The rival streams a single state, and after three seconds its copy is expected to sit on
		// it. The local player is moved meanwhile, and the copy must not follow that input.
		PhotonServer.Stream(rival, id, new Vector3(10, 0, 0), Quaternion.Euler(0, 90, 0), 80);
		Host.SetAxis("Vertical", 1);
		Host.Run(3);
		Assert.Equal(10, other.transform.position.x, 1);
		Assert.Equal(0, other.transform.position.z, 1);
		Assert.Empty(Host.Errors);
		Assert.Equal(90, other.transform.eulerAngles.y, 1);
		Assert.Equal(80, other.GetComponent<PlayerCombat>().Health);
		// No stream entry exists for the remote view, so this client sends nothing for a view it
		// does not own.
		Assert.False(PhotonServer.Streams.ContainsKey(id));
	}

	[Fact]
	public void Master_SpawnsTheAnimal()
	{
		World();
		PhotonView animal = Host.Objects.Single(o => o.GetComponent<AnimalNetwork>() != null).GetComponent<PhotonView>();
		// isMine together with a positive view id shows the animal was network-instantiated by
		// this client.
		Assert.True(animal.isMine && animal.viewID > 0);
		Assert.Equal(Find("AnimalSpawner").transform.localPosition, animal.transform.position);
	}

	/// <summary>
	/// With no saved settings, Mouse X 10 turns the camera 10 degrees and the far clip plane is
	/// 2000. After saving sensitivity 2 and draw distance 500 and reloading level 3, the same input
	/// turns 20 degrees and the far clip plane is 500, so the saved values are applied again when
	/// the scene loads.
	/// </summary>
	[Fact]
	public void Settings_FieldDefaultsAtFirstStart_SavedValuesAppliedAgain()
	{
		World();
		Host.SetAxis("Mouse X", 10);
		Host.Frame();
		Assert.Equal(10, Camera.main.transform.eulerAngles.y, 1);
		Assert.Equal(2000f, Camera.main.farClipPlane);
		SettingsManager settings = Find("SettingsManager").GetComponent<SettingsManager>();
		settings.SetMouseSensitivity(2);
		settings.SetAimSensitivity(2);
		settings.SetDrawDistance(500);
		Application.LoadLevel(3);
		Host.Run(0.2f);
		Assert.Equal(20, Camera.main.transform.eulerAngles.y, 1);
		Assert.Equal(500f, Camera.main.farClipPlane);
		Assert.Equal(2f, Find("SettingsManager").GetComponent<SettingsManager>().AimingSensitivity);
	}

	[Fact]
	public void NameTag_ShowsOthersNameInRange_ClearedOnLeaving_FollowsOnScreen()
	{
		PhotonPlayer rival = World()[0];
		GameObject other = OtherCharacter(rival);
		GameObject tags = Find("PlayerTagController");
		Assert.Equal(Me.transform.position, tags.transform.position);
		Text tag = other.transform.FindChild("PlayerTagHolder").FindChild("PlayerTextTag").GetComponent<Text>();
		// The trigger callbacks are invoked directly with the other character's collider, instead
		// of relying on physics contact.
		tags.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
		Assert.Equal("Rival1", tag.text);
		tags.SendMessage("OnTriggerExit", other.GetComponent<Collider>());
		Assert.Equal("", tag.text);

		// Places the rival 10 units straight ahead of the camera; once it has settled, its tag is
		// expected at screen point (640, 410).
		PhotonServer.Stream(rival, other.GetComponent<PhotonView>().viewID, Camera.main.transform.position + new Vector3(0, 0, 10), Quaternion.identity, 100);
		Host.Run(5);
		Vector3 onScreen = tag.transform.position;
		Assert.Equal(640, onScreen.x, 1);
		Assert.Equal(410, onScreen.y, 1);
	}
}
