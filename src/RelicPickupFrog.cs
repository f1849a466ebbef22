/*
 * Any collider that enters grants the frog relic, then removes this pickup.
 */
using Project.Utility;
using UnityEngine;

public class RelicPickupFrog : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Singleton<GameMaster>.Instance.hasFrogRelic = true;
        Destroy(this.gameObject);
    }
}
