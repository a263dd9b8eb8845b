/*
 * Tests scripts that are run directly in the booted engine rather than through the game's screens.
 * Scripted leaves drive the sequence, selector, parallel and loop nodes, and other tests check
 * enum wrapping, offscreen render sets, frame-rate smoothing, timed deletion, the orbit camera and
 * the suspension. Game.Frames advances time frame by frame, while Host.RunFrame, SetAxis and
 * SetButton feed in a given frame time and input.
 */
using System.Collections.Generic;
using System.Linq;
using Common.BehaviourTrees;
using Mechanic;
using Player;
using UnityEngine;
using Xunit;

// Scripts the game flow does not reach, each run directly in the booted engine.
public class StandaloneTests
{
    // A leaf that plays back the statuses it is given, the last one for good, counting its ticks.
    class Leaf : Node
    {
        readonly Queue<Status> plays;
        public int ticks;
        public Leaf(params Status[] s) { plays = new Queue<Status>(s); }
        /// <summary>
        /// The last status is never dequeued, so the leaf repeats it forever. Leaf(R, F) gives R,
        /// then F on every later tick.
        /// </summary>
        public override void Update() { ticks++; status = plays.Count > 1 ? plays.Dequeue() : plays.Peek(); }
    }

    const Status S = Status.SUCCESS, F = Status.FAILURE, R = Status.RUNNING;

    [Fact]
    public void BehaviourTree_NodesRunTheirChildrenByTheirRules()
    {
        G.Boot();
        Leaf a = new Leaf(S), b = new Leaf(R, F), c = new Leaf(S);
        var sequence = new SequenceNode(a, b, c);
        // b is still running, so the sequence stops there and reports R. c is never ticked.
        sequence.Update();
        Assert.Equal(R, sequence.status);
        Assert.Equal(0, c.ticks);
        // b now fails, so the sequence fails without reaching c.
        sequence.Update();
        Assert.Equal(F, sequence.status);
        Assert.Equal(0, c.ticks);
        sequence = new SequenceNode(new Leaf(S), c);
        sequence.Update();
        Assert.Equal(S, sequence.status);

        Leaf d = new Leaf(F), e = new Leaf(R, S), f = new Leaf(S);
        var selector = new SelectorNode(d, e, f);
        // d fails, so the selector moves to e, which is still running.
        selector.Update();
        Assert.Equal(R, selector.status);
        selector.Update();
        // e succeeds, which ends the selector before f.
        Assert.Equal(S, selector.status);
        Assert.Equal(0, f.ticks);
        selector = new SelectorNode(new Leaf(F), new Leaf(F));
        selector.Update();
        Assert.Equal(F, selector.status);

        Leaf g = new Leaf(S), h = new Leaf(R, S, F);
        var parallel = new ParallelNode(g, h);
        var seen = new List<Status>();
        // Both children are ticked on every update, and the node reports h's status: R, S, F.
        for (int n = 0; n < 3; n++) { parallel.Update(); seen.Add(parallel.status); }
        Assert.Equal(new[] { R, S, F }, seen);
        Assert.Equal(new[] { 3, 3 }, new[] { g.ticks, h.ticks });

        Leaf i = new Leaf(R, S), j = new Leaf(F);
        var loop = new LoopNode(i, j);
        for (int n = 0; n < 4; n++) loop.Update();
        Assert.Equal(new[] { 3, 1 }, new[] { i.ticks, j.ticks }); // i, i, j, then i again
        Assert.Equal(R, loop.status);
    }

    [Fact]
    public void IncrementEnum_GivesTheNextValueAndWraps()
    {
        G.Boot();
        Assert.Equal(Status.FAILURE, IncrementEnum.Increment(Status.SUCCESS));
        Assert.Equal(Status.RUNNING, IncrementEnum.Increment(Status.FAILURE));
        // The last value wraps around to the first.
        Assert.Equal(Status.SUCCESS, IncrementEnum.Increment(Status.RUNNING));
    }

