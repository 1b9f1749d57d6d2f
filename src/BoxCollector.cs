/*
 * Scores balls dropped onto a coloured box trigger. While a ball overlaps the box, the name
 * prefixes (Yellow, Blue, Green, Red) of the box and the ball are compared. A released matching
 * ball is destroyed through its KillMe and adds a point to StaticManager. A released mismatched
 * ball is destroyed and adds an error. A held matching ball switches the box to its highlight
 * sprite. Release is read from the shared StaticManager.isGripping flag, which ClickAndDrag sets
 * while the mouse drags a ball.
 */
using UnityEngine;

public class BoxCollector : MonoBehaviour {

    //new sprites
    public Sprite yellowVanlig;
    public Sprite yellowOver;
    public Sprite blueVanlig;
    public Sprite blueOver;
    public Sprite greenVanlig;
    public Sprite greenOver;
    public Sprite redVanlig;
    public Sprite redOver;

    /// <summary>
    /// Unity calls this on every physics step for each collider still inside the trigger, so a held
    /// ball is rechecked until the mouse is released, and the result is decided on the first step
    /// after release.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {

        if (col.gameObject.tag == "ball")
        {
                
                // Prefixes survive the "(Clone)" suffix that Instantiate adds, so a box named
                // YellowBox matches a spawned YellowBall(Clone), while a BlueBall(Clone) in that
                // box fails all four tests and falls to the error branch.
                if (gameObject.transform.name.StartsWith("Yellow") && col.transform.name.StartsWith("Yellow"))
                {       
                            // isGripping is global, so while any ball is being dragged, no ball is
                            // scored here.
                            if (!StaticManager.isGripping)
                            {
                                // KillMe untags the ball before awarding, so the further physics
                                // steps of a slow frame don't count it again before Destroy takes
                                // effect at the end of the frame.
                                col.SendMessage("KillMe");
                                AwardPoints();
                                // Within this class the plain sprite is restored only after a
                                // scored drop.
                                gameObject.GetComponent<SpriteRenderer>().sprite = yellowVanlig;
                            }
                            else
                            {
                                if (gameObject.name.StartsWith("Yellow"))
                                {
                                    gameObject.GetComponent<SpriteRenderer>().sprite = yellowOver;
                                }
                            }
                }

                else if (gameObject.transform.name.StartsWith("Blue") && col.transform.name.StartsWith("Blue"))
                {
                            if (!StaticManager.isGripping)
                            {
                                col.SendMessage("KillMe");
                                AwardPoints();
                                gameObject.GetComponent<SpriteRenderer>().sprite = blueVanlig;
                            }
                            else
                            {
                                if (gameObject.name.StartsWith("Blue"))
                                {
                                     gameObject.GetComponent<SpriteRenderer>().sprite = blueOver;
                                }
                            }
                }

                else if (gameObject.transform.name.StartsWith("Green") && col.transform.name.StartsWith("Green"))
                {
                            if (!StaticManager.isGripping)
                            {
                                col.SendMessage("KillMe");
                                AwardPoints();
                                gameObject.GetComponent<SpriteRenderer>().sprite = greenVanlig;
                            }
                            else
                            {
                                if (gameObject.name.StartsWith("Green"))
                                {
                                    gameObject.GetComponent<SpriteRenderer>().sprite = greenOver;
                                }
                            }
                }

                else if (gameObject.transform.name.StartsWith("Red") && col.transform.name.StartsWith("Red"))
                {
                            if (!StaticManager.isGripping)
                            {
                                col.SendMessage("KillMe");
                                AwardPoints();
                                gameObject.GetComponent<SpriteRenderer>().sprite = redVanlig;
                            }
                            else
                            {
                                if (gameObject.name.StartsWith("Red"))
                                {
                                    gameObject.GetComponent<SpriteRenderer>().sprite = redOver;
                                }
                            }
                }

                else {
                    // Reached for any ball whose prefix differs from the box's, and for a box
                    // whose name has none of the four colours; a held ball here is ignored until
                    // release.
                    if (!StaticManager.isGripping)
                    {
                        col.SendMessage("KillMe");
                        StaticManager.errors = StaticManager.errors + 1;
                        Debug.Log("WRONG, you lost a point!   -   You have: " + StaticManager.points);
                    }
                }
            
        }

    }

    void OnTrigger2DExit(Collider col)
    {
    }

    /// <summary>
    /// Adds one point; UIfixer turns every fifth point into a new level.
    /// </summary>
    void AwardPoints()
    {
         StaticManager.points = StaticManager.points + 1;
         Debug.Log("Correct, you get a point!   -   You have: " + StaticManager.points);

    }


}
