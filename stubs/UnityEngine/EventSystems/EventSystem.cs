// Stand-in for Unity's UnityEngine.EventSystems: the pointer click handler, its event data and UIBehaviour.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    /// <summary>The data of a pointer event; the stand-in's clicks carry none.</summary>
    public class PointerEventData
    {
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}
