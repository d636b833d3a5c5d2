/*
 * Each test drives a freshly built FractalScene with input lines and asserts on the camera's
 * static view, the renderer's fields, the UI texts and files in a temporary data folder. Static
 * state carried over from earlier tests is reset in the constructor, and Dispose deletes the
 * folder. Most expected numbers follow from zoom starting at 0.1 and a scale of zoom × 3000 pixels
 * per unit.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts keep the view and the stand-in keeps its input in static fields.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the scene as the start does and drives it one frame per input line.
/// </summary>
public class FractalTests : IDisposable
{
    /// <summary>
    /// Each test gets its own folder, so saved scores and screenshots never meet.
    /// </summary>
    readonly string dataPath = Directory.CreateTempSubdirectory().FullName;
    readonly FractalScene scene;

    public FractalTests()
    {
        // MoveCamera keeps its view in static fields, so each test restores the start values
        // before building the scene.
        MoveCamera.x = MoveCamera.y = 0;
        MoveCamera.zoom = MoveCamera.minZoom;
        MoveCamera.maxIter = 300;
        SceneManager.loadedScene = null;
        Application.persistentDataPath = dataPath;
        scene = new FractalScene();
    }

    public void Dispose() => Directory.Delete(dataPath, true);

    [Fact]
    public void Pan_moves_by_input_times_speed_and_frame_time_over_zoom()
    {
        // Frame one: horizontal input 1 × speed 1 × dt 0.5 ÷ zoom 0.1 gives x = 5.
        scene.Frame("MoveHorizontal dt=0.5");
        // Frame two reuses dt 0.5, because Frame never resets it: −1 × 0.5 ÷ 0.1 gives y = −5, and
        // x stays 5.
        scene.Frame("MoveVertical=-1");
        Assert.Equal(5, MoveCamera.x, 4);
        Assert.Equal(-5, MoveCamera.y, 4);
    }

    [Fact]
    public void Zoom_keeps_the_point_under_the_cursor()
    {
        // The cursor sits 300 px right of the 960,540 centre; one Zoom step multiplies zoom 0.1 by
        // 1.1.
        scene.Frame("Zoom mouse=1260,240");
        Assert.Equal(0.11, MoveCamera.zoom, 6);
        // No mouse word is given, so the cursor keeps its last position.
        scene.Frame("scroll=2");
        Assert.Equal(0.1 * Math.Pow(1.1, 4), MoveCamera.zoom, 6);
        // 300 px right of and below the centre was (1, -1) at zoom 0.1.
        Assert.Equal(1, MoveCamera.x + 300 / (MoveCamera.zoom * 3000), 4);
        // At zoom 0.1 an offset of 300 px is 300 ÷ (0.1 × 3000) = 1 unit, so this shows that the
        // point under the cursor has not moved.
        Assert.Equal(-1, MoveCamera.y - 300 / (MoveCamera.zoom * 3000), 4);
        scene.Frame("Zoom=16");
        Assert.Equal("9", FractalScene.Text(scene.moveCamera.ZoomText));
    }

    [Fact]
    public void Drag_anchors_on_the_first_frame_then_follows_the_cursor()
    {
        // The first drag frame only records the anchor, so x stays 0.
        scene.Frame("Drag mouse=1000,540");
        Assert.Equal(0, MoveCamera.x);
        // The cursor moves +300 px on each axis: 300 ÷ (0.1 × 3000) = 1, so x and y each drop by
        // 1.
        scene.Frame("Drag mouse=1300,840");
        Assert.Equal(-1, MoveCamera.x, 4);
        Assert.Equal(-1, MoveCamera.y, 4);
        // With Drag no longer held, moving the mouse leaves the view unchanged.
        scene.Frame("mouse=0,0");
        Assert.Equal(-1, MoveCamera.x, 4);
    }

    [Fact]
    public void Quality_sets_max_iterations_and_their_text()
    {
        // 300 + 10 gives 310.
        scene.Frame("Quality=10");
        Assert.Equal(310, MoveCamera.maxIter);
        Assert.Equal("310", FractalScene.Text(scene.moveCamera.MaxIter));
    }

    [Fact]
    public void Frame_rate_mode_steps_max_iterations_towards_the_target()
    {
        // The first frame runs Start before the mode is switched.
        scene.Frame("");
        scene.Frame("mode");
        Assert.Equal(303, MoveCamera.maxIter);
        for (int i = 0; i < 10; i++) scene.Frame("dt=0.1");
        Assert.True(MoveCamera.maxIter < 303);
        for (int i = 0; i < 25; i++) scene.Frame("dt=0.025");
        int held = MoveCamera.maxIter;
        // In this mode Quality leaves maxIter unchanged.
        scene.Frame("Quality=10");
        Assert.Equal(held, MoveCamera.maxIter);
        // A dt of 0.025 is 40 frames a second.
        Assert.Equal("40", FractalScene.Text(scene.moveCamera.FPS));
    }

    [Fact]
    public void Blur_goes_up_and_down()
    {
        scene.Frame("Blur=2");
        Assert.Equal(2, scene.rayTracingMaster.blurStrength);
        scene.Frame("Blur=-1");
        // Two minus one gives 1; the range test shows that blur stops at 0.
        Assert.Equal(1, scene.rayTracingMaster.blurStrength);
    }

    [Fact]
    public void UI_canvas_toggles_once_per_press()
    {
        var canvas = scene.moveCamera.UICanvas.GetComponent<Canvas>();
        scene.Frame("ToggleUI");
        // Holding the action over two frames counts as one press, because WasPressedThisFrame also
        // needs the action released in the previous frame.
        scene.Frame("ToggleUI");
        Assert.False(canvas.enabled);
        scene.Frame("");
        scene.Frame("ToggleUI");
        Assert.True(canvas.enabled);
    }

    [Fact]
    public void Screenshot_saves_a_png_in_the_data_folder()
    {
        scene.Frame("Screenshot");
        var png = File.ReadAllBytes(Assert.Single(Directory.GetFiles(dataPath, "*.png")));
        // These are the first four bytes of the PNG signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
    }

    [Fact]
    public void Menu_and_OIOIOI_load_their_scenes()
    {
        scene.Frame("Menu");
        Assert.Equal("Menu", SceneManager.loadedScene);
        scene.Frame("OIOIOI");
        Assert.Equal("OIOIOI", SceneManager.loadedScene);
    }

    [Fact]
    public void Sliders_reach_the_renderer_and_shape_the_graph()
    {
        // ry1=0 equals the slider's starting value, so it calls no listener; colours=on makes the
        // segments appear in Show.
        scene.Frame("colours=on rx2=0.5 ry1=0 ry2=1");
        Assert.Equal(0.5f, scene.rayTracingMaster.rx2);
        Assert.Equal(1f, scene.rayTracingMaster.ry2);
        Assert.Equal(50f, scene.sliders["ry2"].GetComponent<RectTransform>().anchoredPosition.x);
        var r12 = (RectTransform)scene.segments[0].transform;
        Assert.Equal(25f, r12.anchoredPosition.x);
        Assert.Equal(50f, r12.anchoredPosition.y);
        // For these values, −26.565 equals −atan(0.5) in degrees, and 1.118 equals √(0.5² + 1²).
        Assert.Equal(-26.565f, r12.rotation.eulerAngles.z, 3);
        Assert.Equal(1.118f, r12.localScale.y, 3);
    }

    [Fact]
    public void Hex_fields_set_the_three_channels_and_their_sliders()
    {
        // The three pairs go to the middle stops: 0xFF gives 255/256, 0x80 gives 128/256 = 0.5,
        // and 0x00 gives 0.
        scene.Frame("middle=FF8000");
        Assert.Equal(255 / 256f, scene.rayTracingMaster.ry2);
        Assert.Equal(0.5f, scene.rayTracingMaster.gy2);
        Assert.Equal(0f, scene.rayTracingMaster.by2);
        Assert.Equal(0.5f, scene.sliders["gy2"].value);
    }

    [Fact]
    public void Centre_dropdown_sets_the_centre_mode()
    {
        scene.Frame("centre=2");
        Assert.Equal(2, scene.rayTracingMaster.centreMode);
    }

    [Fact]
    public void Colour_panel_is_hidden_at_start_and_shown_by_its_toggle()
    {
        // The panel is inactive already after the first frame, before any toggle.
        scene.Frame("");
        Assert.False(scene.partsToMove.activeSelf);
        scene.Frame("colours=on");
        Assert.True(scene.partsToMove.activeSelf);
    }

    [Fact]
    public void Camera_stops_while_the_pointer_is_over_the_colour_panel()
    {
        // enter and MoveHorizontal fall on the same line, so the held input does nothing.
        scene.Frame("enter MoveHorizontal");
        Assert.Equal(0, MoveCamera.x);
        scene.Frame("exit MoveHorizontal");
        Assert.True(MoveCamera.x > 0);
    }

    [Fact]
    public void Reset_writes_zero_scores()
    {
        // Nonzero scores are written first, so the zeros read back can only come from the reset.
        File.WriteAllText(dataPath + "/Highscore.dat", "{\"latestScore\":3,\"highscore\":4}");
        scene.Frame("reset");
        var data = SaveLoadHighscore.LoadData("/Highscore.dat");
        Assert.Equal(0f, data.latestScore);
        Assert.Equal(0f, data.highscore);
    }

    [Fact]
    public void Score_texts_show_the_saved_scores_with_two_decimals()
    {
        Assert.Equal("0.00", scene.currentScore.text);
        Assert.Equal("0.00", scene.highscore.text);
        File.WriteAllText(dataPath + "/Highscore.dat", "{\"latestScore\":3.5,\"highscore\":12}");
        // The texts are checked straight after construction, without calling Frame, so they are
        // filled while the PlayerLoop is being built.
        var saved = new FractalScene();
        Assert.Equal("3.50", saved.currentScore.text);
        Assert.Equal("12.00", saved.highscore.text);
    }

    [Fact]
    public void Zoom_max_iterations_and_blur_stay_in_range()
    {
        scene.Frame("Zoom=300");
        Assert.Equal(MoveCamera.maxZoom, MoveCamera.zoom);
        scene.Frame("Zoom=-600");
        Assert.Equal(MoveCamera.minZoom, MoveCamera.zoom);
        // 300 − 300 would give 0, and maxIter stays 300; 300 − 299 gives 1, which is accepted.
        scene.Frame("Quality=-300");
        Assert.Equal(300, MoveCamera.maxIter);
        scene.Frame("Quality=-299");
        Assert.Equal(1, MoveCamera.maxIter);
        scene.Frame("Blur=-1");
        Assert.Equal(0f, scene.rayTracingMaster.blurStrength);
    }

    [Fact]
    public void Bad_hex_keeps_the_channels_read_before_it_and_logs()
    {
        var log = new StringWriter();
        // Debug and the logs write to Console.Error, so the redirect captures them.
        Console.SetError(log);
        // "80" gives red 0x80/256 = 0.5 and then runs out of digits; in "40zz00" the pair 0x40
        // gives 64/256 = 0.25 and "zz" fails to parse. In both cases the channels read before the
        // failure keep their values.
        scene.Frame("outside=80 inside=40zz00");
        Assert.Equal(0.5f, scene.rayTracingMaster.ry1);
        Assert.Equal(0f, scene.rayTracingMaster.gy1);
        Assert.Equal(0.25f, scene.rayTracingMaster.ry3);
        Assert.Equal(0f, scene.rayTracingMaster.gy3);
        Assert.Contains("ArgumentOutOfRangeException", log.ToString());
        Assert.Contains("FormatException", log.ToString());
    }

    [Fact]
    public void LoadData_gives_null_for_a_missing_or_malformed_file()
    {
        Assert.Null(SaveLoadHighscore.LoadData("/Highscore.dat"));
        // Malformed JSON makes JsonUtility throw ArgumentException, and LoadData returns null here
        // just as it does for a missing file.
        File.WriteAllText(dataPath + "/Highscore.dat", "{latestScore");
        Assert.Null(SaveLoadHighscore.LoadData("/Highscore.dat"));
    }
}
