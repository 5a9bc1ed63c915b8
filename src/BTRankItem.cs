using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One row of the rank list.
/// </summary>
public class BTRankItem : MonoBehaviour
{
    public TextMeshProUGUI textRank;
    public TextMeshProUGUI textNickname;
    public TextMeshProUGUI textScore;
    public Image imgBanner;

    /// <summary>
    /// The banner image shows only on the banner row.
    /// </summary>
    public void Setup(USERRANK data, Animator medalAnim, int rank, bool banner = false)
    {
        textRank.text = rank.ToString();
        textNickname.text = data.nickname;
        textScore.text = data.score.ToString();
        imgBanner.enabled = banner;
    }
}
