/*
 * Shows a dialogue one sentence at a time in a UI text box and announces its end through a static
 * event. StartDialogue fills a queue, DisplayNextSentence pops one sentence per call, and an empty
 * queue hides the box and fires OnDialogueEnd.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{

    /// <summary>
    /// Static, so listeners subscribe without a reference to the manager, and every listener is
    /// notified when any dialogue ends.
    /// </summary>
    public static UnityEvent OnDialogueEnd = new UnityEvent();
    public static DialogueManager Singleton;
    public GameObject dialogueBox;
    public Text textBox;
    
    Queue<string> _sentences;

    void Awake()
    {
        // The most recently woken instance becomes the one callers reach.
        Singleton = this;
    }
    public void StartDialogue (Dialogue dialogue)
    {
        if (_sentences == null)
        {
            _sentences = new Queue<string>();
        }

        // Drops sentences left over from a dialogue that was not read to the end.
        _sentences.Clear();

        foreach (string sentence in dialogue.sentences)
        {
            _sentences.Enqueue(sentence);
        }
        dialogueBox.SetActive(true);
        DisplayNextSentence();
    }
    
    public void DisplayNextSentence ()
    {
        // After the last sentence, the next call closes the box, so a dialogue with n sentences
        // needs n + 1 calls in total. StartDialogue must run first, because the queue is created
        // there.
        if (_sentences.Count == 0)
        {
            EndDialogue();
            return;
        }

        textBox.text = _sentences.Dequeue();
    }

    void EndDialogue()
    {
        dialogueBox.SetActive(false);
        OnDialogueEnd.Invoke();
    }
}
