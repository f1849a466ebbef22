using System.Collections;
using UnityEngine;

/// <summary>
/// Slides vertically between its starting position and a point openHeight above it; the closed
/// position is wherever the gate sits at Start.
/// </summary>
public class ActivateableGate : MonoBehaviour
{
    public float openHeight = 3f;
    public float moveTime = 1f;
    public bool isStartedOpen;

    private Vector2 closedPos;
    private Vector2 openPos;
    private bool isOpen;

    private void Start()
    {
        closedPos = transform.position;
        openPos = closedPos + Vector2.up * openHeight;

        if (isStartedOpen)
        {
            transform.position = openPos;
            isOpen = true;
        }
    }

    /// <summary>
    /// Does nothing if already open, so repeated plate triggers don't restart the slide from the
    /// closed end.
    /// </summary>
    public void OpenGate()
    {
        if (!isOpen)
        {
            StartCoroutine(OpenGateCoroutine());
        }
    }

    private IEnumerator OpenGateCoroutine()
    {
        // Time-based lerp: with moveTime 1 and 60 fps the gate covers about 1/60 of the way per
        // frame; the final snap below lands it exactly.
        for (float t = 0; t < moveTime; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(closedPos, openPos, t / moveTime);
            yield return null;
        }
        transform.position = openPos;
        // The flag flips only after the motion finishes, so calls made mid-slide still see the
        // previous state.
        isOpen = true;
    }

    public void CloseGate()
    {
        if (isOpen)
        {
            StartCoroutine(CloseGateCoroutine());
        }
    }

    private IEnumerator CloseGateCoroutine()
    {
        for (float t = 0; t < moveTime; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(openPos, closedPos, t / moveTime);
            yield return null;
        }
        transform.position = closedPos;
        isOpen = false;
    }

    /// <summary>
    /// Unlike OpenGate and CloseGate, this reads isOpen when the coroutine starts and has no guard.
    /// </summary>
    public void ToggleGate()
    {
        StartCoroutine(ToggleGateCoroutine());
    }

    private IEnumerator ToggleGateCoroutine()
    {
        if (isOpen)
        {
            for (float t = 0; t < moveTime; t += Time.deltaTime)
            {
                transform.position = Vector3.Lerp(openPos, closedPos, t / moveTime);
                yield return null;
            }
            transform.position = closedPos;
            isOpen = false;
        }
        else
        {
            for (float t = 0; t < moveTime; t += Time.deltaTime)
            {
                transform.position = Vector3.Lerp(closedPos, openPos, t / moveTime);
                yield return null;
            }
            transform.position = openPos;
            isOpen = true;
        }
    }
}
