// Stand-in for UnityEngine.EventSystems.EventSystem: the host delivers touches by name (ScreenText.Tap), so the
// pointer is never over a UI object and nothing is selected unless code sets it.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem currentSystem;
        public static EventSystem current { get => currentSystem; set => currentSystem = value; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        public bool IsPointerOverGameObject() => false;

        void OnEnable() { if (currentSystem == null) currentSystem = this; }
        void OnDisable() { if (currentSystem == this) currentSystem = null; }
    }
}
