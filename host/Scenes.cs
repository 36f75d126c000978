/*
 * Registers the scene builders with the engine and, on each load, rebuilds that scene by creating
 * objects, adding game components through the Add helper and filling their fields. Every builder
 * first clears the prefabs map. Objects passed through Prefab are recorded there by name, so
 * Shell's spawn command can instantiate them. Gameplay builds its projectile, enemy and effect
 * prefabs first, since the enemy builders take them as arguments. It then builds the camera rig,
 * the HUD through Hud, the spawn-point holders and the missions, and only at the end adds
 * GameSceneController to the object it created first. "Env 1 city" and "Gameplay" run the same
 * builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using DigitalOpus.MB.Core;
using SWS;
using Zalrotro;

/// <summary>
/// The build list. Each scene creates its objects from the game's classes and the stand-ins and sets
/// their fields as the editor would; art is blank placeholders.
/// </summary>
static class Scenes
{
    /// <summary>
    /// Keyed by object name, so a later prefab with the same name replaces an earlier one. It is
    /// cleared on every scene load, so spawn only finds prefabs built by the current scene.
    /// </summary>
    internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    internal static void Register()
    {
        // Each entry pairs a build name with its builder. The lambda clears prefabs before
        // building, so objects left from a previous scene cannot be spawned.
        foreach (var (name, build) in new (string, Action)[] { ("MainMenu", MainMenu), ("Env 1 city", Gameplay), ("Gameplay", Gameplay), ("Demo", Demo), ("MeshBaker", MeshBaker) })
            Engine.AddScene(name, () => { prefabs.Clear(); build(); });
    }

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>
    /// The position is local to the parent, and world space when the parent is null. The tag,
    /// parent and position are all set before SetActive, so an object created inactive already has
    /// its final place.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, Vector3 at = default, string tag = "Untagged", bool active = true)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = at;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The setter runs right after AddComponent returns and before the component is handed back, so
    /// callers can wire fields inline. A null setter only adds the component.
    /// </summary>
    static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// Placeholder assets that carry nothing but a name; T must have a parameterless constructor.
    /// </summary>
    static T Art<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    /// <summary>
    /// A material on the shader found by the name "Diffuse", named so it can be told apart in
    /// output.
    /// </summary>
    static Material Paint(string name) => new Material(Shader.Find("Diffuse")) { name = name };

    /// <summary>
    /// Each label is its own child object with a Text component, so Show lists it by that object's
    /// name.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "") => Add<Text>(Obj(name, parent), t => t.text = text);

    static Image Picture(string name, Transform parent, bool active = true) => Add<Image>(Obj(name, parent, default, "Untagged", active));

    /// <summary>
    /// The button sits on the new Image's object. With a null onClick no listener is added, which
    /// gives a button that does nothing when clicked.
    /// </summary>
    static GameObject Btn(string name, Transform parent, Action onClick, bool active = true)
    {
        GameObject go = Picture(name, parent, active).gameObject;
        Button button = Add<Button>(go);
        if (onClick != null) button.onClick.AddListener(onClick);
        return go;
    }

    /// <summary>
    /// Size, trigger flag and centre are set together. The centre lets callers lift a box so that
    /// its bottom rests at the object's origin.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false, Vector3 center = default)
        => Add<BoxCollider>(go, b => { b.size = size; b.isTrigger = trigger; b.center = center; });

    /// <summary>
    /// Creates one child per position, named "Point 0", "Point 1" and so on in argument order, with
    /// positions local to the parent. Callers use the returned array as waypoint or spawn lists.
    /// </summary>
    static Transform[] Points(Transform parent, params Vector3[] at) => at.Select((p, i) => Obj("Point " + i, parent, p).transform).ToArray();

    /// <summary>
    /// Records the object under its name before handing it to Engine.Prefab, and returns what the
    /// engine gives back.
    /// </summary>
    static GameObject Prefab(GameObject go)
    {
        prefabs[go.name] = go;
        return Engine.Prefab(go);
    }

    /// <summary>
    /// A unit cube centred on the origin, with 8 corners and 12 triangles. Every call makes a new
    /// mesh.
    /// </summary>
    static Mesh BoxMesh()
    {
        var mesh = new Mesh { name = "box" };
        // Bits 0, 1 and 2 of the index pick x, y and z, each either -0.5 or 0.5. For example, i =
        // 5 (binary 101) gives x = 1 - 0.5 = 0.5, y = 0 - 0.5 = -0.5 and z = 1 - 0.5 = 0.5.
        mesh.vertices = Enumerable.Range(0, 8).Select(i => V((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2) - 0.5f)).ToArray();
        // 36 indices make two triangles for each of the six faces. For instance, 0, 1, 2 and 3 all
        // have z = -0.5, and 4 to 7 all have z = 0.5.
        mesh.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
        return mesh;
    }

    /// <summary>
    /// A cube with its own fresh mesh and the given material. Show reports its vertex count.
    /// </summary>
    static GameObject MeshObject(string name, Transform parent, Vector3 at, Material material, string tag = "Untagged")
    {
        GameObject go = Obj(name, parent, at, tag);
        Add<MeshFilter>(go, f => f.mesh = BoxMesh());
        Add<MeshRenderer>(go, r => r.material = material);
        return go;
    }

    /// <summary>
    /// Builds the menu: an AdsManager, a loading bar, the hidden achievements dialog with its
    /// opening button, and a story line with the typewriter component.
    /// </summary>
    static void MainMenu()
    {
        Add<AdsManager>(Obj("AdsManager"));
        Transform canvas = Obj("Canvas").transform;

        GameObject loading = Obj("Loading", canvas);
        // The filler starts at 0, so any progress it shows comes from Loading itself.
        Add<Loading>(loading, l => { l.LoadingPercentage = Label("LoadingPercentage", loading.transform); l.LoadingFiller = Picture("LoadingFiller", loading.transform); l.LoadingFiller.fillAmount = 0; });

        // The dialog waits hidden until the achievements button sets it up.
        GameObject dialog = Obj("DialogBox", canvas, default, "Untagged", false);
        // Kept in a local so the achievements button's lambda can call setDialog on it later.
        DialogBox box = Add<DialogBox>(dialog, d =>
        {
            d.TitleTxt = Label("DialogTitle", dialog.transform);
            d.DescTxt = Label("DialogDesc", dialog.transform);
            d.AcceptBtn = Btn("Accept", dialog.transform, null).GetComponent<Button>();
            // The button caption is a child of the Accept button.
            d.BtnTxt = Label("AcceptText", d.AcceptBtn.transform);
        });
        // The dialog is switched on before setDialog is called, so it is active when its fields
        // are filled.
        Btn("Achievements", canvas, () =>
        {
            dialog.SetActive(true);
            box.setDialog("Achievements", "No achievements unlocked yet.", "OK", "ok");
        });

        GameObject story = Obj("Story", canvas);
        // The Text goes on before typewriter, so it is already on the object with its string when
        // typewriter is added.
        Add<Text>(story, t => t.text = "Defend the city.");
        Add<typewriter>(story);
    }

    /// <summary>
    /// Builds the shooting level. It creates the prefabs, the camera rig with the player, weapons
    /// and muzzle effects, then the GUI, store and GameManager, the HUD, the classic wave spawner
    /// and its points, and finally 3 missions of 5 levels on a shared soldier pool.
    /// </summary>
    static void Gameplay()
    {
        // Created first, so that its Start puts the rig on a spawn point while the player is still
        // the camera's child.
        GameObject sceneController = Obj("GameSceneController");

        // Blood, Blast and Wreck are empty effect prefabs. The last two carry tags named after
        // themselves.
        GameObject blood = Prefab(Obj("Blood"));
        GameObject blast = Prefab(Obj("Blast", null, default, "Blast"));
        GameObject wreck = Prefab(Obj("Wreck", null, default, "Wreck"));
        GameObject enemyBullet = EnemyProjectile("EnemyBullet", false);
        GameObject enemyRocket = EnemyProjectile("EnemyRocket", true);
        // The arguments are damage, speed and size. The Bullet gets damage 10 and lifetime 150 /
        // 100 = 1.5.
        GameObject bullet = Projectile("Bullet", 10, 100, 0.3f);
        // The Rocket gets damage 150 and lifetime 150 / 60 = 2.5.
        GameObject rocket = Projectile("Rocket", 150, 60, 0.5f);
        // The jet is registered for spawning by name, and this same object is what
        // store_item_controller and the HUD receive.
        GameObject jet = Obj("Jet", null, default, "Jet");
        Add<air_strike_movement>(jet);
        Prefab(jet);
        GameObject soldier = Soldier("Soldier", false, enemyBullet, blood, blast);
        GameObject paratrooper = Soldier("Paratrooper", true, enemyBullet, blood, blast);
        GameObject humvee = Vehicle("Humvee", true, enemyBullet, enemyRocket, wreck, blast);
        GameObject heli = Vehicle("Heli", false, enemyBullet, enemyRocket, wreck, blast);
        // A barrel prefab placed at (3, 1, 4).
        GameObject barrel = Obj("BarrelBlast", null, V(3, 1, 4));
        Add<barelExplosion>(barrel);
        Prefab(barrel);

        // The player: the gun on the camera, the damage taker and the aim point of the turrets.
        GameObject cam = Obj("camera", null, V(0, 2, 0), "MainCamera");
        Add<Camera>(cam);
        // A solid 1x1x1 box on the camera itself.
        Box(cam, V(1, 1, 1));
        MouseLook mouseLook = Add<MouseLook>(cam);
        Animation camAnimation = Add<Animation>(cam);
        AudioSource audio = Add<AudioSource>(cam);
        Add<SoundController>(cam, s =>
        {
            s.audioSource = audio;
            s.storeProductClip = Art<AudioClip>("store_product");
            s.buttonClickClip = Art<AudioClip>("button_click");
            s.airStrikeClip = Art<AudioClip>("air_strike");
        });
        // The Player child carries the 2x2x2 trigger box and a kinematic Rigidbody, and it follows
        // the camera.
        GameObject player = Obj("Player", cam.transform, default, "Player");
        Box(player, V(2, 2, 2), true);
        Add<Rigidbody>(player, r => r.isKinematic = true);
        // The damage controller gets the camera's Animation. Its gameManager is filled in once
        // GameManager exists.
        player_damage_controller damageController = Add<player_damage_controller>(player, p => p.cameraAnimation = camAnimation);
        Obj("BulletToLook", cam.transform, default, "BulletToLook");
        // Three weapon models in the order rocket launcher, machine gun, belt.
        GameObject[] models = { Obj("RocketLauncherModel", cam.transform), Obj("MachineGunModel", cam.transform), Obj("MachineGunBelt", cam.transform) };
        // The first two launchers fire the Rocket and the Bullet. The third has no missile.
        GameObject[] launchers =
        {
            Launcher("RocketLauncher", cam.transform, V(0, -0.5f, 2), rocket),
            Launcher("MachineGunLeft", cam.transform, V(0, 0, 2), bullet),
            Launcher("MachineGunRight", cam.transform, V(0.3f, 0, 2), null),
        };
        // The models and launchers are handed over as the arrays built above, in that order.
        WeaponController weaponController = Add<WeaponController>(cam, w => { w.weapon_models = models; w.WeaponLists = launchers; });
        // Two muzzle objects share one offset and the "Muzzle" tag. The light one starts disabled,
        // and only its GunShotEffect has isLight set.
        GameObject muzzleLight = Obj("MuzzleLight", cam.transform, V(0, 0, 2.5f), "Muzzle");
        Add<Light>(muzzleLight, l => l.enabled = false);
        Add<GunShotEffect>(muzzleLight, g => g.isLight = true);
        GameObject muzzleParticles = Obj("MuzzleParticles", cam.transform, V(0, 0, 2.5f), "Muzzle");
        Add<ParticleEmitter>(muzzleParticles);
        Add<GunShotEffect>(muzzleParticles);

        // Tagged "ingamegui" and linked to the camera's MouseLook, with the crosshair textures as
        // placeholders.
        InGameGUI inGameGui = Add<InGameGUI>(Obj("InGameGUI", null, default, "ingamegui"), g =>
        {
            g.crosshair = Art<Texture2D>("crosshair");
            g.red_crosshair_tex = Art<Texture2D>("red_crosshair");
            g.mouseLooking = mouseLook;
        });
        // The store object carries the "air_strike_controller" tag. It gets the jet and armour
        // item counts of 50 and 100.
        GameObject store = Obj("StoreItems", null, default, "air_strike_controller");
        Add<store_item_controller>(store, s => s.jet = jet);
        Add<StoreManager>(store, s => s.armourPackItemCount = new[] { 50, 100 });
        // GameManager is created after the damage controller, so the link is set here rather than
        // in Add's setter.
        GameManager gameManager = Add<GameManager>(Obj("GameManager"));
        damageController.gameManager = gameManager;

        // Hud needs the weapon and damage controllers, the GUI and the jet, all created above. The
        // controller it returns is then passed to GameManager and to the spawner.
        GamePlayUiController ui = Hud(weaponController, damageController, inGameGui, jet);
        gameManager.uiController = ui;

        // The classic waves, with one entry per level in each array.
        GameObject env = Obj("env", null, default, "env");
        // Three enemy start points, tagged "env", each 50 to 55 units ahead.
        Add<array_start_pos>(env, a => a.array_enemy_pos = Points(env.transform, V(-15, 0, 50), V(0, 0, 55), V(15, 0, 50)));
        GameObject dest = Obj("dest_pos", null, default, "dest_pos");
        Add<dest_positions>(dest, d => d.dest_pos = Points(dest.transform, V(-4, 0, 30), V(0, 0, 34), V(4, 0, 30)));
        GameObject paraStart = Obj("para_trooper_start", null, default, "para_trooper_start");
        // The paratrooper drop points are the destination points raised 30 units.
        Add<class_of_trans>(paraStart, c => c.trasn = Points(paraStart.transform, V(-4, 30, 30), V(0, 30, 34), V(4, 30, 30)));
        GameObject humveeStart = Obj("humvee_spawn_pos", null, default, "humvee_spawn_pos");
        // Two humvee spawn points and, below, two heli spawn points 12 units up. Each set is held
        // by class_of_trans under its own tag.
        Add<class_of_trans>(humveeStart, c => c.trasn = Points(humveeStart.transform, V(-15, 0, 22), V(15, 0, 22)));
        GameObject heliStart = Obj("heli_spawn_pos", null, default, "heli_spawn_pos");
        Add<class_of_trans>(heliStart, c => c.trasn = Points(heliStart.transform, V(-10, 12, 24), V(10, 12, 24)));
        Add<enemy_spawner>(Obj("EnemySpawner"), s =>
        {
            // Sixteen entries each, with the same values: 2 waves, at most 8, one humvee and one
            // heli.
            s.number_of_waves = Enumerable.Repeat(2, 16).ToArray();
            s.max_number_of_waves = Enumerable.Repeat(8, 16).ToArray();
            s.number_of_humvees = Enumerable.Repeat(1, 16).ToArray();
            s.number_of_helis = Enumerable.Repeat(1, 16).ToArray();
            s.enemy_soldier_prefab = soldier;
            s.para_trooper_prefab = paratrooper;
            s.humvee_prefab = humvee;
            s.heli_prefab = heli;
            s.gamePlayUiController = ui;
        });

        // The levels: 3 missions of 5, sharing one pool of soldiers who walk in from the right to
        // stand in the line of fire, one behind the other.
        Material[] uniforms = { Paint("uniform_green"), Paint("uniform_sand") };
        // Four inactive soldiers, one per lane. Each walks from x = 10 to x = 0 at z = 20 + 4i, so
        // soldier 3 walks along z = 32.
        GameObject[] pool = Enumerable.Range(0, 4).Select(i =>
        {
            Transform lane = Obj("Lane " + i).transform;
            // The lane objects sit at the origin, so their points' local positions are also world
            // positions.
            return PooledSoldier("Terrorist " + i, Points(lane, V(10, 0, 20 + 4 * i), V(0, 0, 20 + 4 * i)), enemyBullet, uniforms);
        }).ToArray();
        // Three waypoints on the ground for the humvee, and, in the next path, three at height 10
        // for the heli.
        PathManager tankPath = Add<PathManager>(Obj("HumveePath"), p => p.waypoints = Points(p.transform, V(-10, 0, 40), V(-4, 0, 38), V(5, 0, 40)));
        PathManager heliPath = Add<PathManager>(Obj("HeliPath"), p => p.waypoints = Points(p.transform, V(15, 10, 45), V(5, 10, 40), V(-10, 10, 45)));
        Transform spawn = Obj("PlayerSpawn", null, V(0, 2, 0)).transform;
        GameObject missions = Obj("Missions");
        MissionHandler handler = Add<MissionHandler>(missions);
        // Levels are numbered across missions by m * 5 + l. For example, m = 2 and l = 3 gives
        // "Level 13".
        for (int m = 0; m < 3; m++)
        {
            MissionOrganiser mission = Add<MissionOrganiser>(Obj("Mission " + (m + 1), missions.transform));
            handler.missionArray.Add(mission);
            for (int l = 1; l <= 5; l++)
                mission.levelsArray.Add(Level("Level " + (m * 5 + l), mission.transform, pool, spawn, Meta(humvee, tankPath, 2.5f), Meta(heli, heliPath, 5)));
        }

        // The player field is the camera's transform, which carries the Player child.
        Add<GameSceneController>(sceneController, s => { s.missionHandler = handler; s.gameManager = gameManager; s.player = cam.transform; });
        Add<EnemiesPullingHandling>(Obj("EnemiesPulling"));
    }

    /// <summary>
    /// Builds the gameplay canvas: tap-to-play, pause, complete, fail and store panels, pop-ups and
    /// the action buttons. It wires them all into one GamePlayUiController, which it returns after
    /// linking it back to the weapon controller.
    /// </summary>
    static GamePlayUiController Hud(WeaponController weaponController, player_damage_controller damageController, InGameGUI inGameGui, GameObject jet)
    {
        Transform canvas = Obj("Canvas").transform;
        // Declared as null first, because the buttons' lambdas capture these variables and only
        // read them on click, after they have been assigned below.
        GamePlayUiController ui = null;
        PausePanelUI pause = null;
        LevelCompleteUi complete = null;
        LevelFailUi fail = null;

        GameObject tapToPlay = Obj("TapToPlayPanel", canvas);
        Text missionNo = Label("MissionNo", tapToPlay.transform);
        Btn("TapToPlay", tapToPlay.transform, () => ui.TapToPlay());

        // The pause, complete, fail, store and pop-up panels all start inactive. Only tap-to-play
        // and the buttons on the canvas show at first.
        GameObject pausePanel = Obj("PausePanel", canvas, default, "Untagged", false);
        pause = Add<PausePanelUI>(pausePanel, p => p.inGameUi = inGameGui);
        Btn("Resume", pausePanel.transform, () => pause.ResumePress());
        Btn("Home", pausePanel.transform, () => pause.Home());
        Btn("Replay", pausePanel.transform, () => pause.Replay());

        GameObject completePanel = Obj("LevelCompletePanel", canvas, default, "Untagged", false);
        Transform cp = completePanel.transform;
        complete = Add<LevelCompleteUi>(completePanel, c =>
        {
            c.soldierKilledCount = Label("SoldierKilled", cp);
            c.infantryKilledCount = Label("InfantryKilled", cp);
            c.heliKilledCount = Label("HeliKilled", cp);
            c.soldierReward = Label("SoldierReward", cp);
            c.infantryReward = Label("InfantryReward", cp);
            c.heliReward = Label("HeliReward", cp);
            c.totalReward = Label("TotalReward", cp);
        });
        Btn("Next", cp, () => complete.NextPress());
        Btn("Home", cp, () => complete.Home());

        GameObject failPanel = Obj("LevelFailPanel", canvas, default, "Untagged", false);
        fail = Add<LevelFailUi>(failPanel, f =>
        {
            f.description = Label("FailDescription", failPanel.transform);
            f.failureImage = new[] { Picture("FailImage", failPanel.transform) };
        });
        Btn("Home", failPanel.transform, () => fail.Home());
        Btn("Replay", failPanel.transform, () => fail.Replay());

        GameObject storePopUp = Obj("StorePopUp", canvas, default, "Untagged", false);
        Btn("StoreYes", storePopUp.transform, () => ui.StoreYes());
        Btn("StoreNo", storePopUp.transform, () => ui.StoreNo());
        GameObject storeObj = Obj("Store", canvas, default, "Untagged", false);
        // The store starts both inactive and at alpha 0.
        Add<CanvasGroup>(storeObj, g => g.alpha = 0);

        GameObject genericPopUp = Obj("GenericPopUp", canvas, default, "Untagged", false);
        Text genericTitle = Label("GenericTitle", genericPopUp.transform);
        Text genericDesc = Label("GenericDesc", genericPopUp.transform);
        Btn("GenericClose", genericPopUp.transform, () => ui.DisableGenericPouUp());

        Btn("Pause", canvas, () => ui.PausePress());
        // This button's Image is also passed to the controller as ChangeWeaponImage.
        Image changeWeapon = Btn("ChangeWeapon", canvas, () => ui.ChangeWeapon()).GetComponent<Image>();
        // The MG button has no listener. It is only handed to the controller as mgBtn.
        GameObject mg = Btn("MG", canvas, null);
        GameObject rl = Btn("RL", canvas, () => ui.RLShoot());
        Btn("Medi", canvas, () => ui.MediPackTapped());
        Btn("AirStrike", canvas, () => ui.AirStrikePackTapped());
        // The armour button, the armour bar and the hit effect all start inactive.
        GameObject armour = Btn("Armour", canvas, () => ui.ArmourPackTapped(), false);
        Image armourBar = Picture("ArmourBar", canvas, false);
        Image hitEffect = Picture("HitEffect", canvas, false);

        ui = Add<GamePlayUiController>(Obj("GamePlayUi", canvas), u =>
        {
            u.pausePanel = pausePanel;
            u.levelUpPanel = completePanel;
            u.levelFailPanel = failPanel;
            u.weaponController = weaponController;
            u.ChangeWeaponImage = changeWeapon;
            // Two icons, in the order rocket launcher, machine gun.
            u.change_btn_texs = new[] { Art<Sprite>("rocket_launcher_icon"), Art<Sprite>("machine_gun_icon") };
            u.healthText = Label("Health", canvas, "100");
            u.mediText = Label("MediCount", canvas);
            u.airStrikeText = Label("AirStrikeCount", canvas);
            u.missileText = Label("MissileCount", canvas);
            u.playerDamageController = damageController;
            u.inGameGUi = inGameGui;
            u.armourHealthBar = armourBar.gameObject;
            u.armourBtn = armour;
            u.armourhealthBarImage = armourBar;
            u.hitEffect = hitEffect;
            u.tapToPlayPanel = tapToPlay;
            u.missionNoText = missionNo;
            // The value is set to 0.5 before the listener is added, so that first set cannot reach
            // the listener. The listener ignores the new value and calls OnSliderValueChange.
            u.sliderSensitivity = Add<Slider>(Obj("Sensitivity", canvas), s => { s.value = 0.5f; s.onValueChanged.AddListener(v => u.OnSliderValueChange()); });
            u.jet = jet;
            u.mgBtn = mg;
            u.rlBtn = rl;
            u.storePopUp = storePopUp;
            u.storeObj = storeObj;
            u.genericPopUp = genericPopUp;
            u.genericTitle = genericTitle;
            u.genericDesc = genericDesc;
            u.remainingEnemiesText = Label("RemainingEnemies", canvas);
        });
        // The weapon controller gets a reference back to this UI controller.
        weaponController.uiController = ui;
        return ui;
    }

    static GameObject Launcher(string name, Transform cam, Vector3 at, GameObject missile)
    {
        GameObject go = Obj(name, cam, at);
        // The missile may be null, as for the third machine gun.
        Add<WeaponLauncher>(go, w => w.Missile = missile);
        return go;
    }

    /// <summary>
    /// Tagged "Bullet", with a trigger cube of the given size. The lifetime is 150 / speed, so
    /// lifetime times speed is always 150. For example, speed 60 gives 2.5.
    /// </summary>
    static GameObject Projectile(string name, int damage, float speed, float size)
    {
        GameObject go = Obj(name, null, default, "Bullet");
        Box(go, V(size, size, size), true);
        Add<Damage>(go, d => { d.Damage = damage; d.Speed = speed; d.LifeTime = 150 / speed; });
        return Prefab(go);
    }

    static GameObject EnemyProjectile(string name, bool isRocket)
    {
        GameObject go = Obj(name);
        Box(go, V(0.3f, 0.3f, 0.3f), true);
        // Both kinds deal 10. Only rockets also get a Damage component, left with its default
        // fields.
        Add<enemy_bullet_mover>(go, b => { b.is_rocket = isRocket; b.damage = 10; });
        if (isRocket) Add<Damage>(go);
        return Prefab(go);
    }

    static GameObject Soldier(string name, bool isParaTrooper, GameObject bullet, GameObject blood, GameObject blast)
    {
        // A 2.5-high box centred at 1.25, so it spans from the feet at y = 0 up to 2.5.
        GameObject go = Obj(name, null, default, "enemy_soldier");
        Box(go, V(1, 2.5f, 1), false, V(0, 1.25f, 0));
        Add<Rigidbody>(go, r => r.isKinematic = true);
        Add<NavMeshAgent>(go);
        Animation anim = Add<Animation>(go);
        // The fire position also serves as the blood spawn point.
        Transform firePos = Obj("FirePos", go.transform, V(0, 1.5f, 0.5f)).transform;
        // Only paratroopers get a Parachute child. For others parashoot stays null.
        GameObject parachute = isParaTrooper ? Obj("Parachute", go.transform, V(0, 3, 0)) : null;
        Add<enemy_controller>(go, e =>
        {
            // Eight animation names passed as a fixed list.
            e.animations = new[] { "run", "walk", "idle", "crouch", "die", "fire", "blast_die", "parachute" };
            e.anim = anim;
            e.bullet_prefab = bullet;
            e.bullet_fire_pos = firePos;
            e.blood_prefab = blood;
            e.blood_ins_pos = firePos;
            e.air_strike_explosion = blast;
            e.is_para_trooper = isParaTrooper;
            e.parashoot = parachute;
        });
        return Prefab(go);
    }

    static GameObject Vehicle(string name, bool isHumvee, GameObject bullet, GameObject rocket, GameObject wreck, GameObject blast)
    {
        // Tagged "Enemy", with a 3x2x4 box centred at y = 1 so it rests on the ground, and a
        // spline mover.
        GameObject go = Obj(name, null, default, "Enemy");
        Box(go, V(3, 2, 4), false, V(0, 1, 0));
        Add<Rigidbody>(go, r => r.isKinematic = true);
        Add<splineMove>(go);
        // The turret object is both the weapon and the bullet origin. It fires from 30 units at
        // rate 1.
        GameObject turret = Obj("Turret", go.transform, V(0, 2, 0));
        enemy_weapon_controller weapon = Add<enemy_weapon_controller>(turret, w =>
        {
            w.min_distance = 30;
            w.fire_rate = 1;
            w.bullet_prefab = bullet;
            w.bullet_pos = turret.transform;
            // Both kinds get the rocket prefab, but only the humvee has has_rocket set.
            w.has_rocket = isHumvee;
            w.rocket_prefab = rocket;
        });
        // Only the humvee gets a wreck prefab. Both get the air-strike blast.
        if (isHumvee)
            Add<humvee_controller>(go, h => { h.weapon = turret; h.enemyController = weapon; h.destroyed_car = wreck; h.air_strike_explosion = blast; });
        else
            Add<heli_controller>(go, h => { h.weapon = turret; h.enemyController = weapon; h.air_strike_explosion = blast; });
        return Prefab(go);
    }

    static GameObject PooledSoldier(string name, Transform[] walkingPoints, GameObject bullet, Material[] materials)
    {
        // Starts inactive at the first walking point. With no parent, that world position becomes
        // its own position.
        GameObject go = Obj(name, null, walkingPoints[0].position, "smallEnemy", false);
        SkinnedMeshRenderer skin = Add<SkinnedMeshRenderer>(go);
        Add<Rigidbody>(go, r => r.isKinematic = true);
        DescribeEnemyBehaviour enemy = Add<DescribeEnemyBehaviour>(go, d => { d.mesh = skin; d.enemyMaterials = materials; });
        Add<TerroristController>(go, t => { t.WalkingPoints = walkingPoints; t.bulletPrefab = bullet; });
        // Four hit zones, each tagged "Enemy" with a solid box, all reporting to the same
        // DescribeEnemyBehaviour. Legs use a 1x1.5x1 box at y = 0.75, spanning 0 to 1.5. The other
        // parts use cubes of the given size.
        foreach (var (part, at, size) in new[] { ("Head", V(0, 2.9f, 0), 0.6f), ("Body", V(0, 2, 0), 1f), ("Hand", V(0.8f, 2, 0), 0.5f), ("Legs", V(0, 0.75f, 0), 1f) })
        {
            GameObject p = Obj(part, go.transform, at, "Enemy");
            Box(p, part == "Legs" ? V(1, 1.5f, 1) : V(size, size, size));
            Add<EnemyDamageHandler>(p, h => h.enemyBehaviour = enemy);
        }
        return go;
    }

    /// <summary>
    /// The enemy starts at the path's first waypoint. Each call makes a new EnemyMeta.
    /// </summary>
    static EnemyMeta Meta(GameObject prefab, PathManager path, float speed)
        => new EnemyMeta { prefab = prefab, path = path, enemyTransform = path.waypoints[0], speed = speed };

    static LevelOrganiser Level(string name, Transform mission, GameObject[] pool, Transform spawn, EnemyMeta tank, EnemyMeta heli)
    {
        // Every level object starts inactive.
        GameObject go = Obj(name, mission, default, "Untagged", false);
        PositionMeta environment = Add<PositionMeta>(go);
        // One empty cover-and-alert entry for each pooled soldier, which makes 4 here.
        for (int i = 0; i < pool.Length; i++) environment.coverAndAlertPoints.Add(new PositionMeta.CoverAndAlertPoints());
        return Add<LevelOrganiser>(go, l =>
        {
            // Two soldiers open the level and two more follow, one for each kill; the one opening
            // tank is followed by one more, and the heli comes alone.
            l.totalEnemies = 7;
            l.enemiesInFirstWave = 2;
            l.numberOfEnemiesInWave = 1;
            l.enemyMetas = new List<EnemyMeta> { new EnemyMeta(), new EnemyMeta() };
            l.enemyWavesMeta = new List<EnemyMeta> { new EnemyMeta(), new EnemyMeta() };
            l.playerSpawningPoints.Add(spawn);
            // The tank's initial and wave lists hold the same EnemyMeta instance.
            l.tankParams = new weaponVehicle { enemiesCount = 2, initialCount = 1, enemiesInWaveArray = new[] { 1 }, initialMeta = new List<EnemyMeta> { tank }, wavesMeta = new List<EnemyMeta> { tank } };
            l.HeliParams = new weaponVehicle { enemiesCount = 1, initialCount = 1, enemiesInWaveArray = new int[0], initialMeta = new List<EnemyMeta> { heli }, wavesMeta = new List<EnemyMeta>() };
            l.environment = environment;
            // All 15 levels share the one pool array.
            l.levelEnemies = pool;
        });
    }

    static void Demo()
    {
        Transform canvas = Obj("Canvas").transform;
        // Each bar is an Image carrying GUIAnimFREE. Only the left bar starts shown.
        GUIAnimFREE Bar(string name, bool shown) => Add<GUIAnimFREE>(Picture(name, canvas, shown).gameObject);
        DemoSceneScript demo = Add<DemoSceneScript>(Obj("DemoScene"), d =>
        {
            d.leftbar = Bar("LeftBar", true);
            d.rightbar = Bar("RightBar", false);
            d.settingBar = Bar("SettingBar", false);
            d.menuBar = Bar("MenuBar", false);
        });
        DemoSceneAnimations animations = Add<DemoSceneAnimations>(Obj("DemoAnimations"), d =>
        {
            d.LevelComplete = Picture("LevelCompletePanel", canvas, false).gameObject;
            d.objective = Picture("ObjectivePanel", canvas, false).gameObject;
            d.gift = Picture("GiftPanel", canvas, false).gameObject;
        });
        // foreach gives each lambda its own copy of action, so "leftButton" sends "left", and so
        // on.
        foreach (string action in new[] { "left", "right", "down", "closeSetting", "up" })
            Btn(action + "Button", canvas, () => demo.OnButtonClick(action));
        foreach (string action in new[] { "LevelComplete", "objective", "gift" })
            Btn(action + "Button", canvas, () => animations.OnButtonClick(action));
    }

    static void MeshBaker()
    {
        // The first of three objects tagged "CombinedMesh", each with its own MB2_MeshBaker.
        MB2_MeshBaker combined = Add<MB2_MeshBaker>(Obj("CombinedMesh", null, default, "CombinedMesh"));
        Material grey = Paint("grey");
        // Three cubes with movers on axes 0, 1 and 2, all sharing the grey material. They are the
        // objects to combine.
        GameObject[] movers = Enumerable.Range(0, 3).Select(axis =>
        {
            GameObject go = MeshObject("Mover " + axis, null, default, grey);
            Add<MB_ExampleMover>(go, m => m.axis = axis);
            return go;
        }).ToArray();
        Add<MB_Example>(Obj("MB_Example"), e => { e.meshbaker = combined; e.objsToCombine = movers; });

        // The box prefab is an empty parent holding the mesh as a child named "Box". The dynamic
        // example gets the value Prefab returns.
        GameObject boxPrefab = Obj("BoxPrefab");
        MeshObject("Box", boxPrefab.transform, default, grey);
        GameObject dynamic = Obj("DynamicCombinedMesh", null, default, "CombinedMesh");
        Add<MB2_MeshBaker>(dynamic);
        Add<MB_DynamicAddDeleteExample>(dynamic, d => d.prefab = Prefab(boxPrefab));

        GameObject baker = Obj("TextureBakedMesh", null, default, "CombinedMesh");
        Add<MB2_MeshBaker>(baker);
        // Red and blue cubes at x = -2 and x = 2 are the texture baker's inputs.
        Add<MB2_TextureBaker>(baker, t => t.objsToMesh = new List<GameObject> { MeshObject("RedBox", null, V(-2, 0, 0), Paint("red")), MeshObject("BlueBox", null, V(2, 0, 0), Paint("blue")) });
        Add<BakeTexturesAtRuntime>(Obj("BakeTexturesAtRuntime"), b => b.target = baker);
    }
}
