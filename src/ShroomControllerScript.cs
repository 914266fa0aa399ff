/*
 * Moves the player through Unity messages. Start gives the Rigidbody2D on the same object a
 * rightward speed, and each Update reads this frame's keys to jump, dash and count down the dash,
 * then records the highest horizontal speed. The jump check depends on the physics setting
 * vertical speed to exactly 0 on landing.
 */
using UnityEngine;

public class ShroomControllerScript : MonoBehaviour
{
    public float startSpeed = 10;
    public float jumpSpeed = 14;
    public float dashSpeed = 5;
    public float dashTime = 0.5f;
    public bool isDashing;
    public float highestSpeed;

    private Rigidbody2D rb;
    private float dashTimeLeft;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.velocity = new Vector2(startSpeed, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Only an exact zero vertical speed allows a jump, so a press in mid-air is ignored.
        if ((Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Joystick1Button0)) && rb.velocity.y == 0)
        {
            rb.velocity = new Vector2(rb.velocity.x, jumpSpeed);
        }

        // The countdown runs before a new dash is read, so a dash that starts this frame keeps its
        // full dashTime.
        if (isDashing)
        {
            dashTimeLeft -= Time.deltaTime;
            isDashing = dashTimeLeft > 0;
        }

        if (Input.GetKeyDown(KeyCode.X) || Input.GetKeyDown(KeyCode.Joystick1Button1))
        {
            // The dash adds to the current speed (10 becomes 15), and a repeated press stacks and
            // restarts the timer.
            rb.velocity = new Vector2(rb.velocity.x + dashSpeed, rb.velocity.y);
            isDashing = true;
            dashTimeLeft = dashTime;
        }

        highestSpeed = Mathf.Max(highestSpeed, rb.velocity.x);
    }
}
