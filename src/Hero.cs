/*
 * Drives the player each frame: movement, jumping, talking to NPCs, animation and reactions to
 * events. The scene name read in Start chooses the movement style: top-down scenes add vertical
 * input, while "Mountain", "River" and "Volcano" scenes use jumping. Pressing Submit either
 * advances the current dialogue or casts a ray to start one. When a dialogue ends, OnDialogueEnd
 * loads the next scene and opens an Overworld entrance through EntryManager. Touch contacts handle
 * picking up the sword and killing the boss. A static Health.OnDeath stops control and opens the
 * DeathHandler menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using Object = System.Object;

public class Hero : MonoBehaviour
{
    public Animator animator;

    public float speed = 1f;

    public float jumpStrength;
    
    public LayerMask groundLayer;

    public LayerMask npcLayer;
    
    public bool isAlive = true;
    
    /// <summary>
    /// While true, input does not move or jump the hero, and Submit goes to the dialogue instead of
    /// the raycast.
    /// </summary>
    public bool isInDialog = false;
    
    public GameObject credits;
    
    /// <summary>
    /// Read once in Start; all scene-dependent branches compare substrings of this name.
    /// </summary>
    String _currentScene;

    private Rigidbody2D _rb;

    Boolean _hasSword;



    // Start is called before the first frame update
    void Start()
    {
        _rb = this.GetComponent<Rigidbody2D>();
        _currentScene = SceneManager.GetActiveScene().name;
        // These events are static, so a death or dialogue end from any source reaches this hero.
        // OnDestroy removes both listeners.
        DialogueManager.OnDialogueEnd.AddListener(OnDialogueEnd);
        Health.OnDeath.AddListener(OnDeath);
    }

    // Update is called once per frame
    void Update()
    {
        
        if (isAlive)
        {
            Vector3 direction = new Vector3(Input.GetAxis("Horizontal"), 0, 0);
            Vector3 verticalDirection = Vector3.zero;

            // Top-down scenes allow vertical movement; other scenes move only horizontally.
            if (_currentScene.Contains("Tavern") || _currentScene.Contains("Forest") || _currentScene.Contains("Underworld") || _currentScene.Contains("Overworld"))
            {
                verticalDirection = new Vector3(0,Input.GetAxis("Vertical"),0);
            }
            
            if (!isInDialog)
            {
                // Moves by setting the transform directly, e.g. speed 2 at 60 fps moves about
                // 0.033 units per frame for full input.
                transform.position = transform.position + direction * (Time.deltaTime * speed) + verticalDirection * (Time.deltaTime * speed);

            }
        
            if (_currentScene.Contains("Mountain") || _currentScene.Contains("River") || _currentScene.Contains("Volcano"))
            {
                if (Input.GetButtonDown("Jump") && IsGrounded() && !isInDialog)
                {
                    // Vertical velocity is cleared first so every jump has the same height,
                    // whether the hero is rising or falling.
                    _rb.velocity = new Vector2(_rb.velocity.x, 0);
                    _rb.AddForce(Vector2.up * jumpStrength, ForceMode2D.Impulse);
                }
            }

            // The same button both advances open dialogue and starts new dialogue.
            if (Input.GetButtonDown("Submit")) { 
                if (isInDialog)
                {
                    DialogueManager.Singleton.DisplayNextSentence();
                }
                else
                {
                //cast ray to check for the objects the player wants to interact with   
                    Vector3 combinedDirection = (direction + verticalDirection).normalized;
                    // Looks up to 3 units along the current input direction, and only on the NPC
                    // layer.
                    var hit = Physics2D.Raycast(transform.position, combinedDirection,3, npcLayer);
                    if (hit.collider != null)
                    {
                        // Set before triggering, so the next Submit advances this dialogue.
                        isInDialog = true;
                        // Any collider hit on the NPC layer must carry a DialogueTrigger.
                        hit.collider.gameObject.GetComponent<DialogueTrigger>().TriggerDialogue();
                    }
                
                }
            
            }
        }
        
        
        ApplyAnimations();
    }

    private void OnDestroy()
    {
        Health.OnDeath.RemoveListener(OnDeath);
        DialogueManager.OnDialogueEnd.RemoveListener(OnDialogueEnd);
    }

    public void foundSword()
    {
        _hasSword = true;
    }

    private void OnDeath()
    {
        isAlive = false;
        // Requires a DeathHandler on the same object.
        GetComponent<DeathHandler>().OnDeath();
    }

    private bool IsGrounded()
    {
        // Grounded means ground-layer geometry lies within 1 unit below the transform's pivot.
        if (Physics2D.Raycast(transform.position, Vector2.down,1,groundLayer).collider != null)
        {
            return true;
        }
        return false;
    }

    
    void ApplyAnimations()
    {
        //the animator is optional. So if no animator was given, stop here
        if (animator == null)
        {
            return;
        }
        
        animator.SetFloat("Horizontal", Input.GetAxis("Horizontal"));
        if (_currentScene.Contains("Tavern") || _currentScene.Contains("Forest") || _currentScene.Contains("Underworld") || _currentScene.Contains("Overworld"))
        {
            animator.SetFloat("Vertical", Input.GetAxis("Vertical"));
        }
        // The sword animation plays only while the sword is held and Fire1 is down.
        animator.SetBool("UseSword", _hasSword & Input.GetButton("Fire1"));
        animator.SetBool("IsAlive", isAlive);
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The trigger's tag is used as a scene name; tags that are not a loadable scene are
        // ignored.
        if (isAlive && Application.CanStreamedLevelBeLoaded(other.tag))
        {
            SceneManager.LoadScene(other.tag);
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Sword")
        {
            _hasSword = true;
            Destroy(other.gameObject);
        }

        // Touching the boss without the sword does nothing.
        if (other.gameObject.tag == "Boss" && _hasSword)
        {
            other.gameObject.GetComponent<Boss>().Kill();
            // The credits object is shown 5 seconds after the boss dies.
            StartCoroutine(OpenCredits());
        }
        
        
    }
    
    private void OnDialogueEnd()
    {
        isInDialog = false;
        // Each scene has its own ending step; Forest, Volcano and River each open the next
        // Overworld entrance in turn.
        if (_currentScene.Contains("Opening"))
        {
            SceneManager.LoadScene("Tavern");
            transform.position = new Vector3(-11.44f,11,-15.102895f);
            return;
        }

        if (_currentScene.Contains("Forest"))
        {
            SceneManager.LoadScene("Overworld");
            // LoadScene finishes in the next frame, so this flag is set before EntryManager reacts
            // to the scene change.
            EntryManager.Singleton.OpenMountain();
            return;
        }
        
        if (_currentScene.Contains("Volcano"))
        {
            SceneManager.LoadScene("Overworld");
            EntryManager.Singleton.OpenRiver();
            return;
        }
        
        if (_currentScene.Contains("River"))
        {
            SceneManager.LoadScene("Overworld");
            EntryManager.Singleton.OpenBasement();
        }
    }

    private IEnumerator OpenCredits()
    {
        yield return new WaitForSeconds(5);
        credits.SetActive(true);
    }
    
}
