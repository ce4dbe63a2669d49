/*
 * When QCAR is enabled, Start puts maskMaterial in every material slot of this renderer.
 */
using UnityEngine;

public class MaskOutBehaviour : MaskOutAbstractBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (QCARRuntimeUtilities.IsQCAREnabled()) {
	        int numMaterials = renderer.materials.Length;
	        
	        if (numMaterials == 1) {
	            renderer.sharedMaterial = maskMaterial;    
	        }
	        else {
	            // Several slots need a new array of the same length, since each entry is replaced.
	            Material[] materials = new Material[numMaterials];
	            
	            for (int i = 0; i < numMaterials; ++i) {
	                materials[i] = maskMaterial;
	            }
	            
	            renderer.sharedMaterials = materials;
	        }
		}
    }
}
