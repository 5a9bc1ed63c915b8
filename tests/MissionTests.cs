/*
 * Checks the three-day mission: the running kill count and each day's cap, how the panel draws the
 * three days, the reset for a player who falls behind, and the one-time reward claim. Each test
 * starts from GameTest's fresh data folder and scene. The panel draws only when it is switched on,
 * so Reopen switches it off and on again to make it redraw after the mission changes.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    /// <summary>
    /// SetActive(true) on an object that is already active sends nothing, so the object goes off
    /// first. The second activation sends only OnEnable, because Awake runs once.
    /// </summary>
    static void Reopen(BTMission3Day panel)
    {
        panel.gameObject.SetActive(false);
        panel.gameObject.SetActive(true);
    }

    [Fact]
    public void AddKill_CappedAtTheDaysTotal()
    {
        // On the first day, 50 kills are recorded as 10.
        Mission3Day.Instance.AddKill(50);
        Assert.Equal(10, Mission3Day.Instance.GetKill());
        Mission3Day.Instance.debugStartDay();
        Mission3Day.Instance.AddKill(50);
        // 25 is the first day's 10 plus at most 15 more, so the count runs across days rather than
        // starting again each day.
        Assert.Equal(25, Mission3Day.Instance.GetKill());

        // The day and the kills come back from the saved file after the restart.
        BTPlayerData.Save();
        Restart();
        Assert.Equal(1, Mission3Day.Instance.GetCurrentDay());
        Assert.Equal(25, Mission3Day.Instance.GetKill());

        Mission3Day.Instance.debugStartDay();
        Mission3Day.Instance.debugStartDay();
        Mission3Day.Instance.AddKill(5);
        Assert.Equal(25, Mission3Day.Instance.GetKill());
        // Clear sets the day and the kills back to zero, but the completion set just before it is
        // kept.
        Mission3Day.Instance.SetComplete();
        Mission3Day.Instance.Clear();
        Assert.Equal(0, Mission3Day.Instance.GetCurrentDay());
        Assert.Equal(0, Mission3Day.Instance.GetKill());
        Assert.True(Mission3Day.Instance.IsComplete());
    }

    [Fact]
    public void Panel_DrawsTheThreeDays()
    {
        BTMission3Day panel = scene.mission;
        Mission3Day.Instance.AddKill(3);
        panel.gameObject.SetActive(true);
        // The first day is today, so it is bold and tinted. 3 of 10 kills gives a gauge of 0.3.
        // Future days hide their count and are dimmed to an alpha of 0.5.
        Assert.Equal(new[] { "Day 1", "Day 2", "Day 3" }, panel.textDay.Select(t => t.text));
        Assert.Equal(FontStyles.Bold, panel.textDay[0].fontStyle);
        Assert.Equal(new Color(1f, 229f / 255f, 0f), panel.textDay[0].color);
        Assert.Equal("3/10", panel.textMissionCount[0].text);
        Assert.Equal(0.3f, panel.gauage[0].fillAmount, 3);
        Assert.False(panel.textMissionCount[1].enabled);
        Assert.Equal(0.5f, panel.bgAlpha[2].alpha);
        Assert.False(panel.btnGet.interactable);

        // 3 + 7 finishes the first day at 10. The 8 added on the next day bring the total to 18,
        // which shows as 18 - 10 = 8 of the 25 - 10 = 15 for that day.
        Mission3Day.Instance.AddKill(7);
        Mission3Day.Instance.debugStartDay();
        Mission3Day.Instance.AddKill(8);
        Reopen(panel);
        Assert.True(panel.textComplete[0].enabled);
        Assert.Equal(Color.white, panel.textDay[0].color);
        Assert.Equal(FontStyles.Bold, panel.textDay[1].fontStyle);
        Assert.Equal("8/15", panel.textMissionCount[1].text);
        Assert.False(panel.completeBG[1].enabled);

        // 7 more kills finish the second day at 25. On the third day, 19 of 20 are not enough, and
        // the one kill added after makes Get pressable.
        Mission3Day.Instance.AddKill(7);
        Mission3Day.Instance.debugStartDay();
        Mission3Day.Instance.AddKill(19);
        Reopen(panel);
        Assert.Equal("19/20", panel.textMissionCount[2].text);
        Assert.False(panel.btnGet.interactable);
        Mission3Day.Instance.AddKill(1);
        Reopen(panel);
        Assert.True(panel.btnGet.interactable);

        panel.CloseMission();
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void Panel_RestartsAPlayerWhoIsBehind()
    {
        // The day moves on with the first day unfinished at 9 of 10. Opening the panel then puts
        // the player back at the first day with no kills.
        Mission3Day.Instance.AddKill(9);
        Mission3Day.Instance.debugStartDay();
        scene.mission.gameObject.SetActive(true);
        Assert.Equal(0, Mission3Day.Instance.GetCurrentDay());
        Assert.Equal(0, Mission3Day.Instance.GetKill());
        Assert.Equal("0/10", scene.mission.textMissionCount[0].text);
    }

    [Fact]
    public void Claim_GrantsTheSixthTankOnce()
    {
        // Each day gets exactly its own target, and the day moves on before the second and third
        // days.
        for (int day = 0; day < 3; day++)
        {
            if (day > 0)
                Mission3Day.Instance.debugStartDay();
            Mission3Day.Instance.AddKill(Mission3Day.missionTarget[day]);
        }
        scene.mission.gameObject.SetActive(true);
        scene.mission.OnGetClick();
        Assert.False(scene.mission.gameObject.activeSelf);
        Assert.False(scene.main.btnMission3Day.activeSelf);
        // A second claim adds nothing: the inventory holds only the starting tank and one TANK_06.
        scene.mission.gameObject.SetActive(true);
        scene.mission.OnGetClick();
        Assert.Equal(new[] { "TANK_01", "TANK_06" }, BTPlayerData.Intance.inventory.Select(t => t.tankID));

        // The button stays hidden after the restart, because BTMainUI.Awake shows it only while
        // the 3dayMissionRewarded property is missing.
        Restart();
        Assert.False(scene.main.btnMission3Day.activeSelf);
        Assert.Equal(2, BTPlayerData.Intance.inventory.Count);
    }
}
