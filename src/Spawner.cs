/*
 * Spawns a random coloured ball at a random spawn point every StaticManager.waitForIt seconds
 * until there are five errors, and reloads the first scene on Space after losing.
 */
using UnityEngine;
using System.Collections;

public class Spawner : MonoBehaviour {

    //the balls, we hope...
    public GameObject[] balls;

    //the spawnpoints...
    public GameObject[] spawns;
    
    //difficulty
    private float currentSpeed;

    void Start()
    {
        StartCoroutine(SpawnBalls());
    }

    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Space) && StaticManager.errors >= 5)
        {
            StaticManager.errors = 0;
            StaticManager.points = 0;
            StaticManager.level = 1;
            Application.LoadLevel(0);
        }
    }

    IEnumerator SpawnBalls()
    {
        yield return new WaitForSeconds(StaticManager.waitForIt);

        // Random.Range(1,5) returns 1 to 4, so both indices run from 0 to 3 and both arrays need
        // at least four entries.
        int randomBall = Random.Range(1,5) - 1;
        int randomSpawn = Random.Range(1,5) - 1;

        if (StaticManager.errors < 5)
        {
            Instantiate(balls[randomBall], new Vector3(spawns[randomSpawn].transform.position.x, spawns[randomSpawn].transform.position.y, 5), Quaternion.identity);
            StartCoroutine(SpawnBalls());
        }
    }
}
