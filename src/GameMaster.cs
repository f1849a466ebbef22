/*
 * Single persistent store for the relic flags and the respawn checkpoint; Awake also resets the
 * time scale to normal.
 */
using Project.Utility;
using UnityEngine;

public class GameMaster : Singleton<GameMaster>
{
    public bool hasBearRelic = true;
    public bool hasFrogRelic = true;
    public bool hasFishRelic = true;
    public bool hasCatRelic = true;
    public Vector2 checkpoint = Vector2.zero;

    public override void Awake()
    {
        base.Awake();
        Time.timeScale = 1f;
    }
}
