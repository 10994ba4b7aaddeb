/*
 * Shows a centred Game Over menu after OnDeath is called, freezing game time while it is open.
 * OnDeath saves the current time scale and raises a flag. Update recomputes the menu rectangle for
 * the current window size, and OnGUI draws the choices and passes a changed selection to
 * CheckSelection. That method restores the saved scale before loading a scene, reloads the current
 * scene or the "Opening" scene, or quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathHandler : MonoBehaviour {
    public Texture backgroundPicture;

    public int width = 800;
    public int height = 600;

    
    Rect screen;

    bool showMenu;
    /// <summary>
    /// Time scale in effect when death happened, restored before any scene load so the next scene
    /// does not start frozen.
    /// </summary>
    float timeScale;

    public void OnDeath()
    {
        timeScale = Time.timeScale;
        showMenu = true;
    }

    void Update() {
        // Centres the menu, e.g. a 1920x1080 window with an 800x600 menu gives x = 560 and y =
        // 240.
        screen.x = Screen.width/2 - width/2;
        screen.y = Screen.height/2 - height/2;
        screen.width = width;
        screen.height = height;
    }


    void OnGUI ()  
    {
        int selected = 0;
        string[] options;
        // The WebGL list has only two entries, so index 2 (Exit) can be chosen only on other
        // platforms.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            options = new string[]{ "Repeat Level", "New Game"};
        } else
        {
            options = new string[]{ "Repeat Level", "New Game", "Exit" };
        }

        int border = 30;
        if (showMenu)
        {
            // Set again on every GUI pass while the menu shows, so the game stays paused even if
            // something else changes the scale.
            Time.timeScale = 0f;
            GUI.BeginGroup (screen);
            GUI.Box (new Rect(0,0,width,height), "Game Over");
            // One button per row; the returned index maps to the cases in CheckSelection, and the
            // local starts at 0 on every pass.
            selected = GUI.SelectionGrid (new Rect(border,border,width - border*2, height - border*2), selected, options, 1);
            GUI.EndGroup ();
            if (GUI.changed)
            {
                CheckSelection(selected);
            }
        }

    }

    private void CheckSelection(int selected)
    {
        switch (selected) {
            case 0:
                // Time.timeScale is global and survives scene loads, so it must be reset here
                // before the reload.
                Time.timeScale = timeScale;
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                showMenu = false;
                break;
            case 1:
                Time.timeScale = timeScale;
                SceneManager.LoadScene("Opening");
                showMenu = false;
                break;
            case 2:
                Application.Quit();
                break;
            default:
                Debug.Log("Invalid choice!");
                break;
        }
    }
}
