using UnityEngine;

public class Sign : MonoBehaviour
{
    public GameObject text;

    // Colliders now in the trigger; the text stays up until the last one leaves.
    private int insideCount;

    private void Start()
    {
        // Hidden until something enters the sign's trigger.
        text.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        insideCount++;
        text.SetActive(true);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        insideCount--;
        text.SetActive(insideCount > 0);
    }
}
