/*
 * Scales this object's width to the health fraction whenever the static Health.OnHealthChanged
 * event fires, and unsubscribes when destroyed.
 */
using UnityEngine;

public class UIHealthBar : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Health.OnHealthChanged.AddListener(OnHealthChanged);
    }

    void OnHealthChanged(float health)
    {
        // E.g. 2 health out of 3 gives a width scale of about 0.667.
        float percentage = health/Health.MAXHEALTH;
        transform.localScale = new Vector2(percentage,1);
    }
    
    private void OnDestroy()
    {
        Health.OnHealthChanged.RemoveListener(OnHealthChanged);
    }
}
