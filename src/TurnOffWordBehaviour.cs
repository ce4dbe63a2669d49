/*
 * At Awake, when QCAR is enabled, removes this object's MeshRenderer and any child named "Text".
 */
using UnityEngine;

public class TurnOffWordBehaviour : MonoBehaviour
{
    void Awake()
    {
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            MeshRenderer rend = GetComponent<MeshRenderer>();
            Destroy(rend);
            
            Transform wordCube = transform.FindChild("Text");
            // Objects without a Text child only lose the renderer.
            if (wordCube != null)
            {
                Destroy(wordCube.gameObject);
            }
        }
    }
}
