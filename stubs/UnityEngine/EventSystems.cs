// Stand-in for the Unity engine (UnityEngine.EventSystems): the event system, its input modules, the
// pointer event data and the handler interfaces. Engine.Click and Engine.Drag deliver the host's input.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public class PointerEventData
	{
		public Vector2 position;
		public Vector2 delta;
		public RaycastResult pointerPressRaycast;
	}

	public class UIBehaviour : MonoBehaviour
	{
	}

	public abstract class BaseInputModule : UIBehaviour
	{
	}

	public abstract class PointerInputModule : BaseInputModule
	{
	}

	public class StandaloneInputModule : PointerInputModule
	{
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; private set; }

		public bool sendNavigationEvents = true;

		void OnEnable()
		{
			current = this;
		}
	}
}
