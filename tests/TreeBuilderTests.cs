/*
 * Builds the tree builder in code and plays taps, tray picks and drags on it, reading the outcome
 * back as one design string. TreeScene creates the tree with its prefabs and interactable area,
 * the interaction manager with five trays, edit panel, confirm modal and menu scaler, plus a main
 * camera and event system, setting non-public fields through reflection. Tests call Build, tap in
 * world coordinates converted through Camera.main, and compare Design() or the child objects that
 * mark a selection. Saved designs are JSON files in persistentDataPath, picked through the
 * PlayerPrefs keys TreeOnDisplay and TreeToEdit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The tree builder scene as its file gives it, and a player's taps and drags on it.</summary>
public class TreeScene
{
    public BuilderManager builder;
    public BuilderInteractionManager ui;
    public GameObject canvas, editPanel;

    public static void Set(object o, string field, object value)
    {
        // An unknown field name makes GetField return null and this call throw
        // NullReferenceException.
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
    }

    static GameObject Child(GameObject parent, string name, params Type[] types)
    {
        var go = new GameObject(name, types);
        // worldPositionStays false keeps the child's local transform as created, so it sits at the
        // parent's origin.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>The tree at (1, 0): placeables, toggles, a 6 by 8 tree area, and the prefabs it lists.</summary>
    public static BuilderManager Tree(Action<BuilderManager> setup = null)
    {
        BuilderManager b = null;
        EngineHost.Build(() =>
        {
            var prefabs = new GameObject("Prefabs");
            // The prefab holder is inactive, so the prefabs themselves stay hidden.
            prefabs.SetActive(false);
            Func<string, GameObject> prefab = n =>
            {
                GameObject p = Child(prefabs, n, typeof(SpriteRenderer));
                // Each prefab has an inactive Outline as first child; tests read that child's
                // activeSelf as the selection mark.
                p.tag = "BuilderPlaceable";
                Child(p, "Outline", typeof(SpriteRenderer)).SetActive(false);
                return p;
            };
            b = new GameObject("Tree", typeof(BuilderManager)).GetComponent<BuilderManager>();
            // With the tree at x 1 and the 6 by 8 area centred on it, the area spans x -2 to 4 and
            // y -4 to 4; taps at (4.5, 0) and drops at (4.6, -2) lie outside.
            b.transform.position = new Vector3(1f, 0f, 0f);
            b.PlaceablesOptions = new List<GameObject> { prefab("PlaceableBase"), prefab("PlaceableBase_Candle") };
            b.PlaceablesOptions[1].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/Builders/Tree/Ornaments/ornament2-21");
            b.TogglesOptions = new[] { "GarlandBase", "lights1", "lights2", "lights3", "lights4" }.Select(n => Child(prefabs, n, typeof(SpriteRenderer))).ToList();
            b.PlaceablesParent = Child(b.gameObject, "Placeables");
            b.TogglesParent = Child(b.gameObject, "Toggles");
            GameObject area = Child(b.gameObject, "TreeArea", typeof(BoxCollider2D));
            area.tag = "BuilderInteractableArea";
            area.GetComponent<BoxCollider2D>().size = new Vector2(6f, 8f);
            // setup runs inside the same Build call after the fields above are set; the
            // file-choice test uses it for ForceOpenThisFile and DisplayMode.
            setup?.Invoke(b);
        });
        return b;
    }

    /// <summary>
    /// Build adds one frame after Create so start-up has a frame before a test taps; the gallery
    /// test registers Create alone as the TreeBuilder scene factory.
    /// </summary>
    public static TreeScene Build() { TreeScene s = Create(); EngineHost.Frame(); return s; }

    /// <summary>The tree, its trays on a canvas left of it, edit panel, confirm modal, camera and event system.</summary>
    public static TreeScene Create()
    {
        var s = new TreeScene();
        // A fixed 1000 by 1000 screen gives Tap and the tray clicks a stable pixel mapping.
        EngineHost.ScreenSize(1000, 1000);
        EngineHost.Build(() =>
        {
            s.builder = Tree();
            BuilderInteractionManager ui = s.ui = new GameObject("Builder UI", typeof(BuilderInteractionManager)).GetComponent<BuilderInteractionManager>();
            ui.builderManager = s.builder;
            s.canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            var button = Child(new GameObject("Prefabs"), "TrayButton", typeof(RectTransform), typeof(Image), typeof(Button), typeof(TrayButton));
            // The holder is inactive so the prefab never shows; its 60 by 60 size and inactive
            // Selected child carry over to the buttons the tests click and read.
            button.transform.parent.gameObject.SetActive(false);
            ((RectTransform)button.transform).sizeDelta = new Vector2(60f, 60f);
            Child(button, "Selected", typeof(RectTransform)).SetActive(false);
            ui.TrayButtonPrefab = button;
            // Each tray name must equal a BuilderInteractionManager field, since Set stores the
            // tray there; the returned Content child goes to the matching content field.
            Func<string, GameObject> tray = n =>
            {
                GameObject t = Child(s.canvas, n, typeof(RectTransform));
                t.transform.position = new Vector3(150f, 500f, 0f);
                Child(t, "CloseButton", typeof(RectTransform), typeof(Button));
                Set(ui, n, t);
                return Child(t, "Content", typeof(RectTransform));
            };
            ui.PlaceableMenuContent1 = tray("PlaceableMenu1"); ui.PlaceableMenuContent2 = tray("PlaceableMenu2"); ui.PlaceableMenuContent3 = tray("PlaceableMenu3");
            ui.GarlandToggleMenuContent = tray("GarlandToggleMenu"); ui.LightsToggleMenuContent = tray("LightsToggleMenu");
            s.editPanel = ui.EditModePanel = Child(s.canvas, "EditModePanel", typeof(RectTransform));
            s.editPanel.SetActive(false);
            ui.confirmModal = Child(s.canvas, "ConfirmModal", typeof(RectTransform), typeof(ConfirmModal)).GetComponent<ConfirmModal>();
            var scale = Child(s.canvas, "MenuScale", typeof(BuilderMenuScalePerPlatform)).GetComponent<BuilderMenuScalePerPlatform>();
            // The first test expects the confirm modal and the edit panel, given here as EditMenu,
            // both at scale 0.6 after start-up.
            scale.MenusToAdjust = new List<GameObject> { ui.confirmModal.gameObject };
            scale.CategoryMenu = Child(s.canvas, "CategoryMenu", typeof(RectTransform));
            scale.EditMenu = s.editPanel;
            // Tagged MainCamera so Camera.main finds it for Screen; at z -10 it looks at the tree
            // from in front.
            var cam = new GameObject("Main Camera", typeof(Camera), typeof(ScrollingSceneCamera)) { tag = "MainCamera" };
            cam.transform.position = new Vector3(0f, 0f, -10f);
            ui.BuilderCam = cam.GetComponent<ScrollingSceneCamera>();
            new GameObject("EventSystem", typeof(EventSystem));
        });
        return s;
    }

    /// <summary>Taps an item's button in a tray laid out as the scene's grid of three columns; gives the button.</summary>
    public static GameObject TapTray(GameObject content, string item)
    {
        int i = 0;
        // Rows of three, 70 apart, going down from 400: index 4 is column 1, row 1, so local (0,
        // 330), giving each button its own point to click.
        foreach (Transform t in content.transform) { t.localPosition = new Vector3((i % 3 - 1) * 70f, 400f - i / 3 * 70f, 0f); i++; }
        // Inactive buttons are searched too; First throws if no button has this itemStr.
        GameObject button = content.GetComponentsInChildren<TrayButton>(true).First(b => b.itemStr == item).gameObject;
        EngineHost.Click(button.transform.position.x, button.transform.position.y);
        return button;
    }

    public static Vector3 Screen(Vector2 world) { return Camera.main.WorldToScreenPoint(world); }
    public static void Tap(float x, float y) { Vector3 p = Screen(new Vector2(x, y)); EngineHost.Click(p.x, p.y); }

    /// <summary>Presses at one world point, moves in steps to another and releases there.</summary>
    public static void Drag(Vector2 from, Vector2 to)
    {
        EngineHost.MouseButton(0, true);
        // Five positions in quarter steps, one frame each; from (-0.5, 1) to (-1, -2) the second
        // is (-0.625, 0.25).
        for (int i = 0; i <= 4; i++) { Vector3 p = Screen(Vector2.Lerp(from, to, i / 4f)); EngineHost.MouseAt(p.x, p.y); EngineHost.Frame(); }
        EngineHost.MouseButton(0, false);
        // Two frames after release let the drop be handled before the test checks.
        EngineHost.Frames(2);
    }

    public List<SpriteRenderer> Ornaments()
    {
        // Ordered by sortingOrder, so index 0 is the back ornament and the last the front.
        return builder.PlaceablesParent.transform.Cast<Transform>().Select(t => t.GetComponent<SpriteRenderer>()).OrderBy(r => r.sortingOrder).ToList();
    }

    /// <summary>The design shown: each ornament's name, place, turn, size, layer and flips, then the toggles.</summary>
    public string Design()
    {
        // Positions and scale to two decimals, angle to whole degrees; toggle names are sorted so
        // creation order does not matter, and an empty scene gives "|".
        return string.Join(";", Ornaments().Select(r => string.Format("{0} {1:0.00} {2:0.00} {3:0} {4:0.00} {5} {6} {7}", r.name, r.transform.position.x, r.transform.position.y,
            r.transform.eulerAngles.z, r.transform.localScale.x, r.sortingOrder, r.flipX, r.flipY)))
            + "|" + string.Join(",", builder.TogglesParent.transform.Cast<Transform>().Select(t => t.name).OrderBy(n => n));
    }

    /// <summary>A saved design: the ornaments in a row from the tree's centre, and garland4.</summary>
    public static void WriteDesign(string file, params string[] ornaments)
    {
        // Ornament i gets XPosition i, scale 0.65 and order 5 + i, as new placements do; one
        // ornament shows in Design at x 1.00 on the tree at x 1.
        var data = new BuilderDataObject
        {
            placeables = ornaments.Select((o, i) => new BuilderPlaceable { PrefabName = o, XPosition = i, Scale = 0.65f, SortingNumber = 5 + i }).ToArray(),
            toggles = new[] { new BuilderToggle { category = "Garland", item = "garland4" } }
        };
        File.WriteAllText(Path.Combine(Application.persistentDataPath, file + ".json"), JsonUtility.ToJson(data));
    }
}

public class TreeBuilderTests : EngineTest
{
    [Fact]
    public void StartFillsTheTraysMarksTheSavedTogglesAndScalesTheMenus()
    {
        // TreeBuilderDataX is the file built when no PlayerPrefs choose another, as the
        // file-choice test shows.
        TreeScene.WriteDesign("TreeBuilderDataX", "ornament1-2");
        TreeScene s = TreeScene.Build();

        Assert.Equal(new[] { 29, 23, 27, 10, 4 }, new[] { s.ui.PlaceableMenuContent1, s.ui.PlaceableMenuContent2, s.ui.PlaceableMenuContent3,
            s.ui.GarlandToggleMenuContent, s.ui.LightsToggleMenuContent }.Select(c => c.transform.childCount));
        TrayButton[] buttons = s.canvas.GetComponentsInChildren<TrayButton>(true);
        Assert.All(buttons, b => Assert.NotNull(b.GetComponent<Image>().sprite));
        // Only the saved garland4 button has its Selected child active.
        Assert.Equal(new[] { "garland4" }, buttons.Where(b => b.transform.GetChild(0).gameObject.activeSelf).Select(b => b.itemStr));
        Assert.Equal("ornament1-2 1.00 0.00 0 0.65 5 False False|garland4", s.Design());
        Assert.False(s.ui.confirmModal.gameObject.activeSelf);
        Assert.Equal(new[] { 0.6f, 0.6f }, new[] { s.ui.confirmModal.transform.localScale.x, s.editPanel.transform.localScale.x });
    }

    [Fact]
    public void TapOnTheTreePlacesTheSelectedOrnamentAtTheTouchPoint()
    {
        TreeScene s = TreeScene.Build();
        // Tapping before any tray choice places nothing.
        TreeScene.Tap(1.5f, 2f);
        s.ui.ChangeTray("Placeable2");
        TreeScene.TapTray(s.ui.PlaceableMenuContent2, "ornament2-5");
        TreeScene.Tap(1.5f, 2f);
        // (-1, -3) is inside the area and places a second copy at order 6; (4.5, 0) lies past the
        // right edge at x 4 and places nothing.
        TreeScene.Tap(-1f, -3f);
        TreeScene.Tap(4.5f, 0f);
        TreeScene.TapTray(s.ui.PlaceableMenuContent2, "ornament2-21");
        TreeScene.Tap(0f, 0f);
        s.ui.ChangeTray("Garland");
        // With the Garland tray open, a tap on the tree places no ornament.
        TreeScene.Tap(1f, 1f);

        Assert.Equal("ornament2-5 1.50 2.00 0 0.65 5 False False;ornament2-5 -1.00 -3.00 0 0.65 6 False False;ornament2-21 0.00 0.00 0 0.65 7 False False|", s.Design());
        Assert.All(s.Ornaments(), r => Assert.NotNull(r.sprite));
    }

    [Fact]
    public void TapSelectsTheFrontOrnamentAndTheEditButtonsChangeIt()
    {
        TreeScene s = TreeScene.Build();
        s.ui.ChangeTray("Placeable1");
        TreeScene.TapTray(s.ui.PlaceableMenuContent1, "ornament1-1");
        // These taps leave two overlapping ornaments; the last, over both, selects the front one
        // at order 6 and opens the edit panel.
        TreeScene.Tap(0f, 0f);
        TreeScene.Tap(0.3f, 0.3f);
        TreeScene.Tap(0.15f, 0.15f);
        Transform back = s.Ornaments()[0].transform, front = s.Ornaments()[1].transform;
        Assert.True(s.editPanel.activeSelf && front.GetChild(0).gameObject.activeSelf);
        Assert.False(back.GetChild(0).gameObject.activeSelf);

        // Eight steps up take the scale from 0.65 into 0.75 to 0.8, eight down into 0.5 to 0.55.
        for (int i = 0; i < 8; i++) s.ui.ScaleModify(true);
        Assert.InRange(front.localScale.x, 0.75f, 0.8f);
        for (int i = 0; i < 8; i++) s.ui.ScaleModify(false);
        Assert.InRange(front.localScale.x, 0.5f, 0.55f);
        // Net one step up gives 340 degrees, a turn of -20.
        s.ui.RotationModify(true); s.ui.RotationModify(true); s.ui.RotationModify(false);
        Assert.Equal(340f, front.eulerAngles.z, 2);
        // true flips X once; false twice flips Y and back, leaving it unflipped.
        s.ui.FlipModify(true); s.ui.FlipModify(false); s.ui.FlipModify(false);
        Assert.True(front.GetComponent<SpriteRenderer>().flipX && !front.GetComponent<SpriteRenderer>().flipY);
        // Raising the top ornament keeps it at 6; two lowerings put it behind the other, with the
        // orders still 5 and 6.
        s.ui.LayerModify(true);
        Assert.Equal(6, front.GetComponent<SpriteRenderer>().sortingOrder);
        s.ui.LayerModify(false); s.ui.LayerModify(false);
        Assert.Equal(new[] { front, back }, s.Ornaments().Select(r => r.transform));
        Assert.Equal(new[] { 5, 6 }, s.Ornaments().Select(r => r.sortingOrder));

        // A tap on empty tree deselects and closes the panel without placing anything.
        TreeScene.Tap(-1.5f, -2f);
        Assert.False(s.editPanel.activeSelf || front.GetChild(0).gameObject.activeSelf);
        Assert.Equal(2, s.Ornaments().Count);
    }

    [Fact]
    public void DragMovesAnOrnamentAndADropOffTheTreeRemovesItRenumberingTheLayers()
    {
        TreeScene s = TreeScene.Build();
        s.ui.ChangeTray("Placeable3");
        // Ornaments at x -0.5, 0.5 and 1.5, y 1, orders 5, 6 and 7.
        for (int i = 1; i <= 3; i++)
        {
            TreeScene.TapTray(s.ui.PlaceableMenuContent3, "ornament3-" + i);
            TreeScene.Tap(i - 1.5f, 1f);
        }
        TreeScene.Drag(new Vector2(-0.5f, 1f), new Vector2(-1f, -2f));
        Assert.Equal("ornament3-1 -1.00 -2.00 0 0.65 5 False False;ornament3-2 0.50 1.00 0 0.65 6 False False;ornament3-3 1.50 1.00 0 0.65 7 False False|", s.Design());
        // Dragging an ornament leaves the camera where it started.
        Assert.Equal(new Vector3(0f, 0f, -10f), Camera.main.transform.position);

        // x 4.6 is past the area's edge at 4, so the drop removes ornament3-1 and the others move
        // down to orders 5 and 6; the next placement takes 7.
        TreeScene.Drag(new Vector2(-1f, -2f), new Vector2(4.6f, -2f));
        Assert.Equal(new[] { "ornament3-2 5", "ornament3-3 6" }, s.Ornaments().Select(r => r.name + " " + r.sortingOrder));
        TreeScene.Tap(2f, 2f);
        Assert.Equal(7, s.Ornaments().Last().sortingOrder);
    }

    [Fact]
    public void GarlandAndLightTogglesSwitchAndTurnOff()
    {
        TreeScene s = TreeScene.Build();
        s.ui.ChangeTray("Garland");
        GameObject g2 = TreeScene.TapTray(s.ui.GarlandToggleMenuContent, "garland2");
        // A second garland replaces the first: one garland sprite and only garland5 marked.
        GameObject g5 = TreeScene.TapTray(s.ui.GarlandToggleMenuContent, "garland5");
        Assert.Equal("|garland5", s.Design());
        Assert.NotNull(s.builder.TogglesParent.GetComponentInChildren<SpriteRenderer>().sprite);
        Assert.True(!g2.transform.GetChild(0).gameObject.activeSelf && g5.transform.GetChild(0).gameObject.activeSelf);

        s.ui.ChangeTray("Lights");
        // Lights sit alongside the garland; tapping the chosen garland again removes it and clears
        // its mark.
        TreeScene.TapTray(s.ui.LightsToggleMenuContent, "lights3");
        Assert.Equal("|garland5,lights3", s.Design());
        s.ui.ChangeTray("Garland");
        TreeScene.TapTray(s.ui.GarlandToggleMenuContent, "garland5");
        Assert.Equal("|lights3", s.Design());
        Assert.False(g5.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void SaveClearAndLoadGiveBackTheSavedDesign()
    {
        TreeScene s = TreeScene.Build();
        s.ui.ChangeTray("Placeable1");
        TreeScene.TapTray(s.ui.PlaceableMenuContent1, "ornament1-7");
        TreeScene.Tap(0f, 1f);
        TreeScene.Tap(2f, -1f);
        // The repeated tap on the same point selects the ornament just placed there, so the edits
        // below apply to it.
        TreeScene.Tap(2f, -1f);
        s.ui.RotationModify(true); s.ui.ScaleModify(true); s.ui.FlipModify(false); s.ui.LayerModify(false);
        s.ui.ChangeTray("Lights");
        TreeScene.TapTray(s.ui.LightsToggleMenuContent, "lights2");
        s.ui.SaveButton();
        string saved = s.Design();

        // The first ornament is dropped off the tree at x -4, lights2 is untoggled and an ornament
        // selected, so Load has changes to undo and a panel to close.
        TreeScene.Drag(new Vector2(0f, 1f), new Vector2(-4f, 1f));
        TreeScene.TapTray(s.ui.LightsToggleMenuContent, "lights2");
        TreeScene.Tap(2f, -1f);
        Assert.True(s.editPanel.activeSelf);
        s.ui.LoadButton();
        EngineHost.Frame();
        Assert.Equal(saved, s.Design());
        Assert.False(s.editPanel.activeSelf);

        s.ui.OnClickConfirmClear();
        Assert.True(s.ui.confirmModal.gameObject.activeSelf);
        // Declining keeps the design; confirming hides the modal, and a Load afterwards gives "|",
        // so the saved design was cleared too.
        s.ui.confirmModal.onDecline();
        EngineHost.Frame();
        Assert.Equal(saved, s.Design());
        s.ui.OnClickConfirmClear();
        s.ui.confirmModal.onConfirm();
        EngineHost.Frame();
        Assert.False(s.ui.confirmModal.gameObject.activeSelf);
        s.ui.LoadButton();
        Assert.Equal("|", s.Design());
    }

    [Fact]
    public void AwakeBuildsTheForcedTheDisplayedTheEditedOrTheDefaultFile()
    {
        // Each file holds one ornament named after the file, so the first child's name shows which
        // file was built.
        foreach (string f in new[] { "TreeBuilderDataX", "Forced", "Shown", "Edited" }) TreeScene.WriteDesign(f, f);
        Func<string, bool, string> built = (forced, display) =>
        {
            BuilderManager b = TreeScene.Tree(m => { TreeScene.Set(m, "ForceOpenThisFile", forced); TreeScene.Set(m, "DisplayMode", display); });
            string name = b.PlaceablesParent.transform.GetChild(0).name;
            // Destroyed at once so trees from earlier calls do not stay in the scene.
            UnityEngine.Object.DestroyImmediate(b.gameObject);
            return name;
        };

        // Without PlayerPrefs a null or empty forced name gives the default file; with them, edit
        // mode takes TreeToEdit, display mode TreeOnDisplay, and a forced name wins over both.
        Assert.Equal("TreeBuilderDataX", built(null, false));
        Assert.Equal("TreeBuilderDataX", built("", true));
        PlayerPrefs.SetString("TreeOnDisplay", "Shown");
        PlayerPrefs.SetString("TreeToEdit", "Edited");
        Assert.Equal("Edited", built(null, false));
        Assert.Equal("Shown", built(null, true));
        Assert.Equal("Forced", built("Forced", true));
    }

    [Fact]
    public void ScrollMenuArrowsSetTheScrollVelocityAndCloseHidesTheMenu()
    {
        ItemScrollMenu menu = null;
        EngineHost.Build(() =>
        {
            new GameObject("EventSystem", typeof(EventSystem));
            menu = new GameObject("Menu", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster), typeof(ScrollRect), typeof(ItemScrollMenu)).GetComponent<ItemScrollMenu>();
            TreeScene.Set(menu, "ScrollingContent", menu.GetComponent<ScrollRect>());
            UnityEngine.Events.UnityAction[] actions = { menu.ArrowUp, menu.ArrowDown, menu.OnCloseButton };
            for (int i = 0; i < 3; i++)
            {
                var b = new GameObject("Button", typeof(RectTransform), typeof(Image), typeof(Button));
                b.transform.SetParent(menu.transform, false);
                // Buttons at screen x 100, 300 and 500 for up, down and close, the points tap
                // clicks.
                b.transform.position = new Vector3(200f * i + 100f, 100f, 0f);
                b.GetComponent<Button>().onClick.AddListener(actions[i]);
            }
        });
        Func<int, float> tap = i => { EngineHost.Click(200f * i + 100f, 100f); return menu.GetComponent<ScrollRect>().velocity.y; };
        // Up sets the vertical velocity to -1000, down to +1000.
        Assert.Equal(new[] { -1000f, 1000f }, new[] { tap(0), tap(1) });
        tap(2);
        Assert.False(menu.gameObject.activeSelf);
    }
}

public class GalleryTests : EngineTest
{
    [Fact]
    public void GalleryShowsTheDefaultTreeChoosesTheDisplayedOneAndOpensATreeToEdit()
    {
        TreeScene.WriteDesign("TreeBuilderData1", "ornament1-4");
        // Loading TreeBuilder runs Create, whose builder then reads the saved TreeBuilderData1.
        EngineHost.Scenes["TreeBuilder"] = () => TreeScene.Create();
        var shown = new List<GameObject>();
        EngineHost.ScreenSize(1000, 1000);
        EngineHost.Build(() =>
        {
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0f, 0f, -10f);
            var gallery = new GameObject("Gallery", typeof(GalleryManager)).GetComponent<GalleryManager>();
            var buttons = new List<GameObject>();
            for (int i = 1; i <= 3; i++)
            {
                var b = new GameObject("DisplayButton" + i, typeof(BoxCollider2D), typeof(GalleryDisplayButton));
                // Display buttons at x -3, 0 and 3, each with its own OnDisplay object showing
                // whether its file is the displayed one.
                b.transform.position = new Vector3(i * 3f - 6f, 0f, 0f);
                shown.Add(new GameObject("OnDisplay"));
                TreeScene.Set(b.GetComponent<GalleryDisplayButton>(), "filename", "TreeBuilderData" + i);
                TreeScene.Set(b.GetComponent<GalleryDisplayButton>(), "OnDisplayButton", shown[i - 1]);
                TreeScene.Set(b.GetComponent<GalleryDisplayButton>(), "DisplayTreeButton", new GameObject());
                buttons.Add(b);
            }
            TreeScene.Set(gallery, "DisplayButtons", buttons);
            var edit = new GameObject("EditTree1", typeof(BoxCollider2D), typeof(GalleryEditTree));
            edit.transform.position = new Vector3(-3f, -3f, 0f);
            edit.GetComponent<GalleryEditTree>().treeToEdit = "TreeBuilderData1";
            // LoaderManager with its canvas, bar, slider and text is wired by hand for the scene
            // change the edit tap starts.
            var loader = new GameObject("Loader", typeof(LoaderManager), typeof(Animator)).GetComponent<LoaderManager>();
            var bar = new GameObject("LoaderCanvas", typeof(LoaderCanvas), typeof(LoadingBar), typeof(Slider), typeof(TextMeshProUGUI), typeof(Image));
            bar.transform.SetParent(loader.transform);
            loader.loaderTransition = loader.GetComponent<Animator>();
            loader.loaderCanvas = bar.GetComponent<LoaderCanvas>();
            loader.loaderCanvas.backgroundImage = bar.GetComponent<Image>();
            loader.loadingBar = bar.GetComponent<LoadingBar>();
            loader.loadingBar.slider = bar.GetComponent<Slider>();
            loader.loadingBar.displayText = bar.GetComponent<TextMeshProUGUI>();
        });
        EngineHost.Frame();
        Func<string> onDisplay = () => string.Concat(shown.Select(o => o.activeSelf ? "1" : "0"));
        // After one frame TreeBuilderData2 is on display and only its marker is active.
        Assert.Equal("TreeBuilderData2 010", PlayerPrefs.GetString("TreeOnDisplay") + " " + onDisplay());

        TreeScene.Tap(3f, 0f);
        Assert.Equal("TreeBuilderData3 001", PlayerPrefs.GetString("TreeOnDisplay") + " " + onDisplay());

        // The edit tree at (-3, -3) stores TreeToEdit, then the scene switches to TreeBuilder,
        // whose tree is built from that file.
        TreeScene.Tap(-3f, -3f);
        Assert.Equal("TreeBuilderData1", PlayerPrefs.GetString("TreeToEdit"));
        Assert.True(EngineHost.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "TreeBuilder", 100));
        EngineHost.Frame();
        Assert.Equal("ornament1-4", UnityEngine.Object.FindObjectOfType<BuilderManager>().PlaceablesParent.transform.GetChild(0).name);
    }
}
