// Stand-in for uGUI's EventSystem: the pointer is over a uGUI object in the frames the player's button, toggle and type commands run.
namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		internal static bool pointerOverUI;

		public static EventSystem current { get; } = new EventSystem();

		public bool IsPointerOverGameObject() { return pointerOverUI; }
		public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }
	}
}
