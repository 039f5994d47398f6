using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// Click listener for UGUI objects: Get adds it to an object once, and a pointer click on
    /// that object calls onClick with the object.
    /// </summary>
    public class EventListener : MonoBehaviour, IPointerClickHandler
    {
        public delegate void VoidDelegate(GameObject go);

        public VoidDelegate onClick;

        /// <summary>
        /// Returns the object's listener, adding one on first use.
        /// </summary>
        public static EventListener Get(GameObject go)
        {
            EventListener listener = go.GetComponent<EventListener>();
            if (listener == null)
            {
                listener = go.AddComponent<EventListener>();
            }
            return listener;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null)
            {
                onClick(gameObject);
            }
        }
    }
}
