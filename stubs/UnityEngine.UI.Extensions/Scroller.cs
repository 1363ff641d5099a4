// Stand-in for Unity UI Extensions' Scroller: a position over the item indices that ScrollTo eases to over the engine's frames, reporting each position and the selected index.
using System;
using System.Collections;
using UnityEngine.UI.Extensions.EasingCore;

namespace UnityEngine.UI.Extensions
{
    public class Scroller : MonoBehaviour
    {
        int totalCount;
        float currentPosition;
        Action<float> onValueChanged;
        Action<int> onSelectionChanged;

        public void SetTotalCount(int totalCount) => this.totalCount = totalCount;
        public void OnValueChanged(Action<float> callback) => onValueChanged = callback;
        public void OnSelectionChanged(Action<int> callback) => onSelectionChanged = callback;

        // The selection is reported at once; the position moves there over duration seconds.
        public void ScrollTo(int index, float duration, Ease easing)
        {
            float target = Mathf.Clamp(index, 0, Mathf.Max(totalCount - 1, 0));
            onSelectionChanged?.Invoke((int)target);
            if (duration <= 0f)
            {
                UpdatePosition(target);
                return;
            }
            StopAllCoroutines();
            StartCoroutine(AutoScroll(currentPosition, target, duration, easing));
        }

        // One step a frame, as the package's Update does.
        IEnumerator AutoScroll(float startPosition, float endPosition, float duration, Ease easing)
        {
            for (float elapsed = 0f; ; )
            {
                yield return null;
                elapsed += Time.deltaTime;
                float alpha = Mathf.Clamp01(elapsed / duration);
                float eased = easing == Ease.OutCubic ? 1f - (1f - alpha) * (1f - alpha) * (1f - alpha) : alpha;
                UpdatePosition(startPosition + (endPosition - startPosition) * eased);
                if (alpha >= 1f)
                    yield break;
            }
        }

        void UpdatePosition(float position)
        {
            currentPosition = position;
            onValueChanged?.Invoke(position);
        }
    }
}
