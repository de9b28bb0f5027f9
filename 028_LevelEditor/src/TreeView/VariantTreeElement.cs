using System;
using System.Collections.Generic;
using ScriptableObjects;
using UnityEngine;

namespace TreeView
{
    /// <summary>
    /// One entry of a tree kept as a flat list: each element stores its depth, and the tree
    /// (parent and children) is rebuilt from the list order by TreeElementUtility.ListToTree.
    /// </summary>
    [Serializable]
    public class TreeElement
    {
        [SerializeField] private int m_ID;
        [SerializeField] private string m_Name;
        [SerializeField] private int m_Depth;
        [NonSerialized] private TreeElement m_Parent;
        [NonSerialized] private List<TreeElement> m_Children;

        public int id { get => m_ID; set => m_ID = value; }
        public string name { get => m_Name; set => m_Name = value; }
        public int depth { get => m_Depth; set => m_Depth = value; }
        public TreeElement parent { get => m_Parent; set => m_Parent = value; }
        public List<TreeElement> children { get => m_Children; set => m_Children = value; }
        public bool hasChildren => children != null && children.Count > 0;
    }

    /// <summary>
    /// A carousel entry: a leaf holds one placeable variant; a folder holds variants as children,
    /// and Selected is the child currently shown for it (the leaf itself for a leaf).
    /// </summary>
    [Serializable]
    public class VariantTreeElement : TreeElement
    {
        [SerializeField] private PlaceableVariant_Base m_Variant;
        [SerializeField] private string m_VariantGuid;
        [NonSerialized] private int m_SelectedIndex;

        /// <summary>Setting a variant also records its Guid, so the entry can find it again by Guid.</summary>
        public PlaceableVariant_Base Variant
        {
            get => m_Variant;
            set
            {
                m_Variant = value;
                if (value != null) m_VariantGuid = value.Guid.ToString();
            }
        }

        /// <summary>The Guid of the variant this entry holds (empty when none was recorded).</summary>
        public Guid Guid
        {
            get => System.Guid.TryParse(m_VariantGuid, out System.Guid guid) ? guid : System.Guid.Empty;
            set => m_VariantGuid = value.ToString();
        }

        public VariantTreeElement Selected =>
            hasChildren ? (VariantTreeElement)children[Mathf.Clamp(m_SelectedIndex, 0, children.Count - 1)] : this;

        public void SetSelected(int index)
        {
            m_SelectedIndex = index;
        }
    }

    public static class TreeElementUtility
    {
        /// <summary>
        /// The first element is the root (depth -1); every later element becomes a child of the
        /// nearest earlier element with a smaller depth.
        /// </summary>
        public static T ListToTree<T>(IList<T> list) where T : TreeElement
        {
            if (list == null || list.Count == 0)
            {
                return null;
            }
            foreach (T element in list)
            {
                element.parent = null;
                element.children = null;
            }
            for (int parentIndex = 0; parentIndex < list.Count; parentIndex++)
            {
                T parent = list[parentIndex];
                int parentDepth = parent.depth;
                List<TreeElement> children = null;
                for (int i = parentIndex + 1; i < list.Count && list[i].depth > parentDepth; i++)
                {
                    if (list[i].depth == parentDepth + 1)
                    {
                        list[i].parent = parent;
                        (children ??= new List<TreeElement>()).Add(list[i]);
                    }
                }
                parent.children = children;
            }
            return list[0];
        }
    }
}
