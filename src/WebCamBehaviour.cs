using UnityEngine;

/// <summary>
/// Concrete webcam behaviour; requires a Camera on the same object.
/// </summary>
[RequireComponent(typeof(Camera))]
public class WebCamBehaviour : WebCamAbstractBehaviour
{
}
