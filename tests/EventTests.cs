using UnityEngine;
using SS;
using Xunit;

public class EventTests : Scene
{
    [Fact]
    public void ListenersAnswerOnlyWhileEnabledTargetsAndSelfSwitching()
    {
        GameObject lamp = Obj("Lamp"), other = Obj("Other");
        lamp.SetActive(false);
        EventToActivate show = Add<EventToActivate>("Switch", e => { e.eventID = "Show"; e.targetObj = lamp; });
        Send("Show");
        Assert.True(lamp.activeSelf);
        // With the listener disabled, the false Show must be ignored, so the lamp stays active,
        // where an enabled listener would have switched it off.
        show.enabled = false;
        Send("Show", false);
        Assert.True(lamp.activeSelf);

        // A listener with no targetObj switches its own object, so the false Door below turns off
        // both the Door object and Other.
        EventToActivate self = Obj("Door").AddComponent<EventToActivate>(e => e.eventID = "Door");
        other.AddComponent<EventToActivate>(e => e.eventID = "Door");
        Send("Door", false);
        Assert.False(self.gameObject.activeSelf || other.activeSelf);
        // An EventArray entry with a target reaches only that object's listener: Other comes back
        // while the Door object stays off, yet the plain Send that follows still reaches the
        // listener on the inactive Door.
        new EventArray { events = new[] { new EventArray.EventEntry { eventID = "Door", target = other } } }.Broadcast(null);
        Assert.True(other.activeSelf);
        Assert.False(self.gameObject.activeSelf);
        Send("Door");
        Assert.True(self.gameObject.activeSelf);

        // twice is registered twice, and the result 10 = 5 × 2 + 0 means it runs once while the
        // third listener adds nothing; two runs would give 20.
        EventManager.EventCallback twice = (string e, Object s, bool b, string p, ref object r, object[] x) => r = (int)r * 2;
        EventManager.AddEventListener("Double", twice);
        EventManager.AddEventListener("Double", twice);
        EventManager.AddEventListener("Double", (string e, Object s, bool b, string p, ref object r, object[] x) => r = (int)r + x.Length);
        object value = 5;
        EventManager.Broadcast("Double", null, true, null, ref value);
        EventManager.RemoveEventListener("Double", twice);
        Assert.Equal(10, value);
    }

    /// <summary>
    /// One dialog line: the text key sent with the text event, and how many seconds the line stays
    /// up.
    /// </summary>
    static DialogList.DialogEntry Line(string key, float time)
    {
        return new DialogList.DialogEntry { textKey = key, time = time };
    }

    [Fact]
    public void DialogShowsEachLineForItsTimeBetweenOpenAndClose()
    {
        // Text events arrive in heard as name:key, and with no textEvent set the dialog uses
        // Dialog-Text.
        Listen("Open", "Close", "Dialog-Text");
        GameObject box = Obj("Box");
        box.SetActive(false);
        Add<DialogList>("Dialogs", d => d.dialogs = new[] { new DialogList.DialogData {
            name = "intro", dialogObj = box, openEvent = Events("Open"), closeEvent = Events("Close"),
            seq = new[] { Line("hello", 1), Line("bye", 1) } } });
        Add<EventToDialog>("Talk", e => { e.eventID = "Talk"; e.dialogName = "intro"; });
        Send("Talk");
        // With two one-second lines: at 0.5 s the box is open showing hello, at 1.5 s bye has
        // replaced it, and at 2.5 s the dialog closes and hides the box.
        Run(0.5f);
        Assert.True(box.activeSelf);
        Assert.Equal(new[] { "Open", "Dialog-Text:hello" }, heard);
        Run(1);
        Assert.Equal(new[] { "Open", "Dialog-Text:hello", "Dialog-Text:bye" }, heard);
        Run(1);
        Assert.Equal(new[] { "Open", "Dialog-Text:hello", "Dialog-Text:bye", "Close" }, heard);
        Assert.False(box.activeSelf);
    }

