/*
 * Rises at a constant speed and, on contact with anything whose tag contains "Player", deals
 * MAXHEALTH damage, enough to kill from full health.
 */
using UnityEngine;

public class Lava : MonoBehaviour
{
    public float speed;

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector2.up * speed * Time.deltaTime);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag.Contains("Player"))
        {
            other.gameObject.GetComponent<Health>().TakeDamage(Health.MAXHEALTH);
        }
    }
}
