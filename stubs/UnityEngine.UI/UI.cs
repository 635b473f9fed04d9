// Stand-in for Unity UI (uGUI): plain data holders, nothing is drawn.
namespace UnityEngine.UI {
    public abstract class Graphic : MonoBehaviour {
        public Color color = Color.white;
    }

    public class Text : Graphic {
        public string text = "";
    }

    public class Image : Graphic {
        public Sprite sprite;
    }

    public class InputField : MonoBehaviour {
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
        }
    }
}
