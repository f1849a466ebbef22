/*
 * Any collider that enters stores this trigger's position as the respawn point.
 */
using Project.Utility;
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Singleton<GameMaster>.Instance.checkpoint = transform.position;
    }
}
