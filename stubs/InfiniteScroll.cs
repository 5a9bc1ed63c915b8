// Stand-in for the InfiniteScroll list (Mopsicus.InfiniteScroll): it makes and keeps the rows and their
// heights. There is no layout or scrolling.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mopsicus.InfiniteScroll
{
    public class InfiniteScroll : MonoBehaviour
    {
        public GameObject Prefab;
        public event Action<int, GameObject> OnFill;
        public event Func<int, int> OnHeight;
        public List<GameObject> Rows = new List<GameObject>();
        public List<int> Heights = new List<int>();

        /// <summary>
        /// Drops the rows it had and makes count rows from the prefab, each with its height, filled.
        /// </summary>
        public void InitData(int count)
        {
            Rows.Clear();
            Heights.Clear();
            for (int i = 0; i < count; i++)
            {
                GameObject row = Instantiate(Prefab);
                Heights.Add(OnHeight(i));
                OnFill(i, row);
                Rows.Add(row);
            }
        }
    }
}
