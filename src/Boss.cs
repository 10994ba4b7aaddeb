using UnityEngine;

/// <summary>
/// Stands still; only the alive flag changes, through Kill.
/// </summary>
public class Boss : MonoBehaviour
{
    public Animator animator;
    private bool isAlive = true;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        animator.SetFloat("Horizontal", 0);
        animator.SetFloat("Vertical", 0);
        animator.SetBool("IsAlive", isAlive);
        animator.SetBool("UseSword", false);
    }

    public void Kill()
    {
        isAlive = false;
    }
}
