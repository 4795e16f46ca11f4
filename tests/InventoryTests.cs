/*
 * Checks the inventory and matching flow end to end. It covers items picked by event or by dwell,
 * the sounds and events that follow, using and removing items, and filling UI slots when the
 * inventory opens. It also covers matching a held item against a focused spot through the
 * MatchSystemData table built in Scene, and an InitManager that survives level loads. Most tests
 * first create the managers with Managers, stock the inventory with Hold and probe it with Held,
 * which leaves the probed item chosen. Slots builds numbered slot objects whose contents the tests
 * read back.
 */
using UnityEngine;
using SS;
using Xunit;

public class InventoryTests : Scene
{
    [Fact]
    public void PickStoresTheItemAndFliesItToTheCameraOncePerID()
    {
        Listen("sfx-pick", "sfx-wrong");
        Managers();
        InteractiveCamera cam = Rig(new Vector3(0, 1.6f, 0));
        GameObject gem = Obj("Gem", new Vector3(1, 1.6f, 2));
        Collider gemCollider = gem.AddComponent<Collider>();
        gem.AddComponent<EventToInventory>(e => { e.eventID = "Pick-Gem"; e.itemID = "gem"; });
        // The first pick plays sfx-pick, stores the item and turns off the gem's collider. Over 2
        // s the gem flies to about 0.1 below the camera root and is then hidden.
        Send("Pick-Gem");
        Assert.Equal(new[] { "sfx-pick" }, heard);
        Assert.True(Held("gem"));
        Assert.False(gemCollider.enabled);
        Run(2);
        Assert.False(gem.activeSelf);
        Assert.True(Vector3.Distance(gem.transform.position, cam.rootObj.transform.position + Vector3.down * 0.1f) < 0.2f);
        // A second pick of the same ID is refused with sfx-wrong.
        Send("Pick-Gem");
        Assert.Equal(new[] { "sfx-pick", "sfx-wrong" }, heard);
    }

    [Fact]
    public void FocusToInventoryPicksOnDwellAndInventoryItemDropsAPickWithoutSlot()
    {
        Listen("After-Grab");
        Managers();
        GameObject coin = Obj("Coin");
        coin.AddComponent<FocusToInventory>(f => { f.itemID = "coin"; f.overrideFocusTime = 0.5f; });
        // Focus reports the 0.5 s override, so 0.6 s of dwell picks the coin.
        Focus(coin);
        Run(0.6f);
        Assert.True(Held("coin"));
        Add<InventoryItem>("Note", i => { i.eventID = "Grab"; i.itemID = "note"; i.afterPick = Events("After-Grab"); });
        // The note's pick is dropped without a slot, so it is not held, yet its afterPick events
        // still fire.
        Send("Grab");
        Assert.False(Held("note"));
        Assert.Equal(new[] { "After-Grab" }, heard);
    }

    [Fact]
    public void UseKeepsTheItemUseOverRemovesItAndChooseNeedsAHeldItem()
    {
        Managers();
        Add<EventToInventory>("Pick", e => { e.eventID = "Pick"; e.itemID = "gem"; });
        Add<EventToInventory>("Use", e => { e.eventID = "Use"; e.itemID = "gem"; e.action = EventToInventory.InventoryAction.USE; });
        Add<EventToInventory>("UseOver", e => { e.eventID = "UseOver"; e.itemID = "gem"; e.action = EventToInventory.InventoryAction.USE_OVER; });
        Send("Pick");
        // USE leaves the item held.
        Send("Use");
        Assert.True(Held("gem"));
        // Choosing an item that is not held keeps the earlier choice, gem, which Held set just
        // above.
        Send("InventorySystem-Choose", true, "ghost");
        Assert.Equal("gem", InventorySystem.currChosenItem);
        // USE_OVER removes the item.
        Send("UseOver");
        Assert.False(Held("gem"));
    }

    static InventoryItemUI[] Slots(int count)
    {
        // Each slot gets a Renderer, whose texture the inventory sets, and an id equal to its
        // index.
        InventoryItemUI[] slots = new InventoryItemUI[count];
        for (int i = 0; i < count; i++)
        {
            GameObject go = Obj("Slot" + i);
            go.AddComponent<Renderer>();
            // The index is copied so each initializer sees its own value even if it runs after the
            // loop has moved on.
            int id = i;
            slots[i] = go.AddComponent<InventoryItemUI>(s => s.id = id);
        }
        return slots;
    }

