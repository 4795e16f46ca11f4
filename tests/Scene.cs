/*
 * Gives every test a reset world and helpers that build the objects a scene would hold. The
 * constructor clears the frame loop and the static state of the inventory, match, VR, crouch and
 * page systems, and registers the alpha texture and a one-entry match table. Dispose removes the
 * global listeners and clears the loop again. Because this state is static, test parallelization
 * is turned off for the whole assembly. Tests build objects with Obj, Add, Rig and Target, advance
 * frames with Run, send events with Send, Focus and Hold, and read results from heard, Held and
 * Near.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using SS;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its objects as a scene would, on a cleared stand-in engine, with the assets the
/// example adds; events heard are kept in `heard` as "id", "id:false" or "id:param".
/// </summary>
public abstract class Scene : System.IDisposable
{
    /// <summary>
    /// Targets go on this layer and the rig's detectLayer mask is 1 &lt;&lt; 8 = 256, so the gaze
    /// only sees objects made by Target.
    /// </summary>
    protected const int GazeLayer = 8;
    /// <summary>
    /// Registered as the alpha resource; an empty inventory slot shows this texture.
    /// </summary>
    protected static readonly Texture2D alpha = new Texture2D(1, 1);
    protected readonly List<string> heard = new List<string>();
    /// <summary>
    /// Only global listeners are kept here for removal in Dispose; those bound to a target object
    /// are not.
    /// </summary>
    readonly List<KeyValuePair<string, EventManager.EventCallback>> listening = new List<KeyValuePair<string, EventManager.EventCallback>>();

    protected Scene()
    {
        PlayerLoop.Clear();
        Resources.Add("alpha", alpha);
        // The table is added only if none loads yet, and its one entry fires Door-Open when key is
        // matched against door.
        if (Resources.Load("MatchSystemData") == null)
        {
            MatchSystemData table = ScriptableObject.CreateInstance<MatchSystemData>();
            table.matchSystemDataEntry = new[] { new MatchSystemDataEntry { matchedItem = "key", checkedItem = "door", doEvent = Events("Door-Open") } };
            Resources.Add("MatchSystemData", table);
        }
        // Statics outlive each test, so the inventory, chosen item, match focus, VR and crouch
        // flags are reset, and PageControl's private pageMap is emptied by reflection.
        InventorySystem.Reset();
        InventorySystem.currChosenItem = MatchSystem.currFocus = null;
        UseVR.useVR = AutoCrouch.isCrouch = false;
        ((IDictionary)typeof(PageControl).GetField("pageMap", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }

    public void Dispose()
    {
        // Removing these listeners keeps an earlier test's callbacks from writing into a later
        // test's heard list.
        foreach (var l in listening) EventManager.RemoveEventListener(l.Key, l.Value);
        PlayerLoop.Clear();
    }

    protected void Listen(params string[] ids) { ListenOn(null, ids); }

    /// <summary>Records the events broadcast, or sent to target, with these ids.</summary>
    protected void ListenOn(GameObject target, params string[] ids)
    {
        foreach (string id in ids)
        {
            // For example, InteractiveCamera-Press sent to A with false is heard as "A
            // Press:false", and a global Pick with the param gem is heard as "Pick:gem".
            EventManager.EventCallback cb = (string e, Object src, bool b, string s, ref object r, object[] x) =>
                heard.Add((target == null ? "" : target.name + " ") + e.Replace("InteractiveCamera-", "") + (b ? "" : ":false") + (string.IsNullOrEmpty(s) ? "" : ":" + s));
            if (target == null) { EventManager.AddEventListener(id, cb); listening.Add(new KeyValuePair<string, EventManager.EventCallback>(id, cb)); }
            else EventManager.AddEventListener(id, cb, target);
        }
    }

    protected static EventArray Events(params string[] ids)
    {
        EventArray array = new EventArray { events = new EventArray.EventEntry[ids.Length] };
        for (int i = 0; i < ids.Length; i++) array.events[i] = new EventArray.EventEntry { eventID = ids[i] };
        return array;
    }

    protected static void Run(float seconds, float dt = 0.05f)
    {
        // The frame count is seconds / dt rounded to the nearest whole number, so Run(1) gives 20
        // frames of 0.05 s and Run(0.05) gives one. The rounding guards against a float quotient
        // falling just below a whole number.
        for (int i = (int)(seconds / dt + 0.5f); i > 0; i--) PlayerLoop.Frame(dt);
    }

    protected static void Send(string id, bool paramBool = true, string paramString = null)
    {
        EventManager.Broadcast(id, null, paramBool, paramString);
    }

    protected static GameObject Obj(string name, Vector3 position = default(Vector3), GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position, so the position is in world space wherever the
        // parent sits.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.position = position;
        return go;
    }

    protected static T Add<T>(string name, System.Action<T> serialized = null) where T : Component
    {
        // The action sets the new component's fields, in place of the values a scene would
        // serialize.
        return new GameObject(name).AddComponent(serialized);
    }

    /// <summary>The rig: root (moved by close-ups), head, camera with crosshair and focus circle.</summary>
    protected static InteractiveCamera Rig(Vector3 position)
    {
        // Root, Head and Camera all start at the same point, with the crosshair and circle 1 m
        // ahead of the camera.
        GameObject head = Obj("Head", position, Obj("Root", position));
        GameObject cam = Obj("Camera", position, head);
        GameObject crosshair = Obj("Crosshair", position + Vector3.forward, cam);
        Renderer circle = Obj("Circle", position + Vector3.forward, cam).AddComponent<Renderer>();
        circle.transform.localScale = Vector3.one * 0.1f;
        cam.AddComponent<Camera>();
        cam.AddComponent<AutoCrouch>();
        return cam.AddComponent<InteractiveCamera>(c => { c.detectLayer = 1 << GazeLayer; c.crosshair = crosshair; c.focusCircle = circle; });
    }

    protected static GameObject Target(string name, Vector3 position)
    {
        GameObject go = Obj(name, position);
        go.layer = GazeLayer;
        go.AddComponent<Collider>();
        return go;
    }

    protected static InitManager Managers() { return Add<InitManager>("Managers"); }

    /// <summary>Picks an item as the inventory components do, with a slot that has no object.</summary>
    protected static void Hold(string itemID, Texture2D uiTex = null)
    {
        object r = null;
        // The extra argument is the slot data: no objects, only the UI texture, which is null
        // unless one is given.
        EventManager.Broadcast("InventorySystem-Pick", null, true, itemID, ref r, new InventorySystem.InventorySlot(null, null, uiTex));
    }

    /// <summary>Whether the inventory holds the item: only a held item can be chosen.</summary>
    protected static bool Held(string itemID)
    {
        // Clearing first makes a failed choice read as null rather than an earlier item; the
        // probed item stays chosen afterwards.
        InventorySystem.currChosenItem = null;
        Send("InventorySystem-Choose", true, itemID);
        return InventorySystem.currChosenItem == itemID;
    }

    protected static float Focus(GameObject go, string id = "InteractiveCamera-Focus")
    {
        // r starts at 0 and comes back holding the focus time the receiving component reports,
        // such as 2 for a FocusToEvent by default.
        object r = 0f;
        EventManager.SendObjectEvent(go, id, null, true, null, ref r);
        return (float)r;
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        // The check uses the distance between the vectors, so the 0.01 tolerance bounds the whole
        // error vector, not each axis.
        Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + " but was " + actual);
    }
}
