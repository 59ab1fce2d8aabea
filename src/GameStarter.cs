/*
 * Keeps one GameStarter alive across scene loads. It loads levels by name and remembers the last
 * one so restartGame can load it again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStarter : MonoBehaviour
{
    public static GameStarter inst;

    string lastLevelName;

    Character leftChar, rightChar;

    private void Awake()
    {
        // The first instance becomes inst; any later copy destroys its own object.
        if (inst == null)
        {
            inst = this;
        }
        else if (inst != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
    public void startGame(string levelName)
    {
        lastLevelName = levelName;
        SceneManager.LoadScene(lastLevelName);
    }
    public void restartGame()
    {
        startGame(lastLevelName);
    }
    public Character getLeftChar()
    {
        return leftChar;
    }
    public Character getRightChar()
    {
        return rightChar;
    }
}
