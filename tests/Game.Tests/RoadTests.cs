/*
 * Tests the road editor and its saved-map list: building a road piece by piece, selecting,
 * flipping and angling pieces, undo and redo, and saving, listing, editing, playing and deleting
 * maps. The constructor registers the road pieces and maps three scene names to builders;
 * "RoadBuilder" and "PlayRoad" share the road scene and "Levels" builds the list through
 * ListScene. Tests press editor buttons by name through the shared buttons table, then compare the
 * road through Road, a string of every block's name, number, position, rotation, mirror, flip flag
 * and angle, so any change in layout shows up as a string difference. Maps are saved as name plus
 * a counter, e.g. "Loop0", then "Loop1".
 */
using System.Collections.Generic;
using System.Linq;
using RoadSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static RoadScene;

public class RoadTests : GameTest
{
    /// <summary>
    /// The list manager from the latest "Levels" load.
    /// </summary>
    static LevelsManG list;

    public RoadTests()
    {
        RegisterPieces();
        Host.SceneBuilders["RoadBuilder"] = () => BuildScene();
        Host.SceneBuilders["PlayRoad"] = () => BuildScene();
        Host.SceneBuilders["Levels"] = ListScene;
    }

    static void ListScene()
    {
        var row = new GameObject("LevelButton", typeof(RectTransform));
        // The row template is registered inactive, with its name label as a child; the list makes
        // one copy per saved map.
        row.SetActive(false);
        var lb = row.AddComponent<LevelsButtons>();
        lb.MapNmae = new GameObject("Name", typeof(RectTransform)).AddComponent<Text>();
        lb.MapNmae.transform.SetParent(row.transform, false);
        Resources.Register("UI/LevelButton", row);
        var go = new GameObject("LevelsManG");
        // Fields are set while inactive, so LevelsManG starts with its template, content and scene
        // names already in place.
        go.SetActive(false);
        list = go.AddComponent<LevelsManG>();
        list.levelButton = lb;
        list.levelsList = new GameObject("Content", typeof(RectTransform)).transform;
        list.builderScene = "RoadBuilder";
        list.playScene = "PlayRoad";
        go.SetActive(true);
    }

    static void Open(string scene) { Host.LoadScene(scene); Host.Frame(); }
    /// <summary>
    /// Used after calls that load another scene, giving the new scene two frames to build.
    /// </summary>
    static void Frames() { Host.Frame(); Host.Frame(); }
    static LevelsButtons[] Rows() => list.levelsList.GetComponentsInChildren<LevelsButtons>();
    static string[] Keys() => Rows().Select(r => r.MapNmae.text).ToArray();
    static void NewRoad() { Open("Levels"); list.NewMap(); Frames(); }
    static void Edit(string key) { Open("Levels"); Rows().First(r => r.RealMapNmae == key).EditMap(); Frames(); }
    static void Press(string name) => buttons[name].onClick.Invoke();
    /// <summary>
    /// Rows are numbered from 1, so piece n is child n - 1.
    /// </summary>
    static void Select(int n) => ui.scrollView.GetChild(n - 1).GetComponent<Button>().onClick.Invoke();
    static void Save(string name) { ui.mNameInput.text = name; Press("save"); }
    static Vector3 At(int n) => builder.blocks[n - 1].transform.position;
    static string Road() => string.Join(" | ", builder.blocks.Select(b => $"{b.name} {b.BlockNumber} {b.transform.position} "
        + $"{b.transform.eulerAngles} {b.transform.localScale.x} {b.flipped} {b.angle}"));
    /// <summary>
    /// The first n blocks of a Road string, for checking that each undo removes exactly the last
    /// piece.
    /// </summary>
    static string Prefix(string road, int n) => string.Join(" | ", road.Split(" | ").Take(n));
    static void Near(Vector3 e, Vector3 a) => Assert.True((e - a).magnitude < 1e-3f, e + " != " + a);

    [Fact] // Build a road (start piece, add, numbers, select, flip, angle (kept on reselect), delete/undo/redo, camera, 50 cap)
    public void BuildsARoad()
    {
        NewRoad();
        // A new road holds only the start piece, with nothing to undo and the angle slider hidden.
        Assert.Equal("Start_Road-block 1", builder.blocks.Select(b => b.name + " " + b.BlockNumber).Single());
        Assert.False(ui.undoButton.interactable);
        Assert.False(ui.slider.gameObject.activeSelf);
        Press("add:Straight"); Press("add:Curve"); Press("add:Ramp"); Press("add:Straight");
        Host.Frame();
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, builder.blocks.Select(b => b.BlockNumber));
        Assert.Equal(new[] { "1", "2", "3", "4", "5" }, ui.scrollView.GetComponentsInChildren<Text>().Select(t => t.text));
        // Pieces chain end to end: the straight at z 10, the curve at z 30, and the ramp at (10,
        // 0, 40), turned 90 degrees by the curve.
        Near(new Vector3(0, 0, 10), At(2)); Near(new Vector3(0, 0, 30), At(3)); Near(new Vector3(10, 0, 40), At(4));
        Assert.Equal(90f, builder.blocks[3].transform.eulerAngles.y, 3);
        Assert.True(ui.undoButton.interactable);

