/*
 * Gives each leaf object under this transform, down to four levels deep, its own material colour
 * taken in turn from a fixed palette. Start fills the light palette and then calls OffShadow,
 * which walks the children depth first and builds each leaf's material through CreateColorMaterial
 * and GenerateRandomColor. randomColorIndex is the one shared cursor through the chosen palette
 * and wraps around.
 */
using UnityEngine;
using System.Collections;

public class Countries_Random_Colors : MonoBehaviour {
	public Shader myShader;
	public bool useLightColor;
	public bool useDarkColor;
	private int randomColorIndex;
	public Color[] light_countries_colors = new Color[8];
	/// <summary>
	/// Channels are on a 0–255 scale here, not Unity's 0–1; GenerateRandomColor divides them by 255
	/// before use.
	/// </summary>
	private Color[] dark_countries_colors = new Color[]{new Color(243,155,19),new Color(213,84,01),new Color(193,57,43),new Color(22,160,134),new Color(39,174,97),new Color(42,128,185),new Color(143,68,173),new Color(45,62,80)};
	
	ArrayList lightColorArray = new ArrayList();

	void Start(){
		
		// Colors For Objects
		
		lightColorArray.Add(new Color(241,196,15));
		lightColorArray.Add(new Color(231,126,35));
		// The fourth argument 255 sets alpha, but GenerateRandomColor rebuilds each colour from r,
		// g and b only, so every material ends up with alpha 1.
		lightColorArray.Add(new Color(232,76,61,255));
		lightColorArray.Add(new Color(27,188,157,255));
		lightColorArray.Add(new Color(47,204,113,255));
		lightColorArray.Add(new Color(53,152,220,255));
		lightColorArray.Add(new Color(156,89,184,255));
		lightColorArray.Add(new Color(52,73,94,255));


		// New Colors Added
		
		lightColorArray.Add(new Color(243,155,19));
		lightColorArray.Add(new Color(213,84,01));
		lightColorArray.Add(new Color(193,57,43));
		lightColorArray.Add(new Color(22,160,134));
		lightColorArray.Add(new Color(39,174,97));
		lightColorArray.Add(new Color(42,128,185));
		lightColorArray.Add(new Color(143,68,173));
	
		// Colors For Continent
		
		lightColorArray.Add(new Color(240,135,130));
		lightColorArray.Add(new Color(231,118,113));
		lightColorArray.Add(new Color(223,96,91));
		lightColorArray.Add(new Color(218,81,75));
		lightColorArray.Add(new Color(209,68,61));
		lightColorArray.Add(new Color(215,103,91));
		lightColorArray.Add(new Color(215,103,91));
		lightColorArray.Add(new Color(19,89,141));
		lightColorArray.Add(new Color(5,154,212));
		lightColorArray.Add(new Color(0,155,200));
		lightColorArray.Add(new Color(28,83,127));
		lightColorArray.Add(new Color(113,188,220));
		lightColorArray.Add(new Color(25,115,168));
		lightColorArray.Add(new Color(1,83,157));
		lightColorArray.Add(new Color(15,185,211));
		lightColorArray.Add(new Color(81,190,219));
		lightColorArray.Add(new Color(1,157,216));
		lightColorArray.Add(new Color(1,114,180));
		lightColorArray.Add(new Color(2,79,125));
		lightColorArray.Add(new Color(16,100,84));
		lightColorArray.Add(new Color(142,174,101));
		
		lightColorArray.Add(new Color(207,207,35));
		lightColorArray.Add(new Color(158,158,20));
		lightColorArray.Add(new Color(192,192,24));
		lightColorArray.Add(new Color(71,197,27));
		lightColorArray.Add(new Color(62,164,26));
		lightColorArray.Add(new Color(217,224,33));
		lightColorArray.Add(new Color(140,198,62));
		lightColorArray.Add(new Color(213,229,66));
		
		lightColorArray.Add(new Color(255,126,0));
		lightColorArray.Add(new Color(255,78,0));
		lightColorArray.Add(new Color(255,48,0));
		lightColorArray.Add(new Color(229,63,21));
		lightColorArray.Add(new Color(242,106,58));
		lightColorArray.Add(new Color(239,125,63));
		lightColorArray.Add(new Color(229,63,21));
		lightColorArray.Add(new Color(245,130,78));
		
		Debug.Log ("color Count :" + lightColorArray.Count);
		
		// Must run after the palette is filled: with useLightColor set, GenerateRandomColor
		// indexes lightColorArray, and reading an empty ArrayList throws.
		OffShadow();
		
	}
	
