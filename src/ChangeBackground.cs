/*
 * When any collider enters the trigger, swaps the background sprite under the main camera to this
 * area's sprite.
 */
using UnityEngine;

public class ChangeBackground : MonoBehaviour
{
    private SpriteRenderer sceneBackground;

    public Sprite locationBackground;
    void Start()
    {
        sceneBackground = Camera.main.transform.GetComponentInChildren<SpriteRenderer>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        sceneBackground.sprite = locationBackground;
    }
}
