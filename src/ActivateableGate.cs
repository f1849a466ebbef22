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
    /// Does nothing if already open or opening, so repeated plate triggers don't restart the slide
    /// from the closed end; a slide still running the other way is stopped where it is.
    /// </summary>
    public void OpenGate()
    {
        if (!isOpen)
        {
            StopAllCoroutines();
            StartCoroutine(OpenGateCoroutine());
        }
    }

    private IEnumerator OpenGateCoroutine()
    {
        // The flag flips as the slide starts, so calls made mid-slide see where the gate is going.
        isOpen = true;
        Vector2 startPos = transform.position;
        // Time-based lerp over moveTime seconds; the final snap below lands it exactly.
        for (float t = 0; t < moveTime; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(startPos, openPos, t / moveTime);
            yield return null;
        }
        transform.position = openPos;
    }

    public void CloseGate()
    {
        if (isOpen)
        {
            StopAllCoroutines();
            StartCoroutine(CloseGateCoroutine());
        }
    }

    private IEnumerator CloseGateCoroutine()
    {
        isOpen = false;
        Vector2 startPos = transform.position;
        for (float t = 0; t < moveTime; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(startPos, closedPos, t / moveTime);
            yield return null;
        }
        transform.position = closedPos;
    }

    /// <summary>
    /// Unlike OpenGate and CloseGate, this reads isOpen when the coroutine starts and has no guard.
    /// </summary>
    public void ToggleGate()
    {
        StopAllCoroutines();
        StartCoroutine(ToggleGateCoroutine());
    }

    private IEnumerator ToggleGateCoroutine()
    {
        Vector2 startPos = transform.position;
        if (isOpen)
        {
            isOpen = false;
            for (float t = 0; t < moveTime; t += Time.deltaTime)
            {
                transform.position = Vector3.Lerp(startPos, closedPos, t / moveTime);
                yield return null;
            }
            transform.position = closedPos;
        }
        else
        {
            isOpen = true;
            for (float t = 0; t < moveTime; t += Time.deltaTime)
            {
                transform.position = Vector3.Lerp(startPos, openPos, t / moveTime);
                yield return null;
            }
            transform.position = openPos;
        }
    }
}
