/*
 * Moves the platform back and forth forever between its start position and a point moveDistance up
 * or to the right, waiting waitAtEndTime at each end before every leg.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public float moveTime = 5f;
    public float waitAtEndTime = 2f;
    public float moveDistance = 5;

    private Vector2 startPos;
    private Vector2 endPos;

    public bool isVertical;

    void Start()
    {
        startPos = transform.position;
        if (isVertical)
        {
            endPos = startPos + Vector2.up * moveDistance;
        }
        else
        {
            endPos = startPos + Vector2.right * moveDistance;
        }
        StartCoroutine(MovePlatform());
    }

    private IEnumerator MovePlatform()
    {
        while (true)
        {
            yield return new WaitForSeconds(waitAtEndTime);
            // Each leg waits for the nested move to finish; with the defaults, one round trip
            // takes 2+5+2+5 = 14 seconds plus frame rounding.
            yield return StartCoroutine(MoveToPoint(startPos, endPos));
            yield return new WaitForSeconds(waitAtEndTime);
            yield return StartCoroutine(MoveToPoint(endPos, startPos));
        }
    }

    private IEnumerator MoveToPoint(Vector2 startPoint, Vector2 endPoint)
    {
        // Covers the way in moveTime seconds; there is no final snap, so it can stop a tiny bit
        // short.
        for (float t = 0; t < moveTime; t += Time.deltaTime)
        {
            // t / moveTime grows from 0 toward 1; for example, at 2.5 of 5 seconds the platform is
            // halfway.
            transform.position = Vector3.Lerp(startPoint, endPoint, t / moveTime);
            yield return null;
        }
    }
}
