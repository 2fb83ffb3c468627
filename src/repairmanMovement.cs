using UnityEngine;

/// <summary>
/// Steers the repairman from the two raw input axes and drives his walk and idle triggers, but only
/// while movementEnabled is true.
/// </summary>
public class repairmanMovement : MonoBehaviour
{
    // These variables set up what's needed for the Repairman's Rigidbody2D, the input axis's, and the 'Animator' field, all necessary for programmatically updating the repairman's position and animations.
    private Rigidbody2D body;
    private float horizontal;
    private float vertical;
    private Animator anim;

    [SerializeField]
    private float moveSpeed = 0.0f; // The speed at which the repairman moves when manually moving him using WASD / controllers.

    /// <summary>
    /// Starts false and only enableMovement changes it, so neither input nor animation has any
    /// effect until that is called with true.
    /// </summary>
    private bool movementEnabled = false; // Boolean variable set by the ship component: false while a repair is in progress, true after the repair is complete.

    private bool isMoving = false; // A bool used for the animator; checks if the Repairman is moving or not.

    // Start is called before the first frame update
    void Start()
    {
        // Initializes the respective variables required for Repairman to be movable.
        body = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Inputs for where the repairman butt is movin' and groovin'
        horizontal = Input.GetAxisRaw("RepairmanHorizontal");
        vertical = Input.GetAxisRaw("RepairmanVertical");

        // The current position animation.
        // Checks if the Input axis's are greater than a threshold of 0.1, and movement is enabled.
        // Additionally, checks for if the Repairman ISN'T moving, which means that the further statement is only run ONCE per change, saving a LITTLE bit of computer performance.
        if ((Mathf.Abs(horizontal) > 0.1 || Mathf.Abs(vertical) > 0.1) && !isMoving && movementEnabled)
        {
            // isMoving makes each trigger fire once per change between moving and still, instead
            // of being set again every frame the input is held.
            anim.SetTrigger("repairmanWalk");
            isMoving = true;
        }

        // Checks if the input axis's are at or below the threshold while the repairman is still marked as moving.
        else if (isMoving && !(Mathf.Abs(horizontal) > 0.1) && !(Mathf.Abs(vertical) > 0.1) && movementEnabled)
        {
            anim.SetTrigger("repairmanIdle");
            isMoving = false;
        }
    }

    // FixedUpdate is called once for every physics computation.
    void FixedUpdate()
    {
        // Each axis is applied separately, so diagonal speed is larger: moveSpeed 3 with both axes
        // at 1 gives about 4.24. While disabled, velocity keeps its last value.
        if (movementEnabled)
        {
            // Sets up the velocity for the Repairman's rigidbody then according to the input of the horizontal and vertical axis's, and the move speed set by the Inspector.
            body.velocity = new Vector2(horizontal * moveSpeed, vertical * moveSpeed);
        }
    }

    // This function is called by the ship component in which he's repairing, at the start of the repair and at its end or when it's cancelled.
    public void enableMovement(bool movementState)
    {
        movementEnabled = movementState;

        // Forces the repairman to stop in place when his manual control it taken away
        // Prevents the repairman from "sliding" if a button is pressed and held down, messing up the animation state.
        if(!movementState)
        {
            body.velocity = Vector2.zero;
        }
    }
}
