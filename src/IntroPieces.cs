using UnityEngine;

public class IntroPieces : MonoBehaviour
{
    public bool stopAtCenter;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        float x = transform.position.x;

        // With stopAtCenter set the piece halts once x reaches 0 or less; otherwise it scrolls
        // left forever.
        if (!stopAtCenter || x > 0)
        {
            transform.position = new Vector2(x - 0.08f, transform.position.y);
        }
    }
}
