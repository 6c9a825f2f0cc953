/*
 * Checks the reusable toolkit through the example's demo scenes and through components added to
 * new GameObjects. It covers the state machines, the draggable, sortable and item lists, scroll
 * limiting, timers, randomizers, ObdetixTools, circle points, random box points, the singleton
 * base, trigger forwarding and mesh renderer removal. Scene tests drive typed input and read the
 * log caught by the base class. Time advances through wait or Host.Frame.
 */
using System.Collections.Generic;
using System.Linq;
using ColorRandomizerNamespace;
using ObjectRandomization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ToolkitTests : EngineTest
{
    /// <summary>
    /// An empty subclass that gives the generic singleton base a type of its own to test.
    /// </summary>
    public class TestSingleton : MonoBehaviourSingleton<TestSingleton> { }

    [Fact]
    public void StateMachineSwitchesOnSpaceAndTimesBack()
    {
        Run("scene StateMachine", "key Space", "key I");
        Assert.Contains("Exiting State A going to StateB\nEntering State B from StateA\nFalse\n", m_log.ToString().Replace("\r", ""));

        StateMachine stateMachine = Find<StateMachine>("StateMachine");
        stateMachine.SetState("Missing");
        Assert.Contains("State 'Missing' was not found", m_log.ToString());
        Assert.True(stateMachine.IsCurrentState(TestState.StateB));

        Run("wait 5", "key I");
        Assert.EndsWith("Entering State A from StateB\nTrue\n", m_log.ToString().Replace("\r", ""));
    }

    [Fact]
    public void MonoBehaviourStateMachineEnablesOnlyTheCurrentState()
    {
        // Only the component of the current state is enabled, and Escape swaps which one that is.
        Run("scene MBStateMachine", "key Space");
        MonoBehaviourStateMachine stateMachine = Find<MonoBehaviourStateMachine>("MBStateMachine");
        Assert.True(stateMachine.IsCurrentState(MBTestState.MBStateB));
        Assert.False(stateMachine.GetComponent<MBStateA>().enabled);
        Assert.True(stateMachine.GetComponent<MBStateB>().enabled);

        Run("key Escape", "key I");
        Assert.True(stateMachine.GetComponent<MBStateA>().enabled);
        Assert.False(stateMachine.GetComponent<MBStateB>().enabled);
        Assert.EndsWith("True\n", m_log.ToString().Replace("\r", ""));
    }

    [Fact]
    public void DraggingAnObjectOntoAnotherSlotSwapsThemAndTheEdgeScrolls()
    {
        // Slots of 60 from the top of a 200 high view at y 400; the drag handle is at x 310.
        Run("scene Lists");
        DraggableObjectsList list = Find<DraggableObjectsList>("DraggableObjectsList");
        DraggableObject[] before = list.DraggableObjects.ToArray();

        // Rows are 60 high from y 400. So y 370 is slot 0, since (400 - 370) / 60 = 0.5, and y 250
        // is slot 2 (2.5). While dragging, object 2 is previewed in slot 0's object space.
        Run("press 310 370", "move 310 250");
        Assert.Contains("Preview start 0 2", m_log.ToString());
        Assert.Same(before[2].transform.parent, list.DraggableObjectSlots[0].objectSpace);
        // Release ends the preview and swaps objects 0 and 2, and the moved object's AssignedSlot
        // follows it. Repeating the drag swaps them back.
        Run("release 310 250");
        Assert.Contains("Preview end 0 2\nSwap 0 2", m_log.ToString().Replace("\r", ""));
        Assert.Equal(new[] { before[2], before[1], before[0], before[3], before[4] }, list.DraggableObjects);
        Assert.Same(list.DraggableObjectSlots[2], before[0].AssignedSlot);

        // With no one listening the swap still happens.
        list.eventSwap = null;
        Run("press 310 370", "move 310 250", "release 310 250");
        Assert.Equal(before, list.DraggableObjects);

        // y 210 is 10 above the view's bottom at 200, so holding there scrolls the view down from
        // the top.
        Run("press 310 370", "move 310 210", "wait 0.05");
        Assert.True(list.scrollRect.verticalNormalizedPosition < 1);
    }

    static string[] SortedLabels()
    {
        // Labels ordered top to bottom by world y, taking each element's first TMP_Text.
        return Object.FindObjectsOfType<SortableListElement>().OrderBy(e => -e.transform.position.y)
            .Select(e => e.transform.GetComponentsInChildren<TMP_Text>()[0].text).ToArray();
    }

    [Fact]
    public void SortableListShiftsTheOthersAndPutsAllBackOutsideASlot()
    {
        // Slots of 50 from y 425 at x 600.
        Run("scene Lists", "press 600 400", "move 600 300", "move 600 250", "release 600 250");
        Assert.Contains("Sortable swap 0 3\nSortable swap 0 1\nSortable swap 1 2\n", m_log.ToString().Replace("\r", ""));
        Assert.Equal(new[] { "Element 1", "Element 2", "Element 3", "Element 0", "Element 4" }, SortedLabels());

        // Dropped at 100 100, outside every slot, all elements return to their places.
        Run("press 600 400", "move 600 300", "move 100 100", "release 100 100");
        Assert.Equal(new[] { "Element 1", "Element 2", "Element 3", "Element 0", "Element 4" }, SortedLabels());

        // Without a listener the same drag still sorts, now moving Element 1 from the top to slot
        // 3.
        Find<SortableList>("SortableList").eventElementsSwapped = null;
        Run("press 600 400", "move 600 300", "move 600 250", "release 600 250");
        Assert.Equal(new[] { "Element 2", "Element 3", "Element 0", "Element 1", "Element 4" }, SortedLabels());
    }

    [Fact]
    public void SetItemCountMakesReusesAndHides()
    {
        Run("scene Lists");
        UIItemList itemList = Find<UIItemList>("UIItemList");
        GameObject[] three = itemList.m_items.ToArray();

        // Growing to 5 keeps the scene's three items first and adds two new ones. Shrinking to 2
        // deactivates the rest instead of destroying them.
        GameObject[] five = itemList.SetItemCount(5);
        Assert.Equal(three, five.Take(3));
        Assert.Equal(5, five.Distinct().Count());
        itemList.SetItemCount(2);
        Assert.Equal(5, itemList.m_items.Count);
        Assert.Equal(new[] { true, true, false, false, false }, itemList.m_items.Select(i => i.activeSelf));
    }

    [Fact]
    public void ScrollRectDisablerScrollsOnlyWhileTheContentIsTaller()
    {
        Run("scene Lists");
        ScrollRect scrollRect = Find<ScrollRect>("ScrollView");
        Assert.True(scrollRect.enabled);

        ((RectTransform)scrollRect.transform).sizeDelta = new Vector2(300, 400);
        Find<ScrollRectDisabler>("DraggableObjectsList").UpdateScrollingAllowed();
        Host.Frame();
        Assert.False(scrollRect.enabled);
        Assert.Equal(0, scrollRect.verticalNormalizedPosition);
    }

    [Fact]
    public void TimerCountsDownAndCallsBackOnce()
    {
        Timer timer = new GameObject("Timer").AddComponent<Timer>();
        timer.m_intervalTime = 0.5f;
        int calls = 0;
        timer.eventTimeUp += () => calls++;

        // With a 0.5 s interval, about 0.25 s is left after a quarter second. By 0.75 s the
        // callback has run exactly once and the timer has stopped at 0.
        timer.StartTimer();
        Run("wait 0.25");
        Assert.True(timer.TimeIsRunning);
        Assert.InRange(timer.TimeLeft, 0.2f, 0.3f);
        Run("wait 0.5");
        Assert.Equal(1, calls);
        Assert.False(timer.TimeIsRunning);
        Assert.Equal(0, timer.TimeLeft);

        // AddTime and Play restart the stopped timer: 0.3 s less the 0.1 s waited leaves about 0.2
        // s.
        timer.AddTime(0.3f);
        timer.Play();
        Run("wait 0.1");
        Assert.InRange(timer.TimeLeft, 0.15f, 0.25f);
    }

    [Fact]
    public void CreateTimerCallsBackOnceAndRemovesItsObject()
    {
        int calls = 0;
        // The timer fires between 0.4 and 0.6 s and then destroys its object, so the timer
        // converts to false.
        Timer timer = Timer.CreateTimer(0.5f, () => calls++);
        Run("wait 0.4");
        Assert.Equal(0, calls);
        Run("wait 0.2");
        Assert.Equal(1, calls);
        Assert.False(timer);
    }

    [Fact]
    public void RandomObjectPicksByWeighting()
    {
        AudioClip light = new AudioClip(), heavy = new AudioClip(), never = new AudioClip();
        ObjectRandomizer randomizer = new GameObject("Sounds").AddComponent<ObjectRandomizer>();
        randomizer.objects = new List<ObjectInfo>
        {
            new ObjectInfo { obj = light, weighting = 1 },
            new ObjectInfo { obj = never, weighting = 0 },
            new ObjectInfo { obj = heavy, weighting = 3 },
        };

        // Over 4000 picks the zero-weighted clip never appears, and weights of 3 to 1 give about
        // 3000 heavy picks to 1000 light ones.
        Object[] picks = Enumerable.Range(0, 4000).Select(i => randomizer.RandomObject()).ToArray();
        Assert.DoesNotContain(never, picks);
        Assert.InRange(picks.Count(p => p == heavy) / (float)picks.Count(p => p == light), 2.5f, 3.5f);
    }

    [Fact]
    public void RandomColorIsOneOfThePalette()
    {
        Color[] colors = { Color.white, Color.clear, new Color(1, 0, 0) };
        ColorRandomizer randomizer = new GameObject("Colors").AddComponent<ColorRandomizer>();
        randomizer.palette = new ColorRandomizerPalette { colors = colors };

        // All thirty picks come from the palette, and more than one distinct colour among them
        // shows the pick is not fixed.
        Color[] picks = Enumerable.Range(0, 30).Select(i => randomizer.RandomColor()).ToArray();
        Assert.All(picks, c => Assert.Contains(c, colors));
        Assert.True(picks.Distinct().Count() > 1);
    }

    [Fact]
    public void ObdetixToolsLogFindTheClosestMeasureAndGround()
    {
        ObdetixTools.LogArray(new[] { 1, 2 });
        ObdetixTools.LogList(new List<string>());
        // LogArray logs each element on its own line. LogList on an empty list logs one count line
        // naming System.String[].
        Assert.Equal("1\n2\nArray System.String[] has 0 elements\n", m_log.ToString().Replace("\r", ""));

        Transform[] transforms = { new GameObject("A").transform, new GameObject("B").transform, new GameObject("C").transform };
        transforms[1].position = transforms[2].position = new Vector3(5, 0, 0);
        // B and C tie at distance 1 from (4, 0, 0), and the earlier one in the list is returned.
        // An empty list gives null.
        Assert.Same(transforms[1], ObdetixTools.FindClosestTransform(transforms.ToList(), new Vector3(4, 0, 0)));
        Assert.Null(ObdetixTools.FindClosestTransform(new List<Transform>(), Vector3.zero));

        RectTransform rect = (RectTransform)new GameObject("Rect", typeof(RectTransform)).transform;
        rect.position = new Vector3(60, 50);
        rect.sizeDelta = new Vector2(100, 60);
        // The rectangle is centred on the position: 60 - 100 / 2 = 10 and 50 - 60 / 2 = 20.
        Assert.Equal(new Rect(10, 20, 100, 60), ObdetixTools.RectTransformToScreenSpace(rect));

        BoxCollider ground = new GameObject("Ground").AddComponent<BoxCollider>();
        ground.size = new Vector3(10, 1, 10);
        ground.gameObject.layer = 8;
        Transform grounded = new GameObject("Grounded").transform;
        grounded.position = new Vector3(1, 3, 1);
        // The 1-high ground box at the origin has its top at y 0.5. A mask without layer 8 misses
        // it, returns false and leaves y at 3. The layer 8 mask moves the transform onto the top.
        Assert.False(ObdetixTools.GroundTransform(grounded, 1 << 9, 1f, 100f));
        Assert.Equal(3, grounded.position.y);
        Assert.True(ObdetixTools.GroundTransform(grounded, 1 << 8, 1f, 100f));
        Assert.Equal(0.5f, grounded.position.y);
        grounded.position = new Vector3(1, 3, 1);
        // The overload without mask or distances also grounds it from y 3.
        Assert.True(ObdetixTools.GroundTransform(grounded));
        Assert.Equal(0.5f, grounded.position.y);
    }

    [Fact]
    public void CalcCirclePointsStartsAtTheStepBeforeTheTop()
    {
        // Four points of radius 1 around (10, 0) begin at (9, 0) and pass through (10, -1).
        // Rounding to four places absorbs floating error, and zero points give an empty array.
        Vector2[] points = MathHelper.CalcCirclePoints(4, 1, new Vector2(10, 0));
        float[][] expected = { new[] { 9f, 0f }, new[] { 10f, -1f }, new[] { 11f, 0f }, new[] { 10f, 1f } };
        Assert.Equal(expected, points.Select(p => new[] { (float)System.Math.Round(p.x, 4), (float)System.Math.Round(p.y, 4) }));
        Assert.Empty(MathHelper.CalcCirclePoints(0, 1, new Vector2(0, 0)));
    }

    [Fact]
    public void RandomPointStaysInTheBox()
    {
        BoxCollider box = new GameObject("Box").AddComponent<BoxCollider>();
        box.transform.position = new Vector3(10, 0, 0);
        box.size = new Vector3(2, 4, 6);
        RandomPointInBoxCollider random = box.gameObject.AddComponent<RandomPointInBoxCollider>();

        Vector3[] points = Enumerable.Range(0, 50).Select(i => random.RandomPoint()).ToArray();
        // A box of size (2, 4, 6) at (10, 0, 0) spans x 9 to 11, y -2 to 2 and z -3 to 3.
        Assert.All(points, p => Assert.True(p.x >= 9 && p.x <= 11 && p.y >= -2 && p.y <= 2 && p.z >= -3 && p.z <= 3));
        Assert.True(points.Select(p => p.z).Distinct().Count() > 1);
    }

    [Fact]
    public void SingletonInstanceIsTheOneInTheSceneOrANewOne()
    {
        TestSingleton inScene = new GameObject("Existing").AddComponent<TestSingleton>();
        // instance returns the object already in the scene. Once that object is destroyed and a
        // frame has passed, instance makes a new object named after the type's full name and keeps
        // returning it.
        Assert.Same(inScene, TestSingleton.instance);

        Object.Destroy(inScene.gameObject);
        Host.Frame();
        TestSingleton made = TestSingleton.instance;
        Assert.Equal(typeof(TestSingleton).ToString(), made.name);
        Assert.Same(made, TestSingleton.instance);
    }

    [Fact]
    public void TriggerEventListenerPassesOnEachEnter()
    {
        TriggerEventListener listener = new GameObject("Zone").AddComponent<TriggerEventListener>();
        listener.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        BoxCollider ball = new GameObject("Ball").AddComponent<BoxCollider>();
        ball.transform.position = new Vector3(5, 0, 0);
        List<Collider> entered = new List<Collider>();
        listener.triggerEvent = collider => entered.Add(collider);

        // At x 5 the ball is outside the zone. Moved inside, it stays for two frames, yet only one
        // enter is recorded.
        Host.Frame();
        Assert.Empty(entered);
        ball.transform.position = Vector3.zero;
        Host.Frame();
        Host.Frame();
        Assert.Equal(new Collider[] { ball }, entered);
    }

    [Fact]
    public void RemoveMeshRendererRemovesItOnWaking()
    {
        GameObject marker = new GameObject("Marker", typeof(MeshRenderer), typeof(RemoveMeshRenderer));
        // One frame wakes the component, which removes the MeshRenderer beside it.
        Host.Frame();
        Assert.Null(marker.GetComponent<MeshRenderer>());
    }
}
