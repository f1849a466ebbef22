/*
 * Sends the player back to the stored checkpoint on touching a Hazard, or on touching solid Water
 * without the fish relic; Start makes the spawn position the first checkpoint.
 */
using Project.Utility;
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    void Start()
    {
        Singleton<GameMaster>.Instance.checkpoint = transform.position;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Hazard"))
        {
            // Only the position is reset; checkpoint triggers set the value read here.
            transform.position = Singleton<GameMaster>.Instance.checkpoint;
        }

        if (collision.collider.CompareTag("Water"))
        {
            //Check fish power
            //Don't say water otherwise they drown temporarily otherwise
            if (!Singleton<GameMaster>.Instance.hasFishRelic)
            {
                transform.position = Singleton<GameMaster>.Instance.checkpoint;
            }
        }
    }
}
