/*
 * Sets a rightward velocity of 0.5 at start when walking is set; otherwise velocity is untouched.
 */
using UnityEngine;

public class Turt : MonoBehaviour
{
    public bool walking;

    private Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        if (walking)
        {
            rb.velocity = new Vector2(0.5f, 0);
        }


    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
