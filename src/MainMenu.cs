/*
 * Play loads the first level and clears all four relics on the persistent game master, so the
 * powers must be found again; Quit exits the application.
 */
using Project.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void ButtonPlay()
    {
        SceneManager.LoadScene("Level1");
        Singleton<GameMaster>.Instance.hasBearRelic = false;
        Singleton<GameMaster>.Instance.hasFrogRelic = false;
        Singleton<GameMaster>.Instance.hasFishRelic = false;
        Singleton<GameMaster>.Instance.hasCatRelic = false;
    }

    public void ButtonQuit()
    {
        Application.Quit();
    }
}