    [Fact]
    public void CameraRendererSingleton_RenderingSetsSideBySideEachRemovedOnItsCondition()
    {
        G.Boot();
        var tool = GameConfig.upgradesConfig.toolsDetails[0].gameObject;
        bool firstGone = false;
        var renderer = CameraRendererSingleton.instance;
        // The condition is a closure over firstGone, so flipping the flag later removes this set.
        var texture = renderer.CreateNewRenderingSet(tool, () => firstGone);
        renderer.CreateNewRenderingSet(tool, () => false);
        Assert.Equal(new[] { 256, 256 }, new[] { texture.width, texture.height });
        var cams = renderer.GetComponentsInChildren<Camera>();
        Assert.Equal(2, cams.Length);
        Assert.Same(texture, cams[0].targetTexture);
        Assert.Equal(LayerMask.GetMask("Render"), cams[0].cullingMask);
        // The sets sit side by side, one unit apart.
        Assert.Equal(new[] { 0.5f, 1.5f }, cams.Select(c => c.transform.position.x));
        var copy = cams[0].GetComponentInChildren<Tool>();
        Assert.NotSame(tool, copy.gameObject);
        Assert.Equal(LayerMask.NameToLayer("Render"), copy.gameObject.layer);
        // The copy lives on the Render layer, and its bounds are centred on its parent.
        Assert.Equal(Vector3.zero, copy.GetComponent<Renderer>().bounds.center - copy.transform.parent.position);

        // While the conditions are false, both sets survive.
        Game.Frames(2);
        Assert.Equal(2, renderer.GetComponentsInChildren<Camera>().Length);
        firstGone = true;
        Game.Frames(2);
        // The remaining set keeps its place at 1.5 and is not shifted.
        Assert.Equal(new[] { 1.5f }, renderer.GetComponentsInChildren<Camera>().Select(c => c.transform.position.x));
        Assert.True(texture == null); // released with its set
        G.NoErrors();
    }

    [Fact]
    public void AvgFPS_SmoothsTheFrameRate()
    {
        G.Boot();
        var fps = AvgFPS.instance;
        Game.Frames(150);
        // After 150 frames at the default rate the average settles at 60.
        Assert.Equal(60f, fps.fps, 0);
        Host.RunFrame(1f / 30f);
        // The smoothing is done in frame time: 0.9/60 + 0.1/30 = 0.01833 s, which is 54.5 fps.
        Assert.Equal(54.5f, fps.fps, 1); // a tenth of the way to the slower frame
        for (int n = 0; n < 150; n++) Host.RunFrame(1f / 30f);
        Assert.Equal(30f, fps.fps, 0);
    }

    [Fact]
    public void DeleteParticles_RemovesItsObjectAfterTheDelay()
    {
        G.Boot();
        var go = new GameObject("Sparks");
        go.AddComponent<DeleteParticles>().delay = 1f;
        // 54 frames at 60 a second is 0.9 s, before the delay. 10 more frames pass 1 s.
        Game.Frames(54);
        Assert.True(go != null);
        Game.Frames(10);
        Assert.True(go == null);
    }

    [Fact]
    public void CarTuningCamera_FreeModeOrbitsAndZoomsWithTheMouse()
    {
        G.Boot();
        var target = new GameObject("Target").transform;
        var cam = new GameObject("TuningCamera").AddComponent<CarTuningCamera>();
        cam.ChangeMainTarget(target);
        cam.cameraType = CarTuningCamera.CameraType.Free;
        Game.Frames(120);
        Vector3 before = cam.transform.position;
        // Once settled, the camera sits at its maximum distance from the target at the origin.
        Assert.Equal(cam.MaxDistance, before.magnitude, 1);

        // While Fire2 is held, horizontal mouse movement orbits the camera. The 60 frames after
        // the mouse stops let the movement settle.
        Host.SetButton("Fire2", true);
        Host.SetAxis("Mouse X", 2f);
        Game.Frames(30);
        Host.SetAxis("Mouse X", 0f);
        Game.Frames(60);
        Assert.True(Vector3.Angle(before, cam.transform.position) > 20f);
        Host.SetButton("Fire2", false);

        Host.SetAxis("Mouse ScrollWheel", 5f);
        Game.Frames(120);
        // Scrolling clamps the camera at its minimum distance, still facing the target.
        Assert.Equal(cam.MinDistance, cam.transform.position.magnitude, 1);
        Assert.Equal(0f, Vector3.Angle(cam.transform.forward, -cam.transform.position), 0);
    }

    [Fact]
    public void SuspensionController_MovesTheColliderAndTheRimFollows()
    {
        G.Boot();
        var car = Object.Instantiate(GameConfig.instance.cars[0]);
        // Kinematic, so physics does not move the car during the frames.
        car.GetComponent<Rigidbody>().isKinematic = true;
        var suspension = car.GetComponent<SuspensionController>();
        var wheel = suspension.suspensionWheels[0];
        float y = wheel.wheelCollider.transform.localPosition.y;
        suspension.UpdateWheelColliderOffset(wheel, 0.5f);
        // An offset of 0.5 lowers the collider by 0.05, so 1 lowers it by 0.1.
        Assert.Equal(y - 0.05f, wheel.wheelCollider.transform.localPosition.y, 3);
        Game.Frames(1);
        // After a frame, the rim follows to the collider's height minus the suspension distance.
        Assert.Equal(y - 0.05f - wheel.wheelCollider.suspensionDistance, wheel.SuspensionParent.transform.localPosition.y, 3);
        suspension.UpdateWheelColliderOffset(wheel, 1f);
        Game.Frames(1);
        Assert.Equal(y - 0.1f - wheel.wheelCollider.suspensionDistance, wheel.SuspensionParent.transform.localPosition.y, 3);
        G.NoErrors();
    }
}
