/*
 * Destroys this whole GameObject when it is sent Break, as the bear attack trigger does.
 */
using UnityEngine;

public class BreakableBlock : MonoBehaviour
{
    public void Break()
    {
        Destroy(this.gameObject);
    }
}
