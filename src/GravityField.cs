using UnityEngine;

/// <summary>
/// Tracks the cursor with a pulsing bubble and records which ball is being dragged.
/// </summary>
public class GravityField : MonoBehaviour {

    //the little bubble that gathers gravity
    public GameObject gravityField;

    //the sound of the gravity field
    public AudioClip gravityFieldSfx;
    
    //a holder for the positon of the mouse cursor
    private Vector3 mousePosition;

    //a boolean to know if i am advancing my gravity field
    private bool gravityFieldInUse;


    //what ball do we hold in the center of our gravity field?
    private GameObject ballHolder;

    //the speed which the gravity field advances
    public float moveSpeed = 0.1f;


    //the rate by which it grows an shrinks
    public float pulsSpeed = 20;

    //how close the ball has to be in order to be catched by the gravity field
    public float catchDistance;
    private float tempDistance;


    void Start()
    {
        // The hardware cursor is hidden because the bubble stands in for it.
        Cursor.visible = false;
    }

    void Update()
    {
        //constanly checks if we've recieved any input using the mouse
        CheckMouseButtons();
    }

    void CheckMouseButtons()
    {
        
        //called by update every frame in order to constanly update he mouse position
        CheckMouseAxis();

        //if we click...
        if (Input.GetMouseButton(0))
        {

            //make the gravity field dynamic... e.g.: pulse
            Pulsate();

            //make it known that we've started the movement
            gravityFieldInUse = true;
        }

        //if we've let go off the left mouse button...
        else
        {
            //make it known that we've aborted the movement
            gravityFieldInUse = false;
            // Releasing the left button drops the reference to the held ball.
            ballHolder = null;
        }
    }

    void Pulsate()
    {
        //makes the gravity field pulsate like it's a beating heart    
        float pulse = Mathf.Sin(Time.time * pulsSpeed) * 0.1f;
        // Scale swings between 0.9 and 1.1 of normal size.
        gravityField.transform.localScale = Vector3.one + Vector3.one * pulse;
    }

    void CheckMouseAxis()
    {
        //find out where the mouse is pointing in the game world and apply that to our gravity field
        Vector3 mousePos = Input.mousePosition;
        // Depth 5 matches the depth at which balls are dragged and spawned.
        mousePos.z = 5;
        gravityField.transform.position = Camera.main.ScreenToWorldPoint(mousePos);


    }


    public void DeterminWhatIsHeld(GameObject inObject)
    {
        ballHolder = inObject;
    }

}