    [Fact]
    public void DialogWithoutTimeWaitsForAFalseEventToClose()
    {
        Listen("Close", "Sign-Text");
        GameObject box = Obj("Box");
        Add<DialogList>("Dialogs", d => d.dialogs = new[] { new DialogList.DialogData {
            name = "sign", textEvent = "Sign-Text", dialogObj = box, closeEvent = Events("Close"), seq = new[] { Line("read me", 0) } } });
        Add<EventToDialog>("Talk", e => { e.eventID = "Talk"; e.dialogName = "sign"; });
        Send("Talk");
        // A line with time 0 never times out: five seconds pass with only the text heard (no Open,
        // since no openEvent is set), and only the false Talk closes the dialog.
        Run(5);
        Assert.Equal(new[] { "Sign-Text:read me" }, heard);
        Send("Talk", false);
        Assert.Equal(new[] { "Sign-Text:read me", "Close" }, heard);
        Assert.False(box.activeSelf);
    }

    [Fact]
    public void ColliderLockerHoldsEachFlagAndUnlockReversesTheEvent()
    {
        GameObject box = Obj("Box");
        Collider outer = box.AddComponent<Collider>();
        Collider inner = Obj("Inner", Vector3.zero, box).AddComponent<Collider>();
        Add<EventToColliderLocker>("Lock", e => { e.eventID = "Lock"; e.targetObj = box; });
        Add<EventToColliderLocker>("Free", e => { e.eventID = "Free"; e.targetObj = box; e.unlock = true; e.flag = "other"; });
        // Locking disables every collider under the target, including the child's.
        Send("Lock");
        Assert.False(outer.enabled || inner.enabled);
        // Free has unlock set, so its false form locks under the flag other. Releasing Lock's own
        // flag then leaves the colliders off, and only the true Free, which releases other, brings
        // both back.
        Send("Free", false);
        Send("Lock", false);
        Assert.False(outer.enabled || inner.enabled);
        Send("Free");
        Assert.True(outer.enabled && inner.enabled);
    }

    [Fact]
    public void AnimAndAudioEventsPlayTheirClips()
    {
        Animation anim = Add<Animation>("Actor");
        anim.AddClip(new AnimationClip(), "walk");
        AnimationClip jump = new AnimationClip { name = "jump" };
        // When clipName is among the Animation's clips, that clip plays; when it is not, as for
        // Jump, the given clip plays under its own name, jump.
        Add<EventToAnim>("Walk", e => { e.eventID = "Walk"; e.targetAnim = anim; e.clipName = "walk"; e.clip = jump; });
        Add<EventToAnim>("Jump", e => { e.eventID = "Jump"; e.targetAnim = anim; e.clipName = "missing"; e.clip = jump; });
        Send("Walk");
        Assert.True(anim.IsPlaying("walk"));
        Send("Jump");
        Assert.True(anim.IsPlaying("jump"));

        AudioClip beep = new AudioClip();
        // Without a position argument the clip plays at the speaker's position; the Broadcast that
        // passes a Vector3 plays it at that point, so the records hold (1, 2, 3) and then (4, 5,
        // 6).
        Obj("Speaker", new Vector3(1, 2, 3)).AddComponent<EventToAudio>(e => { e.eventID = "Beep"; e.audioClip = beep; });
        Send("Beep");
        object r = null;
        EventManager.Broadcast("Beep", null, true, null, ref r, new Vector3(4, 5, 6));
        Assert.All(AudioSource.clipsPlayedAtPoint, p => Assert.Same(beep, p.Key));
        Near(new Vector3(1, 2, 3), AudioSource.clipsPlayedAtPoint[0].Value);
        Near(new Vector3(4, 5, 6), AudioSource.clipsPlayedAtPoint[1].Value);
    }

