/*
 * Builds in code what the project's scene and prefab files would hold. Register hands the engine
 * one builder per prefab and per scene, and a scene builder runs only when that scene is loaded.
 * Each builder makes objects with Make, Art and Picture and then fills their fields. Every level
 * places the nodes of Layout; the main scene also calls World, which uses the tree node and the
 * flowers made before it. Touch, set by the host, decides the TouchInput setting of each level at
 * the moment the level is built.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the engine would read from the project's scene and prefab files: the objects, their
/// components and the values set in the inspector. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>Node names and places in world units; one unit is one pixel on the 1280 x 720 screen.</summary>
    static readonly (string name, float x, float y, int type)[] Layout =
    {
        ("BoomNode", 0, 0, 1), ("ZonNode", -200, 200, 0), ("WolkNode", 200, 220, 2), ("BloemenNode", 250, -150, 3), ("VissenNode", -250, -180, 0),
        ("N1", -450, 50, 0), ("N2", 450, 60, 0), ("N3", 0, -300, 0), ("N4", -50, 300, 0),
        ("N5", -500, -250, 0), ("N6", 500, -280, 0), ("N7", -450, 280, 0), ("N8", 450, 300, 0),
    };

    /// <summary>Set by the host: builds each TouchInput with its touch path on (ForceMouse off).</summary>
    public static bool Touch;

    /// <summary>
    /// Must run before any scene is loaded. The order of AddScene gives the build indices: menu 0,
    /// tutorial1 1, tutorial2 2, tutorial3 3, scene1 4.
    /// </summary>
    public static void Register()
    {
        Engine.AddPrefab("Game/Line", () =>
        {
            GameObject line = new GameObject("Line", typeof(LineRenderer), typeof(Line));
            // Both end markers are children placed at the world origin, since Make sets the
            // position after parenting.
            line.GetComponent<Line>().StartEnd = new[] { Make("LineStart", line.transform, default, typeof(MeshRenderer)), Make("LineEnd", line.transform, default, typeof(MeshRenderer)) };
            return line;
        });
        Engine.AddPrefab("UILine", () => new GameObject("UILine", typeof(RectTransform), typeof(UILineRenderer)));
        Engine.AddPrefab("NodeGraphic", () =>
        {
            GameObject graphic = new GameObject("NodeGraphic", typeof(RectTransform), typeof(Image), typeof(NodeGraphic));
            graphic.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 40);
            NodeGraphic node = graphic.GetComponent<NodeGraphic>();
            // The array comes from NodeGraphic itself, so its length is set there; each slot gets
            // its own sprite, named NodeGraphic0, NodeGraphic1 and so on.
            for (int i = 0; i < node.DeadActiveUsedBoomWolkBloem.Length; i++)
            {
                node.DeadActiveUsedBoomWolkBloem[i] = new Sprite("NodeGraphic" + i);
            }
            node.HighColor = new Color(1, 1, 0.5f);
            node.highlighttime = 0.3f;
            return graphic;
        });
        Engine.AddPrefab("AudioLoop", () =>
        {
            GameObject loop = new GameObject("AudioLoop", typeof(AudioSourceControl));
            loop.GetComponent<AudioSource>().loop = true;
            loop.GetComponent<AudioSourceControl>().volumegain = 0.05f;
            loop.GetComponent<AudioSourceControl>().volumedrop = 0.05f;
            return loop;
        });
        Engine.AddPrefab("Audio", () =>
        {
            GameObject go = new GameObject("Audio", typeof(Audio));
            Audio audio = go.GetComponent<Audio>();
            // Each group holds three clips, as Clips makes them, for example Muziek0 to Muziek2 of
            // 60 s each.
            audio.Clips = Clips("Muziek", 60);
            audio.happylimits = new float[] { -2, 0, 2, 4 };
            audio.Soundscapes = Clips("Soundscape", 60);
            audio.KikkerSound = Clips("Kikker", 1);
            audio.UIDrops = Clips("UIDrop", 0.5f);
            audio.BloesemBoom = AudioClip.Create("BloesemBoom", 2);
            audio.HerfstBoom = AudioClip.Create("HerfstBoom", 2);
            audio.DodeBoom = AudioClip.Create("DodeBoom", 2);
            audio.Donder = AudioClip.Create("Donder", 2);
            audio.SpechtSound = AudioClip.Create("Specht", 5);
            return go;
        });
        Engine.AddPrefab("ControlSingle", () =>
        {
            GameObject go = new GameObject("ControlSingle", typeof(Control));
            Control control = go.GetComponent<Control>();
            control.colors = new[] { new Material("Blue"), new Material("Green"), new Material("Red") };
            // Twice the triangle's area: the small triangles of the layout stay under 40000 and
            // the large ones reach 120000.
            control.intensitylimits = new[] { 40000, 120000 };
            return go;
        });

        Engine.AddScene("menu", Menu);
        Engine.AddScene("tutorial1", () => Level(Win.levels.tutorial1));
        Engine.AddScene("tutorial2", () => Level(Win.levels.tutorial2));
        Engine.AddScene("tutorial3", () => Level(Win.levels.tutorial3));
        Engine.AddScene("scene1", () => Level(Win.levels.main));
    }

    static AudioClip[] Clips(string name, float length)
    {
        // For example, Clips("Kikker", 1) gives Kikker0, Kikker1 and Kikker2, one second each.
        return new[] { AudioClip.Create(name + 0, length), AudioClip.Create(name + 1, length), AudioClip.Create(name + 2, length) };
    }

    static GameObject Make(string name, Transform parent, Vector3 position, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        // Without a parent the object becomes a root of the loaded scene.
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        // This runs after parenting, so the position is a world position and does not depend on
        // where the parent stands.
        go.transform.position = position;
        return go;
    }

    /// <summary>A placeholder picture: an object with a sprite renderer showing a sprite of its own name.</summary>
    static SpriteRenderer Art(string name, Transform parent, Vector3 position, bool shown, params Type[] types)
    {
        GameObject go = Make(name, parent, position, types);
        // The existing SpriteRenderer is reused when the types already include one, as for Lucht
        // and Boom, so an object never gets a second renderer.
        SpriteRenderer art = go.GetComponent<SpriteRenderer>() ?? go.AddComponent<SpriteRenderer>();
        art.sprite = new Sprite(name);
        art.enabled = shown;
        return art;
    }

    static Image Picture(string name, Transform parent, Color color, bool shown, params Type[] types)
    {
        // Pictures always sit at the default position; the Image is added after the listed types.
        Image image = Make(name, parent, default, types).AddComponent<Image>();
        image.sprite = new Sprite(name);
        image.color = color;
        image.enabled = shown;
        return image;
    }

    static void Menu()
    {
        Transform canvas = Make("Canvas", null, default, typeof(RectTransform), typeof(Canvas)).transform;
        // The two menu screens point at each other as both next and previous screen, so the menu
        // switches back and forth between them.
        MenuButtons first = Picture("Screen1", canvas, Color.white, true, typeof(RectTransform)).gameObject.AddComponent<MenuButtons>();
        MenuButtons second = Picture("Screen2", canvas, Color.white, true, typeof(RectTransform)).gameObject.AddComponent<MenuButtons>();
        Image fade = Picture("Fade", canvas, new Color(0, 0, 0), false, typeof(RectTransform));
        // StartButton is a child of Screen2, so it appears only after the switch to the second
        // screen, and it loads tutorial1 behind the hidden Fade picture.
        MenuButtons start = Picture("StartButton", second.transform, Color.white, true, typeof(RectTransform)).gameObject.AddComponent<MenuButtons>();
        start.nameofFirstScene = "tutorial1";
        start.LoadingScreen = new Sprite("Laden");
        start.Fade = fade.gameObject.AddComponent<FadeIn>();
        first.nextScreen = first.prevScreen = second.gameObject;
        second.nextScreen = second.prevScreen = first.gameObject;
        first.self = first.gameObject;
        second.self = second.gameObject;
        // The screen is hidden only after all its fields are set.
        second.gameObject.SetActive(false);
    }

    /// <summary>A level: camera, canvas, the game's input and events, the nodes and the flowers; the main scene adds the rest of the world.</summary>
    static void Level(Win.levels level)
    {
        bool main = level == Win.levels.main;
        // The name matters: Camera.main looks for an object called Main Camera. The camera stands
        // at z -10, looking towards the scene at larger z.
        GameObject camera = Make("Main Camera", null, new Vector3(0, 0, -10), typeof(Camera), typeof(AudioListener));
        camera.GetComponent<Camera>().orthographicSize = 360;
        Transform canvas = Make("Canvas", null, default, typeof(RectTransform), typeof(Canvas)).transform;
        Transform lineParent = Make("UILineParent", canvas, default, typeof(RectTransform)).transform;
        SpriteRenderer sky = Art("Lucht", null, new Vector3(0, 0, 5), true, typeof(SpriteRenderer), typeof(ChangeSpriteEffect), typeof(BoxCollider));
        // The box covers the whole 1280 x 720 view, so every pointer ray meets the sky. Its front
        // face is at z 4.5, behind the nodes at z 0, so a ray through a node meets the node first.
        sky.GetComponent<BoxCollider>().size = new Vector3(1400, 800, 1);

        Events events = Make("Game", null, default, typeof(Events)).GetComponent<Events>();
        events.GetComponent<PlayerControl>().UILineParent = lineParent;
        // TouchInput follows the host's touch switch as it was when this level was built.
        events.GetComponent<TouchInput>().ForceMouse = !Touch;
        Make("NodeManager", null, default, typeof(NodeManager));
        // Numbering for the neutral nodes that stand in for elements in the tutorials. In Layout
        // order, BoomNode becomes N9, ZonNode N10, WolkNode N11 and VissenNode N12.
        int extra = 9;
        foreach (var (name, x, y, type) in Layout)
        {
            // The tutorials have only the flower element; their other element places hold neutral nodes N9 to N12.
            bool element = main || name == "BloemenNode" || !name.EndsWith("Node");
            GameObject go = Make(element ? name : "N" + extra++, null, new Vector3(x, y, 0), typeof(SphereCollider), typeof(MeshRenderer), typeof(Node));
            // At scale 1 this gives a target 24 units, that is 24 pixels, across.
            go.GetComponent<SphereCollider>().radius = 12;
            Node node = go.GetComponent<Node>();
            node.neutraalboomwolkbloem = element ? type : 0;
            node.materials = new[] { new Material("NodeElement"), new Material("NodeNeutral") };
            // A renamed node matches no case, so in the tutorials only events.BloemenNode is set
            // and the other four element fields stay empty.
            switch (element ? name : "")
            {
                case "BoomNode": events.BoomNode = node; break;
                case "ZonNode": events.ZonNode = node; break;
                case "WolkNode": events.WolkNode = node; break;
                case "BloemenNode": events.BloemenNode = node; break;
                case "VissenNode": events.VissenNode = node; break;
            }
        }

        Bloem flowers = Make("Bloem", null, new Vector3(300, -250, 1), typeof(Animator), typeof(Bloem)).GetComponent<Bloem>();
        flowers.Bloemen = flowers.GetComponent<Animator>();
        // The land flowers and the butterfly start hidden, while both Rietpollen are shown and
        // carry an Animator.
        flowers.LandBloemen = new[] { Art("LandBloem0", flowers.transform, new Vector3(200, -300, 1), false), Art("LandBloem1", flowers.transform, new Vector3(300, -320, 1), false), Art("LandBloem2", flowers.transform, new Vector3(400, -300, 1), false) };
        flowers.Rietpollen = new[] { Art("Rietpol0", flowers.transform, new Vector3(-350, -320, 1), true, typeof(Animator)).GetComponent<Animator>(), Art("Rietpol1", flowers.transform, new Vector3(-200, -330, 1), true, typeof(Animator)).GetComponent<Animator>() };
        flowers.waaisnelheid = new[] { 0.5f, 1, 1.5f };
        flowers.Vlinder = Art("Vlinder", flowers.transform, new Vector3(350, -200, 1), false);

        if (!main)
        {
            Win win = Make("Win", null, default, typeof(Win)).GetComponent<Win>();
            win.CurrentLevel = level;
            if (level == Win.levels.tutorial3)
            {
                BloemTutorial tutorial = Make("BloemTutorial", null, default, typeof(BloemTutorial)).GetComponent<BloemTutorial>();
                for (int i = 0; i < tutorial.ExtraBloemen.Length; i++)
                {
                    // The flowers are spread 150 apart from x -300: the first at -300, the second
                    // at -150, the third at 0.
                    tutorial.ExtraBloemen[i] = Art("ExtraBloem" + i, tutorial.transform, new Vector3(-300 + 150 * i, -340, 1), true, typeof(Animator)).GetComponent<Animator>();
                }
                win.Bloemtut = tutorial;
            }
            // The tutorials end here, with no CameraScript, world, dark overlay or reset button.
            return;
        }

        camera.AddComponent<CameraScript>();
        // This needs events.BoomNode and flowers.Rietpollen, so it must come after the node loop
        // and the flower setup.
        World(events.BoomNode, flowers, sky);
        // In the main scene, Win sits on this black overlay and its CurrentLevel is left at its
        // default. FadeOut starts with StartFade on.
        Image dark = Picture("Donker", canvas, new Color(0, 0, 0), true, typeof(RectTransform), typeof(FadeIn), typeof(FadeOut), typeof(Win), typeof(HierarchyBottom));
        dark.GetComponent<FadeOut>().StartFade = true;
        dark.GetComponent<Win>().BezintEerGeBegint = Picture("BezintEerGeBegint", dark.transform, Color.white, false, typeof(RectTransform));
        Picture("ResetButton", canvas, Color.white, true, typeof(RectTransform), typeof(ResetGame));
    }

    /// <summary>The main scene's tree, cloud, fish and frog.</summary>
    static void World(Node boomNode, Bloem flowers, SpriteRenderer sky)
    {
        Boom boom = Art("Boom", null, new Vector3(0, 60, 1), true, typeof(SpriteRenderer), typeof(ChangeSpriteEffect), typeof(Animator), typeof(Boom)).GetComponent<Boom>();
        Transform tree = boom.transform;
        boom.HerfstBoom = new Sprite("HerfstBoom");
        boom.BloesemBoom = new Sprite("BloesemBoom");
        boom.GevallenBoom = new Sprite("GevallenBoom");
        boom.AfgebrandeBoom = new Sprite("AfgebrandeBoom");
        boom.afgebrandeGrond = Art("AfgebrandeGrond", tree, new Vector3(0, -40, 1), false);
        boom.BoomResten = Art("BoomResten", tree, new Vector3(30, -30, 1), false);
        boom.ExtraBloesem = Art("ExtraBloesem", tree, new Vector3(0, 100, 1), false, typeof(Animator)).GetComponent<Animator>();
        boom.Vogel = Art("Vogel", tree, new Vector3(40, 140, 1), false);
        boom.BoomNode = boomNode;
        // The deer and rabbit are roots of the scene, not children of the tree, so they don't move
        // with it.
        boom.BangeDierenDieWegrennen = new[] { Art("Hert", null, new Vector3(-120, -60, 1), true), Art("Konijn", null, new Vector3(120, -80, 1), true) };
        boom.fires = new Animator[3];
        for (int i = 0; i < boom.fires.Length; i++)
        {
            // Three fires stand 40 apart, at x -40, 0 and 40; each starts hidden and has a FadeOut
            // with a 3-second delay.
            boom.fires[i] = Art("Vuur" + i, tree, new Vector3(-40 + 40 * i, -20, 1), false, typeof(Animator), typeof(FadeOut)).GetComponent<Animator>();
            boom.fires[i].GetComponent<FadeOut>().delayseconds = 3;
        }
        boom.fireamounts = new[] { 1, 2 };
        // This is Rietpol0 from Level, so burning the tree reaches a reed made in Level.
        boom.RietpolToBurn = flowers.Rietpollen[0];

        Wolk wolk = Art("Wolk", null, new Vector3(200, 300, 2), true, typeof(SpriteRenderer), typeof(Wolk)).GetComponent<Wolk>();
        // The same sky renderer that Level created, so the cloud can swap the sprite of the
        // visible sky.
        wolk.Lucht = sky;
        wolk.Stormlucht = new Sprite("Stormlucht");
        wolk.BewolkteLucht = new Sprite("BewolkteLucht");
        wolk.Bloemblaadjes = new ParticleSystem[4];
        for (int i = 0; i < wolk.Bloemblaadjes.Length; i++)
        {
            // The four petal systems line up along the top of the screen at x -300, -100, 100 and
            // 300.
            wolk.Bloemblaadjes[i] = Make("Bloemblaadjes" + i, null, new Vector3(-300 + 200 * i, 340, 2), typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        }
        wolk.Donderwolk = new Sprite("Donderwolk");
        wolk.Lightningwolk = new Sprite("Lightningwolk");
        wolk.BackgroundLightning = Art("Bliksem", null, new Vector3(0, 200, 4), false);
        wolk.BoomLightning = Art("BoomBliksem", null, new Vector3(0, 150, 1), false, typeof(SpriteRenderer), typeof(FadeOut));
        wolk.BoomLightningstandtime = 0.5f;
        wolk.longinterval = 2;
        wolk.stilltime = 1;
        wolk.growtosize = new[] { 1.2f, 1.4f, 1.6f };

        Vissen fish = Make("Vissen", null, new Vector3(-250, -250, 1), typeof(Vissen)).GetComponent<Vissen>();
        fish.Lelies = new[] { Art("Lelie0", fish.transform, new Vector3(-300, -260, 1), false), Art("Lelie1", fish.transform, new Vector3(-200, -280, 1), false), Art("Lelie2", fish.transform, new Vector3(-100, -260, 1), false) };

        FrogLookScript frog = Art("Kikker", null, new Vector3(-300, -320, 0), true, typeof(SpriteRenderer), typeof(TouchInput), typeof(FrogLookScript)).GetComponent<FrogLookScript>();
        frog.LinksMiddenRechts = new[] { new Sprite("KikkerLinks"), new Sprite("KikkerMidden"), new Sprite("KikkerRechts") };
        frog.MiddleAreaWidth = 100;
        // The frog has its own TouchInput, set from the host's touch switch like the one on Game.
        frog.GetComponent<TouchInput>().ForceMouse = !Touch;
    }
}
