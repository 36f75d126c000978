/*
 * Checks the game's reward and damage rules case by case, each from a fresh Start of "Env 1 city"
 * with chosen PlayerPrefs. It drives the scene by messages and clicks, then reads PlayerPrefs, UI
 * text and the soldier's components.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The rules the game rests on, where they can go wrong.
/// </summary>
public class RuleTests
{
    [Fact]
    public void Milestones_pay_only_at_their_level_and_in_order()
    {
        // Each case sets reward_value to the milestones already paid, and the expected values show
        // that a win pays a milestone only at its level and count. Level 5 with 0 paid gives no
        // shield_1, while with 1 paid it gives one. Level 8 with 3 paid ends with 4 medic packs,
        // and with 4 paid ends with 1.
        var cases = new (int level, int paid, string key, int expected)[]
        {
            (5, 0, "shield_1", 0),
            (5, 1, "shield_1", 1),
            (7, 2, "air_strike_count", 2),
            (8, 3, "medic_pack_count", 4),
            (8, 4, "medic_pack_count", 1),
        };
        foreach (var (level, paid, key, expected) in cases)
        {
            Start("Env 1 city", level, ("reward_value", paid), ("consecutive_fail", 2));
            Do("send GamePlayUi GameEnded true");
            Assert.Equal(expected, PlayerPrefs.GetInt(key));
            Assert.Equal(0, PlayerPrefs.GetInt("consecutive_fail"));
        }
    }

    [Fact]
    public void Third_failure_in_a_row_on_levels_10_to_15_grants_3_missiles_and_other_levels_break_the_streak()
    {
        // On level 12, two deaths with replays raise consecutive_fail to 2 and leave
        // saved_missiles alone. The third adds 3 missiles, taking 1 to 4, and clears the streak,
        // shield_1 and armour_selected.
        Start("Env 1 city", 12, ("saved_missiles", 1), ("armour_selected", 1), ("shield_1", 1));
        Do("send Player make_damage 100", "click Replay", "wait 0.02", "send Player make_damage 100", "click Replay", "wait 0.02");
        Assert.Equal(2, PlayerPrefs.GetInt("consecutive_fail"));
        Assert.Equal(1, PlayerPrefs.GetInt("saved_missiles"));
        Do("send Player make_damage 100");
        Assert.Equal(4, PlayerPrefs.GetInt("saved_missiles"));
        Assert.Equal(0, PlayerPrefs.GetInt("consecutive_fail") + PlayerPrefs.GetInt("shield_1") + PlayerPrefs.GetInt("armour_selected"));

        // A death on level 9 resets a streak of 2 to 0 instead of rewarding it.
        Start("Env 1 city", 9, ("consecutive_fail", 2));
        Do("send Player make_damage 100");
        Assert.Equal(0, PlayerPrefs.GetInt("consecutive_fail"));
    }

    [Fact]
    public void Each_body_part_deals_its_own_damage_and_an_unknown_part_none()
    {
        Start("Env 1 city", 3);
        Do("click TapToPlay", "wait 0.5");
        GameObject soldier = GameObject.FindGameObjectWithTag("smallEnemy");
        DescribeEnemyBehaviour enemy = soldier.GetComponent<DescribeEnemyBehaviour>();
        TerroristController terrorist = soldier.GetComponent<TerroristController>();
        // The message names the part, not the object it is sent to. Hand, legs and body each lower
        // health by their own amount, while lowercase "hand" matches no part and costs nothing.
        // The head shot then deactivates the soldier, with health reading 100 again and the
        // counter at 6/7.
        enemy.headDamage = 40;
        enemy.bodyDamage = 30;
        enemy.handDamage = 20;
        enemy.legDamage = 10;
        float health = terrorist.health;
        foreach (var (part, damage) in new[] { ("Hand", 20), ("Legs", 10), ("Body", 30), ("hand", 0) })
        {
            Do("send Hand ApplyDamage " + part);
            Assert.Equal(health - damage, terrorist.health);
            health = terrorist.health;
        }
        Do("send Head ApplyDamage Head");
        Assert.Equal(100, terrorist.health);
        Assert.False(soldier.activeSelf);
        Assert.Equal("6/7", Text("RemainingEnemies"));
    }

    [Fact]
    public void Selected_level_counts_through_the_missions_and_level_0_is_the_first()
    {
        // Level 0 is expected to show "Level 1", and 7 to show "Level 7", with exactly one active
        // object whose name starts with "Level ".
        foreach (var (level, name) in new[] { (0, "Level 1"), (7, "Level 7") })
        {
            Start("Env 1 city", level);
            Assert.True(Shown(name));
            Assert.Single(Engine.Objects, o => o.name.StartsWith("Level ") && o.activeInHierarchy);
        }
    }
}
