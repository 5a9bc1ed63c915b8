using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Mopsicus.InfiniteScroll;
using UnityEngine;
using Xunit;

public class RankPanelTests : GameTest
{
    static List<USERRANK> Ranks(int count)
    {
        return Enumerable.Range(1, count).Select(i => new USERRANK() { nickname = "P" + i, score = 100 - i }).ToList();
    }

    [Fact]
    public void Rows_OnePerEntryWithTheBannerRow()
    {
        scene.rank.InitData(Ranks(8));
        Assert.Empty(scene.scroll.Rows);
        // No banner is taken at the first opening, only asked for; it arrives while the panel is open.
        scene.rank.gameObject.SetActive(true);
        Assert.NotNull(Lorvoro.BannerManager.Instance.lastBanner);
        Assert.Equal(8, scene.scroll.Rows.Count);
        Assert.All(scene.scroll.Heights, height => Assert.Equal(59, height));
        // A scroll fills the fifth row again: it must still fit its short height.
        Action<int, GameObject> fill = (Action<int, GameObject>)typeof(InfiniteScroll).GetField("OnFill", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene.scroll);
        fill(4, scene.scroll.Rows[4]);
        Assert.False(scene.scroll.Rows[4].GetComponent<BTRankItem>().imgBanner.enabled);

        // Opened again, the panel takes the banner and rebuilds the list with the tall fifth row.
        scene.rank.gameObject.SetActive(false);
        scene.rank.gameObject.SetActive(true);
        for (int i = 0; i < 8; i++)
        {
            BTRankItem row = scene.scroll.Rows[i].GetComponent<BTRankItem>();
            Assert.Equal((i + 1).ToString(), row.textRank.text);
            Assert.Equal("P" + (i + 1), row.textNickname.text);
            Assert.Equal((99 - i).ToString(), row.textScore.text);
            Assert.Equal(i == 4, row.imgBanner.enabled);
            Assert.Equal(i == 4 ? 190 : 59, scene.scroll.Heights[i]);
        }

        scene.rank.InitData(Ranks(6));
        Assert.Equal(6, scene.scroll.Rows.Count);
        scene.rank.InitData(new List<USERRANK>());
        Assert.Equal(6, scene.scroll.Rows.Count);
    }

    [Fact]
    public void Medal_OpensOnlyAtTheBottom()
    {
        scene.rank.InitData(Ranks(3));
        scene.rank.scrollRect.verticalNormalizedPosition = 0;
        scene.rank.gameObject.SetActive(true);
        Assert.True(scene.rank.medalAnim.GetBool("open"));
        scene.rank.gameObject.SetActive(false);
        scene.rank.scrollRect.verticalNormalizedPosition = 0.5f;
        scene.rank.gameObject.SetActive(true);
        Assert.False(scene.rank.medalAnim.GetBool("open"));
    }
}