    [Fact]
    public void InventoryEnableFillsSlotsAndOpensTheUIAtTheCamera()
    {
        Managers();
        // An off-origin rig turned 45° shows that the opened UI is placed at the camera root and
        // faces the same way.
        InteractiveCamera cam = Rig(new Vector3(2, 1.6f, 3));
        cam.rootObj.transform.rotation = Quaternion.Euler(0, 45, 0);
        GameObject ui = Obj("InventoryUI");
        Add<EventToOpenInventory>("Opener", e => { e.eventID = "Inventory-Enable"; e.uiObj = ui; });
        InventoryItemUI[] slots = Slots(2);
        Texture2D gemTex = new Texture2D(8, 8);
        // The held gem fills slot 0 with its texture; slot 1 stays empty, with the alpha texture
        // and an empty ID.
        Hold("gem", gemTex);
        Send("Inventory-Enable");
        Assert.Same(gemTex, slots[0].GetComponent<Renderer>().material.mainTexture);
        Assert.Equal("gem", slots[0].itemID);
        Assert.Same(alpha, slots[1].GetComponent<Renderer>().material.mainTexture);
        Assert.Equal("", slots[1].itemID);
        Near(new Vector3(2, 1.6f, 3), ui.transform.position);
        Near(cam.rootObj.transform.forward, ui.transform.forward);
    }

    [Fact]
    public void MatchingSpotOpensInventoryAndTheMatchingSlotFiresTheEntry()
    {
        Listen("Inventory-Enable", "Inventory-Disable", "Door-Open", "sfx-pick", "sfx-wrong");
        Managers();
        InventoryItemUI[] slots = Slots(1);
        // key is the matchedItem for door in the table Scene registers, so this match succeeds.
        Hold("key");
        GameObject door = Obj("Door");
        door.AddComponent<FocusToMatch>(f => { f.itemID = "door"; f.overrideFocusTime = 0.5f; });
        // After the 0.5 s dwell the door becomes the current focus, the inventory opens with a
        // pick sound, and slot 0 shows the key.
        Focus(door);
        Run(0.6f);
        Assert.Equal("door", MatchSystem.currFocus);
        Assert.Equal("key", slots[0].itemID);
        // Dwelling 2.1 s on the key's slot runs the door entry's Door-Open, then a pick sound and
        // Inventory-Disable.
        Focus(slots[0].gameObject);
        Run(2.1f);
        Assert.Equal(new[] { "sfx-pick", "Inventory-Enable", "Door-Open", "sfx-pick", "Inventory-Disable" }, heard);

        heard.Clear();
        // Held chooses key, which MatchSystem-Check needs in addition to the door item as its
        // source.
        Held("key");
        InteractiveItem item = Add<InteractiveItem>("DoorItem", i => i.itemID = "door");
        EventManager.Broadcast("MatchSystem-Check", item, true, "key");
        Assert.Equal(new[] { "Door-Open", "sfx-pick", "Inventory-Disable" }, heard);
    }

    [Fact]
    public void MismatchesFireNonMatchingOrWrongAndChecksNeedTheChosenItem()
    {
        Listen("No-Match", "Door-Open", "sfx-wrong");
        Managers();
        InventoryItemUI[] slots = Slots(1);
        Hold("key");
        Send("Inventory-Enable");
        GameObject window = Obj("Window");
        window.AddComponent<FocusToMatch>(f => { f.overrideFocusTime = 0.5f; f.onNonMatching = Events("No-Match"); });
        Focus(window);
        Run(0.6f);
        // With no itemID the spot's focus falls back to the object's name.
        Assert.Equal("Window", MatchSystem.currFocus);
        // No table entry covers the window, so the dwell plays sfx-wrong and fires onNonMatching;
        // choosing the key slot afterwards only plays sfx-wrong.
        Assert.Equal(new[] { "sfx-wrong", "No-Match" }, heard);
        Focus(slots[0].gameObject);
        Run(2.1f);
        Assert.Equal(new[] { "sfx-wrong", "No-Match", "sfx-wrong" }, heard);

        heard.Clear();
        InteractiveItem item = Add<InteractiveItem>("DoorItem", i => i.itemID = "door");
        // Neither check fires: this one comes before Held chooses key, and the next passes no
        // source item.
        EventManager.Broadcast("MatchSystem-Check", item, true, "key");
        Held("key");
        EventManager.Broadcast("MatchSystem-Check", null, true, "key");
        Assert.Empty(heard);
    }

    [Fact]
    public void InitManagerRunsOnceAndIsKeptAcrossLoads()
    {
        Application.levels.AddRange(new[] { "Entry", "Stage01" });
        InitManager first = Managers();
        // The second InitManager is gone after one frame, while the first survives loading Stage01
        // and stays the Instance.
        InitManager copy = Managers();
        Run(0.05f);
        Assert.True(copy == null);
        Application.LoadLevel("Stage01");
        Run(0.05f);
        Assert.True(first != null);
        Assert.Same(first, InitManager.Instance);
        // The inventory still works after the load.
        Hold("gem");
        Assert.True(Held("gem"));
    }
}
