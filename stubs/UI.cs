// Stand-in for the Unity engine's UI and event types, written from this project's calls.
namespace UnityEngine.UI
{
    /// <summary>A card's logo; there is no renderer, so it is blank.</summary>
    public class Image : MonoBehaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
