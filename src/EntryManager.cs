/*
 * Persists across scene loads and holds three flags that decide whether the named entrance
 * colliders are passable. A flag set to true makes the matching collider a trigger, which lets
 * Hero's trigger handler load the scene named by the collider's tag; a false flag leaves it solid.
 * The Open methods only set flags. The colliders are updated on the next activeSceneChanged event.
 * That is why Hero can call an Open method right after SceneManager.LoadScene: the load finishes
 * in the next frame, after the flag is already set.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class EntryManager : MonoBehaviour
{
    public static EntryManager Singleton;

    /// <summary>
    /// Each flag matches the collider on the object with the same entrance name and is copied to
    /// its isTrigger.
    /// </summary>
    [SerializeField] private bool mountainEntry;
    [SerializeField] private bool riverEntry;
    [SerializeField] private bool basementEntry;
    
    private void Awake()
    {
        Singleton = this;
    }
    private void Start()
    {
        // Without this, the flags would reset whenever a scene loads, and the scene-change
        // subscription would go away with the object.
        DontDestroyOnLoad(gameObject);
        SceneManager.activeSceneChanged += OnSceneChanged; 
        // Every entrance starts closed each time this component starts.
        mountainEntry = false;
        riverEntry = false; 
        basementEntry = false;
        // Applies the closed state to the scene that is loaded now, because activeSceneChanged
        // fires only on later changes.
        foreach(BoxCollider2D boxcollider in FindObjectsOfType<BoxCollider2D>())
        { 
            if(boxcollider.gameObject.name.Equals("VulcanoEntry"))
            {
                boxcollider.isTrigger = mountainEntry;
            }
            if(boxcollider.gameObject.name.Equals("RiverEntry"))
            {
                boxcollider.isTrigger = riverEntry;
            }
            if(boxcollider.gameObject.name.Equals("BasementEntry"))
            {
                boxcollider.isTrigger = basementEntry;
            }
        }
    }

    public void OpenMountain()
    {
        mountainEntry = true;
    }

    public void OpenRiver()
    {
        riverEntry = true;
    }

    public void OpenBasement()
    {
        basementEntry = true;
    }

    /// <summary>
    /// Looks up the colliders by object name in the newly active scene; a scene without a matching
    /// object is left as it is.
    /// </summary>
    void OnSceneChanged(Scene from, Scene to)
    {
        foreach(BoxCollider2D boxcollider in FindObjectsOfType<BoxCollider2D>())
        { 
            if(boxcollider.gameObject.name.Equals("VulcanoEntry"))
            {
                boxcollider.isTrigger = mountainEntry;
            }
            if(boxcollider.gameObject.name.Equals("RiverEntry"))
            {
                boxcollider.isTrigger = riverEntry;
            }
            if(boxcollider.gameObject.name.Equals("BasementEntry"))
            {
                boxcollider.isTrigger = basementEntry;
            }
        }
    }
}
