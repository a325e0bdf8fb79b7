// Stand-in for UnityEngine (core): plain replacement so the game's scripts run without Unity.
// Transform hierarchy and RectTransform values. There is no rotation or scale math: position is
// localPosition plus the parents' positions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPositionValue;
        private Vector3 localScaleValue = new Vector3(1f, 1f, 1f);

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        /// <summary>
        /// Only localPosition is summed up the parent chain here, while Unity also applies each
        /// parent's rotation and scale, so results match only under unrotated, unit-scale
        /// ancestors.
        /// </summary>
        public Vector3 position
        {
            get
            {
                if (parentRef is null)
                {
                    return localPositionValue;
                }
                Vector3 p = parentRef.position;
                return new Vector3(p.x + localPositionValue.x, p.y + localPositionValue.y, p.z + localPositionValue.z);
            }
            set
            {
                if (parentRef is null)
                {
                    localPositionValue = value;
                    return;
                }
                Vector3 p = parentRef.position;
                localPositionValue = new Vector3(value.x - p.x, value.y - p.y, value.z - p.z);
            }
        }

        public Transform parent
        {
            get { return parentRef; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (IsNull(parent))
            {
                parent = null;
            }
            for (Transform t = parent; !(t is null); t = t.parentRef)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("A Transform cannot be parented under itself or its descendants.");
                    return;
                }
            }
            GameObject go = owner;
            bool wasActive = go.activeInHierarchy;
            Vector3 world = position;
            if (!(parentRef is null))
            {
                parentRef.children.Remove(this);
            }
            parentRef = parent;
            if (!(parent is null))
            {
                parent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            if (wasActive != go.activeInHierarchy)
            {
                Engine.ActiveChanged(go, !wasActive);
            }
        }

        /// <summary>The descendant at a path of child names ("a/b/c"); inactive children count.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (!child.destroyed && child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next is null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        // Over a copy of the children, so the loop body may reparent or destroy them.
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        /// <summary>
        /// For a root Transform parentRef is null, so this throws, while Unity returns its index
        /// among the scene's roots; SetSiblingIndex and SetAsFirstSibling do the same.
        /// </summary>
        public int GetSiblingIndex()
        {
            return parentRef.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = parentRef.children;
            siblings.Remove(this);
            if (index < 0)
            {
                index = 0;
            }
            if (index > siblings.Count)
            {
                index = siblings.Count;
            }
            siblings.Insert(index, this);
        }
    }

    /// <summary>UI values only. anchoredPosition is the x and y of localPosition.</summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 sizeDeltaValue;
        private Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        private Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Anchors and pivot play no part here, unlike Unity, which measures this from the anchor
        /// reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }

        /// <summary>
        /// Its size comes from sizeDelta alone, while Unity adds the parent's size times (anchorMax
        /// - anchorMin), so they agree only when the anchors meet.
        /// </summary>
        public Rect rect
        {
            get { return new Rect(sizeDeltaValue.x, sizeDeltaValue.y); }
        }

        public Vector2 anchorMin
        {
            get { return anchorMinValue; }
            set { anchorMinValue = value; }
        }

        public Vector2 anchorMax
        {
            get { return anchorMaxValue; }
            set { anchorMaxValue = value; }
        }
    }
}
