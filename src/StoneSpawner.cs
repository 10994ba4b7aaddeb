/*
 * Repeatedly spawns falling stones above the player after a fixed delay. Each round picks an x
 * position and a stone size, then destroys the stone after 3 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Unity.Collections;
using UnityEngine;
using UnityEngine.Serialization;
using Random = System.Random;

public class StoneSpawner : MonoBehaviour
{
    public Transform bigStonePrefab;

    public Transform smallStonePrefab;
    
    public Transform playerRef;

    public int xStart;
    public int xEnd;

    public int yOffset;
    
    public float time;

    public int ratio;
    
    private Random _random;

    // Start is called before the first frame update
    void Start()
    {
        _random = new Random();
        StartCoroutine(StartSpawner());
    }

    IEnumerator StartSpawner()
    {
        // Each round waits this many seconds before spawning, so rounds are evenly spaced.
        yield return new WaitForSeconds(time);


        // The upper bound of Next is exclusive, so the +1 includes xEnd; e.g. 0 to 10 gives 11
        // possible positions.
        int nextx = _random.Next(xStart, xEnd+1);

        // A big stone comes one time in ratio + 1, e.g. ratio 4 gives a 1 in 5 chance; ratio 0
        // makes every stone big.
        int chance = _random.Next(0, ratio+1);
        Transform stone;
        if (chance == 0)
        {
            stone = bigStonePrefab;
        }
        else
        {
            stone = smallStonePrefab;
        }
        // Spawns yOffset units above the player's current height.
        Transform s =Instantiate(stone,new Vector2(nextx,(playerRef.position.y+yOffset)),Quaternion.identity);
        Destroy(s.gameObject, 3);
        // Each round starts the next and then ends, so only one spawner loop runs at a time.
        StartCoroutine(StartSpawner());

    }
}
