/*
 * On start, builds a fixed list of labelled items and hands it to the scroll view.
 */
using System.Linq;
using UnityEngine;
using AdvSampleData;

namespace UnityEngine.UI.Extensions.Examples.FancyScrollViewExample01
{
    class Example01 : MonoBehaviour
    {
        [SerializeField] ScrollView scrollView;

        void Start()
        {
            // Range(0, 20) yields 20 items labelled "Cell 0" through "Cell 19".
            var items = Enumerable.Range(0, 20)
                .Select(i => new ItemData($"Cell {i}"))
                .ToArray();

            scrollView.UpdateData(items);
        }
    }
}
