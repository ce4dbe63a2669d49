using UnityEngine;

/// <summary>
/// Marks the lesson player's object that keeps the order of items in a step; looked up by AppManager.
/// </summary>
public class OrderManager : MonoBehaviour
{
}
