/*
 * Reports a sprite segment's world-space right edge and width from its sprite bounds scaled by the
 * transform's x scale.
 */
using UnityEngine;

public class LevelSegment : MonoBehaviour
{
    private SpriteRenderer sr;

    private void Awake()
    {
        sr = gameObject.GetComponent<SpriteRenderer>();
    }

    public float GetFarEdge()
    {
        return transform.position.x + sr.sprite.bounds.max.x * transform.localScale.x;
    }

    public float GetWidth()
    {
        return sr.sprite.bounds.size.x * transform.localScale.x;
    }
}
