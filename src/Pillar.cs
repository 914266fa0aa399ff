using UnityEngine;

public class Pillar : MonoBehaviour
{
    private Animator anim;
    private BoxCollider2D bc;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        bc = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// A dash lets the player pass and plays the dashed animation; otherwise the trigger becomes
    /// solid and blocks them.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            ShroomControllerScript player = other.GetComponent<ShroomControllerScript>();
            if (player.isDashing)
            {
                anim.SetBool("dashed", true);
            }
            else
            {
                bc.isTrigger = false;
            }
        }
    }
}
