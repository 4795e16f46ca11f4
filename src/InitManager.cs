/*
 * Keeps one persistent instance across scene loads, which initializes MatchSystem and
 * InventorySystem once. Duplicate instances destroy themselves, and only the kept instance shuts
 * down InventorySystem.
 */
using UnityEngine;

public class InitManager : MonoBehaviour
{
    private static InitManager instance;
    public static InitManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        MatchSystem.Init();
        InventorySystem.Init();
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            InventorySystem.Shutdown();
        }
    }
}
