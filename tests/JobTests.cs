/*
 * Each test loads a scene through Play, types input commands as a user would, and then reads the
 * scene back: links between nodes, sprite and material names, audio volumes, the active scene, or
 * the text the game printed. All tests share one host, so each one starts with Load to get a known
 * scene. The "wait" commands advance time so that delayed effects such as fades, one-shot sounds
 * and scene changes can be seen. Most checks fetch a component from a GameObject by its name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>One short test for each job in JOBS.md, typed as a user types it.</summary>
public class JobTests
{
    [Fact]
    public void Input_TouchPathFeedsTheDragAndTheFrog()
    {
        Load("scene1");
        // With touch on, the drag goes through the touch path. Load switches touch off again, so
        // this setting does not leak into later tests.
        Type("touch on", "drag N5 N1 N7");
        Assert.True(Linked("N5", "N1") && Linked("N1", "N7"));
        // The same touch input also reaches Kikker, whose sprite changes with it.
        Assert.Equal("KikkerLinks", Sprite("Kikker").sprite.name);
    }

    [Fact]
    public void Drag_OverThreeNodesLeavesALineAndTwoConnections()
    {
        Load("scene1");
        Type("drag BoomNode N3 N4");
        Assert.True(Linked("BoomNode", "N3") && Linked("N3", "N4"));
        // Three, because BoomNode, N3 and N4 each have at least one connection; N3 has two but is
        // counted once.
        Assert.Equal(3, Nodes.NodesWithAConnection());
        // The wait lets the line objects update before their positions and mesh are read.
        Type("wait 0.1");
        Assert.Equal(4, One<LineRenderer>().positionCount);
        UILineRenderer line = One<UILineRenderer>();
        Assert.InRange(line.Points[0].x, 638f, 642f);
        // Twelve vertices at four corners to a quad means the mesh holds three quads.
        Assert.Equal(12, line.meshVertices.Count);
        // The first corner sits half the line thickness to the left of the first point, compared
        // to three decimal places.
        Assert.Equal(line.Points[0].x - line.LineThickness / 2, line.meshVertices[0].position.x, 3);
        Assert.Equal(line.color.ToString(), line.meshVertices[0].color.ToString());
    }

    [Fact]
    public void Backtrack_RemovesTheLastNodeAndItsConnection()
    {
        Load("scene1");
        // The pointer goes out over several nodes and then makes a small move back toward where it
        // came from. That move counts as backtracking: the last link, N3 to N4, is dropped and N4
        // returns to NodeNeutral.
        Type("down 640 360", "move 640 200", "move 640 60", "move 615 360", "move 590 660", "move 591 645", "up 591 645");
        Assert.True(Linked("BoomNode", "N3"));
        Assert.False(Linked("N3", "N4"));
        Assert.Equal("NodeNeutral", Get<Renderer>("N4").material.name);
        // Moving out again after the backtrack does not restore the dropped link.
        Type("down 640 360", "move 640 200", "move 640 60", "move 615 360", "move 590 660", "move 591 645", "move 590 660", "up 590 660");
        Assert.False(Linked("N3", "N4"));
        // This backtrack happens in the middle of a path, and the drag can still carry on and link
        // N1 onward to ZonNode.
        Type("down 140 110", "move 165 260", "move 190 410", "move 190 525", "move 190 640", "move 190 625", "move 315 600", "move 440 560", "up 440 560");
        Assert.True(Linked("N1", "ZonNode"));
    }

    [Fact]
    public void Areas_ClosedTriangleIsSizedUsedLitAndHeard()
    {
        Load("scene1");
        // Ending the drag on the start node closes a triangle. The log reports its size of 22500
        // and an intensity of 1.
        string log = Type("drag BloemenNode N2 N3 BloemenNode", "wait 0.1");
        Assert.Contains("size: 22500", log);
        Assert.Contains("It has intensity: 1", log);
        // NodeGraphic8 is the sprite for a used node of type 3 (see the sprite table in
        // RuleTests).
        Assert.Equal("NodeGraphic8", Node("BloemenNode").GetGraphicNode().GetComponent<Image>().sprite.name);
        Assert.True(Exists("OneShotUIDrop"));
        // A node on the closed area has its image tinted away from white.
        Assert.NotEqual(Color.white.ToString(), Node("N2").GetGraphicNode().GetComponent<Image>().color.ToString());
    }

    [Fact]
    public void Events_TreeAndSunRaiseOneEventAndHappiness()
    {
        Load("scene1");
        string log = Type("drag BoomNode ZonNode N7 BoomNode", "wait 0.1");
        Assert.Contains("Happiness Change: 1", log);
        Assert.Equal(1, Sound.happiness);
        // This area contains BoomNode, yet usedBoom stays false; the Boom and Wolk area in
        // RuleTests does set it.
        Assert.False(One<Events>().usedBoom);
    }

    [Fact]
    public void Audio_SoundscapeFollowsTheSkyMusicTheHappinessAndOneShotsEnd()
    {
        Load("scene1");
        // Before any area exists, the first cloud ambience is loud and the second is nearly
        // silent.
        Type("wait 2");
        Assert.True(Volume("AmbientSoundBasedonClouds0") > 0.9f && Volume("AmbientSoundBasedonClouds1") < 0.2f);
        Type("drag BloemenNode N1 N3 BloemenNode");
        Assert.True(Exists("OneShotUIDrop"));
        // After two seconds the music band has moved to BackgroundMusic2 and the one-shot object
        // has ended.
        Type("wait 2");
        Assert.True(Volume("BackgroundMusic2") > 0.9f && Volume("BackgroundMusic1") < 0.2f);
        Assert.False(Exists("OneShotUIDrop"));
        Load("tutorial1");
        // Loading tutorial1 leaves the AudioListener disabled.
        Assert.False(One<AudioListener>().enabled);
    }

    [Fact]
    public void Boom_GrowsWithSunAndFallsWithFish()
    {
        Load("scene1");
        // The tree and sun area scales the tree to 1.25 and moves it to x = -10.
        Type("drag BoomNode ZonNode N7 BoomNode", "wait 0.1");
        Transform tree = One<Boom>().transform;
        Assert.Equal(1.25f, tree.localScale.x, 3);
        Assert.Equal(-10f, tree.position.x, 3);
        // A later fish area sets the herfst flag and swaps in the GevallenBoom sprite.
        Type("drag BoomNode VissenNode N3 BoomNode", "wait 2");
        Assert.True(tree.GetComponent<Animator>().GetBool("herfst"));
        Assert.Equal("GevallenBoom", tree.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void Wolk_GrowsClouds_StrikesTheTree_ThenStormsWithTheSun()
    {
        Load("scene1");
        Type("drag WolkNode N2 N4 WolkNode", "wait 2");
        Wolk cloud = One<Wolk>();
        Assert.Equal(1.2f, cloud.transform.localScale.x, 3);
        Assert.Equal(Wolk.lucht.bewolkt, cloud.Luchtstate);
        Assert.Equal("BewolkteLucht", Sprite("Lucht").sprite.name);
        Assert.True(Volume("AmbientSoundBasedonClouds1") > 0.9f);
        // Linking the tree and the cloud keeps the sky bewolkt and shows the bolt. Adding the sun
        // to the same area turns the sky to storm.
        Type("drag BoomNode WolkNode N3 BoomNode", "wait 0.1");
        Assert.Equal(Wolk.lucht.bewolkt, cloud.Luchtstate);
        Assert.True(Sprite("BoomBliksem").enabled);
        Type("drag BoomNode ZonNode WolkNode BoomNode", "wait 0.1");
        Assert.Equal(Wolk.lucht.storm, cloud.Luchtstate);
        Type("drag WolkNode BloemenNode N2", "wait 0.1");
        // Exactly two of the four Bloemblaadjes systems play after the cloud and flower drag.
        Assert.Equal(2, Enumerable.Range(0, 4).Count(i => Get<ParticleSystem>("Bloemblaadjes" + i).isPlaying));
    }

    [Fact]
    public void Bloem_ShowsOneFlowerPerIntensity_AndAllThroughTheCombinedEvent()
    {
        Load("scene1");
        // One area of intensity 1 shows only the first LandBloem.
        Type("drag BloemenNode N2 N3 BloemenNode");
        Assert.True(Sprite("LandBloem0").enabled);
        Assert.False(Sprite("LandBloem1").enabled);
        Assert.True(One<Bloem>().Bloemen.GetBool("bloeien"));
        // The combined tree, sun and flower area also enables the second and third LandBloem.
        Type("drag BoomNode ZonNode BloemenNode BoomNode");
        Assert.True(Sprite("LandBloem1").enabled && Sprite("LandBloem2").enabled);
    }

    [Fact]
    public void Vissen_TreeFishAndFlowersPlantTheLilies()
    {
        Load("scene1");
        Type("drag BoomNode VissenNode BloemenNode BoomNode");
        Assert.True(Sprite("Lelie0").enabled && Sprite("Lelie2").enabled);
    }

    [Fact]
    public void BloemTutorial_AllThreeIntensitiesReached()
    {
        Load("tutorial3");
        // After two areas, extra[2] has paddestoelen set, but not every intensity has been reached
        // yet.
        Type("drag BloemenNode N2 N3 BloemenNode", "drag BloemenNode N3 N6 BloemenNode");
        Animator[] extra = One<BloemTutorial>().ExtraBloemen;
        Assert.True(extra[2].GetBool("paddestoelen"));
        Assert.False(One<BloemTutorial>().allintensitiesreached);
        // The third area completes the set, so extra[3] blooms and extra[2] clears paddestoelen.
        Type("drag BloemenNode N1 N3 BloemenNode");
        Assert.True(One<BloemTutorial>().allintensitiesreached);
        Assert.True(extra[3].GetBool("bloeien"));
        Assert.False(extra[2].GetBool("paddestoelen"));
    }

    [Fact]
    public void Win_TutorialGoesOnAfterItsPause_MainDarkensAndShowsTheText()
    {
        Load("tutorial1");
        // The tutorial is still shown 2.5 s after winning and has moved on 3.1 s after. The scene
        // change therefore falls between those two times.
        Type("drag BloemenNode N2 N3 BloemenNode", "drag N5 N1 N7", "wait 2.5");
        Assert.Equal("tutorial1", SceneManager.GetActiveScene().name);
        Type("wait 0.6");
        Assert.Equal("tutorial2", SceneManager.GetActiveScene().name);
        Load("scene1");
        // In the main scene a win removes N5, darkens Donker to alpha 0.6 and shows the text
        // image.
        Type("drag BoomNode WolkNode BloemenNode BoomNode", "drag N5 N1 N7", "wait 1");
        Assert.Null(Find("N5"));
        Assert.Equal(0.6f, Get<Image>("Donker").color.a, 3);
        Assert.True(Get<Image>("BezintEerGeBegint").enabled);
    }

    [Fact]
    public void Menu_SwitchesScreensAndStartsTheFirstLevel()
    {
        Load("menu");
        Type("click Screen1 NextScreen");
        Assert.Null(Find("Screen1"));
        // The start click swaps the button to the Laden sprite. The fade is partly visible after
        // 0.3 s, and tutorial1 is active after 0.5 s.
        Type("click Screen2 PrevScreen", "click Screen1 NextScreen", "click StartButton StartGame");
        Assert.Equal("Laden", Get<Image>("StartButton").sprite.name);
        Type("wait 0.3");
        Assert.True(Get<Image>("Fade").color.a > 0.2f);
        Type("wait 0.2");
        Assert.Equal("tutorial1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Reset_ReloadsTheLevelOrGoesBackToTheMenu()
    {
        Load("scene1");
        // ReloadScene keeps the same scene but clears every connection.
        Type("drag BoomNode N3 N4", "click ResetButton ReloadScene", "wait 0.1");
        Assert.Equal("scene1", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Nodes.NodesWithAConnection());
        Type("click ResetButton ResettheGame");
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void NodeDisplay_ColoursGraphicsScaleAndHiding()
    {
        Load("scene1");
        NodeGraphic graphic = Node("BloemenNode").GetGraphicNode();
        Assert.Equal("NodeGraphic7", graphic.GetComponent<Image>().sprite.name);
        Assert.Equal(40 * 1280 / 739f, graphic.GetComponent<RectTransform>().sizeDelta.x, 2);
        Assert.Equal("NodeElement", Get<Renderer>("BloemenNode").material.name);
        // Pressing on BloemenNode turns it Blue. ToggleHide then hides the node and the line
        // parent from Find, and a second ToggleHide restores the material and the graphic.
        Type("down 890 210");
        Assert.Equal("Blue", Get<Renderer>("BloemenNode").material.name);
        Type("up 890 210", "click NodeManager ToggleHide");
        Assert.Null(Find("BloemenNode"));
        Assert.Null(Find("UILineParent"));
        Type("click NodeManager ToggleHide");
        Assert.Equal("NodeElement", Get<Renderer>("BloemenNode").material.name);
        Assert.True(graphic.gameObject.activeSelf);
    }

    [Fact]
    public void Fades_SpriteCrossfade_FireFadeOut()
    {
        Load("scene1");
        // While the tree sprite is changing, a BoomChangeSprite copy exists and the tree is partly
        // transparent. A second later the copy is gone and the alpha is back at 1.
        Type("drag BoomNode N3 N4 BoomNode", "wait 0.5");
        Assert.True(Exists("BoomChangeSprite"));
        Assert.True(Sprite("Boom").color.a < 1);
        Type("wait 1");
        Assert.False(Exists("BoomChangeSprite"));
        Assert.Equal(1, Sprite("Boom").color.a);
        Load("scene1");
        // A fire from the tree and cloud area is fully opaque at first, fades after another 1.5 s,
        // and is disabled after a further 1.5 s.
        Type("drag BoomNode WolkNode N3 BoomNode", "wait 2");
        Assert.True(Sprite("Vuur1").enabled && Sprite("Vuur1").color.a == 1);
        Type("wait 1.5");
        Assert.True(Sprite("Vuur1").color.a < 1);
        Type("wait 1.5");
        Assert.False(Sprite("Vuur1").enabled);
    }

    [Fact]
    public void CameraScript_SwaysWithinItsLimit()
    {
        Load("scene1");
        Transform camera = Find("Main Camera").transform;
        var angles = new System.Collections.Generic.List<float>();
        // Thirty frames of 0.03 s each are sampled. Every angle must stay under the 0.3 limit
        // (with a small tolerance), and the spread must exceed 0.01 so the camera really moves.
        for (int frame = 0; frame < 30; frame++)
        {
            Type("wait 0.03");
            angles.Add(Quaternion.Angle(Quaternion.identity, camera.rotation));
        }
        Assert.All(angles, a => Assert.True(a < 0.3001f));
        Assert.True(angles.Max() - angles.Min() > 0.01f);
    }

    [Fact]
    public void Frog_LooksAtThePointerAndCroaksWhenTouched()
    {
        Load("scene1");
        // The Kikker sprite follows the pointer's position. Releasing the pointer there plays the
        // croak one-shot.
        Type("down 900 60");
        Assert.Equal("KikkerRechts", Sprite("Kikker").sprite.name);
        Type("move 345 30");
        Assert.Equal("KikkerMidden", Sprite("Kikker").sprite.name);
        Type("up 345 30");
        Assert.True(Exists("OneShotKikker"));
    }

    [Fact]
    public void HierarchyBottom_KeepsTheOverlayLast()
    {
        Load("scene1");
        Transform overlay = Find("Donker").transform;
        // The overlay's sibling index equals the number of transforms sharing its parent minus
        // one, so it is the last child.
        Assert.Equal(UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.parent == overlay.parent) - 1, overlay.GetSiblingIndex());
    }
}