	/// <summary>
	/// The choice is not random: it returns the palette entry at randomColorIndex and advances the
	/// cursor. useDarkColor wins over useLightColor; with neither set the result is black.
	/// </summary>
	Color GenerateRandomColor ()
	{
		Color RandomColor = new Color (000, 000, 000);
			
		if (useDarkColor) {
			RandomColor = dark_countries_colors[randomColorIndex];
		}else if(useLightColor){
			RandomColor = (Color)lightColorArray[randomColorIndex];
		}
		// Scales to 0–1 and drops alpha, e.g. (241,196,15) becomes about (0.945, 0.769, 0.059)
		// with alpha 1.
		RandomColor = new Color (RandomColor.r/255f, RandomColor.g/255f, RandomColor.b/255f);
		randomColorIndex ++;
		// Wraps at the length of the palette in use (8 dark or 52 light entries), so the ninth
		// dark call returns the first colour again.
		if(randomColorIndex >= (useDarkColor ? dark_countries_colors.Length : lightColorArray.Count)){
			randomColorIndex = 0;	
		}
				
		return RandomColor;
		
	}
	
	Material CreateColorMaterial ()
	{
		Material m = new Material (myShader);
		m.color = GenerateRandomColor ();
		return m;
	}
	
	void OffShadow ()
	{
		// Colours the leaves at depth one to four below this object.
		int secondChilds = transform.childCount;
		
		for (int i = 0; i < secondChilds; i++) {
			GameObject secChildObj = transform.GetChild (i).gameObject;
			int firstChildCount = secChildObj.transform.childCount;
			if (firstChildCount < 1) {
				try {
					Material secMaterial = CreateColorMaterial ();
					// Renderer.material gives this renderer its own material instance, so only
					// this object is recoloured; without a MeshRenderer the exception is caught
					// and the name logged, but the cursor has already advanced.
					secChildObj.GetComponent<MeshRenderer> ().material.CopyPropertiesFromMaterial (secMaterial);
				} catch {
					Debug.Log("childObj Name:" +secChildObj.name);
					continue;
				}
				
				continue;
			}
			
			for (int j=0; j<firstChildCount; j++) {
				GameObject firstChildObj = secChildObj.transform.GetChild (j).gameObject;
				int childrensCount = firstChildObj.transform.childCount;
				if (childrensCount < 1) {
					try {
						// Here GetComponent and material are evaluated before the
						// CreateColorMaterial argument, so a missing MeshRenderer fails before the
						// palette cursor moves.
						firstChildObj.GetComponent<MeshRenderer> ().material.CopyPropertiesFromMaterial (CreateColorMaterial ());
					} catch {
						Debug.Log("childObj Name:" +firstChildObj.name);
					}
				}
				
				for (int k = 0; k < childrensCount; k++) {
					GameObject finalObj = firstChildObj.transform.GetChild (k).gameObject;
					
					if (finalObj.transform.childCount < 1) {
						try {
							Material finalMaterial = CreateColorMaterial ();
							finalObj.GetComponent<MeshRenderer> ().material.CopyPropertiesFromMaterial (finalMaterial);
						} catch {
							Debug.Log("final Obj Name :" +finalObj.name);
							continue;
						}
						
						continue;
					}
					
					else {
						
						
						int finalStepCount = finalObj.transform.childCount;
						for (int l=0; l<finalStepCount; l++) {
							GameObject finalStepObj = finalObj.transform.GetChild (l).gameObject;
							
							// Only leaves at the fourth level are coloured; objects here that
							// still have children, and anything below them, are left as they are.
							if (finalStepObj.transform.childCount < 1) {
								
								try 
								{
									Material finalStepMaterial = CreateColorMaterial ();
									finalStepObj.GetComponent<MeshRenderer> ().material.CopyPropertiesFromMaterial (finalStepMaterial);
								}
								catch{
									Debug.Log("final Child Count :" +finalStepObj.name);
									continue;
								}
							}	
						}
					}
				}
				
			}
			
		}
	}
	void Update(){
		
	}
}
