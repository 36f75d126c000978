/*
 * Loads MainMenu, Demo, MeshBaker and the level scene through Play and checks what each screen
 * shows: the loading bar and the scene change, the dialog box, the story typewriter, the demo's
 * bars and panels, and Mesh Baker's combined and texture-baked meshes. It also checks the level's
 * sensitivity slider and generic popup. The mesh checks read vertex counts and positions straight
 * from the MeshFilters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// What the menu, the demo and the Mesh Baker scenes do, and the level's settings and popups.
/// </summary>
public class SceneTests
{
    [Fact]
    public void Loading_screen_climbs_then_loads_by_name_with_the_ad_hook_and_by_index()
    {
        // Loading by name shows 25.0 % and a quarter-filled bar 0.04 seconds in. It reaches
        // Gameplay 0.1 seconds later and logs the ad manager's gameplay hook.
        Start("MainMenu");
        Do("send Loading LoadScene Gameplay", "wait 0.04");
        Assert.Equal("25.0 %", Text("LoadingPercentage"));
        Assert.Equal(0.25f, Get<Image>("LoadingFiller").fillAmount);
        Do("wait 0.1");
        Assert.Equal("Gameplay", Engine.SceneName);
        Assert.Contains("AdsManager: OnLoadingGameplay", Log);

        Start("MainMenu");
        // Index 0 reloads MainMenu with an empty percentage and no hook, while index 2 reaches
        // Gameplay and logs the hook.
        Do("send Loading LoadScene 0", "wait 0.1");
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.Equal("", Text("LoadingPercentage"));
        Assert.DoesNotContain("OnLoadingGameplay", Log);
        Do("send Loading LoadScene 2", "wait 0.14");
        Assert.Equal("Gameplay", Engine.SceneName);
        Assert.Contains("AdsManager: OnLoadingGameplay", Log);
    }

    [Fact]
    public void Dialog_box_is_set_by_its_caller_and_one_accept_closes_it_each_time()
    {
        // Achievements fills the dialog's title, accept text and description. Opening it twice
        // before one Accept checks that a single Accept still deactivates the box.
        Start("MainMenu");
        Do("click Achievements");
        Assert.Equal("Achievements", Text("DialogTitle"));
        Assert.Equal("OK", Text("AcceptText"));
        Assert.NotEmpty(Text("DialogDesc"));
        Do("click Accept");
        Assert.False(Shown("DialogBox"));
        Do("click Achievements", "click Achievements");
        GameObject dialog = Find("DialogBox");
        Do("click Accept");
        Assert.False(dialog.activeSelf);
    }

    [Fact]
    public void Typewriter_shows_one_character_every_tenth_of_a_second()
    {
        // The story starts with its first letter, shows "Def" after 0.3 seconds and shows the
        // whole line once 2 more seconds have passed.
        Start("MainMenu");
        Assert.Equal("D", Text("Story"));
        Do("wait 0.3");
        Assert.Equal("Def", Text("Story"));
        Do("wait 2");
        Assert.Equal("Defend the city.", Text("Story"));
    }

    [Fact]
    public void Demo_buttons_swap_the_side_bars_move_the_setting_bar_and_open_the_panels()
    {
        // The right and left buttons each show their own side bar and hide the other. The setting
        // bar stays shown until closeSettingButton, and the three panels can be open together.
        Start("Demo");
        Do("click rightButton");
        Assert.True(Shown("RightBar"));
        Assert.False(Shown("LeftBar"));
        Do("click leftButton", "click downButton", "click upButton");
        Assert.True(Shown("LeftBar"));
        Assert.False(Shown("RightBar"));
        Assert.True(Shown("SettingBar"));
        Assert.True(Shown("MenuBar"));
        Do("click closeSettingButton");
        Assert.False(Shown("SettingBar"));
        Do("click LevelCompleteButton", "click objectiveButton", "click giftButton");
        Assert.True(Shown("LevelCompletePanel") && Shown("ObjectivePanel") && Shown("GiftPanel"));
    }

    [Fact]
    public void Mesh_baker_combines_moving_objects_toggles_209_and_bakes_on_demand()
    {
        // The combined mesh has 24 vertices. After a second its first vertex sits at the mover's
        // position offset by half a unit on each axis, so the mesh follows the moving object.
        Start("MeshBaker");
        Mesh combined = Get<MeshFilter>("CombinedMesh").mesh;
        Assert.Equal(24, combined.vertices.Length);
        Do("wait 1");
        GameObject mover = Find("Mover 0");
        Assert.Equal(mover.transform.position + new Vector3(-0.5f, -0.5f, -0.5f), combined.vertices[0]);

        // The dynamic mesh starts with 625 objects of 8 vertices, 5000 in all. At 0.6 seconds 209
        // are out, which leaves 416 × 8 = 3328 vertices, and after another 1.5 seconds all 625 are
        // back.
        Mesh dynamic = Get<MeshFilter>("DynamicCombinedMesh").mesh;
        Assert.Equal(625 * 8, dynamic.vertices.Length);
        Do("wait 0.6");
        Assert.Equal((625 - 209) * 8, dynamic.vertices.Length);
        Do("wait 1.5");
        Assert.Equal(625 * 8, dynamic.vertices.Length);

        // The texture-baked mesh exists only after the GUI button is pressed. A second bake leaves
        // it at 16 vertices rather than adding to it.
        Assert.Null(Get<MeshFilter>("TextureBakedMesh"));
        Do("gui Combine textures & build combined mesh", "wait 0.02");
        Assert.Equal(16, Get<MeshFilter>("TextureBakedMesh").mesh.vertices.Length);
        Assert.Equal(new[] { "red", "blue" }, Get<DigitalOpus.MB.Core.MB2_TextureBaker>("TextureBakedMesh").textureBakeResults.materials.Select(m => m.name));
        Assert.Contains(Engine.Gui, call => call.StartsWith("Label \"Time to bake textures: "));
        Do("gui Combine textures & build combined mesh");
        Assert.Equal(16, Get<MeshFilter>("TextureBakedMesh").mesh.vertices.Length);
    }

    [Fact]
    public void Sensitivity_slider_is_saved_and_the_generic_popup_opens_and_closes()
    {
        // The slider's 0.8 is saved as the float sensitivityValue, and EnableGenericPopUp takes
        // the popup's title and description as two words.
        Start("Env 1 city", 3);
        Do("slide Sensitivity 0.8");
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("sensitivityValue"));
        Do("send GamePlayUi EnableGenericPopUp Bonus Claimed");
        Assert.Equal("Bonus", Text("GenericTitle"));
        Assert.Equal("Claimed", Text("GenericDesc"));
        Do("click GenericClose");
        Assert.False(Shown("GenericPopUp"));
    }
}
