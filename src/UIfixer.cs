/*
 * Each frame, redraws the HUD text from StaticManager and raises the level and difficulty whenever
 * points reach a nonzero multiple of five. On five errors it shows the game-over texts and
 * destroys the remaining balls. The Q, W and E keys change the state directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIfixer : MonoBehaviour {

    //the text which holds the points indicator
    public Text theText;
    public Text gameOver;
    public Text tryAgain;

    private ClickAndDrag cdRef;

    //temp
    private float temp = 1f;

    void Start()
    {
        gameOver.color = new Color(gameOver.color.r, gameOver.color.g, gameOver.color.b, 0f);
        tryAgain.color = new Color(tryAgain.color.r, tryAgain.color.g, tryAgain.color.b, 0f);
    }

    void Update()
    {

        theText.text = "Level: " + StaticManager.level + "\nPoints: " + StaticManager.points + "/5\nErrors: " + StaticManager.errors + "/5";

        // With points at 5, the level goes up by one, points return to 0, speed goes from 5 to 6,
        // mass from 10 to 9.8 and waitForIt from 3 to 2.8.
        if (StaticManager.points % 5 == 0 && StaticManager.points != 0)
        {
            StaticManager.level = StaticManager.level + 1;
            StaticManager.points = 0;
            
            //difficulty
            StaticManager.speed = StaticManager.speed + 1;
            StaticManager.mass = StaticManager.mass - 0.2f;
            StaticManager.waitForIt = StaticManager.waitForIt - 0.2f;
        }

        //When we've lost...
        if (StaticManager.errors >= 5)
        {
            gameOver.color = new Color(gameOver.color.r, gameOver.color.g, gameOver.color.b, 255f);
            tryAgain.color = new Color(tryAgain.color.r, tryAgain.color.g, tryAgain.color.b, 255f);

            // Balls already untagged by KillMe are not found again, so each ball is destroyed
            // once.
            GameObject[] myList = GameObject.FindGameObjectsWithTag("ball");

            foreach (GameObject o in myList)
            {
                o.SendMessage("KillMe");
            }
        }
        


        
        //cheat codes
        if (Input.GetKey(KeyCode.Q))
        {
            StaticManager.points = StaticManager.points + 10;
        }

        if (Input.GetKey(KeyCode.W))
        {
            StaticManager.errors = 5;
        }

        if (Input.GetKey(KeyCode.E))
        {
            // Lower mass applies only to balls spawned afterwards, which read it in their Start.
            StaticManager.mass = StaticManager.mass - 0.2f;
        }


    }
}
