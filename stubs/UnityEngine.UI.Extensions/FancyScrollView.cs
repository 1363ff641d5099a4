// Stand-in for Unity UI Extensions' FancyScrollView<TItemData> and FancyScrollView<TItemData, TContext>: keeps the items, the shared context and the scroll position; no cells are made or drawn.
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    public abstract class FancyScrollView<TItemData, TContext> : MonoBehaviour where TContext : class, new()
    {
        bool initialized;
        protected float currentPosition;

        protected abstract GameObject CellPrefab { get; }
        protected IList<TItemData> ItemsSource { get; set; } = new List<TItemData>();
        protected TContext Context { get; } = new TContext();

        // Called once, before the first contents are set.
        protected virtual void Initialize() { }

        protected virtual void UpdateContents(IList<TItemData> itemsSource)
        {
            if (!initialized)
            {
                initialized = true;
                Initialize();
            }
            ItemsSource = itemsSource;
            Refresh();
        }

        // Redraws the cells at the current position.
        protected virtual void Refresh() => UpdatePosition(currentPosition);

        protected virtual void UpdatePosition(float position) => currentPosition = position;
    }

    public sealed class NullContext { }

    public abstract class FancyScrollView<TItemData> : FancyScrollView<TItemData, NullContext> { }
}
