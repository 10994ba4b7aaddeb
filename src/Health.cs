/*
 * Tracks a hit-point value that starts at MAXHEALTH and reports changes and death through static
 * events. Those events are shared by every Health instance.
 */
using UnityEngine;
using UnityEngine.Events;

public class Health : MonoBehaviour
{
    /// <summary>
    /// Static, so it sets the same maximum for every Health instance and the health bar.
    /// </summary>
    public static float MAXHEALTH = 3;
    
    private float _health;


    public static UnityEvent<float> OnHealthChanged = new UnityEvent<float>();
    public static UnityEvent OnDeath = new UnityEvent();
    
    void Start()
    {
        _health = MAXHEALTH;
    }
    
    public void TakeDamage(float amount)
    {
        _health -= amount;
        // There is no lower clamp, so 1 health minus 3 gives -2, and that value goes to listeners.
        // Death fires first, then the change event.
        if (_health <= 0)
        {
            Die();
        }
        OnHealthChanged.Invoke(_health);
    }

    public void Heal(float amount)
    {
        _health += amount;
        // Caps at the maximum, e.g. 2.5 + 1 gives 3.
        if (_health > MAXHEALTH)
        {
            _health = MAXHEALTH;
        }
    }

    void Die()
    {
        OnDeath.Invoke();
    }

}
