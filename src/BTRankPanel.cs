/*
 * Shows a ranking list through an InfiniteScroll, filling each row from rankData and giving row
 * heights on request. Data can arrive before or after Awake: InitData builds the scroll at once
 * only when Awake has run, and OnEnable builds it otherwise. When BannerManager has a banner, the
 * fifth row is drawn and sized as a taller banner row, and the medal animator opens when the list
 * is scrolled to the bottom.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mopsicus.InfiniteScroll;

public class BTRankPanel : MonoBehaviour
{
    [SerializeField] private InfiniteScroll Scroll;
    [SerializeField] private int Count = 100;
    public Transform medal;
    public Animator medalAnim;
    public ScrollRect scrollRect;

    public bool isInit = false;
    public bool isAwaked = false;
    /// <summary>
    /// Static, so only the first panel to wake records the medal's Y position.
    /// </summary>
    public static float MEDALMAX_Y = float.MaxValue;

    public List<USERRANK> rankData = new List<USERRANK>();

    [System.NonSerialized]
    [HideInInspector]
    public Lorvoro.BANNER lastBanner = null;

    private void Awake()
    {
        if (MEDALMAX_Y == float.MaxValue)
        {
            MEDALMAX_Y = medal.position.y;
        }
        Scroll.OnFill += OnFillItem;
        Scroll.OnHeight += OnHeightItem;
        isAwaked = true;
    }


    private void Start()
    {
    }

    public void InitData(List<USERRANK> newData)
    {
        // An empty list is ignored and the previous data stays.
        if (newData.Count > 0)
        {
            rankData = newData;
            if (isAwaked)
            {
                Scroll.InitData(rankData.Count);
                isInit = true;
            }
        }
    }

    private void OnEnable()
    {
        if (lastBanner == null)
        {
            lastBanner = Lorvoro.BannerManager.Instance.lastBanner;
            if (lastBanner != null)
            {
                // A newly found banner changes row 5's layout, so the scroll is marked for
                // rebuilding.
                isInit = false;
                Debug.Log("Banner Work");
            }
            else
            {
                Lorvoro.BannerManager.Instance.GetNextBanner();
            }
        }

        if (rankData.Count > 0)
        {
            if (!isInit)
            {
                Scroll.InitData(rankData.Count);
                isInit = true;
            }

            // A vertical normalized position of 0 means the ScrollRect is at its bottom.
            if (scrollRect.verticalNormalizedPosition == 0)
            {
                medalAnim.SetBool("open", true);
            }
            else {
                medalAnim.SetBool("open", false);
            }
        }


    }

    private void OnFillItem(int index, GameObject item)
    {
            BTRankItem _item = item.GetComponent<BTRankItem>();
        // Index 4 is rank 5, which gets the banner layout when a banner exists.
        if (index == 4 && lastBanner != null)
        {
            _item.Setup(rankData[index], medalAnim, index + 1, true);
        }
        else
        {
            _item.Setup(rankData[index], medalAnim, index + 1);
        }
    }

    private int OnHeightItem(int index)
    {
        if (index == 4 && lastBanner != null)
        {
            // Row heights must match OnFillItem: 190 for the banner row and 59 for the others.
            return 190;
        }
        return 59;
    }

}
