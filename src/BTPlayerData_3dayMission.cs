/*
 * Runs a three-day kill challenge whose start date, kill count and completion flag are BTProperty
 * entries in the shared player data. Kills add up across the days and are capped at that day's
 * running total, and the current day is the number of days since the start date. BTMission3Day
 * checks progress each time it is enabled and restarts the challenge from today when the player
 * has fallen behind. It fills one gauge row per day and grants the reward through the main UI once
 * the challenge is finished.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Mission3Day
{
    /// <summary>
    /// These hold references to entries in BTPlayerData's property list, so changing them changes
    /// the player record, which is written to disk on the next Save.
    /// </summary>
    public BTProperty missionStartDay;
    public BTProperty missionKill;
    public BTProperty missionComplete;
    public static int[] missionTarget = new int[3] { 10, 15, 20 };
    /// <summary>
    /// Running sums of missionTarget: 10, 10+15=25, 25+20=45.
    /// </summary>
    public static int[] missionTargetTotal = new int[3] { 10, 25, 45 };
    static Mission3Day _Instance;

    System.DateTime missionStartDateTime;

    Mission3Day()
    {
        missionStartDay = BTPlayerData.Intance.GetProperty("3dayMissionStartDay");
        if (missionStartDay == null)
            missionStartDay = BTPlayerData.Intance.SetProperty("3dayMissionStartDay", System.DateTime.Today.ToBinary().ToString());

        missionKill = BTPlayerData.Intance.GetProperty("3dayMissionKill");
        if (missionKill == null)
            missionKill = BTPlayerData.Intance.SetProperty("3dayMissionKill", 0);

        missionComplete = BTPlayerData.Intance.GetProperty("3dayMissionComplete");
        if (missionComplete == null)
            missionComplete = BTPlayerData.Intance.SetProperty("3dayMissionComplete", 0);

        missionStartDateTime = System.DateTime.FromBinary(long.Parse(missionStartDay.stringValue));
    }

    public static Mission3Day Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new Mission3Day();
            }
            return _Instance;
        }
    }

    public void Init()
    {
    }

    /// <summary>
    /// Moves the start date back one day, so GetCurrentDay grows by one.
    /// </summary>
    public void debugStartDay()
    {
        missionStartDay.stringValue = missionStartDateTime.AddDays(-1).ToBinary().ToString();
        missionStartDateTime = System.DateTime.FromBinary(long.Parse(missionStartDay.stringValue));
    }

    public int GetKill()
    {
        return missionKill.intValue;
    }

    public void AddKill(int i = 1)
    {
        int d = GetCurrentDay();
        // Kills before the start date or after day 2 are ignored.
        if (d >= 3 || d <= -1)
            return;
        // Caps the running total at today's limit: on day 1 with 24 kills, adding 3 gives min(25,
        // 27) = 25.
        missionKill.intValue = Mathf.Min(missionTargetTotal[d], missionKill.intValue + i);
    }

    /// <summary>
    /// Restarts from today with zero kills; the completion flag is kept.
    /// </summary>
    public void Clear()
    {
        missionStartDateTime = System.DateTime.Today;
        missionStartDay.stringValue = missionStartDateTime.ToBinary().ToString();
        missionKill.intValue = 0;
    }

    public void SetComplete()
    {
        missionComplete.intValue = 1;
    }

    public bool IsComplete()
    {
        return missionComplete.intValue == 1;
    }

    public int GetCurrentDay()
    {
        // 0 on the start day, and negative if the device date is earlier than the start date.
        return (System.DateTime.Today - missionStartDateTime.Date).Days;
    }
}

public class BTMission3Day : MonoBehaviour
{
    public Image[] completeBG;
    public Image[] gauage;
    public TextMeshProUGUI[] textDay;
    public TextMeshProUGUI[] textMissionCount;
    public TextMeshProUGUI[] textComplete;
    public CanvasGroup[] bgAlpha;
    public Button btnGet;

    void Awake()
    {
        Mission3Day.Instance.Init();
    }

    void OnEnable()
    {
        CheckMission();
    }

    /// <summary>
    /// If progress is no longer valid, the challenge resets and the rows are drawn again from day
    /// 0, which always succeeds.
    /// </summary>
    void CheckMission()
    {
        if (!UpdateMission())
        {
            Mission3Day.Instance.Clear();
            UpdateMission();
        }
    }

    /// <summary>
    /// Returns false when the player missed the previous day's running total, for example day 2
    /// with fewer than 25 kills, or at a negative day.
    /// </summary>
    bool UpdateMission()
    {
        int currentDay = Mission3Day.Instance.GetCurrentDay();
        int currentMissionKill = Mission3Day.Instance.GetKill();
        if (currentDay == 0)
        {
            btnGet.interactable = false;
            currentMissionKill = Mathf.Min(currentMissionKill, Mission3Day.missionTarget[0]);

            UpdateItem(0, Mission3Day.missionTarget[0], currentMissionKill, true);
            UpdateItem(1, Mission3Day.missionTarget[1], 0, false, false);
            UpdateItem(2, Mission3Day.missionTarget[2], 0, false, false);
            return true;
        }
        else if (currentDay == 1 && Mission3Day.missionTargetTotal[0] <= currentMissionKill)
        {
            btnGet.interactable = false;
            // Shows only today's share: on day 1 with 18 total kills, min(18-10, 15) = 8 of 15.
            currentMissionKill = Mathf.Min(currentMissionKill - Mission3Day.missionTargetTotal[0], Mission3Day.missionTarget[1]);

            UpdateItem(0, Mission3Day.missionTarget[0], Mission3Day.missionTarget[0], false);
            UpdateItem(1, Mission3Day.missionTarget[1], currentMissionKill, true);
            UpdateItem(2, Mission3Day.missionTarget[2], 0, false, false);
            return true;
        }
        else if (currentDay == 2 && Mission3Day.missionTargetTotal[1] <= currentMissionKill)
        {
            currentMissionKill = Mathf.Min(currentMissionKill - Mission3Day.missionTargetTotal[1], Mission3Day.missionTarget[2]);

            UpdateItem(0, Mission3Day.missionTarget[0], Mission3Day.missionTarget[0], false);
            UpdateItem(1, Mission3Day.missionTarget[1], Mission3Day.missionTarget[1], false);
            UpdateItem(2, Mission3Day.missionTarget[2], currentMissionKill, true);
            // The reward button unlocks on day 2 only once today's 20 kills are done: 40 total
            // gives min(15, 20), so 15/20 and the button stays disabled.
            btnGet.interactable = currentMissionKill >= Mission3Day.missionTarget[2];

            return true;
        }
        else if (currentDay > 2 && Mission3Day.missionTargetTotal[2] <= currentMissionKill)
        {
            // Past day 2, reaching this branch already means 45 kills, so the button is enabled
            // and all rows show as full.
            btnGet.interactable = currentMissionKill >= Mission3Day.missionTargetTotal[2];
            UpdateItem(0, Mission3Day.missionTarget[0], Mission3Day.missionTarget[0], false);
            UpdateItem(1, Mission3Day.missionTarget[1], Mission3Day.missionTarget[1], false);
            UpdateItem(2, Mission3Day.missionTarget[2], Mission3Day.missionTarget[2], false);
            return true;
        }

        return false;

    }

    /// <summary>
    /// With enable false the row is dimmed to half alpha and its gauge and count are hidden, while
    /// the day label is still set.
    /// </summary>
    void UpdateItem(int day, int target, int current, bool isToday, bool enable = true)
    {
        bool isComplete = target <= current;
        if (enable)
        {
            bgAlpha[day].alpha = 1;
            completeBG[day].enabled = isComplete;
            gauage[day].enabled = true;
            // Fill is the fraction of today's target, so 5 of 10 gives 0.5.
            gauage[day].fillAmount = (float)current / target;

            textDay[day].text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("DAILY_01"), day + 1);
            // Today's label is drawn bold in yellow (255, 229, 0); other days are white.
            textDay[day].color = isToday ? new Color(1f, 229f / 255f, 0f) : Color.white;
            textDay[day].fontStyle = isToday ? FontStyles.Bold : FontStyles.Normal;

            textMissionCount[day].enabled = true;
            textMissionCount[day].text = current + "/" + target;

            textComplete[day].enabled = isComplete;
        }
        else
        {
            bgAlpha[day].alpha = 0.5f;
            completeBG[day].enabled = false;
            gauage[day].enabled = false;

            textDay[day].text = string.Format(Lean.Localization.LeanLocalization.GetTranslationText("DAILY_01"), day + 1);
            textDay[day].color = isToday ? new Color(1f, 229f / 255f, 0f) : Color.white;
            textDay[day].fontStyle = isToday ? FontStyles.Bold : FontStyles.Normal;

            textMissionCount[day].enabled = false;

            textComplete[day].enabled = false;
        }
    }

    public void OnGetClick()
    {
        // The completion flag stops a second claim even after Clear restarts the mission.
        if (Mission3Day.Instance.IsComplete())
            return;
        Mission3Day.Instance.SetComplete();
        Mission3Day.Instance.Clear();

        BTPlayerData.Intance.SetProperty("3dayMissionRewarded", 1);
        // This Save also writes the mission changes made by SetComplete and Clear, because they
        // live in the same property list.
        BTPlayerData.Save();

        BTMainUI.Instance.btnMission3Day.SetActive(false);

        BTMainUI.Instance.ClosePopup();
        BTMainUI.Instance.popups[6].GetComponent<BTInventory>().GetFreeTank(5);
    }

    public void CloseMission()
    {
        BTMainUI.Instance.ClosePopup();
    }

    void _OnGUI()
    {
        if (GUI.Button(new Rect(0, 100, 200, 100), "Add Day"))
        {
            Mission3Day.Instance.debugStartDay();
            CheckMission();
        }
        if (GUI.Button(new Rect(0, 200, 200, 100), "Add KILL"))
        {
            Mission3Day.Instance.AddKill(1);
            CheckMission();
        }
    }
}
