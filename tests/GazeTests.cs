/*
 * Drives the gaze camera rig and its focus components through simulated frames, and checks the
 * events they send to gazed objects along with the crosshair, focus circle, locking, close-up and
 * rig-helper behaviour. Each test builds a rig with Rig and Target from Scene, records events with
 * ListenOn or Listen, and advances time with Run in 0.05 s frames. It then compares the heard list
 * in order. Focus and blur come either from the camera's own raycast or directly from Focus, which
 * also returns the focus time a component reports.
 */
using UnityEngine;
using Xunit;

public class GazeTests : Scene
{
    /// <summary>
    /// These are the gaze event ids the camera sends; ListenOn strips the InteractiveCamera-
    /// prefix, so a press on A is heard as "A Press".
    /// </summary>
    static readonly string[] gazeEvents = { "InteractiveCamera-Focus", "InteractiveCamera-Blur", "InteractiveCamera-Press", "InteractiveCamera-Down", "InteractiveCamera-Leave" };

    [Fact]
    public void GazeSendsFocusPressAndBlurAndPlacesCrosshairAndCircle()
    {
        InteractiveCamera cam = Rig(new Vector3(0, 1.6f, 0));
        GameObject a = Target("A", new Vector3(0, 1.6f, 3)), b = Target("B", new Vector3(3, 1.6f, 0));
        // Only A has a focus component, reporting a 2 s focus time; B is gazed at without one.
        a.AddComponent<FocusToEvent>(f => f.overrideFocusTime = 2);
        ListenOn(a, gazeEvents);
        ListenOn(b, gazeEvents);
        Run(0.05f);
        Assert.Equal(new[] { "A Focus" }, heard);
        // The crosshair lands on the hit point 2.5 m ahead, half a unit short of A's centre at z =
        // 3, and is scaled by that same distance.
        Near(new Vector3(0, 1.6f, 2.5f), cam.crosshair.transform.position);
        Near(Vector3.one * 2.5f, cam.crosshair.transform.localScale);
        Assert.False(cam.focusCircle.enabled);
        // After 0.05 + 1.45 = 1.5 s of gaze the hidden focus circle turns on, scaled to 0.32.
        Run(1.45f);
        Assert.True(cam.focusCircle.enabled);
        Near(Vector3.one * 0.32f, cam.focusCircle.transform.localScale);

        // Two held frames give A Press and then A Down in the sequence checked below.
        Input.SetMouseButton(0, true);
        Run(0.1f);
        // Turning the root 90° in yaw points the camera at B. A is blurred and B focused, A, where
        // the press began, gets Leave, and B then gets Press. Releasing the button sends B Press
        // with false.
        cam.rootObj.transform.rotation = Quaternion.Euler(0, 90, 0);
        Run(0.05f);
        Input.SetMouseButton(0, false);
        Run(0.05f);
        Assert.Equal(new[] { "A Focus", "A Press", "A Down", "A Blur", "B Focus", "A Leave", "B Press", "B Press:false" }, heard);
    }

    [Fact]
    public void EachLockFlagStopsTheGazeUntilUnlocked()
    {
        InteractiveCamera cam = Rig(Vector3.zero);
        GameObject a = Target("A", new Vector3(0, 0, 3));
        ListenOn(a, gazeEvents);
        Run(0.05f);
        // Two separate lock flags blur A once; releasing only one keeps the gaze locked, so no new
        // Focus comes until the second is released.
        cam.Lock("one");
        cam.Lock("two");
        Run(0.05f);
        cam.Unlock("one");
        Run(0.05f);
        Assert.Equal(new[] { "A Focus", "A Blur" }, heard);
        cam.Unlock("two");
        Run(0.05f);
        Assert.Equal(new[] { "A Focus", "A Blur", "A Focus" }, heard);
    }

    [Fact]
    public void FocusToEventFiresOnceAfterTheFocusTime()
    {
        Listen("F", "D", "B");
        GameObject button = Obj("Button");
        button.AddComponent<FocusToEvent>(f => { f.focusEvent = Events("F"); f.doEvent = Events("D"); f.blurEvent = Events("B"); });
        // With no override the component reports the default 2 s.
        Assert.Equal(2f, Focus(button));
        Run(1.9f);
        Assert.Equal(new[] { "F" }, heard);
        // Passing the 2 s mark (1.9 + 0.3 = 2.2) fires D, and the further second checks that D
        // does not repeat.
        Run(0.3f);
        Run(1);
        Focus(button, "InteractiveCamera-Blur");
        Assert.Equal(new[] { "F", "D", "B" }, heard);
    }

    [Fact]
    public void BlurBeforeTheOverriddenTimeCancels()
    {
        Listen("D");
        GameObject button = Obj("Button");
        button.AddComponent<FocusToEvent>(f => { f.overrideFocusTime = 0.5f; f.doEvent = Events("D"); });
        Assert.Equal(0.5f, Focus(button));
        Run(0.4f);
        // Blurring at 0.4 s, before the 0.5 s override ends, must cancel D even after another
        // second passes.
        Focus(button, "InteractiveCamera-Blur");
        Run(1);
        Assert.Empty(heard);
    }

