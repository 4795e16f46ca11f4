// The start: does the engine's part on the stand-in engine in stubs/. It adds the assets an editor
// would have made, builds the entry level as its scene would, and runs the game for a few seconds.
using UnityEngine;
using SS;

static class Program
{
    /// <summary>
    /// The key is put on this layer, and the camera's mask is 1 &lt;&lt; 8 = 256, which selects
    /// layer 8 alone.
    /// </summary>
    const int GazeLayer = 8;
    /// <summary>
    /// Set by BuildEntry during LoadLevel and read by Main after the frames have run.
    /// </summary>
    static GameObject key;

    /// <summary>
    /// The entry has no target, so EventArray.Broadcast sends it to every listener of the ID
    /// instead of one object.
    /// </summary>
    static EventArray Events(string eventID)
    {
        return new EventArray { events = new[] { new EventArray.EventEntry { eventID = eventID } } };
    }

    /// <summary>
    /// The parent is set before localPosition, so the offset is measured from the parent.
    /// </summary>
    static GameObject Child(string name, GameObject parent, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        return go;
    }

    static void BuildEntry()
    {
        GameObject kept = new GameObject("Managers");
        kept.AddComponent<TextTable>(t => t.data = new[] {
            new TextTable.TextTableData { key = "goggle 3", text = "Look here for $start second$ seconds" },
            new TextTable.TextTableData { key = "welcome", text = "Welcome" } });
        kept.AddComponent<InitManager>();

        // Pages are added before PageControl, so they register before it opens the first page.
        GameObject splash = new GameObject("SplashImage");
        splash.AddComponent<Page>();
        splash.AddComponent<GUITexture>();
        splash.AddComponent<SplashImage>(s => {
            s.logos = new Texture[] { new Texture2D(512, 256) { name = "logo" } };
            s.finishEvent = Events("Page-MainMenu");
        });
        new GameObject("MainMenu").AddComponent<Page>();
        new GameObject("Gameplay").AddComponent<Page>();
        new GameObject("PageControl").AddComponent<PageControl>();

        // The rig: root (moved by close-ups), head, and the gaze camera.
        GameObject root = new GameObject("CameraRoot");
        root.transform.position = new Vector3(0, 1.6f, 0);
        GameObject head = Child("Head", root, Vector3.zero);
        GameObject eye = Child("Camera", head, Vector3.zero);
        eye.AddComponent<Camera>();
        eye.AddComponent<InteractiveCamera>(c => c.detectLayer = 1 << GazeLayer);

        key = new GameObject("Key");
        key.layer = GazeLayer;
        key.transform.position = new Vector3(0, 1.6f, 2);
        key.AddComponent<Collider>();
        // Its item ID "key" matches the matchedItem of the table entry that Main registers.
        key.AddComponent<FocusToInventory>(f => { f.itemID = "key"; f.overrideFocusTime = 3; });
    }

    static void Main()
    {
        // The asset and texture are registered before the level loads, so Resources.Load finds
        // them as soon as the scene's scripts start.
        MatchSystemData table = ScriptableObject.CreateInstance<MatchSystemData>();
        table.matchSystemDataEntry = new[] {
            new MatchSystemDataEntry { matchedItem = "key", checkedItem = "door", doEvent = Events("Page-Gameplay") } };
        Resources.Add("MatchSystemData", table);
        Resources.Add("alpha", new Texture2D(1, 1) { name = "alpha" });

        Application.levels.AddRange(new[] { "Entry", "MainMenu", "LookHere", "Stage01" });
        // Only "Entry" builds objects here; loading any other listed name builds nothing.
        Application.levelBuilder = name => { if (name == "Entry") BuildEntry(); };
        Application.LoadLevel("Entry");

        // Logs each sfx-pick event with the name of the object that sent it.
        EventManager.AddEventListener("sfx-pick", (string id, Object src, bool b, string s, ref object r, object[] extra) =>
            Debug.Log("[sound] pick, from " + src.name));

        // 300 frames of 1/60 s each come to 5 seconds of game time.
        for (int frame = 0; frame < 300; frame++)
        {
            PlayerLoop.Frame(1f / 60f);
        }

        Debug.Log("After " + Time.time.ToString("F1") + " s the key is " + (key.activeSelf ? "still in the scene" : "picked and hidden")
            + ", at " + key.transform.position);
    }
}
