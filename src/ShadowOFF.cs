/*
 * At start, turns off shadow casting and receiving on MeshRenderers under this object. It walks
 * children three levels down. A third-level child with no children has its own renderer switched;
 * otherwise each of its children that has no children is switched. Objects without a MeshRenderer
 * throw on access and are only logged by name.
 */
using UnityEngine;

public class ShadowOFF : MonoBehaviour
{
	private void Start()
	{
		this.OffShadow();
	}

	private void OffShadow()
	{
		int childCount = base.transform.childCount;
		// Childless objects at the first two levels, and anything below the fourth level, are left
		// unchanged.
		for (int i = 0; i < childCount; i++)
		{
			GameObject level1 = base.transform.GetChild(i).gameObject;
			int level1Count = level1.transform.childCount;
			for (int j = 0; j < level1Count; j++)
			{
				GameObject level2 = level1.transform.GetChild(j).gameObject;
				int level2Count = level2.transform.childCount;
				for (int k = 0; k < level2Count; k++)
				{
					GameObject level3 = level2.transform.GetChild(k).gameObject;
					if (level3.transform.childCount < 1)
					{
						try
						{
							level3.GetComponent<MeshRenderer>().castShadows = false;
							level3.GetComponent<MeshRenderer>().receiveShadows = false;
						}
						catch
						{
							Debug.Log("final Obj Name :" + level3.name);
						}
					}
					else
					{
						int level3Count = level3.transform.childCount;
						for (int l = 0; l < level3Count; l++)
						{
							GameObject level4 = level3.transform.GetChild(l).gameObject;
							if (level4.transform.childCount < 1)
							{
								try
								{
									level4.GetComponent<MeshRenderer>().castShadows = false;
									level4.GetComponent<MeshRenderer>().receiveShadows = false;
								}
								catch
								{
									Debug.Log("final Child Count :" + level4.name);
								}
							}
						}
					}
				}
			}
		}
	}

	private void Update()
	{
	}
}
