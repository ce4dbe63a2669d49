using UnityEngine;

/// <summary>
/// Marks the lesson player's object that watches the mouse; looked up by AppManager.
/// </summary>
public class MouseWatch : MonoBehaviour
{
}