        Select(3);
        Assert.Equal(Color.grey, builder.blocks[2].transform.GetChild(0).GetComponent<Renderer>().material.color);
        Assert.Equal(Color.white, builder.blocks[4].transform.GetChild(0).GetComponent<Renderer>().material.color);
        Assert.True(ui.flipButton.gameObject.activeSelf);
        // Flipping the curve mirrors what follows it: the ramp moves to x -10 and turns to 270.
        Press("flip");
        Assert.True(builder.blocks[2].flipped);
        Near(new Vector3(-10, 0, 40), At(4));
        Assert.Equal(270f, builder.blocks[3].transform.eulerAngles.y, 3);
        Select(4);
        Assert.True(ui.slider.gameObject.activeSelf);
        // Slider value 0.25 gives a ramp angle of 11.25, and selecting the piece again keeps both
        // values.
        ui.slider.value = 0.25f;
        Assert.Equal(11.25f, builder.blocks[3].angle);
        Select(4);
        Assert.Equal((0.25f, 11.25f), (ui.slider.value, builder.blocks[3].angle));
        // The angled ramp lifts the next piece to (-20, 1.9616, 39.6098).
        Near(new Vector3(-20, 1.9616f, 39.6098f), At(5));
        // After a second the camera has reached (-10, 0, 30).
        Host.Run(1f);
        Near(new Vector3(-10, 0, 30), builder.cam.transform.position);

        string all = Road();
        // Numbers are not reused after a delete (1, 3, 4, 5), and the later pieces move back so
        // the old third block now sits at z 10.
        Select(2); Press("delete");
        string deleted = Road();
        Assert.Equal(new[] { 1, 3, 4, 5 }, builder.blocks.Select(b => b.BlockNumber));
        Near(new Vector3(0, 0, 10), At(2));
        Press("undo"); Assert.Equal(all, Road());
        Press("redo"); Assert.Equal(deleted, Road());
        Press("undo"); Assert.Equal(all, Road());
        // Further undos remove the added pieces one at a time back to the start piece, leaving
        // nothing to undo.
        for (int n = 4; n >= 1; n--) { Press("undo"); Assert.Equal(Prefix(all, n), Road()); }
        Assert.False(ui.undoButton.interactable);

