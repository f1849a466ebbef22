/*
 * Calls Break on the scripts of any collider that enters; objects without a Break method are
 * skipped.
 */
using UnityEngine;

public class BearAttackTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        collision.SendMessage("Break", SendMessageOptions.DontRequireReceiver);
    }
}
