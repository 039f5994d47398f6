// Stand-in for Unity's UnityEngine.UI graphics: Text (text and font size kept) and Image.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : UIBehaviour
    {
        [SerializeField] string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize { get; set; } = 14;
    }

    public class Image : UIBehaviour
    {
    }
}
