using UnityEngine;

/// <summary>
/// The main screen. It loads the game data and the player data, and closes the popups.
/// </summary>
public class BTMainUI : MonoBehaviour
{
    public static BTMainUI Instance;

    public GameData gamedata;
    public GameObject btnMission3Day;
    /// <summary>
    /// The popup objects. The inventory popup (BTInventory) is at index 6.
    /// </summary>
    public GameObject[] popups;

    void Awake()
    {
        Instance = this;
        gamedata = JsonUtility.FromJson<GameData>(Resources.Load<TextAsset>("gamedata").text);

        BTPlayerData.Intance.Init();
        // The mission button shows until the three-day reward is claimed.
        btnMission3Day.SetActive(BTPlayerData.Intance.GetProperty("3dayMissionRewarded") == null);
    }

    /// <summary>
    /// Closes the popup that is open.
    /// </summary>
    public void ClosePopup()
    {
        foreach (GameObject popup in popups)
        {
            popup.SetActive(false);
        }
    }
}
