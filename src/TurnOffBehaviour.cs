/*
 * At Awake, when QCAR is enabled, removes this object's MeshRenderer and MeshFilter.
 */
using UnityEngine;

public class TurnOffBehaviour : TurnOffAbstractBehaviour
{
    void Awake()
    {
		try
        {
     		if (QCARRuntimeUtilities.IsQCAREnabled()) {
	            MeshRenderer rend = GetComponent<MeshRenderer>();
	            Destroy(rend);
	        
	            MeshFilter mf = GetComponent<MeshFilter>();
	            Destroy(mf);
	        }
        }
        catch (System.Exception ex)
        {
            // A failure is logged instead of thrown, so Awake still returns normally.
            Debug.LogException(ex);
        }        
    }
}
