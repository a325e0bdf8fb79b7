// Stand-in for UnityEngine.UI: plain replacement so the game's scripts run without Unity.
// Values only (nothing is drawn), plus Selectable's navigation rule used by the input module.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        public bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";

        public Font font { get; set; }

        public int fontSize { get; set; } = 14;

        public float lineSpacing { get; set; } = 1f;

        public TextAnchor alignment { get; set; }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            TextGenerationSettings settings = new TextGenerationSettings();
            settings.fontSize = fontSize;
            return settings;
        }
    }

    /// <summary>Explicit neighbours per direction (null: the automatic rule, see Selectable).</summary>
    public struct Navigation
    {
        public Selectable selectOnUp;
        public Selectable selectOnDown;
        public Selectable selectOnLeft;
        public Selectable selectOnRight;
    }

    /// <summary>
    /// A move goes to the direction's selectOn* when it is set (if that one is active and
    /// interactable); when it is not set, Up/Left step to the previous and Down/Right to the next
    /// active interactable Selectable among the siblings, none past the ends.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        public Navigation navigation { get; set; }

        // direction: 0 Up, 1 Down, 2 Left, 3 Right.
        internal Selectable FindSelectable(int direction)
        {
            Navigation nav = navigation;
            Selectable explicitTarget = direction == 0 ? nav.selectOnUp
                : direction == 1 ? nav.selectOnDown
                : direction == 2 ? nav.selectOnLeft
                : nav.selectOnRight;
            if (explicitTarget != null)
            {
                return IsNavigable(explicitTarget) ? explicitTarget : null;
            }
            List<Selectable> siblings = new List<Selectable>();
            Transform parent = transform.parent;
            IEnumerable<Transform> around = parent is null ? RootTransforms() : parent.children;
            foreach (Transform sibling in around)
            {
                Selectable selectable = sibling.GetComponent<Selectable>();
                if (selectable != null && (ReferenceEquals(selectable, this) || IsNavigable(selectable)))
                {
                    siblings.Add(selectable);
                }
            }
            int index = siblings.IndexOf(this) + (direction == 0 || direction == 2 ? -1 : 1);
            return index >= 0 && index < siblings.Count ? siblings[index] : null;
        }

        private static IEnumerable<Transform> RootTransforms()
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.transformRef.parentRef is null)
                {
                    yield return go.transformRef;
                }
            }
        }

        private static bool IsNavigable(Selectable selectable)
        {
            return selectable.gameObject.activeInHierarchy && selectable.enabled && selectable.interactable;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public bool vertical { get; set; } = true;
    }

    [RequireComponent(typeof(RectTransform))]
    public class HorizontalLayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }
}
