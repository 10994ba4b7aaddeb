/*
 * Draws the title screen: a full-screen background with a centred menu whose choices start the
 * "Opening" scene or quit. The menu rectangle is recomputed each frame for the current window
 * size, and the Exit choice is left out on WebGL.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Startmenu : MonoBehaviour {
    public Texture backgroundPicture;

    public int width = 800;
    public int height = 600;

    
    Rect screen;

    void Update() {
        screen.x = Screen.width/2 - width/2;
        screen.y = Screen.height/2 - height/2;
        screen.width = width;
        screen.height = height;
    }


    void OnGUI ()  
    {
        // Reset on every GUI pass, so the grid always shows the first entry as current.
        int selected = 0;

        string[] options;
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // Index 1 (Exit) exists only outside WebGL.
            options = new string[]{ "New Game"};
        } else
        {
            options = new string[]{ "New Game", "Exit" };
        }
        
        int border = 30;
        // Fills the whole window, cropping the picture rather than stretching it.
        GUI.DrawTexture (new Rect(0,0,Screen.width,Screen.height), backgroundPicture, ScaleMode.ScaleAndCrop);
        GUI.BeginGroup (screen);
        GUI.Box (new Rect(0,0,width,height), "");
        // One button per row; the returned index goes to CheckSelection.
        selected = GUI.SelectionGrid (new Rect(border,border,width - border*2, height - border*2), selected, options, 1);
        GUI.EndGroup ();
        if (GUI.changed)
        {
            CheckSelection(selected);
        }
    }

    private void CheckSelection(int selected)
    {
        switch (selected) {
            case 0:
                SceneManager.LoadScene("Opening");
                break;
            case 1:
                Application.Quit();
                break;
            default:
                Debug.Log("Invalid choice!");
                break;
        }
    }
}
