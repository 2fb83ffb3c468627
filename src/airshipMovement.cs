/*
 * Drives the player airship: Update samples the airship axes, or zeroes them while movement is
 * disabled or the engine has no health, and FixedUpdate ramps a signed forward speed toward a
 * target and rotates the ship.
 */
using UnityEngine;

public class airshipMovement : MonoBehaviour
{
    [SerializeField]
    private float moveSpeed;
    [SerializeField]
    private float rotateSpeed;
    [SerializeField]
    private float accelRate;
    private bool movementEnabled = false;
    [SerializeField]
    private shipComponent engine;
    private Rigidbody2D body;
    private float horizontal;
    private float vertical;

    // Start is called before the first frame update
    void Start()
    {
        body = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (movementEnabled && engine.getHealth() > 0)
        {
            horizontal = Input.GetAxisRaw("AirshipHorizontal");
            vertical = Input.GetAxisRaw("AirshipVertical");
        }
        else
        {
            horizontal = 0f;
            vertical = 0f;
        }
    }

    private void FixedUpdate()
    {
        float speed = Mathf.Sqrt(Mathf.Pow(body.velocity.x, 2) + Mathf.Pow(body.velocity.y, 2));
        // Speed goes negative when the body moves against its facing, so reversing is handled with
        // one signed number.
        if (Vector2.Dot(body.velocity,transform.up) < 0)
        {
            speed *= -1f;
        }

        // Speed steps by accelRate times the step toward moveSpeed * vertical: accelRate 2 with
        // 0.02 s steps changes it by 0.04 per step.
        float accelScale = accelRate * Time.deltaTime;
        float newVelocity = speed;
        // Gradually increase the speed to do some braking to slow down and possible breaking acceleration
        if (Mathf.Round((speed * 1000)) < (moveSpeed * vertical * 1000))
        {
            newVelocity += accelScale;
        } 
        else if (Mathf.Round((speed * 1000)) > (moveSpeed* vertical* 1000)) 
        {
            newVelocity -= accelScale;
        }
       
        // Velocity is rebuilt along the facing each step, so turning redirects all motion.
        body.velocity = transform.up * newVelocity;
       

        transform.Rotate(Vector3.forward * -horizontal * Time.deltaTime * rotateSpeed);
    }

    public void enableMovement(bool movementState)
    {
        movementEnabled = movementState;
    }
}
