/*
 * Keeps a single object tagged Music alive across scene loads; if a second one is found, this copy
 * destroys itself.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    
    private void Awake()
    {

        if (GameObject.FindGameObjectsWithTag("Music").Length > 1)
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }
}
