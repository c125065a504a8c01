using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The launch scene: the terms until they are accepted, then the prologue until it was seen, then the game.
/// </summary>
public class LaunchUIControl : BaseUIControl
{
    private void Start()
    {
        GameData gameDt = DataManager.Instance.Game;

        if (gameDt.PolicyId == 0)
        {
            SceneManager.LoadScene("PolicyScene");
        }
        else if (gameDt.ScenarioId == 0)
        {
            SceneManager.LoadScene("ScenarioScene");
        }
        else
        {
            SceneManager.LoadScene("GameScene");
        }
    }
}
