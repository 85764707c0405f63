// The start: a host runner that plays Unity's part for the road builder scene. It builds the scene's objects with
// the game's scripts as the scene file would, registers the road-piece prefabs, presses the buttons named on the
// command line (add:<piece>, select:<n>, angle:<0..1>, flip, delete, undo, redo, save:<name>) and prints the road
// that the scripts computed.
using System;
using System.Collections.Generic;
using RoadSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static RoadScene;

/// <summary>
/// Program: builds the scene, runs it, then applies each command line argument in order, printing
/// the road after every step.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        // With no arguments a fixed demo runs: it adds pieces, flips the curve, sets a ramp angle,
        // deletes block 2, undoes and redoes that, undoes once more and saves under MyRoad.
        if (args.Length == 0)
            args = new[] { "add:Straight", "add:Curve", "flip", "add:Ramp", "angle:0.25", "add:Straight", "select:2",
                "delete", "undo", "redo", "undo", "save:MyRoad" };
        // The prefabs must be registered before the scene is built, because the scripts load the
        // pieces by their Road/ resource path.
        RegisterPieces();
        // As the saved-maps list leaves them for a new road.
        PlayerPrefs.SetString("MapToEdit", "NULL");
        PlayerPrefs.SetString("MapLoad", "0");
        // The builder runs only when LoadScene asks for the RoadBuilder scene, and it fills the
        // static fields in RoadScene that the command loop and PrintRoad read.
        Host.SceneBuilders["RoadBuilder"] = () => BuildScene();
        Host.LoadScene("RoadBuilder");
        Host.Run(0.1f);
        PrintRoad();
        foreach (string command in args)
        {
            Console.WriteLine("> " + command);
            string[] c = command.Split(':');
            // Only a positive select number picks a block button: "select:2" gives n = 2 and
            // presses the second child of the scroll view. "select:0" gives n = 0, so it falls to
            // the last branch, where the key "select:0" is not found and nothing is pressed.
            int n = c[0] == "select" ? int.Parse(c[1]) : 0;
            if (n > 0) Press(n <= ui.scrollView.childCount ? ui.scrollView.GetChild(n - 1).GetComponent<Button>() : null);
            else if (c[0] == "angle")
            {
                // Setting the slider value fires its onValueChanged listener, which calls
                // ui.UpdateAngle. A hidden slider is left alone, as a player could not drag it.
                if (ui.slider.gameObject.activeInHierarchy) ui.slider.value = float.Parse(c[1], System.Globalization.CultureInfo.InvariantCulture);
                else Console.WriteLine("  (the angle slider is hidden)");
            }
            else if (c[0] == "save") { ui.mNameInput.text = c[1]; Press(buttons["save"]); }
            else Press(buttons.TryGetValue(command, out var b) ? b : null);
            // Each command is followed by Host.Run(0.1f) and a print, so the road shown is what
            // the scripts computed after that run.
            Host.Run(0.1f);
            PrintRoad();
            // After a save, the string the scripts stored under the Testmapx key is echoed.
            if (c[0] == "save") Console.WriteLine("  Testmapx = " + PlayerPrefs.GetString("Testmapx"));
        }
    }

    static void Press(Button b)
    {
        // A button that is hidden or not interactable is treated as one a player could not click.
        if (b == null || !b.gameObject.activeInHierarchy || !b.interactable) { Console.WriteLine("  (no such button, or it is off)"); return; }
        // An exception thrown by a click handler is printed, and the remaining commands still run.
        try { b.onClick.Invoke(); }
        catch (Exception e) { Console.WriteLine("  " + e.GetType().Name + ": " + e.Message); }
    }

    static void PrintRoad()
    {
        foreach (Block b in builder.blocks)
            Console.WriteLine($"  {b.BlockNumber,2} {b.name,-17} position {b.transform.position} rotation {b.transform.eulerAngles}"
                + (b.flipped ? " flipped" : "") + (b == RoadBuilder.selectedBlock ? " (selected)" : ""));
    }
}

