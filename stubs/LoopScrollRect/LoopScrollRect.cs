// Stand-in for the looping scroll rect library's base class: items of a prefab are added to or taken from
// either end of the content as a subclass asks, counting which items of totalCount are shown.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LoopScrollRect : UIBehaviour
    {
        public RectTransform content;
        public GameObject itemPrefab;
        /// <summary>Number of items; a negative count means endless.</summary>
        public int totalCount;
        public float threshold = 100f;

        protected int itemTypeStart;
        protected int itemTypeEnd;
        protected int directionSign;
        protected float contentSpacing;
        protected GridLayoutGroup m_GridLayout;

        protected abstract float GetSize(RectTransform item);
        protected abstract float GetDimension(Vector2 vector);
        protected abstract Vector2 GetVector(float value);
        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        protected override void Awake()
        {
            base.Awake();
            if (content != null)
            {
                m_GridLayout = content.GetComponent<GridLayoutGroup>();
            }
        }

        protected float NewItemAtEnd()
        {
            if (totalCount >= 0 && itemTypeEnd >= totalCount) return 0f;
            float size = AddItem(false);
            if (size > 0f) itemTypeEnd++;
            return size;
        }

        protected float NewItemAtStart()
        {
            if (totalCount >= 0 && itemTypeStart <= 0) return 0f;
            float size = AddItem(true);
            if (size > 0f) itemTypeStart--;
            return size;
        }

        protected float DeleteItemAtEnd()
        {
            float size = RemoveItem(false);
            if (size > 0f) itemTypeEnd--;
            return size;
        }

        protected float DeleteItemAtStart()
        {
            float size = RemoveItem(true);
            if (size > 0f) itemTypeStart++;
            return size;
        }

        /// <summary>
        /// Each call adds one freshly instantiated item and gives it no index. The library instead
        /// fills a whole row when a grid layout is present, takes items from a pool rather than
        /// destroying them, and hands each new item the index it shows.
        /// </summary>
        private float AddItem(bool atStart)
        {
            if (content == null || itemPrefab == null) return 0f;
            var item = Instantiate(itemPrefab, content).transform as RectTransform;
            if (item == null) return 0f;
            if (atStart) item.SetAsFirstSibling();
            return GetSize(item);
        }

        private float RemoveItem(bool atStart)
        {
            if (content == null || content.childCount == 0) return 0f;
            var item = content.GetChild(atStart ? 0 : content.childCount - 1);
            float size = item is RectTransform rect ? GetSize(rect) : 0f;
            DestroyImmediate(item.gameObject);
            return size;
        }
    }
}
