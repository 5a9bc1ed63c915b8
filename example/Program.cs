// The start: plays Unity's part for the game's scripts, on the stand-ins of stubs/. It builds the
// scene, plays the three-day mission to its reward, and fills the rank list. All it prints is what the
// game's code computed.
using System;
using System.Collections.Generic;
using UnityEngine;

class Program
{
    static void Main()
    {
        // The file that BTPlayerData.Save writes, as the tests check.
        Console.WriteLine("Save file: " + Application.persistentDataPath + "/userdata");
        GameScene scene = new GameScene();
        BTMission3Day mission = scene.mission;

        Console.WriteLine("Mission panel opened");
        // The first switch-on sends Awake, then OnEnable, which draws the days and sets whether
        // Get can be pressed.
        mission.gameObject.SetActive(true);
        PrintMission(mission);
        while (!mission.btnGet.interactable)
        {
            // A battle brings today's kills; once today's target is met, the code's own debug step
            // moves the mission on a day.
            int day = Mission3Day.Instance.GetCurrentDay();
            // Kills add up over the days: with targets 10, 15 and 20 the day totals are 10, 25 and
            // 45.
            if (Mission3Day.Instance.GetKill() < Mission3Day.missionTargetTotal[day])
            {
                Console.WriteLine("A battle with " + Mission3Day.missionTarget[day] + " kills");
                Mission3Day.Instance.AddKill(Mission3Day.missionTarget[day]);
            }
            else
            {
                Console.WriteLine("The next day");
                Mission3Day.Instance.debugStartDay();
            }
            // Off and on again, because OnEnable is sent only when an inactive object is switched
            // on, and it redraws the panel.
            mission.gameObject.SetActive(false);
            mission.gameObject.SetActive(true);
            PrintMission(mission);
        }

        Console.WriteLine("Get clicked");
        // Claiming closes the panel, hides the mission button and adds one tank; a second claim
        // adds none.
        mission.OnGetClick();
        foreach (BTInventoryData tank in BTPlayerData.Intance.inventory)
        {
            Console.WriteLine("  tank " + tank.uid + ": " + tank.tankID + ", level " + tank.tankLevel);
        }
        Console.WriteLine("  coins " + BTPlayerData.Intance.Coin + ", mission button shows: " + scene.main.btnMission3Day.activeSelf);
        Console.WriteLine("Mission panel opened again");
        mission.gameObject.SetActive(true);
        PrintMission(mission);
        mission.CloseMission();
        Console.WriteLine("Mission panel closed, still open: " + mission.gameObject.activeSelf);

        List<USERRANK> ranks = new List<USERRANK>();
        for (int i = 0; i < 12; i++)
        {
            // Scores fall by 350 a row, from 5000 for Player1 to 1150 for Player12.
            ranks.Add(new USERRANK() { nickname = "Player" + (i + 1), score = 5000 - i * 350 });
        }
        scene.rank.InitData(ranks);
        scene.rank.gameObject.SetActive(true);
        // Each switch-on sends OnEnable again; the rows printed are those left after the second.
        scene.rank.gameObject.SetActive(false);
        Console.WriteLine("Rank panel opened twice");
        scene.rank.gameObject.SetActive(true);
        for (int i = 0; i < scene.scroll.Rows.Count; i++)
        {
            BTRankItem row = scene.scroll.Rows[i].GetComponent<BTRankItem>();
            Console.WriteLine("  " + row.textRank.text + ". " + row.textNickname.text + " " + row.textScore.text + ", height " + scene.scroll.Heights[i] + (row.imgBanner.enabled ? ", banner" : ""));
        }
        Console.WriteLine("  medal open: " + scene.rank.medalAnim.GetBool("open"));
    }

    static void PrintMission(BTMission3Day mission)
    {
        for (int i = 0; i < 3; i++)
        {
            // A hidden part prints "-" so its leftover text is not shown as if it were drawn.
            string count = mission.textMissionCount[i].enabled ? mission.textMissionCount[i].text : "-";
            string gauge = mission.gauage[i].enabled ? mission.gauage[i].fillAmount.ToString("0.##") : "-";
            Console.WriteLine("  " + mission.textDay[i].text + (mission.textDay[i].fontStyle == TMPro.FontStyles.Bold ? " (today)" : "")
                + ": " + count + ", gauge " + gauge + (mission.textComplete[i].enabled ? ", complete" : ""));
        }
        Console.WriteLine("  Get can be pressed: " + mission.btnGet.interactable);
    }
}
