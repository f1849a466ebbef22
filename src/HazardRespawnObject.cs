/*
 * Returns this object to where it stood at Start whenever it collides with a Hazard-tagged
 * collider.
 */
using UnityEngine;

public class HazardRespawnObject : MonoBehaviour
{
    private Vector2 startPos;

    private void Start()
    {
        startPos = transform.position;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Hazard"))
        {
            transform.position = startPos;
        }
    }
}
