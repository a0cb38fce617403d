// Stand-in for FancyScrollView (namespace FancyScrollView): one cell of a FancyScrollView. The view sets its
// index and context, shows or hides it, and hands it its item and its position 0..1 across the view.
using UnityEngine;

namespace FancyScrollView
{
    public abstract class FancyScrollViewCell<TItemData, TContext> : MonoBehaviour where TContext : class, new()
    {
        public int Index { get; set; } = -1;

        public virtual bool IsVisible => gameObject.activeSelf;

        protected TContext Context { get; private set; }

        public virtual void SetupContext(TContext context) => Context = context;

        public virtual void SetVisible(bool visible) => gameObject.SetActive(visible);

        public abstract void UpdateContent(TItemData itemData);

        public abstract void UpdatePosition(float position);
    }
}
