/*
 * Tests the rules behind the jobs: the polygon area formula, the inclusive intensity limits, which
 * single event an area raises, the used and dead flags, link bookkeeping, node colours, the
 * backtracking conditions, the sprite table, clamping of happiness and its music band, volume
 * fades and input source selection. Like JobTests, most tests load scene1 through Play, change a
 * field or type a drag, then check the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void AreaFormula_IsTwiceTheAreaSignedByWinding()
    {
        Vector3[] square = { new Vector3(0, 0), new Vector3(1, 0), new Vector3(1, 1), new Vector3(0, 1) };
        // A unit square listed counterclockwise gives 2, twice its area. The reversed order gives
        // -2, and a single point gives 0.
        Assert.Equal(2, Control.CalcAreaConvexIrregularPolygon(square));
        Assert.Equal(-2, Control.CalcAreaConvexIrregularPolygon(square.Reverse().ToArray()));
        Assert.Equal(0, Control.CalcAreaConvexIrregularPolygon(new[] { new Vector3(3, 4) }));
    }

    [Theory]
    [InlineData(22500, 30000, 2)]
    [InlineData(22501, 30000, 1)]
    [InlineData(10000, 22500, 3)]
    [InlineData(10000, 22501, 2)]
    public void IntensityLimits_AtAndAroundBothBoundaries(int first, int second, int intensity)
    {
        Load("scene1");
        Control.GetSingle().intensitylimits = new[] { first, second };
        Assert.Contains("It has intensity: " + intensity, Type("drag BloemenNode N2 N3 BloemenNode"));
    }

    [Theory]
    [InlineData("BoomNode WolkNode BloemenNode BoomNode", "BoomWolkBloemen")]
    [InlineData("BoomNode ZonNode N7 BoomNode", "BoomZon")]
    [InlineData("BoomNode VissenNode BloemenNode BoomNode", "BoomVissenBloemen")]
    [InlineData("BloemenNode N2 N3 BloemenNode", "OnlyBloem")]
    [InlineData("N5 N1 N7 N5", null)]
    public void Events_AnAreaRaisesExactlyItsOneEvent(string drag, string expected)
    {
        Load("scene1");
        Events events = One<Events>();
        var raised = new List<string>();
        // Reflection adds a recorder to every public ElemEvent field. Delegate.Combine keeps the
        // handlers already there, and raised lists the field names in the order they fire.
        foreach (var field in typeof(Events).GetFields().Where(f => f.FieldType == typeof(ElemEvent)))
        {
            field.SetValue(events, Delegate.Combine((Delegate)field.GetValue(events), (ElemEvent)(i => raised.Add(field.Name))));
        }
        Type("drag " + drag);
        Assert.Equal(expected == null ? new string[0] : new[] { expected }, raised);
        // A loop of plain nodes raises no event and leaves happiness at 0.
        if (expected == null)
        {
            Assert.Equal(0, Sound.happiness);
        }
    }

    [Fact]
    public void Areas_FindATriangleWhoseCornersHaveOtherLinesBetweenItsSides()
    {
        Load("scene1");
        // Each corner already has a link to another node, and the triangle is still found. It gets
        // intensity 3, and all three corners are marked used.
        Type("drag N1 N5", "drag N6 N2", "drag N3 N4");
        string log = Type("drag N1 N3 N6 N1");
        Assert.Contains("It has intensity: 3", log);
        Assert.True(new[] { "N1", "N3", "N6" }.All(n => Node(n).GetGraphicNode().used));
    }

    [Fact]
    public void UsedFlags_AllElementsOnlyOnceBoomWolkAndBloemenAreUsed()
    {
        Load("scene1");
        Events events = One<Events>();
        Type("drag BoomNode WolkNode N3 BoomNode");
        Assert.True(events.usedBoom && events.usedWolk);
        // Boom and Wolk alone do not make UsedAllElements true; adding a Bloemen area does.
        Assert.False(events.UsedAllElements());
        Type("drag BloemenNode N2 N6 BloemenNode");
        Assert.True(events.UsedAllElements());
    }

    [Fact]
    public void NodeManager_RefusesSelfAndRepeatedLinksAndCountsConnectedNodes()
    {
        Load("scene1");
        Node a = Node("N1"), b = Node("N2");
        // A self link is refused. A link repeated in reverse counts once, and both of its ends
        // count as connected.
        Nodes.SetConnection(a, a);
        Assert.Equal(0, Nodes.NodeConnections(a));
        Nodes.SetConnection(a, b);
        Nodes.SetConnection(b, a);
        Assert.Equal(1, Nodes.NodeConnections(a));
        Assert.Equal(new[] { b }, Nodes.ConnectedNodes(a));
        Assert.Equal(2, Nodes.NodesWithAConnection());
    }

    [Fact]
    public void Node_ColourIsHoverThenActivatedThenOwn_AndDeactivationWaitsForConnections()
    {
        Load("scene1");
        Type("drag N5 N1 N7");
        // N1 keeps its connections from the drag, so Activate(false) leaves it Blue. N3 has none,
        // so its colour follows activation, hover and toggling.
        Node("N1").Activate(false);
        Assert.Equal("Blue", Get<Renderer>("N1").material.name);
        Node("N3").Activate(true);
        Assert.Equal("Blue", Get<Renderer>("N3").material.name);
        Node("N3").Toggle();
        Assert.Equal("NodeNeutral", Get<Renderer>("N3").material.name);
        Node("N3").Hover(true);
        Node("N3").Toggle();
        Assert.Equal("Green", Get<Renderer>("N3").material.name);
        Node("N3").Toggle();
        Assert.Equal("NodeNeutral", Get<Renderer>("N3").material.name);
    }

    [Theory]
    [InlineData("move 605 660")]
    [InlineData("move 592.5 630")]
    public void Backtrack_NeedsTheWayBackAndTheNearness(string offTheLine)
    {
        Load("scene1");
        Type("down 640 360", "move 640 200", "move 640 60", "move 615 360", "move 590 660", offTheLine, "up 600 600");
        Assert.True(Linked("N3", "N4"));
    }

    [Fact]
    public void Drag_OverOneNodeIsDiscarded()
    {
        Load("scene1");
        // A drag over one node leaves no link, no Line, no UILineRenderer and the node's own
        // material.
        Type("drag BoomNode", "wait 0.1");
        Assert.Equal(0, Nodes.NodesWithAConnection());
        Assert.Null(One<Line>());
        Assert.Null(One<UILineRenderer>());
        Assert.Equal("NodeElement", Get<Renderer>("BoomNode").material.name);
    }

    [Fact]
    public void Drag_SkipsADeadNode()
    {
        Load("scene1");
        // After 3.5 s BoomNode is dead and shows NodeGraphic0. A drag through it skips it, so N4
        // links straight to N3.
        Type("drag BoomNode WolkNode N3 BoomNode", "wait 3.5");
        Assert.True(Node("BoomNode").GetDead());
        Assert.Equal("NodeGraphic0", Node("BoomNode").GetGraphicNode().GetComponent<Image>().sprite.name);
        Type("drag N4 BoomNode N3");
        Assert.True(Linked("N4", "N3"));
        Assert.False(Linked("N4", "BoomNode"));
    }

    [Fact]
    public void NodeGraphic_SpriteByTypeUsedAndDead()
    {
        Load("scene1");
        NodeGraphic graphic = Node("N1").GetGraphicNode();
        // For type t, the sprite is 2t+1 when unused and 2t+2 when used; for example, type 2 used
        // gives 6. The dead case, tried with type 2 used, gives 0.
        var cases = new (int type, bool used, bool dead, int sprite)[]
        {
            (0, false, false, 1), (0, true, false, 2), (1, false, false, 3), (1, true, false, 4),
            (2, false, false, 5), (2, true, false, 6), (3, false, false, 7), (3, true, false, 8), (2, true, true, 0),
        };
        foreach (var c in cases)
        {
            graphic.neutraalboomwolkbloem = c.type;
            graphic.used = c.used;
            graphic.dead = c.dead;
            graphic.UpdateGraphic();
            Assert.Equal("NodeGraphic" + c.sprite, graphic.GetComponent<Image>().sprite.name);
        }
    }

    [Theory]
    [InlineData(10, 4, 2)]
    [InlineData(-10, -2, 0)]
    [InlineData(0, 0, 1)]
    [InlineData(2, 2, 2)]
    public void Audio_ClampsHappinessAndPicksItsBand(float happiness, float clamped, int band)
    {
        Load("scene1");
        Sound.happiness = happiness;
        Type("wait 0.03");
        Assert.Equal(clamped, Sound.happiness);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(i == band ? 1 : 0, Get<AudioSourceControl>("BackgroundMusic" + i).goalvolume);
        }
    }

    [Fact]
    public void AudioSourceControl_FadesTowardItsGoal()
    {
        Load("scene1");
        AudioSourceControl control = Get<AudioSourceControl>("Specht");
        AudioSource source = control.GetComponent<AudioSource>();
        source.volume = 1;
        control.volumedrop = 0.5f;
        Type("wait 0.03");
        Assert.Equal(0.5f, source.volume, 3);
        control.goalvolume = 1;
        control.volumegain = 2;
        Type("wait 0.03");
        Assert.Equal(1, source.volume, 3);
    }

    [Fact]
    public void TouchInput_ReadsOnlyTheSourceItsPathIsSetFor()
    {
        Load("scene1");
        Type("touch on");
        // ForceMouse with touch on, and touch off without ForceMouse, both leave the drag unread,
        // so no links form.
        One<Events>().GetComponent<TouchInput>().ForceMouse = true;
        Type("drag N5 N1 N7");
        Assert.Equal(0, Nodes.NodesWithAConnection());
        Type("touch off");
        One<Events>().GetComponent<TouchInput>().ForceMouse = false;
        Type("drag N5 N1 N7");
        Assert.Equal(0, Nodes.NodesWithAConnection());
    }

    [Fact]
    public void Win_TutorialWaitsForEnoughConnectedNodes()
    {
        Load("tutorial1");
        // One area and a 4 s wait are not enough to leave tutorial1, unlike the win test, which
        // also drags N5 N1 N7.
        Type("drag BloemenNode N2 N3 BloemenNode", "wait 4");
        Assert.Equal("tutorial1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Reactions_LitFiresOnly_EveryBoltOpaque_CopyAtScaleOne_CameraStaysInItsSwing_FrogRightBelow()
    {
        Load("scene1");
        // With N8 as the third corner, only Vuur0 is lit.
        Type("drag BoomNode WolkNode N8 BoomNode", "wait 0.4");
        Assert.True(Sprite("Vuur0").enabled);
        Assert.False(Sprite("Vuur1").enabled || Sprite("Vuur2").enabled);
        Type("wait 2", "drag BoomNode WolkNode N4 BoomNode");
        Assert.True(Sprite("BoomBliksem").enabled && Sprite("BoomBliksem").color.a == 1);
        Load("scene1");
        Type("drag BoomNode ZonNode N4 BoomNode", "drag BoomNode N3 N2 BoomNode", "wait 0.5");
        Assert.Equal(Vector3.one.ToString(), Find("BoomChangeSprite").transform.localScale.ToString());
        // This waits until the fractional part of Time.time reaches 0.6; for example, at 3.2 it
        // waits (1.6 - 0.2) % 1 = 0.4, to 3.6. Invariant formatting keeps the decimal point a dot.
        // After the reload and one frame, the camera is at its 0.3 swing limit.
        Type(FormattableString.Invariant($"wait {(1.6 - Time.time % 1) % 1}"), "load scene1", "wait 0.0333");
        Assert.InRange(Quaternion.Angle(Quaternion.identity, Find("Main Camera").transform.rotation), 0.29f, 0.3001f);
        // A press at this point, low and to the right, shows KikkerRechts.
        Type("down 700 20");
        Assert.Equal("KikkerRechts", Sprite("Kikker").sprite.name);
        Type("up 700 20");
    }
}
