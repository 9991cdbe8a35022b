using BelvaLia.Controllers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's state: spawns the player at the start and shows how the level ended. The first
/// result stands.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public string GameStatus = "Play";          // Play, Loose or Complete
    public Transform PlayerSpawn;               // where the player starts
    public GameObject LevelFailedPanel;         // shown when the level is lost
    public Text FailedReason;                   // why it was lost
    public GameObject LevelCompletePanel;       // shown when the task is done
    public string[] FailedReasons =             // reason per code, from 1
    {
        "The helicopter crashed",
        "The helicopter fell into the water",
        "The helicopter hit a person"
    };

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GameController.runtime.CreateNewPlayer(PlayerSpawn); // the game's start
    }

    public void GameLoose(int code)
    {
        if (GameStatus != "Play") // the level already ended
        {
            return;
        }
        GameStatus = "Loose";
        FailedReason.text = FailedReasons[code - 1];
        LevelFailedPanel.SetActive(true);
    }

    public void TaskComplete()
    {
        if (GameStatus != "Play") // the level already ended
        {
            return;
        }
        GameStatus = "Complete";
        LevelCompletePanel.SetActive(true);
    }
}
