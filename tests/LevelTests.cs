/*
 * Drives level 3 or 12 of "Env 1 city" through Play's Start and Do commands, which are clicks,
 * waits, key and mouse input and messages sent to named objects. It then asserts on what a player
 * would see: active objects, UI texts, GUI textures drawn in the last frame, PlayerPrefs and
 * GameManager's statics. Each part of a test begins with Start or StartWithout, which call
 * Engine.Reset and load the scene before any step. PathHumvee and FiredFrom scan Engine.Objects to
 * pick out the humvee on a path and to detect enemy fire at a point.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// What a level ("Env 1 city") does, one test each, driven as a player does.
/// </summary>
public class LevelTests
{
    /// <summary>
    /// Takes the first Humvee clone whose splineMove has a path container, so a humvee without a
    /// path is passed over. FirstOrDefault gives null when none matches, and the humvee test relies
    /// on that to see that a replacement arrived.
    /// </summary>
    static GameObject PathHumvee() => Engine.Objects.FirstOrDefault(o => o.name == "Humvee(Clone)" && o.GetComponent<SWS.splineMove>().pathContainer != null);

    // An enemy bullet or rocket stands within a unit of the turret in the frame it is fired.
    static bool FiredFrom(Vector3 turret) => Engine.Objects.Any(o => o.name.StartsWith("Enemy") && Vector3.Distance(o.transform.position, turret) < 1);

    [Fact]
    public void Tap_to_play_starts_time_the_crosshair_the_first_soldiers_and_the_vehicles()
    {
        // Before TapToPlay the test expects time stopped, the mission number "3" and no small
        // enemies, even after a second's wait.
        Start("Env 1 city", 3);
        Do("wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("3", Text("MissionNo"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("smallEnemy"));

        // The first F press, 0.2 seconds after the tap, is expected to fire nothing, while a
        // second press 0.1 seconds later gives exactly one bullet.
        Do("click TapToPlay", "wait 0.2", "key F");
        Assert.False(Shown("TapToPlayPanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Drawn("crosshair"));
        Assert.Equal(0, Count("Bullet(Clone)"));
        Do("wait 0.1", "key F");
        Assert.Equal(1, Count("Bullet(Clone)"));

        // After a second of play two small enemies are out, and the humvee on the path and the
        // heli have left (-10, 0, 40) and (15, 10, 45). The counter still reads 7 of 7.
        Do("wait 1");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("smallEnemy").Length);
        Assert.NotEqual(new Vector3(-10, 0, 40), PathHumvee().transform.position);
        Assert.NotEqual(new Vector3(15, 10, 45), Find("Heli(Clone)").transform.position);
        Assert.Equal("7/7", Text("RemainingEnemies"));
    }

    [Fact]
    public void Holding_fire_kills_the_soldiers_in_line_and_the_pool_sends_the_next()
    {
        Start("Env 1 city", 3);
        // Fire is held through GamePlayUi for 1.5 seconds, after 3 seconds in which the soldiers
        // arrive. Two kills take the counter from 7/7 to 5/7, yet two small enemies stay out
        // because the pool sends the next ones.
        Do("click TapToPlay", "wait 3", "send GamePlayUi Shoot true", "wait 1.5", "send GamePlayUi Shoot false", "wait 0.3");
        Assert.Equal("5/7", Text("RemainingEnemies"));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("smallEnemy").Length);
        Do("wait 1");
        Assert.Equal(0, Count("Bullet(Clone)"));
    }

    [Fact]
    public void Rockets_spend_level_missiles_before_saved_ones_then_open_the_store_prompt()
    {
        // With one saved missile the count reads 4, so the level's own 3 go first and leave
        // saved_missiles at 1. The fourth shot spends the saved one, and a fifth with none left
        // opens the store prompt.
        Start("Env 1 city", 3, ("saved_missiles", 1));
        Do("click TapToPlay", "wait 0.5", "click ChangeWeapon", "wait 0.02");
        Assert.Equal("rocket_launcher_icon", Get<Image>("ChangeWeapon").sprite.name);
        Assert.True(Shown("RL"));
        Assert.False(Shown("MG"));
        Assert.False(Crosshair);
        Assert.Equal("4", Text("MissileCount"));

        Do("click RL", "click RL", "click RL");
        Assert.Equal(3, Count("Rocket(Clone)"));
        Assert.Equal(1, PlayerPrefs.GetInt("saved_missiles"));
        Do("click RL");
        Assert.Equal(0, PlayerPrefs.GetInt("saved_missiles"));
        Assert.Equal("0", Text("MissileCount"));
        Do("click RL");
        Assert.True(Shown("StorePopUp"));

        // Declining the prompt and pressing G brings back the machine gun, its icon and the
        // crosshair.
        Do("click StoreNo", "key G");
        Assert.Equal("machine_gun_icon", Get<Image>("ChangeWeapon").sprite.name);
        Assert.True(Shown("MG"));
        Assert.True(Crosshair);
    }

    [Fact]
    public void Crosshair_turns_red_on_an_enemy_and_back_when_aiming_away()
    {
        // After 3 seconds the aim rests on an enemy and the red crosshair is drawn, while a mouse
        // move of 90 on x brings back the plain one.
        Start("Env 1 city", 3);
        Do("click TapToPlay", "wait 3");
        Assert.True(Drawn("red_crosshair"));
        Do("mouse 90 0");
        Assert.True(Drawn("crosshair"));

        // With no in-game GUI the gun still fires.
        StartWithout("InGameGUI", "Env 1 city", 3);
        Do("key F");
        Assert.Equal(1, Count("Bullet(Clone)"));
    }

    [Fact]
    public void Hits_lower_health_flash_and_fade_and_100_damage_opens_the_fail_panel()
    {
        // Damage sent before the tap already lowers health from 100 to 90 and shows the hit flash
        // at full alpha. The fade is measured only after the tap has started time: alpha is below
        // 0.8 in 0.2 seconds and the flash is gone a second later.
        Start("Env 1 city", 3);
        Do("send Player make_damage 10");
        Assert.Equal("90", Text("Health"));
        Assert.Equal(1, Get<Image>("HitEffect").color.a);
        Do("click TapToPlay", "wait 0.2");
        Assert.True(Get<Image>("HitEffect").color.a < 0.8f);
        Do("wait 1");
        Assert.False(Shown("HitEffect"));

        // Six more seconds of enemy fire leave health under 90. A further 100 would take it below
        // zero, yet the text reads 0 and the fail panel opens.
        Do("wait 6");
        Assert.True(int.Parse(Text("Health")) < 90);
        Do("send Player make_damage 100");
        Assert.Equal("0", Text("Health"));
        Assert.True(Shown("LevelFailPanel"));
    }

    [Fact]
    public void Medi_pack_heals_fully_once_then_opens_the_store_prompt()
    {
        // Thirty damage leaves 70, and the pack restores 100 rather than adding a fixed amount.
        // The count drops to 0 and "plays store_product" is logged, so a later tap opens the store
        // prompt.
        Start("Env 1 city", 3);
        Do("send Player make_damage 30", "click Medi");
        Assert.Equal("100", Text("Health"));
        Assert.Equal("0", Text("MediCount"));
        Assert.Contains("plays store_product", Log);
        Do("send Player make_damage 10");
        Assert.Equal("90", Text("Health"));
        Do("click Medi");
        Assert.True(Shown("StorePopUp"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Air_strike_sends_a_jet_that_kills_every_soldier_tank_and_heli()
    {
        // One strike leaves the count at 0 and spawns one jet. Within 2.5 seconds the test expects
        // the air_strike log line, seven soldiers killed, two wrecks, no heli and the counter at
        // 1/7.
        Start("Env 1 city", 3);
        Do("click TapToPlay", "wait 3", "click AirStrike");
        Assert.Equal("0", Text("AirStrikeCount"));
        Assert.Equal(1, Count("Jet(Clone)"));
        Do("wait 2.5");
        Assert.Contains("plays air_strike", Log);
        Assert.Equal(7, GameManager.soldier_killed);
        Assert.Equal(2, Count("Wreck(Clone)"));
        Assert.Null(Find("Heli(Clone)"));
        Assert.Equal("1/7", Text("RemainingEnemies"));
        Do("click AirStrike");
        Assert.True(Shown("StorePopUp"));
    }

    [Fact]
    public void Selected_armour_is_used_up_and_takes_damage_before_health()
    {
        // Tapping Armour consumes both armour_selected and shield_2 and fills the bar. Armour
        // takes damage first: 20 leaves the bar at 0.8 and health at 100. Of the next 90, the
        // remaining 80 of armour absorb 80 and 10 reach health, which leaves 90 and hides the bar.
        Start("Env 1 city", 3, ("armour_selected", 1), ("shield_2", 1));
        Do("click Armour");
        Assert.False(Shown("Armour"));
        Assert.Equal(1, Get<Image>("ArmourBar").fillAmount);
        Assert.Equal(0, PlayerPrefs.GetInt("shield_2") + PlayerPrefs.GetInt("armour_selected"));
        Do("send Player make_damage 20");
        Assert.Equal(0.8f, Get<Image>("ArmourBar").fillAmount, 3);
        Assert.Equal("100", Text("Health"));
        Do("send Player make_damage 90");
        Assert.False(Shown("ArmourBar"));
        Assert.Equal("90", Text("Health"));

        // With only shield_1 and nothing selected, the Armour button stays hidden, and calling
        // ArmourPackTapped directly still shows no bar.
        Start("Env 1 city", 3, ("shield_1", 1));
        Assert.False(Shown("Armour"));
        Do("send GamePlayUi ArmourPackTapped");
        Assert.False(Shown("ArmourBar"));
    }

    [Fact]
    public void Store_prompt_yes_opens_the_store_with_time_stopped_and_no_closes_it()
    {
        // With no medic packs, Medi opens the store prompt. Yes hides the prompt and shows the
        // Store at full alpha with time stopped.
        Start("Env 1 city", 3, ("medic_pack_count", 0));
        Do("click TapToPlay", "click Medi", "click StoreYes");
        Assert.False(Shown("StorePopUp"));
        Assert.Equal(1, Get<CanvasGroup>("Store").alpha);
        Assert.Equal(0, Time.timeScale);

        // No, after half a second of play, hides both the prompt and the store, resumes time and
        // draws the crosshair again.
        Start("Env 1 city", 3, ("medic_pack_count", 0));
        Do("click TapToPlay", "wait 0.5", "click Medi", "click StoreNo", "wait 0.02");
        Assert.False(Shown("StorePopUp"));
        Assert.False(Shown("Store"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Crosshair);
    }

    [Fact]
    public void Pause_stops_time_resume_restarts_it_home_and_replay_load_with_time_running()
    {
        // Replay reloads the same scene back at the TapToPlay panel. Home from a paused game loads
        // MainMenu with timeScale back at 1.
        Start("Env 1 city", 3);
        Do("click TapToPlay", "click Pause");
        Assert.True(Shown("PausePanel"));
        Assert.Equal(0, Time.timeScale);
        Do("click Resume", "wait 0.02");
        Assert.False(Shown("PausePanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Crosshair);

        Do("click Pause", "click Replay", "wait 0.02");
        Assert.Equal("Env 1 city", Engine.SceneName);
        Assert.True(Shown("TapToPlayPanel"));
        Do("click TapToPlay", "click Pause", "click Home", "wait 0.02");
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Winning_shows_kills_and_rewards_pays_the_milestone_and_next_loads_a_random_level()
    {
        // Two air strikes with a Medi tap between them finish the waves of level 3. The complete
        // panel shows 4 soldiers killed and a reward of 55, which is saved as total_cash. The test
        // also expects total_coins at 1010, reward_value at 1 and level 4 unlocked.
        Start("Env 1 city", 3, ("air_strike_count", 2), ("medic_pack_count", 2));
        Do("click TapToPlay", "wait 1", "click AirStrike", "wait 7", "click Medi", "click AirStrike", "wait 7");
        Assert.True(GameManager.waves_completed);
        Assert.True(Shown("LevelCompletePanel"));
        Assert.Equal("4", Text("SoldierKilled"));
        Assert.Equal("55", Text("TotalReward"));
        Assert.Equal(55, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal(1010, PlayerPrefs.GetInt("total_coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("reward_value"));
        Assert.Equal(1, PlayerPrefs.GetInt("level_unlocked_4"));

        // Next reloads the same scene with a level_no from 1 to 9, and the mission text shows that
        // number.
        Do("click Next", "wait 0.02");
        Assert.Equal("Env 1 city", Engine.SceneName);
        Assert.InRange(GameManager.level_no, 1, 9);
        Assert.Equal("" + GameManager.level_no, Text("MissionNo"));
    }

    [Fact]
    public void Dying_opens_the_fail_panel_with_a_tip()
    {
        // The trimmed tip text must appear inside LevelFailUi's failure_string, and the death
        // counts as one consecutive failure.
        Start("Env 1 city", 12);
        Do("click TapToPlay", "send Player make_damage 100", "wait 0.02");
        Assert.True(Shown("LevelFailPanel"));
        Assert.Contains(Text("FailDescription").Trim(), Get<LevelFailUi>("LevelFailPanel").failure_string);
        Assert.Equal(1, PlayerPrefs.GetInt("consecutive_fail"));
    }

    [Fact]
    public void Classic_waves_come_when_two_or_fewer_soldiers_remain_with_paratroopers_and_vehicles()
    {
        // On level 12 a first wave of 6 or 7 enemy soldiers is out half a second after loading,
        // before any tap. The humvee and the heli are parked at fixed points, and the waves are
        // not yet completed.
        Start("Env 1 city", 12);
        Do("wait 0.5");
        int firstWave = GameObject.FindGameObjectsWithTag("enemy_soldier").Length;
        Assert.InRange(firstWave, 6, 7);
        GameObject[] vehicles = { Find("Humvee(Clone)"), Find("Heli(Clone)") };
        Assert.Equal(new Vector3(-15, 0, 22), vehicles[0].transform.position);
        Assert.Equal(new Vector3(-10, 12, 24), vehicles[1].transform.position);
        Assert.False(GameManager.waves_completed);

        // Over 200 frames each vehicle must, at least once, have a fresh enemy shot within a unit
        // of the point two units above it. The flags are ORed, so one shot per vehicle is enough.
        Do("click TapToPlay");
        bool[] fired = new bool[2];
        for (int frame = 0; frame < 200; frame++)
        {
            Engine.Frame();
            for (int i = 0; i < 2; i++)
                fired[i] |= FiredFrom(vehicles[i].transform.position + Vector3.up * 2);
        }
        Assert.Equal(new[] { true, true }, fired);
        // The air strike brings the soldiers low enough that a new wave of 6 or 7 comes, some of
        // them as paratroopers, and waves_completed turns true.
        Do("click AirStrike", "wait 7");
        Assert.InRange(GameObject.FindGameObjectsWithTag("enemy_soldier").Length, 6, 7);
        Assert.True(Count("Paratrooper(Clone)") > 0);
        Assert.True(GameManager.waves_completed);

        // With no paratrooper start points, every one of the wave comes on foot.
        StartWithout("para_trooper_start", "Env 1 city", 12);
        // The wave still reaches 6 or 7 and nothing is logged as an Error.
        Do("wait 0.5");
        Assert.InRange(GameObject.FindGameObjectsWithTag("enemy_soldier").Length, 6, 7);
        Assert.DoesNotContain("Error", Log);
    }

    [Fact]
    public void Humvee_stops_at_a_waypoint_to_fire_and_a_rocket_destroys_it_and_frees_its_slot()
    {
        // By 2.9 seconds the humvee on the path is moving. It halts at (-4, 0, 38), is still there
        // at frame 100, and at some frame of the 150 fires from two units above that point.
        Start("Env 1 city", 3);
        Do("click TapToPlay", "wait 2.9");
        GameObject humvee = PathHumvee();
        bool fired = false;
        for (int frame = 0; frame < 150; frame++)
        {
            Engine.Frame();
            fired |= FiredFrom(new Vector3(-4, 2, 38));
            // It stays 3 to 6 seconds.
            if (frame == 100) Assert.Equal(new Vector3(-4, 0, 38), humvee.transform.position);
        }
        Assert.True(fired);

        // Aiming -6 on x and firing a rocket destroys the humvee and leaves one wreck and one
        // blast. The counter goes to 6/7 and a new humvee on the path appears.
        Do("mouse -6 0", "click ChangeWeapon", "click RL", "wait 1");
        Assert.False(humvee);
        Assert.Equal(1, Count("Wreck(Clone)"));
        Assert.Equal(1, Count("Blast(Clone)"));
        Assert.Equal("6/7", Text("RemainingEnemies"));
        Assert.NotNull(PathHumvee());

        // A heli shot down frees its heli slot and leaves the new humvee's slot taken.
        EnemiesPullingHandling pool = Get<EnemiesPullingHandling>("EnemiesPulling");
        // After the heli takes 150 damage the test expects heli slot 0 as the only free heli slot
        // and slot 1 as the only free humvee slot.
        Do("send Heli(Clone) damage 150");
        Assert.Equal(new[] { 0 }, pool.freeHeliSlots);
        Assert.Equal(new[] { 1 }, pool.freeHumveeSlots);
    }

    [Fact]
    public void Each_way_of_dying_kills_a_soldier_once_and_a_heavy_blast_kills_its_neighbours()
    {
        Start("Env 1 city", 3);
        Do("wait 0.5");
        // Soldier i gets the ith way of dying six times, and the kill count must rise by exactly
        // one per soldier, so repeats after death add nothing. For damage, six calls of 20 make
        // 120, past the 100 health.
        GameObject[] soldiers = Engine.Objects.Where(o => o.name == "Soldier(Clone)").ToArray();
        Assert.Equal(7, soldiers.Length);
        string[] ways = { "die_with_barrel", "die_with_air_strike", "explode", "damage" };
        for (int i = 0; i < ways.Length; i++)
        {
            // damage takes 20 of the 100 health a call; the others kill at once.
            for (int hit = 0; hit < 6; hit++)
                soldiers[i].SendMessage(ways[i], soldiers[i].transform.position);
            Assert.Equal(i + 1, GameManager.soldier_killed);
        }

        // A rocket aimed 11 on x must kill the remaining three soldiers in one blast, bringing the
        // count to 7.
        Do("click TapToPlay", "wait 3", "mouse 11 0", "click ChangeWeapon", "click RL", "wait 1");
        Assert.Equal(7, GameManager.soldier_killed);
    }

    [Fact]
    public void Barrel_blast_knocks_the_camera_within_reach()
    {
        // A barrel blast spawned in reach tilts the camera to an x angle of 300 degrees, disables
        // its Animation and leaves no BoxCollider on it.
        Start("Env 1 city", 3);
        Do("spawn BarrelBlast", "wait 0.02");
        GameObject cam = Find("camera");
        Assert.Equal(300, cam.transform.eulerAngles.x, 2);
        Assert.False(cam.GetComponent<Animation>().enabled);
        Assert.Null(cam.GetComponent<BoxCollider>());
    }

    [Fact]
    public void Gun_shot_effect_flashes_the_light_for_a_fifth_of_a_second_and_emits_particles()
    {
        // The light is still on 0.1 seconds after ShowGunShotEffect and off by 0.3, and the
        // emitter has emitted once.
        Start("Env 1 city", 3);
        Do("click TapToPlay", "send MuzzleLight ShowGunShotEffect", "send MuzzleParticles ShowGunShotEffect", "wait 0.1");
        Assert.True(Get<Light>("MuzzleLight").enabled);
        Assert.Equal(1, Get<ParticleEmitter>("MuzzleParticles").emitted);
        Do("wait 0.2");
        Assert.False(Get<Light>("MuzzleLight").enabled);
    }
}
