// Stand-in for the HighlightingSystem plug-in: the one type the project names.
namespace HighlightingSystem
{
	public class Highlighter : UnityEngine.MonoBehaviour
	{
	}
}
