using System.Collections.Generic;
using System.Linq;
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
        scene.rank.gameObject.SetActive(true);
        Assert.Equal(8, scene.scroll.Rows.Count);
        for (int i = 0; i < 8; i++)
        {
            BTRankItem row = scene.scroll.Rows[i].GetComponent<BTRankItem>();
            Assert.Equal((i + 1).ToString(), row.textRank.text);
            Assert.Equal("P" + (i + 1), row.textNickname.text);
            Assert.Equal((99 - i).ToString(), row.textScore.text);
            Assert.Equal(i == 4, row.imgBanner.enabled);
            Assert.Equal(i == 4 ? 190 : 59, scene.scroll.Heights[i]);
        }

        Lorvoro.BannerManager.Instance.lastBanner = null;
        scene.rank.InitData(Ranks(6));
        Assert.Equal(6, scene.scroll.Rows.Count);
        Assert.All(scene.scroll.Heights, height => Assert.Equal(59, height));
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
