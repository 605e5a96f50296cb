// Stand-in for Unity's event system: the stand-in's UI takes no room on the screen.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        void OnEnable()
        {
            current = this;
        }

        public bool IsPointerOverGameObject() => false;
    }
}