    [Fact]
    public void CloseUpMovesTheRigLocksAndCrouchesUntilTheHeadTurnsAway()
    {
        Listen("Inventory-Disable");
        InteractiveCamera cam = Rig(new Vector3(0, 1.6f, 0));
        // The rig's Root, two levels above the camera, is what the close-up moves.
        Transform root = cam.transform.parent.parent;
        // A large wall on the gaze layer shows the gaze being locked (Blur) and unlocked (Focus
        // again).
        GameObject wall = Target("Wall", new Vector3(0, 1.6f, 8));
        wall.transform.localScale = Vector3.one * 10;
        ListenOn(wall, "InteractiveCamera-Focus", "InteractiveCamera-Blur");
        GameObject box = Obj("Box", new Vector3(0, 0.9f, 1.4f));
        Collider boxCollider = box.AddComponent<Collider>();
        box.AddComponent<FocusToCloseUp>();
        // The box is not on the gaze layer, so it is focused directly; after its dwell the gaze is
        // locked, the rig crouches and the box's collider is turned off.
        Focus(box);
        Run(2.2f);
        Assert.False(boxCollider.enabled);
        Assert.True(AutoCrouch.isCrouch);
        Assert.Equal(new[] { "Wall Focus", "Wall Blur" }, heard);
        Vector3 start = root.position;
        Run(1);
        // The root moves about 0.7 m per second, and the box is √(0.7² + 1.4²) ≈ 1.57 m from the
        // start, so 2.5 s in all is enough to arrive.
        Assert.InRange(Vector3.Distance(start, root.position), 0.69f, 0.71f);
        Run(1.5f);
        Near(box.transform.position, root.position);
        // Crouching shows as the camera 0.5 below its head, and the gaze is unlocked again (Wall
        // Focus) while the box still has no collider.
        Near(Vector3.down * 0.5f, cam.transform.localPosition);
        Assert.Equal(new[] { "Wall Focus", "Wall Blur", "Wall Focus" }, heard);
        Assert.False(boxCollider.enabled);

        // Looking away ends the close-up: Inventory-Disable is broadcast, the collider returns and
        // crouch ends. Within 3 s the root and camera are back where they started.
        cam.rootObj.transform.rotation = Quaternion.Euler(0, 90, 0);
        Run(0.05f);
        Assert.Contains("Inventory-Disable", heard);
        Assert.True(boxCollider.enabled);
        Assert.False(AutoCrouch.isCrouch);
        Run(3);
        Near(new Vector3(0, 1.6f, 0), root.position);
        Near(Vector3.zero, cam.transform.localPosition);
    }

    [Fact]
    public void RigHelpersTuneEyesFollowTheHeadAndFadeTheQuitMenu()
    {
        Transform left = Obj("Left").transform, right = Obj("Right").transform;
        GameObject ui = Obj("UI");
        Add<CameraTuner>("Tuner", t => { t.left = left; t.right = right; t.openUI = ui; });
        // The mouse position and held button select the Toggle drawn by the tuner's GUI. A second
        // later the eyes sit 0.05 either side and the open UI is hidden.
        Input.mousePosition = new Vector3(100, 600, 0);
        Input.SetMouseButton(0, true);
        GUILayout.Click("Toggle");
        Run(1);
        Assert.InRange(right.localPosition.x, 0.049f, 0.051f);
        Assert.InRange(left.localPosition.x, -0.051f, -0.049f);
        Assert.False(ui.activeSelf);
        // The GUI draws the Toggle and then each eye's x offset as text, left before right.
        Assert.Equal(new[] { "Toggle", left.localPosition.x.ToString(), right.localPosition.x.ToString() }, GUILayout.drawn);

        GameObject body = Obj("Body", new Vector3(0, 0, -0.2f));
        GameObject head = Obj("VRHead", new Vector3(0, 1.6f, 0));
        head.AddComponent<TorriRelVRPlayer>(p => p.targetObj = body);
        Run(0.05f);
        head.transform.rotation = Quaternion.Euler(30, 90, 0);
        Run(0.05f);
        // The head's 30° pitch is not passed on, since the body's forward is exactly +x from the
        // 90° yaw alone.
        Near(new Vector3(-0.25f, 0, -0.2f), body.transform.position);
        Near(Vector3.right, body.transform.forward);

        GameObject menu = Obj("QuitMenu");
        CanvasGroup group = menu.AddComponent<CanvasGroup>();
        menu.AddComponent<QuitMenu>();
        // Both values fit a step of a quarter of the remaining gap from 0 toward 1: first 0.25,
        // then 0.25 + 0.25 × 0.75 = 0.4375.
        QuitMenu.SetAlpha(1);
        Assert.Equal(0.25f, group.alpha);
        QuitMenu.SetAlpha(1);
        Assert.Equal(0.4375f, group.alpha);
    }
}
