using UnityEngine;

/// <summary>
/// Attached to each ball: launches it toward the centre on spawn, follows the mouse while dragged,
/// and removes itself with an error when it leaves the play area.
/// </summary>
public class ClickAndDrag : MonoBehaviour {

    //reference to the Gravity field functionallity
    private GravityField gfRef;

    //reference to the center
    private GameObject center;

    //store the balls direction
    private string dir;

    //store the mouse's position
    private float x;
    private float y;


    //be able to drag just one once
    [SerializeField] private bool doOncePls;


    void Start()
    {
        //find the object which will be used as the center
        center = GameObject.Find("Center");

        //store a reference to the gravity field
        gfRef = GameObject.Find("MASTER").GetComponent<GravityField>();

        // Direction must be set before the impulse, since the force switch reads it; a ball not
        // spawned on an axis gets no direction and no push.
        GiefDirection();
        GiefVelocity();
    }

    void Update()
    {
        // Reads the mouse every frame so OnMouseDrag uses the latest screen position.
        //store mouse position
        x = Input.mousePosition.x;
        y = Input.mousePosition.y;

        CheckOutOfBounds();
    }

    /// <summary>
    /// Above level 5 the ball would sway sideways between 0 and 1.5 world units using PingPong on
    /// time.
    /// </summary>
    void Schviwwle()
    {
        switch (dir)
        {
            case "down":
                if (StaticManager.level >= 5 && !StaticManager.isGripping){gameObject.transform.position = new Vector3(Mathf.PingPong(Time.time, 1.5f), gameObject.transform.position.y,          gameObject.transform.position.z);}
                break;
            case "up":
                if (StaticManager.level >= 5 && !StaticManager.isGripping){gameObject.transform.position = new Vector3(Mathf.PingPong(Time.time, 1.5f), gameObject.transform.position.y,          gameObject.transform.position.z);}
                break;
            case "right":
                if (StaticManager.level >= 5 && !StaticManager.isGripping){gameObject.transform.position = new Vector3(gameObject.transform.position.x,         Mathf.PingPong(Time.time, 1.5f),    gameObject.transform.position.z);}
                break;
            case "left":
                if (StaticManager.level >= 5 && !StaticManager.isGripping){gameObject.transform.position = new Vector3(gameObject.transform.position.x,         Mathf.PingPong(Time.time, 1.5f),    gameObject.transform.position.z);}
                break;
        }   
    }

    void GiefVelocity()
    {
        //add some mass! - (balls had no mass... :-0 )
        gameObject.GetComponent<Rigidbody2D>().mass = StaticManager.mass;

        switch (dir)
        {
            case "down":
                gameObject.GetComponent<Rigidbody2D>().AddForce(Vector3.down *          StaticManager.speed, ForceMode2D.Impulse);
                break;
            case "up":
                gameObject.GetComponent<Rigidbody2D>().AddForce(Vector3.up *            StaticManager.speed, ForceMode2D.Impulse);
                break;
            case "right":
                gameObject.GetComponent<Rigidbody2D>().AddForce(Vector3.right *         StaticManager.speed, ForceMode2D.Impulse);
                break;
            case "left":
                gameObject.GetComponent<Rigidbody2D>().AddForce(Vector3.left *          StaticManager.speed, ForceMode2D.Impulse);
                break;
        }
    }

    /// <summary>
    /// Spawn points are expected to lie exactly on an axis; x == 0 means the ball is above or below
    /// the centre.
    /// </summary>
    void GiefDirection()
    {

        //if the x is 0 then the y is either negative or positive - so the ball has to be being pulled up or down
        if (transform.position.x == 0)
        {
            if (center.transform.position.y < transform.position.y)
            {
                dir = "down";
            }
            else{
                dir = "up";
            }
        }

        //vice versa
        else if (transform.position.y == 0)
        {
            // A ball to the left of the centre is pushed right, and one to the right is pushed
            // left.
            if (center.transform.position.x > transform.position.x)
            {
                dir = "right";
            }
            else{
                dir = "left";
            }
        }
    }

	void OnMouseDrag(){

        //make the ball follow the mouse
        transform.position = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 5));

        //tell what we gots in our hands
        if (!doOncePls)
        {
            if (gameObject != null)
            {
                gfRef.DeterminWhatIsHeld(this.gameObject);
            }

            doOncePls = true;
            StaticManager.isGripping = true;
        }

	}

    void OnMouseUp()
    {
        // Clearing the grip here lets a box under the ball score it on its next trigger step.
        StaticManager.isGripping = false;
        //After my mouse is not clicking, tell me I can click again next time i click
        doOncePls = false;
    }

    //Called by other scripts to make the ball destroy itself!!
    public void KillMe()
    {
        //no longer a ball at once, so a slow frame's extra physics steps can't count it again
        gameObject.tag = "Untagged";
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Balls past 7 units on x or 9 on y count as missed, once even when past both.
    /// </summary>
    void CheckOutOfBounds()
    {
        //Check on the x axis
        if (gameObject.transform.position.x > 0)
        {
            if (gameObject.transform.position.x > 7)
            {
                KillMe();
                FixPoints();
                return;
            }
        }

        else if (gameObject.transform.position.x < 0)
        {
            if (gameObject.transform.position.x < -7)
            {
                KillMe();
                FixPoints();
                return;
            }
        }

        //Check on the y axis
        if (gameObject.transform.position.y > 0)
        {
            if (gameObject.transform.position.y > 9)
            {
                KillMe();
                FixPoints();
            }
        }

        else if (gameObject.transform.position.y < 0)
        {
            if (gameObject.transform.position.y < -9)
            {
                KillMe();
                FixPoints();
            }
        }

    }

    void FixPoints()
    {
        StaticManager.errors += 1;
        Debug.Log("YOU MISSED ONE! 1 Minus for you!   -   You have: " + StaticManager.points);
    }


}
