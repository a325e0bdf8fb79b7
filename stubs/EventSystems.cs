// Stand-in for UnityEngine.EventSystems: plain replacement so the game's scripts run without Unity.
// Selection, navigation and submit only; there is no pointer here.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start()
        {
        }
    }

    /// <summary>current is the one most recently enabled; each Update asks its module to Process.</summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> enabledSystems = new List<EventSystem>();
        private GameObject selected;

        public static EventSystem current
        {
            get { return enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null; }
        }

        public GameObject currentSelectedGameObject
        {
            get { return selected; }
        }

        public bool sendNavigationEvents { get; set; } = true;

        public void SetSelectedGameObject(GameObject selected)
        {
            this.selected = selected;
        }

        private void OnEnable()
        {
            enabledSystems.Remove(this);
            enabledSystems.Add(this);
        }

        private void OnDisable()
        {
            enabledSystems.Remove(this);
        }

        private void Update()
        {
            foreach (Component component in gameObject.components)
            {
                if (component is BaseInputModule module && module.enabled)
                {
                    module.Process();
                    return;
                }
            }
        }
    }

    /// <summary>The plain input: no keyboard or pad here, so nothing is ever pressed.</summary>
    public class BaseInput : UIBehaviour
    {
        public virtual bool GetButtonDown(string buttonName)
        {
            return false;
        }

        public virtual float GetAxisRaw(string axisName)
        {
            return 0f;
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        private BaseInput plainInput;

        public BaseInput inputOverride { get; set; }

        /// <summary>inputOverride when set, else a plain BaseInput.</summary>
        public BaseInput input
        {
            get
            {
                if (inputOverride != null)
                {
                    return inputOverride;
                }
                if (plainInput is null)
                {
                    plainInput = new BaseInput();
                }
                return plainInput;
            }
        }

        protected EventSystem eventSystem
        {
            get { return GetComponent<EventSystem>(); }
        }

        public abstract void Process();
    }

    /// <summary>Process is left to the subclass (the game's IgnoreMouseInputModule).</summary>
    public abstract class StandaloneInputModule : BaseInputModule
    {
        private float previousHorizontal;
        private float previousVertical;

        public string horizontalAxis { get; set; } = "Horizontal";

        public string verticalAxis { get; set; } = "Vertical";

        public string submitButton { get; set; } = "Submit";

        protected bool SendUpdateEventToSelectedObject()
        {
            return false;
        }

        /// <summary>
        /// On the frame a raw axis becomes non-zero, moves the selection by the navigation rule
        /// (horizontal before vertical; positive vertical is Up). True when the selection moved.
        /// </summary>
        protected bool SendMoveEventToSelectedObject()
        {
            float horizontal = input.GetAxisRaw(horizontalAxis);
            float vertical = input.GetAxisRaw(verticalAxis);
            int direction = -1;
            if (horizontal != 0f && previousHorizontal == 0f)
            {
                direction = horizontal > 0f ? 3 : 2;
            }
            else if (vertical != 0f && previousVertical == 0f)
            {
                direction = vertical > 0f ? 0 : 1;
            }
            previousHorizontal = horizontal;
            previousVertical = vertical;
            EventSystem system = eventSystem;
            GameObject selected = system == null ? null : system.currentSelectedGameObject;
            if (direction < 0 || selected == null)
            {
                return false;
            }
            Selectable selectable = selected.GetComponent<Selectable>();
            Selectable target = selectable == null ? null : selectable.FindSelectable(direction);
            if (target == null)
            {
                return false;
            }
            system.SetSelectedGameObject(target.gameObject);
            return true;
        }

        /// <summary>
        /// When the submit button goes down, invokes the selected Button's onClick if the button is
        /// interactable and active and every CanvasGroup on it or above it is interactable.
        /// </summary>
        protected bool SendSubmitEventToSelectedObject()
        {
            if (!input.GetButtonDown(submitButton))
            {
                return false;
            }
            EventSystem system = eventSystem;
            GameObject selected = system == null ? null : system.currentSelectedGameObject;
            if (selected == null || !selected.activeInHierarchy)
            {
                return false;
            }
            Button button = selected.GetComponent<Button>();
            if (button == null || !button.enabled || !button.interactable)
            {
                return false;
            }
            for (Transform t = selected.transform; !(t is null); t = t.parentRef)
            {
                foreach (Component component in t.gameObject.components)
                {
                    if (component is CanvasGroup group && group.enabled && !group.interactable)
                    {
                        return false;
                    }
                }
            }
            button.onClick.Invoke();
            return true;
        }

        /// <summary>Nothing: there is no pointer here.</summary>
        protected void ProcessMouseEvent()
        {
        }
    }
}
