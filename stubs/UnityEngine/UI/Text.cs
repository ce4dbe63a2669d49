// Stand-in for uGUI's Text (UnityEngine.UI): the text it holds.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}
}
