/*
 * Falls at a speed redrawn every frame between min and max, spins in a direction chosen once, and
 * deals one damage to any object whose tag contains "Player".
 */
using System;
using UnityEngine;
using Random = System.Random;

public class Stone : MonoBehaviour
{
    public float minSpeed;

    public float maxSpeed;

    public float minRotationSpeed;
    
    public float maxRotationSpeed;

    private int _dir;

    private void Start()
    {
        Random rand = new Random();
        // Next with bounds 0 and 2 returns 0 or 1, picking one of the two spin directions.
        _dir = rand.Next(0, 2);
    }

    // Update is called once per frame
    void Update()
    {
        // Moves in world space, so the spin does not tilt the fall direction.
        transform.Translate(new Vector2(0,-1 * UnityEngine.Random.Range(minSpeed,maxSpeed) * Time.deltaTime), Space.World);
        float rotationSpeed = UnityEngine.Random.Range(minRotationSpeed,maxRotationSpeed)*Time.deltaTime;
        if (_dir == 1)
        {
            // Direction 1 spins clockwise; direction 0 keeps the positive, counter-clockwise
            // angle.
            rotationSpeed = rotationSpeed * (-1);
        }
        transform.Rotate(Vector3.forward,
            rotationSpeed, Space.Self);    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag.Contains("Player"))
        {
            // One point of three by default, so three hits kill.
            other.gameObject.GetComponent<Health>().TakeDamage(1);
        }
    }
}
