/*
 * Opens a centred pause menu when Cancel is pressed. Each choice closes the menu: Pause freezes
 * time, Resume restores the saved scale, and Exit quits outside WebGL.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Levelmenu : MonoBehaviour {
    public Texture backgroundPicture;

    public int width = 800;
    public int height = 600;

    
    Rect screen;

    bool showMenu;
    /// <summary>
    /// Starts at 1 so that Resume works before any Pause.
    /// </summary>
    float timeScale = 1f;

    void Update() {
        // Centres the menu, e.g. an 800-wide menu in a 1280-wide window gets x = 240.
        screen.x = Screen.width/2 - width/2;
        screen.y = Screen.height/2 - height/2;
        screen.width = width;
        screen.height = height;

        // Update keeps running while time is frozen, so Cancel can reopen the menu to choose
        // Resume.
        if (Input.GetButtonDown("Cancel"))
        {
            showMenu = true;
        }
    }


    void OnGUI ()  
    {
        int selected = 0;
        string[] options;
        // On WebGL only two entries exist, so index 2 cannot be chosen there.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            options = new string[]{ "Pause", "Resume"};
        } else
        {
            options = new string[]{ "Pause", "Resume", "Exit" };
        }

        int border = 30;
        if (showMenu)
        {
            GUI.BeginGroup (screen);
            GUI.Box (new Rect(0,0,width,height), "Level Menu");
            // One choice per row; the index goes to CheckSelection.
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
                // Saved so Resume can restore the scale that was active before pausing. A second
                // Pause keeps the scale saved by the first.
                if (Time.timeScale != 0f)
                {
                    timeScale = Time.timeScale;
                }
                Time.timeScale = 0f;
                showMenu = false;
                break;
            case 1:
                // Restores whatever the last Pause choice saved, or normal time before any Pause.
                Time.timeScale = timeScale;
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
