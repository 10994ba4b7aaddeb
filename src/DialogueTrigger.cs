/*
 * Starts its assigned dialogue through the shared DialogueManager, either on demand or
 * automatically when the scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DialogueTrigger : MonoBehaviour
{
    public Dialogue dialogue;

    /// <summary>
    /// Plays automatically only in the "Opening" and "Underworld" scenes; elsewhere TriggerDialogue
    /// must be called, as Hero does after its interaction raycast.
    /// </summary>
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Opening")
        {
            TriggerDialogue();
        }
        if (SceneManager.GetActiveScene().name == "Underworld")
        {
            TriggerDialogue();
        }
    }

    public void TriggerDialogue()
    {
        DialogueManager.Singleton.StartDialogue(dialogue);
    }
}
