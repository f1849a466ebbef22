/*
 * Any collider that enters grants the bear relic, then removes this pickup.
 */
using Project.Utility;
using UnityEngine;

public class RelicPickupBear : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Singleton<GameMaster>.Instance.hasBearRelic = true;
        Destroy(this.gameObject);
    }
}