    [Fact]
    public void ContinuousRotationCountsGapsAndFinishesOrRewindsOnStop()
    {
        Listen("Click");
        GameObject wheel = Obj("Wheel");
        AudioSource sound = Obj("Sound").AddComponent<AudioSource>();
        // At 90 degrees per second with a 90-degree gap, Click fires each time another 90 degrees
        // is passed.
        Add<ContinuousRotationToEvent>("Crank", c => { c.eventID = "Spin"; c.rotationObject = wheel; c.rotationAxis = Vector3.up;
            c.rotationAngleVelocity = 90; c.rotationAngleGap = 90; c.doEvent = Events("Click"); c.audio = sound; });
        Send("Spin");
        // 2.3 s turns the wheel 207 degrees, past 90 and 180, giving two clicks while the sound
        // plays.
        Run(2.3f);
        Assert.True(sound.isPlaying);
        Assert.Equal(2, heard.Count);
        // Stopping silences the sound. 207 is 27 degrees past the last gap, less than half of 90,
        // so the wheel rewinds to 180 (forward along -z) without a click.
        Send("Spin", false);
        Assert.False(sound.isPlaying);
        Run(1);
        Near(-Vector3.forward, wheel.transform.forward);
        Assert.Equal(2, heard.Count);
        Send("Spin");
        // 0.6 s more gives 234 degrees, 54 past 180 and so over half a gap; after the stop the
        // wheel goes on to 270 (forward along -x), and finishing that gap adds the third click.
        Run(0.6f);
        Send("Spin", false);
        Run(1);
        Near(-Vector3.right, wheel.transform.forward);
        Assert.Equal(3, heard.Count);
        // With no rotationAngleGap set, the crank turns and stops without any click.
        Add<ContinuousRotationToEvent>("Free", c => { c.eventID = "Free"; c.rotationObject = wheel; c.rotationAngleVelocity = 90; c.doEvent = Events("Click"); });
        Send("Free");
        Run(1);
        Send("Free", false);
        Run(1);
        Assert.Equal(3, heard.Count);
    }

    [Fact]
    public void VisualEffectsRotateColourQueueAndReportVisibility()
    {
        Listen("Seen", "Gone");
        // 360 degrees over 4 s is 90 degrees after the 1 s run, so forward ends along +x.
        Rotation360 spinner = Add<Rotation360>("Spinner", r => { r.toRot = new Vector3(0, 360, 0); r.duration = 4; });
        Renderer font = Obj("Font").AddComponent<Renderer>();
        font.gameObject.AddComponent<SSFontColor>(c => c.color = new Color(1, 0, 0));
        Material shared = new Material();
        Renderer glow = Obj("Glow").AddComponent<Renderer>();
        glow.sharedMaterial = shared;
        glow.gameObject.AddComponent<SetRenderQueue>(s => s.renderQueue = 3100);
        GameObject eye = Obj("Eye");
        eye.AddComponent<BecameVisibleToEvent>(b => b.eventArray = Events("Seen"));
        eye.AddComponent<BecameInvisibleToEvent>(b => b.eventArray = Events("Gone"));
        Run(1);
        Near(Vector3.right, spinner.transform.forward);
        // The red colour goes into the renderer's material, so green is 0.
        Assert.Equal(0, font.material.color.g);
        // 3100 is written into the renderer's own material, and the shared one stays at 2000.
        Assert.Equal(3100, glow.material.renderQueue);
        Assert.Equal(2000, shared.renderQueue);
        // Each visibility message becomes its configured event, in the order sent.
        eye.SendMessage("OnBecameVisible");
        eye.SendMessage("OnBecameInvisible");
        Assert.Equal(new[] { "Seen", "Gone" }, heard);
    }

