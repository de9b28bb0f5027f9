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
            if (content == null || itemPrefab == null || (totalCount >= 0 && itemTypeEnd >= totalCount)) return 0f;
            var item = Instantiate(itemPrefab, content).transform as RectTransform;
            itemTypeEnd++;
            return item != null ? GetSize(item) : 0f;
        }

        protected float NewItemAtStart()
        {
            if (content == null || itemPrefab == null || (totalCount >= 0 && itemTypeStart <= 0)) return 0f;
            var item = Instantiate(itemPrefab, content).transform as RectTransform;
            item?.SetAsFirstSibling();
            itemTypeStart--;
            return item != null ? GetSize(item) : 0f;
        }

        protected float DeleteItemAtEnd()
        {
            if (content == null || content.childCount == 0) return 0f;
            var item = content.GetChild(content.childCount - 1) as RectTransform;
            float size = item != null ? GetSize(item) : 0f;
            DestroyImmediate(content.GetChild(content.childCount - 1).gameObject);
            itemTypeEnd--;
            return size;
        }

        protected float DeleteItemAtStart()
        {
            if (content == null || content.childCount == 0) return 0f;
            var item = content.GetChild(0) as RectTransform;
            float size = item != null ? GetSize(item) : 0f;
            DestroyImmediate(content.GetChild(0).gameObject);
            itemTypeStart++;
            return size;
        }
    }
}
