/*
 * Kills any object whose tag contains "Player" on contact by dealing MAXHEALTH damage.
 */
using UnityEngine;

public class WaterDamage : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag.Contains("Player"))
        {
            other.gameObject.GetComponent<Health>().TakeDamage(Health.MAXHEALTH);
        }
    }
}
