using UnityEngine;

public class Sign : MonoBehaviour
{
    public GameObject text;

    private void Start()
    {
        // Hidden until something enters the sign's trigger.
        text.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        text.SetActive(true);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        text.SetActive(false);
    }
}
