/*
 * Opens the linked gate while any Box-tagged collider rests on the plate and closes it once none
 * remain, tracking the boxes in a list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PressurePlate : MonoBehaviour
{
    public ActivateableGate gate;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Box"))
        {
            touchingObjects.Add(collision.transform);
            gate.OpenGate();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (touchingObjects.Contains(collision.transform))
        {
            touchingObjects.Remove(collision.transform);
        }

        // Any exit, even by a non-box, rechecks the count; CloseGate ignores calls while the gate
        // is closed.
        if (touchingObjects.Count < 1)
        {
            gate.CloseGate();
        }
    }

    private List<Transform> touchingObjects = new List<Transform>();
}
