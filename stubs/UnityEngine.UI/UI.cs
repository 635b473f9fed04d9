// Stand-in for Unity UI (uGUI): plain data holders, nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI {
    public abstract class Graphic : MonoBehaviour {
        public Color color = Color.white;
    }

    public abstract class MaskableGraphic : Graphic {
    }

    public class Text : MaskableGraphic {
        public string text = "";
    }

    public class Image : MaskableGraphic {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour {
        public bool interactable = true;
    }

    public class Button : Selectable {
        public class ButtonClickedEvent : UnityEvent {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable {
        public string text = "";
        private Graphic placeholderGraphic;

        // Unset in a scene built in code: made on first use as the child Text a Unity input field has.
        public Graphic placeholder {
            get {
                if (placeholderGraphic == null) {
                    GameObject child = new GameObject("Placeholder");
                    child.transform.SetParent(transform, false);
                    placeholderGraphic = child.AddComponent<Text>();
                }
                return placeholderGraphic;
            }
            set { placeholderGraphic = value; }
        }
    }
}