        // Sixty adds stop at 50 blocks.
        for (int i = 0; i < 60; i++) Press("add:Straight");
        Assert.Equal(50, builder.blocks.Count);
        Assert.Equal(50, builder.blocks[49].BlockNumber);
        Assert.Empty(Host.Exceptions);
    }

    [Fact] // Saved maps: save twice, list, edit, play, delete, new road
    public void SavedMapsPlayEditDelete()
    {
        Open("Levels");
        Assert.Empty(Rows());
        list.NewMap(); Frames();
        // NewMap leaves no map to edit ("NULL") and sets MapLoad to "0".
        Assert.Equal("NULL", PlayerPrefs.GetString("MapToEdit"));
        Assert.Equal("0", PlayerPrefs.GetString("MapLoad"));
        Assert.Equal("Start_Road-block", builder.blocks.Single().name);
        Press("add:Straight"); Press("add:Curve"); Press("flip"); Press("add:Ramp"); ui.slider.value = 0.25f; Press("add:Straight");
        string road = Road();
        // Two saves under one name give two keys, Loop0 and Loop1.
        Save("Loop"); Save("Loop");

        Open("Levels");
        Assert.Equal(new[] { "Loop0", "Loop1" }, Keys());
        // Editing loads the same road, with all five rows, no undo history and the slider hidden.
        Rows()[0].EditMap(); Frames();
        Assert.Equal("Loop0", PlayerPrefs.GetString("MapToEdit"));
        Assert.Equal(road, Road());
        Assert.Equal(5, ui.scrollView.childCount);
        Assert.False(ui.undoButton.interactable);
        Assert.False(ui.slider.gameObject.activeSelf);

        Open("Levels");
        // Playing loads PlayRoad with TrafficType 15 and builds clones of the same road.
        Rows()[1].LoadMap(); Frames();
        Assert.Equal("PlayRoad", Application.loadedLevelName);
        Assert.Equal(15, PlayerPrefs.GetInt("TrafficType"));
        Assert.Equal("NULL", PlayerPrefs.GetString("MapToEdit"));
        Assert.Equal(road, Road().Replace("(Clone)", ""));

        Open("Levels");
        // The delete removes only that map and lasts across a reload.
        Rows()[0].DeleteKey(); Host.Frame();
        Assert.Equal(new[] { "Loop1" }, Keys());
        Open("Levels");
        Assert.Equal(new[] { "Loop1" }, Keys());
        Assert.Empty(Host.Exceptions);
    }

    [Fact] // RoadUndo: undo then redo walk through every road of mixed adds and deletes
    public void UndoRedoChain()
    {
        NewRoad();
        var roads = new List<string> { Road() };
        Press("add:Straight"); roads.Add(Road());
        Press("add:Curve"); roads.Add(Road());
        Select(2); Press("delete"); roads.Add(Road());
        Press("add:Straight"); roads.Add(Road());
        // roads[i] is the road after i steps; undo walks back to step 0 and redo forward to step
        // 4.
        for (int i = 3; i >= 0; i--) { Press("undo"); Assert.Equal(roads[i], Road()); }
        Assert.False(ui.undoButton.interactable);
        for (int i = 1; i <= 4; i++) { Press("redo"); Assert.Equal(roads[i], Road()); }
        Assert.True(ui.undoButton.interactable);
    }

    [Fact] // Block.FlipBlock keeps flipped in step with the mirror through save, edit, flip; edits save prefab names and start with no undo history
    public void FlipThroughSaveAndEdit()
    {
        NewRoad();
        // The undo drops the last Straight, so the saved road is start, flipped curve, straight.
        Press("add:Curve"); Press("flip"); Press("add:Straight"); Press("add:Straight"); Press("undo");
        Save("F");
        Edit("F0");
        var curve = builder.blocks[1];
        Assert.True(curve.flipped && curve.transform.localScale.x < 0);
        Near(new Vector3(-10, 0, 20), At(3));
        // Loading for edit starts with an empty redo stack.
        Assert.Empty(RoadUndo.redoActions);
        // Flipping back clears both the flag and the mirror and moves piece 3 from x -10 to 10.
        Select(2); Press("flip");
        Assert.False(curve.flipped || curve.transform.localScale.x < 0);
        Near(new Vector3(10, 0, 20), At(3));
        Save("F");
        Press("flip"); Save("F");
        // Each save records the flip state of that moment: F0 flipped, F1 not, F2 flipped again.
        Assert.Equal(new[] { true, false, true }, new[] { "F0", "F1", "F2" }.Select(k => builder.bs.LoadMap(k)[1].flipped));
        // Names are stored without the "(Clone)" suffix.
        Assert.Equal(new[] { "Start_Road-block", "Curve", "Straight" }, builder.bs.LoadMap("F2").Select(m => m.BlockName));

        Edit("F2");
        Assert.True(builder.blocks[1].flipped && builder.blocks[1].transform.localScale.x < 0);
        Near(new Vector3(-10, 0, 20), At(3));
        string loaded = Road();
        // An add after editing can be undone once, back to the loaded road and no further.
        Press("add:Curve");
        Assert.True(ui.undoButton.interactable);
        Press("undo");
        Assert.Equal(loaded, Road());
        Assert.False(ui.undoButton.interactable);
    }

    [Fact] // BlockSerialize/LevelsManG keys: a delete keeps later keys unique and the other maps; DeleteALL wipes maps and counter
    public void SaveKeysAndDeleteAll()
    {
        NewRoad();
        // Keys A0 and A1; after A0 is deleted, the next save gets A2 rather than reusing a key,
        // and A1 stays.
        Save("A"); Save("A");
        Open("Levels");
        Rows()[0].DeleteKey(); Host.Frame();
        list.NewMap(); Frames();
        Save("A");
        Open("Levels");
        Assert.Equal(new[] { "A1", "A2" }, Keys());

        // With the builder built by BuildScene(true), neither Testmapx nor D_Key is left, the A
        // maps are gone and the next save starts again at B0.
        Host.SceneBuilders["RoadBuilder"] = () => BuildScene(true);
        list.NewMap(); Frames();
        Assert.False(PlayerPrefs.HasKey("Testmapx") || PlayerPrefs.HasKey("D_Key"));
        Save("B");
        Open("Levels");
        Assert.Equal(new[] { "B0" }, Keys());
    }
}
