/*
 * Builds each registered scene in code: Register pairs build indices 0–4 with scene names and
 * builder delegates, and SceneManager runs a builder when its scene loads. Builders create objects
 * with Make and add components. Chained Set calls name a component field and the value to give it,
 * wiring scripts to each other's objects. BuildDay makes the whole town for days 1–3. Its areas
 * lie at separate coordinates, joined by passages that all share one fade, one arrivals array, one
 * door animator and one sound source. Art and Sound create named assets, so the host's screen
 * report shows those names.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// Plays the part of the editor's scenes: makes each build scene's objects and sets their fields.
/// Art and sounds are blank placeholders named after their fields. Areas lie far apart, as the
/// stand-in has no walls; UI (layer 5) stands from x 1000 on, where the pointer reaches it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run before Engine.Launch, because loading a scene looks up its builder by index.
    /// </summary>
    public static void Register()
    {
        SceneManager.AddScene(0, "Menu", BuildMenu);
        SceneManager.AddScene(1, "SampleScene", () => BuildDay(1));
        SceneManager.AddScene(2, "Day 2", () => BuildDay(2));
        SceneManager.AddScene(3, "Day 3", () => BuildDay(3));
        SceneManager.AddScene(4, "DropdownSample", BuildDropdownSample);
    }

    /// <summary>
    /// The texture takes the same name, because the cursor is a texture and the screen report
    /// prints its name.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name, texture = new Texture2D { name = name } };

    static AudioClip Sound(string name) => new AudioClip { name = name };

    /// <summary>
    /// Defaults to untagged, layer 0 and z 0. z matters because the pointer picks the collider with
    /// the lowest z.
    /// </summary>
    static GameObject Make(string name, float x, float y, string tag = "Untagged", int layer = 0, float z = 0)
    {
        var o = new GameObject(name) { tag = tag, layer = layer };
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// The box is centred on the object and a point counts only strictly inside it. For example, a
    /// 4×1 box at (0, 1) covers x -2 to 2 and y 0.5 to 1.5, edges excluded.
    /// </summary>
    static BoxCollider2D Box(GameObject o, float width, float height)
    {
        var box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static SpriteRenderer Show(GameObject o, string sprite)
    {
        var renderer = o.AddComponent<SpriteRenderer>();
        renderer.sprite = Art(sprite);
        return renderer;
    }

    /// <summary>
    /// Texts stand at the origin on layer 5; their position plays no part in what is reported.
    /// </summary>
    static TextMeshProUGUI Text(string name) => Make(name, 0, 0, layer: 5).AddComponent<TextMeshProUGUI>();

    static void BuildMenu()
    {
        var music = Make("Music", 0, 0).AddComponent<AudioSource>();
        music.clip = Sound("menuMusic");
        // The pointer at (0, 1) is over Play and (0, -1) is over Quit. At (0, 0) it touches
        // neither, since |0 - 1| = 1 is not under the half-height 0.5.
        foreach (var (name, y) in new[] { ("Play", 1f), ("Quit", -1f) })
        {
            var o = Make(name, 0, y, layer: 5);
            // Takes the sprite from the renderer so the Menu field holds the very sprite shown.
            var defaultSprite = Show(o, "defaultSprite").sprite;
            Box(o, 4, 1);
            var button = o.AddComponent<Button>();
            var menu = o.AddComponent<Menu>().Set("btn", button).Set("defaultSprite", defaultSprite)
                .Set("hoverSprite", Art("hoverSprite")).Set("audioSource", music).Set("playAudioClip", Sound("playAudioClip"))
                .Set("quitAudioClip", Sound("quitAudioClip")).Set("menuMusic", music.clip);
            // The engine invokes a Button's onClick when the mouse is pressed over its collider,
            // so a click on Play runs menu.Play.
            button.onClick.AddListener(name == "Play" ? menu.Play : menu.Quit);
        }
    }

    static void BuildDropdownSample()
    {
        var sample = Make("DropdownSample", 0, 0).AddComponent<DropdownSample>();
        var without = Make("DropdownWithoutPlaceholder", 0, 2, layer: 5).AddComponent<TMP_Dropdown>();
        var with = Make("DropdownWithPlaceholder", 0, 1, layer: 5).AddComponent<TMP_Dropdown>();
        // The placeholder dropdown starts at value -1.
        with.value = -1;
        sample.Set("text", Text("Text")).Set("dropdownWithoutPlaceholder", without).Set("dropdownWithPlaceholder", with);
        // The dropdowns get no collider, so only the host's select command changes them; this
        // button at (0, -2) is clickable.
        var o = Make("Button", 0, -2, layer: 5);
        Show(o, "button");
        Box(o, 4, 1);
        o.AddComponent<Button>().onClick.AddListener(sample.OnButtonClick);
    }

    /// <summary>Day 1 is scene "SampleScene"; the days differ only in the journal item and the ghost.</summary>
    static void BuildDay(int day)
    {
        // The player starts at (0, 200), beside the day-1 journal item at (0, 203). It is the only
        // object with a Rigidbody2D, so trigger messages only ever pair the player with another
        // box. Its z of 1 puts it behind the z-0 objects under the pointer.
        var player = Make("Player", 0, 200, "Player", z: 1);
        var movement = player.AddComponent<PlayerMovement>();
        movement.moveSpeed = 5;
        movement.rb = player.AddComponent<Rigidbody2D>();
        movement.animator = player.AddComponent<Animator>();
        Box(player, 1, 1);
        Show(player, "moriko");
        player.AddComponent<PlayerInteraction>();
        // Tagged MainCamera so Camera.main finds it.
        Make("Main Camera", 0, 0, "MainCamera", z: -10).AddComponent<Camera>();
        var sfx = Make("Sfx", 0, 0).AddComponent<AudioSource>();
        var cursorDefault = Art("cursorSpriteDefault");
        var cursorHover = Art("cursorSpriteHover");

        // Dialogue: each line array holds 15 placeholder lines naming the array and the index.
        var dialog = Make("Dialog", 0, 0);
        var lines = dialog.AddComponent<DialogArrayInitialisation>();
        // Every private instance string[] field gets 15 lines, from "name 0" to "name 14", where
        // name is the field's own name.
        foreach (var field in typeof(DialogArrayInitialisation).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(string[])))
            lines.Set(field.Name, Enumerable.Range(0, 15).Select(i => $"{field.Name} {i}").ToArray());
        dialog.AddComponent<DialogManager>().Set("dialogBoxRenderer", Show(Make("Dialog/Box", 0, 0, layer: 5), "dialogBox"))
            .Set("dialogArrowRenderer", Show(Make("Dialog/Arrow", 0, 0, layer: 5), "dialogArrow"))
            .Set("dialogText", Text("Dialog/Text")).Set("speakerName", Text("Dialog/Speaker"));

        // A tagged world object the player clicks, with its hover cursor.
        GameObject Thing(string name, string tag, float x, float y, float size)
        {
            // Each thing has a sprite named after it, a square box that the pointer and the
            // player's triggers hit, and hover cursors.
            var o = Make(name, x, y, tag);
            Show(o, name);
            Box(o, size, size);
            o.AddComponent<MouseHover>().Set("cursorSpriteDefault", cursorDefault).Set("cursorSpriteHover", cursorHover);
            return o;
        }

        GameObject UIButton(string name, string tag, float x, float y)
        {
            // UI buttons sit on layer 5 with 1×1 boxes, so points 2 apart never overlap.
            var o = Make(name, x, y, tag, 5);
            Show(o, name);
            Box(o, 1, 1);
            o.AddComponent<UIMouseHover>().Set("cursorSpriteDefault", cursorDefault).Set("cursorSpriteHover", cursorHover);
            return o;
        }

        // One indicator is shared by every NPC.
        var indicator = Make("Indicator", 0, 0);
        Show(indicator, "indicator");
        // The y values of about 300–603 put NPCs in the interiors whose arrivals lie at y 300,
        // 400, 500 and 600. The ghost is made only from day 2 on.
        foreach (var (name, tag, x, y) in new[] { ("Chef", "NPC/Chef", 0f, 403f), ("Aiko", "NPC/Atelier", 0f, 503f),
            ("Chiyo", "NPC/Teashop", 15f, -2f), ("Sato", "NPC/Sato", 45f, -2f), ("Jiro", "NPC/Maskshop", 0f, 603f),
            ("Mourner", "NPC/Mourner", 110f, 2f), ("Parents", "NPC/Parents", 0f, 303f), ("Ghost", "NPC/Ghost", 120f, 2f) })
            if (day > 1 || name != "Ghost")
                Thing(name, tag, x, y, 2).AddComponent<InteractionDistance>().Set("playerTransform", player.transform).Set("indicator", indicator);

        // Quests: shungiku on the main street, the painting in the atelier, masks and table in the mask shop.
        var masks = Enumerable.Range(1, 5).Select(i => Thing($"Mask{i}", $"Quest/Higanbana/Mask{i}", 2 + 2 * i, 600, 1)).ToArray();
        Thing("Table", "Quest/Higanbana/Table", -6, 600, 2);
        var shungiku = Thing("Shungiku", "Quest/Shungiku", 5, -2, 1);
        var shungiku2 = Thing("Shungiku2", "Quest/Shungiku2", 25, -2, 1);
        var quests = Make("Quests", 0, 0);
        var questManager = quests.AddComponent<QuestManager>().Set("shungikuRenderer", shungiku.GetComponent<SpriteRenderer>())
            .Set("shungikuRenderer2", shungiku2.GetComponent<SpriteRenderer>()).Set("shungiku", shungiku).Set("shungiku2", shungiku2)
            .Set("paintingRenderer", Show(Make("Painting", 4, 504), "painting"))
            .Set("rainbowPaintingSprite", Art("rainbowPaintingSprite")).Set("waterfallPaintingSprite", Art("waterfallPaintingSprite"))
            .Set("flowerPaintingSprite", Art("flowerPaintingSprite"))
            .Set("maskSpots", Enumerable.Range(0, 5).Select(i => Make($"MaskSpot{i}", -8 + i, 602).transform).ToArray())
            .Set("maskColliders", masks.Select(m => m.GetComponent<BoxCollider2D>()).ToArray());
        // masks[0] is Mask1, so field mask1 gets it.
        for (int i = 0; i < 5; i++)
            questManager.Set($"mask{i + 1}", masks[i]);
        // The three painting choices stand at x 1000, 1002 and 1004.
        quests.AddComponent<QuestObjectHandler>().Set("shungiku1", shungiku).Set("shungiku2", shungiku2)
            .Set("rainbowBtn", UIButton("Rainbow", "Quest/Tsubaki/Rainbow", 1000, 0))
            .Set("waterfallBtn", UIButton("Waterfall", "Quest/Tsubaki/Waterfall", 1002, 0))
            .Set("flowerBtn", UIButton("Flower", "Quest/Tsubaki/Flower", 1004, 0));

        // The journal: its cards and close collider are children; the open button stands apart.
        var journal = Make("Journal", 1010, 10, layer: 5);
        Show(journal, "journal");
        GameObject Child(string name, float x, float y, string tag = "Untagged")
        {
            var o = Make(name, x, y, tag, 5);
            // Parenting makes the cards and close box follow the journal's active state; scene
            // loads deactivate only root objects.
            o.transform.parent = journal.transform;
            return o;
        }
        // The cards stand at x 1008 to 1011 and are named shungikuCard, tsubakiCard, amachaCard
        // and higanbanaCard. They have no colliders.
        var cards = new[] { "shungiku", "tsubaki", "amacha", "higanbana" }.Select((card, i) => Child(card + "Card", 1008 + i, 10)).ToArray();
        foreach (var card in cards)
            Show(card, card.name);
        var close = Child("Journal/Close", 1014, 12, "Journal/Close");
        close.AddComponent<UIMouseHover>().Set("cursorSpriteDefault", cursorDefault).Set("cursorSpriteHover", cursorHover);
        // The open button is not a child, so it stays usable while the journal is inactive.
        UIButton("Journal/Open", "Journal/Open", 1000, 10);
        // The close box is created inside its Set call. Only day 1 makes the journal item; later
        // days pass null.
        journal.AddComponent<JournalManager>().Set("shungikuUnlocked", Art("shungikuUnlocked")).Set("shungikuCard", cards[0])
            .Set("tsubakiUnlocked", Art("tsubakiUnlocked")).Set("tsubakiCard", cards[1])
            .Set("amachaUnlocked", Art("amachaUnlocked")).Set("amachaCard", cards[2])
            .Set("higanbanaUnlocked", Art("higanbanaUnlocked")).Set("higanbanaCard", cards[3])
            .Set("journalCloseCollider", Box(close, 1, 1)).Set("audioSource", sfx).Set("journalOpen", Sound("journalOpen"))
            .Set("journalItem", day == 1 ? Thing("JournalItem", "Interactable/Journal", 0, 203, 1) : null);

        Make("Objective", 0, 0).AddComponent<CurrentObjectiveHandler>().Set("currentObjective", Text("Objective/Text"));
        Make("DayCounter", 0, 0).AddComponent<DayCounter>().Set("dayCounter", Text("DayCounter/Text"));
        var toast = Make("Toast", 0, 0, layer: 5);
        Show(toast, "toastBackground");
        toast.AddComponent<ToastHnadler>().Set("toastBackground", toast).Set("toastText", Text("Toast/Text"));
        // Stands at x 105, between the graveyard arrival at x 102 and the bouquet at 112, with a
        // height of 10.
        var graveyardCollider = Make("GraveyardCollider", 105, 0);
        Box(graveyardCollider, 1, 10);
        Make("EndCutscene", 0, 0).AddComponent<EndCutscene>().Set("bouquetRenderer", Show(Make("Bouquet", 112, 0), "bouquet"))
            .Set("graveyardCollider", graveyardCollider);

        // The 4×2 door spans x 28 to 32 and y 3.5 to 5.5, so it contains the MainToMaskshop
        // passage at (30, 5). The passages share its animator.
        var door = Make("MaskshopDoor", 30, 4.5f);
        Show(door, "maskshopDoor");
        Box(door, 4, 2);
        var doorAnim = door.AddComponent<Animator>();
        door.AddComponent<MaskShopDoor>().Set("animator", doorAnim);
        var water = Make("Water", 0, 0).AddComponent<Tilemap>();
        water.gameObject.AddComponent<TilemapManager>().Set("tilemapLayer", water).waterRipple = new AnimatedTile { name = "waterRipple" };

        // Passages: 'x' ones keep y, 'y' ones keep x, 'i' ones land exactly; each arrival lies outside every trigger.
        var fade = Make("Fade", 0, 0, layer: 5).AddComponent<CanvasGroup>();
        // Starts fully transparent.
        fade.alpha = 0;
        // All arrivals keep z 1, the player's z. For example, (0, 198) puts the player's box at y
        // 197.5 to 198.5, clear of RoomToHome, which spans 195.5 to 196.5.
        var arrivals = new[] { (2f, 0f), (-72, 0), (102, 0), (58, 0), (0, 102), (0, 3), (0, -12), (0, -2), (0, 300),
            (-87, 2), (0, 400), (10, 2), (0, 198), (-80, 2), (0, 500), (20, 2), (0, 600), (30, 2) }
            .Select(p => new Vector3(p.Item1, p.Item2, 1)).ToArray();
        var doorOpen = Sound("doorOpen");
        var endMusic = Sound("endMusic");
        // A passage triggers when the player's centre comes within half the summed sizes. For
        // example, HomeToMain at x -65.5 with width 1 fires while |x + 65.5| is under 1.
        foreach (var (name, x, y, width, height) in new[] { ("HomeToMain", -65.5f, 0f, 1f, 10f), ("MainToHome", -0.5f, 0f, 1f, 10f),
            ("MainToGraveyard", 60.5f, 0, 1, 10), ("GraveyardToMain", 99.5f, 0, 1, 10), ("MainToForest", 50, 5, 4, 1),
            ("ForestToMain", 50, 99, 4, 1), ("MainToPond", 40, -5, 4, 1), ("PondToMain", 40, -9, 4, 1),
            ("HomeToInterior", -90, 2, 1, 4), ("InteriorToHome", 0, 296, 4, 1), ("MainToRestaurant", 10, 5, 2, 1),
            ("RestaurantToMain", 0, 396, 4, 1), ("HomeToRoom", -80, 5, 4, 1), ("RoomToHome", 0, 196, 4, 1),
            ("MainToAtelier", 20, 5, 2, 1), ("AtelierToMain", 0, 496, 4, 1), ("MainToMaskshop", 30, 5, 2, 1),
            ("MaskshopToMain", 0, 596, 4, 1), ("PondEnd", 40, -27, 4, 1) })
        {
            // The tag is the passage name prefixed with "Transitions/".
            var passage = Make(name, x, y, "Transitions/" + name);
            Box(passage, width, height);
            // Every passage receives the same player, fade, arrivals, journal, door animator,
            // sound source and clips.
            passage.AddComponent<TransitionManager>().Set("playerTransform", player.transform).Set("playerRb", player.GetComponent<Rigidbody2D>())
                .Set("canvasRend", fade).Set("transitionPositions", arrivals).Set("journal", journal).Set("doorAnim", doorAnim)
                .Set("audioSource", sfx).Set("doorOpen", doorOpen).Set("endMusic", endMusic);
        }
    }
}