    [Fact]
    public void PasswordBoardWrapsDigitsAndGearsInstallInOrder()
    {
        Listen("Open", "Installed");
        // The digits must start at 0000: one thousand press, two hundred presses and four one
        // presses reach 1204, so Open fires once, on the last press.
        PasswordBoard board = Add<PasswordBoard>("Board", b => { b.correctPassword = 1204; b.doEvent = Events("Open"); });
        board.DoEvent(PasswordBoardEvent.CHANGE_THOUSAND);
        board.DoEvent(PasswordBoardEvent.CHANGE_HUNDRED);
        board.DoEvent(PasswordBoardEvent.CHANGE_HUNDRED);
        for (int i = 0; i < 4; i++) board.DoEvent(PasswordBoardEvent.CHANGE_ONE);
        Assert.Equal(new[] { "Open" }, heard);
        // Ten presses wrap the tens digit from 0 through 9 back to 0; 1214 to 1294 fire nothing,
        // and the return to 1204 fires Open again.
        for (int i = 0; i < 10; i++) board.DoEvent(PasswordBoardEvent.CHANGE_TEN);
        Assert.Equal(new[] { "Open", "Open" }, heard);

        GameObject[] gears = { Obj("G1"), Obj("G2"), Obj("G3") };
        foreach (GameObject g in gears) g.SetActive(false);
        // Each Gear event activates the next gear in array order. Installed fires with the last
        // gear, after the two earlier Opens in heard.
        Add<EventToInstallGear>("Gears", e => { e.eventID = "Gear"; e.gears = gears; e.allInstalledEvent = Events("Installed"); });
        Send("Gear");
        Send("Gear");
        Assert.True(gears[1].activeSelf);
        Assert.False(gears[2].activeSelf);
        Assert.Equal(2, heard.Count);
        Send("Gear");
        Assert.True(gears[2].activeSelf);
        Assert.Equal("Installed", heard[2]);
    }

    /// <summary>
    /// The rotator's yaw in quarter turns, 0 to 3: Atan2(x, z) / (π/2), rounded and shifted into
    /// range. Forward (1, 0, 0) gives 1, and (-1, 0, 0) gives -1 + 4 = 3.
    /// </summary>
    static int Quarters(GameObject rotator)
    {
        Vector3 f = rotator.transform.forward;
        return ((int)System.Math.Round(System.Math.Atan2(f.x, f.z) / (System.Math.PI / 2)) + 4) % 4;
    }

    [Fact]
    public void CircuitBoardStartsShuffledAndAcceptsACurvedCellAtTwoQuarters()
    {
        Listen("Solved");
        GameObject curved = Obj("Curved"), line = Obj("Line");
        GameObject boardObj = Obj("Board");
        CircuitUnit curvedUnit = boardObj.AddComponent<CircuitUnit>(u => u.circuitObj = curved);
        CircuitUnit lineUnit = boardObj.AddComponent<CircuitUnit>(u => { u.circuitObj = line; u.circuitType = CircuitType.LINE; });
        ContinuousRotationToEvent rotator = Obj("Rotator", Vector3.zero, boardObj).AddComponent<ContinuousRotationToEvent>();
        CircuitBoard board = boardObj.AddComponent<CircuitBoard>(b => { b.doEvent = Events("Solved");
            b.board = new[] { new CircuitRow { circuitUnits = new[] { curvedUnit, lineUnit } } }; });
        // The shuffled start must not already be solved; the assertion accepts any start except an
        // even curved quarter with the line at 0.
        int c = Quarters(curved), l = Quarters(line);
        Assert.True(c % 2 == 1 || l != 0);
        // A line at 0 is first turned away from 0, so that Solved cannot fire before the curved
        // cell reaches 2.
        if (l == 0) { board.DoEvent(0, 1); l = 1; }
        // Each DoEvent(row, column) turns that cell one quarter, so the curved cell is stepped
        // until it reads 2.
        for (; c != 2; c = (c + 1) % 4) board.DoEvent(0, 0);
        // The line is stepped to 0, and heard must stay empty before each turn, so Solved comes
        // only with the move that completes the board; solving also disables the board's child
        // rotator.
        for (; l != 0; l = (l + 1) % 4)
        {
            Assert.Empty(heard);
            board.DoEvent(0, 1);
        }
        Assert.Equal(new[] { "Solved" }, heard);
        Assert.False(rotator.enabled);
    }
}
