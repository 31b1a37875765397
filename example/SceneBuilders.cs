// The scenes, built in code as Unity would load them from scene files. Every GameObject is named
// after the field it fills, and script objects after their class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class SceneBuilders
{
    public static readonly string[] Maps = { "Mediterranean", "British Isles", "Caribbean", "Asia", "Middle East", "Central Europe", "Appalachia" };

    /// <summary>
    /// Every map name shares the one Map builder, so all seven map scenes start as the same blank
    /// map and differ only by name.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Main Menu", MainMenu);
        Engine.RegisterScene("Map Maker", MapMaker);
        foreach (string map in Maps)
        {
            Engine.RegisterScene(map, Map);
        }
    }

    static void MainMenu()
    {
        // Fill creates the menu's panels as children of the menuButtons object, and they are then
        // hidden, so only the buttons show at start.
        menuButtons menu = Add<menuButtons>();
        LoadData();
        Fill(menu);
        Hide(menu.newGamePanel, menu.loadGamePanel, menu.creditsPanel);
    }

    /// <summary>A blank placeholder map: white tiles at cells (0,0) to (99,59).</summary>
    static void Map()
    {
        Camera camera = MainCamera();
        // camMovement gets its escButtons reference in the wiring below.
        camMovement camMove = camera.gameObject.AddComponent<camMovement>();
        Tilemap tilemap = new GameObject("tilemap").AddComponent<Tilemap>();
        Tile blank = new Tile { name = "blank" };
        // The bounds span 100 by 60 by 1 cells from the origin, which is why 6000 copies of the
        // one blank tile are passed, one per cell.
        tilemap.SetTilesBlock(new BoundsInt(0, 0, 0, 100, 60, 1), Enumerable.Repeat<TileBase>(blank, 6000).ToArray());

        // Created in this order so that cardWeights starts before TilemapManager applies a save.
        cardWeights weights = Add<cardWeights>();
        drawCard card = Add<drawCard>();
        // leaderNames goes on the drawCard object because drawCard.Awake reads it there with
        // GetComponent.
        card.gameObject.AddComponent<leaderNames>();
        mouseBrush brush = Add<mouseBrush>();
        TilemapManager tileMan = Add<TilemapManager>();
        escButtons esc = Add<escButtons>();
        saveData save = Add<saveData>();
        // This scene gets its own save list too, which escButtons receives as load.
        loadData load = LoadData();

        // All cross references are set before Fill runs below, because Fill fills only fields that
        // are still null and would otherwise give each script a new empty child in place of the
        // shared object.
        weights.card = card;
        weights.brush = brush;
        weights.esc = esc;
        card.brush = brush;
        card.tileMan = tileMan;
        brush.card = card;
        brush.tilemap = tilemap;
        brush.tileMan = tileMan;
        brush.cam = camera;
        brush.colPic = Picker("colPic");
        brush.faithPic = Picker("faithPic");
        brush.originPic = Picker("originPic");
        camMove.esc = esc;
        esc.load = load;
        esc.cam = camMove;
        esc.card = card;
        esc.brush = brush;
        esc.save = save;
        esc.tileMan = tileMan;
        save.tileMan = tileMan;
        save.brush = brush;
        save.card = card;
        save.weights = weights;

        tileMan.tilemap = tilemap;
        tileMan.brush = brush;
        tileMan.card = card;
        tileMan.weights = weights;
        tileMan.esc = esc;
        // tileMan.cam takes the camera's Transform, not the Camera.
        tileMan.cam = camera.transform;
        tileMan.mountColor = new GameObject("mountColor");
        tileMan.mountColor.AddComponent<SpriteRenderer>().color = new Color(0.45f, 0.3f, 0.2f);
        // The castle prefab is out of the scene, so only its copies take part in frames and
        // searches.
        tileMan.city = City();
        // Index 0 of every list is the "none" entry.
        tileMan.kingdomNames = new List<string> { "None" };
        tileMan.kingdomColors = new List<Color> { Color.white };
        tileMan.originNames = new List<string> { "None" };
        tileMan.originColors = new List<Color> { Color.white };
        tileMan.faithNames = new List<string> { "None" };
        tileMan.faithColors = new List<Color> { Color.white };
        tileMan.leaderNames = new List<string> { "None" };
        tileMan.leaderTraits = new List<string> { "Average" };
        tileMan.terrainTraits = new List<string> { "None" };

        // Fill then creates each reference still missing, such as panels and input fields, as a
        // child of its script.
        foreach (MonoBehaviour script in new MonoBehaviour[] { weights, card, brush, tileMan, esc, save })
        {
            Fill(script);
        }

        // The three arrays are parallel, thirteen entries each: a slider, the cardWeights handler
        // it drives, and its start value.
        Slider[] sliders = { weights.leSlider, weights.meSlider, weights.seSlider, weights.sSlider, weights.ssSlider, weights.nnSlider, weights.uSlider, weights.nlSlider, weights.bcSlider, weights.drawSlider, weights.foundSlider, weights.adoptSlider, weights.baronSlider };
        Action[] handlers = { weights.largeExpandSlider, weights.mediumExpandSlider, weights.smallExpandSlider, weights.splitSlider, weights.smallSplitSlider, weights.newNationSlider, weights.unionSlider, weights.newLeaderSlider, weights.buildCastleSlider, weights.drawingSlider, weights.FoundSlider, weights.AdoptSlider, weights.baronNameSlider };
        // The sliders start at cardWeights' own starting weights, as the scene's sliders do.
        float[] starts = { 6, 6, 6, 3, 3, 2, 2, 2, 1, 6000, 1, 4, 0 };
        for (int i = 0; i < sliders.Length; i++)
        {
            // The value is set before the listener is added, so setting the start value runs no
            // handler.
            sliders[i].value = starts[i];
            // Copied to a local because the loop's i is shared by all the lambdas; a lambda
            // reading handlers[i] would see 13 when called and throw.
            Action handler = handlers[i];
            // The slider's new value is ignored; the listener only calls the handler.
            sliders[i].onValueChanged.AddListener(value => handler());
        }

        Hide(card.newNationPanel, card.newFaithPanel, tileMan.nameCity, tileMan.renameObject,
            brush.inspectorObject, brush.faithInspector, brush.originInspector, brush.uniteButton, brush.faithButton,
            brush.editNameInput.gameObject, brush.editLeaderInput.gameObject, brush.editFaithInput.gameObject, brush.editOriginInput.gameObject,
            brush.colorEditor, brush.faithColorEditor, brush.originColorEditor, esc.saveMenu, esc.loadMenu, esc.weightMenu);
    }

    static void MapMaker()
    {
        Camera camera = MainCamera();
        camera.gameObject.AddComponent<makerCam>();
        GameObject grid = new GameObject("grid");
        Tilemap tilemap = new GameObject("tilemap").AddComponent<Tilemap>();
        // The tilemap sits under grid, and mapMaker is given both.
        tilemap.transform.SetParent(grid.transform);

        mapMaker maker = Add<mapMaker>();
        maker.tilemap = tilemap;
        maker.cam = camera;
        maker.grid = grid;
        maker.tile = new Tile { name = "blank" };
        Fill(maker);
        // changeSize runs on every brush slider change without being passed the new value.
        maker.brushSlider.onValueChanged.AddListener(value => maker.changeSize());
    }

    static Camera MainCamera()
    {
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        // At z -10 the camera sits in front of the tiles at z 0; an orthographic size of 540 makes
        // the view 1080 world units high.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.orthographicSize = 540;
        return camera;
    }

    /// <summary>The save list, whose button prefab has a Text and a child X with a Button.</summary>
    static loadData LoadData()
    {
        loadData load = Add<loadData>();
        GameObject button = new GameObject("loadButton");
        button.AddComponent<Text>();
        button.AddComponent<Button>();
        new GameObject("X").AddComponent<Button>().transform.SetParent(button.transform);
        // Prefab takes the button out of the scene before LoadScene wakes behaviours, so the
        // button itself is never woken or found; only its copies are.
        load.loadButton = Engine.Prefab(button);
        // loadButton is already set, so Fill leaves it alone and creates only the other
        // references.
        Fill(load);
        Hide(load.areYouSure);
        return load;
    }

    /// <summary>The castle prefab: children Background/NameTag, the tag showing the name.</summary>
    static GameObject City()
    {
        // cityName's two fields point at the Background child and at the NameTag under it.
        GameObject city = new GameObject("city");
        cityName names = city.AddComponent<cityName>();
        names.nameTag = new GameObject("Background");
        names.nameTag.transform.SetParent(city.transform);
        names.nameText = new GameObject("NameTag").AddComponent<TextMeshProUGUI>();
        names.nameText.transform.SetParent(names.nameTag.transform);
        return Engine.Prefab(city);
    }

    static colorPicker Picker(string name)
    {
        colorPicker picker = new GameObject(name).AddComponent<colorPicker>();
        Fill(picker);
        // hueSlider is private and is created only by Fill, so this reflective read must come
        // after Fill.
        Slider hue = (Slider)typeof(colorPicker).GetField("hueSlider", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(picker);
        // Each hue slider change calls UpdateSVImage on the picker.
        hue.onValueChanged.AddListener(value => picker.UpdateSVImage());
        return picker;
    }

    static T Add<T>() where T : Component
    {
        // The object takes the type's name, such as drawCard, which is the name Host.Find can look
        // up.
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    static void Hide(params GameObject[] objects)
    {
        foreach (GameObject gameObject in objects)
        {
            // Deactivated, not removed: the objects stay in the scene and can still be found and
            // shown.
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the serialized fields that a scene file would set and the builder left empty, as Unity's
    /// loader would: lists and arrays empty, strings empty, references to a fresh child object named
    /// after the field.
    /// </summary>
    static void Fill(Component script)
    {
        // DeclaredOnly takes only the fields of the script's own class, not inherited ones.
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            Type type = field.FieldType;
            // Fields a builder already set are kept, and so are private fields without
            // SerializeField; value-type fields box to non-null, so they are always skipped.
            if (field.GetValue(script) != null || (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)) continue;
            GameObject child = null;
            // A GameObject field and any component field each get a new child named after the
            // field, placed under the script with its local coordinates kept.
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                child = new GameObject(field.Name);
                child.transform.SetParent(script.transform, false);
            }
            // Transform is handled before other components so that the child's own transform is
            // used and no second one is added; a public TMP_InputField newNationInput, for
            // example, gets a child newNationInput with a new TMP_InputField.
            if (type == typeof(GameObject)) field.SetValue(script, child);
            else if (type == typeof(Transform)) field.SetValue(script, child.transform);
            else if (child != null) field.SetValue(script, child.AddComponent(type));
            else if (type == typeof(string)) field.SetValue(script, "");
            else if (type.IsArray) field.SetValue(script, Array.CreateInstance(type.GetElementType(), 0));
            else if (typeof(IList).IsAssignableFrom(type)) field.SetValue(script, Activator.CreateInstance(type));
        }
    }
}
