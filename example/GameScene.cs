using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Mopsicus.InfiniteScroll;

/// <summary>
/// The scene as Unity would load it: the main screen with its mission button and popups, and the rank
/// panel. Fields are filled before the objects are switched on. Each part of a panel is a component
/// of the panel's own object here. The example and the tests both build it.
/// </summary>
public class GameScene
{
    public BTMainUI main;
    public BTMission3Day mission;
    public BTRankPanel rank;
    public InfiniteScroll scroll;

    public GameScene()
    {
        GameObject missionPanel = Popup("Mission3Day");
        mission = missionPanel.AddComponent<BTMission3Day>();
        mission.completeBG = Three<Image>(missionPanel);
        mission.gauage = Three<Image>(missionPanel);
        mission.textDay = Three<TextMeshProUGUI>(missionPanel);
        mission.textMissionCount = Three<TextMeshProUGUI>(missionPanel);
        mission.textComplete = Three<TextMeshProUGUI>(missionPanel);
        mission.bgAlpha = Three<CanvasGroup>(missionPanel);
        mission.btnGet = missionPanel.AddComponent<Button>();

        GameObject mainScreen = new GameObject("MainUI");
        mainScreen.SetActive(false);
        main = mainScreen.AddComponent<BTMainUI>();
        main.btnMission3Day = new GameObject("btnMission3Day");
        main.popups = new GameObject[] { missionPanel, Popup("Popup1"), Popup("Popup2"), Popup("Popup3"), Popup("Popup4"), Popup("Popup5"), Popup("Inventory") };
        main.popups[6].AddComponent<BTInventory>();
        mainScreen.SetActive(true);

        GameObject row = new GameObject("RankItem");
        BTRankItem item = row.AddComponent<BTRankItem>();
        item.textRank = row.AddComponent<TextMeshProUGUI>();
        item.textNickname = row.AddComponent<TextMeshProUGUI>();
        item.textScore = row.AddComponent<TextMeshProUGUI>();
        item.imgBanner = row.AddComponent<Image>();

        GameObject rankPanel = Popup("RankPanel");
        rank = rankPanel.AddComponent<BTRankPanel>();
        scroll = rankPanel.AddComponent<InfiniteScroll>();
        scroll.Prefab = row;
        // A private [SerializeField] field, filled as the scene file would fill it.
        typeof(BTRankPanel).GetField("Scroll", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(rank, scroll);
        GameObject medal = new GameObject("Medal");
        rank.medal = medal.transform;
        rank.medalAnim = medal.AddComponent<Animator>();
        rank.scrollRect = rankPanel.AddComponent<ScrollRect>();
    }

    static GameObject Popup(string name)
    {
        GameObject popup = new GameObject(name);
        popup.SetActive(false);
        return popup;
    }

    static T[] Three<T>(GameObject owner) where T : Component, new()
    {
        return new T[] { owner.AddComponent<T>(), owner.AddComponent<T>(), owner.AddComponent<T>() };
    }
}
