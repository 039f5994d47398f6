// Stand-in for Unity's UnityEngine.UI graphics: Graphic, MaskableGraphic, Text (text and font size kept) and Image.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize { get; set; } = 14;
        public bool supportRichText { get; set; } = true;
    }

    public class Image : MaskableGraphic
    {
        public float fillAmount { get; set; } = 1f;
    }
}