/// <summary>The road builder scene as its scene file builds it, and the road-piece prefabs it loads (the tests build it too).</summary>
public static class RoadScene
{
    /// <summary>
    /// Keyed by button name; Program presses buttons through these keys.
    /// </summary>
    public static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
    public static BuilderUI ui;
    public static RoadBuilder builder;

    public static void RegisterPieces()
    {
        // Shape data as set on each prefab: end point (piece space), exit direction, rotatable, flippable.
        Piece("Start_Road-block", new Vector3(0, 0, 10), Vector3.forward, false, false);
        Piece("Straight", new Vector3(0, 0, 20), Vector3.forward, false, false);
        Piece("Curve", new Vector3(10, 0, 10), Vector3.right, false, true);
        Piece("Ramp", new Vector3(0, 2, 10), Vector3.forward, true, false);
    }

    static void Piece(string name, Vector3 end, Vector3 direction, bool rotate, bool flip)
    {
        // The prefab stays inactive, so it acts as a template and not as a live block.
        var go = new GameObject(name);
        go.SetActive(false);
        var b = go.AddComponent<Block>();
        b.endPoint = end;
        b.direction = direction;
        b.canBeRotated = rotate;
        b.canBeFlipped = flip;
        new GameObject("Model").transform.SetParent(go.transform, false);
        go.transform.GetChild(0).gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        Resources.Register("Road/" + name, go);
    }

    /// <summary>
    /// Each object starts inactive, so the fields the builders set are in place before it is
    /// switched on. Only the objects that BuildScene or UIButton activate ever become active.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    static Button UIButton(string name, Transform canvas, UnityAction onClick)
    {
        var b = Add<Button>(name, canvas);
        if (onClick != null) b.onClick.AddListener(onClick);
        b.gameObject.SetActive(true);
        return buttons[name] = b;
    }

    public static void BuildScene(bool deleteAll = false)
    {
        var uoc = Add<UltimateOrbitCamera>("OrbitCamera");
        var cam = Add<BuilderCamera>("Main Camera");
        cam.uoc = uoc;
        builder = Add<RoadBuilder>("RoadBuilder");
        builder.cam = cam;
        builder.startingPoint = new GameObject("StartingPoint").transform;
        var undo = Add<RoadUndo>("RoadUndo");
        var canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        ui = Add<BuilderUI>("BuilderUI", canvas);
        ui.builder = builder;
        ui.DeleteALL = deleteAll;
        ui.slider = Add<Slider>("AngleSlider", canvas);
        ui.slider.onValueChanged.AddListener(v => ui.UpdateAngle());
        ui.slider.gameObject.SetActive(true);
        ui.undoButton = UIButton("undo", canvas, ui.Undo);
        ui.flipButton = UIButton("flip", canvas, null);
        UIButton("redo", canvas, ui.Redo);
        UIButton("delete", canvas, ui.DeleteBlock);
        UIButton("save", canvas, ui.Save);
        // foreach gives each pass its own piece variable, so each lambda adds its own piece type.
        foreach (string piece in new[] { "Straight", "Curve", "Ramp" }) UIButton("add:" + piece, canvas, () => ui.AddBlock(piece));
        ui.scrollView = new GameObject("Content", typeof(RectTransform)).transform;
        ui.scrollView.SetParent(canvas, false);
        ui.mNameInput = Add<InputField>("MapName", canvas);
        ui.mNameInput.gameObject.SetActive(true);
        // The block-button template stays inactive; only its Text child is switched on. It is
        // registered both as the UI/BlockButton resource and as ui.blockButton.
        var blockButton = Add<BlockRef>("BlockButton").gameObject;
        blockButton.AddComponent<Button>();
        Add<Text>("Text", blockButton.transform).gameObject.SetActive(true);
        Resources.Register("UI/BlockButton", blockButton);
        ui.blockButton = blockButton;
        // The scene's main objects are switched on last, after every reference between them is
        // set.
        foreach (Component c in new Component[] { uoc, cam, builder, undo, ui }) c.gameObject.SetActive(true);
    }
}
