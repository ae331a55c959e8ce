using UnityEngine;

namespace BrilliantBingo.Code.Infrastructure.Core
{
/// <summary>
/// Holds the game scene's popup panel and the prefabs of the prize popups that actions show on it.
/// </summary>
public class DialogManager : MonoBehaviour
{
    public static DialogManager Instance { get; private set; }
    public GameObject MultiplayerPanel;
    public GameObject GiveXPImagePrefab;
    public GameObject GoodCarmaImagePrefab;
    public GameObject BadCarmaImagePrefab;
    public GameObject GiveCoinsImagePrefab;
    public GameObject GivePowerImagePrefab;

    void Awake()
    {
        Instance = this;
    }
}
}
