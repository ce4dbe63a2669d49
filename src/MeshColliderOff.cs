/*
 * Walks the object's child hierarchy to fixed depths and changes childless leaves: shadow casting
 * on, shadow receiving off, and the MeshCollider disabled and emptied. Top-level children named
 * "AFRICA" are skipped with their whole subtree. Only two kinds of node are changed: childless
 * nodes three levels below this transform, and childless children of third-level nodes that have
 * children. Nodes above them and anything deeper are left alone.
 */
using UnityEngine;

public class MeshColliderOff : MonoBehaviour
{
    public Shader myShader;


    // Use this for initialization
    void Start()
    {
        //Here I will off mesh collider for all The 3d model parts
        OffShadow();
    }

    Color GenerateRandomColor()
    {
        // Each channel is drawn from 0.1 to 1, so the color is never near black.
        float x = Random.Range(0.1f, 1f);
        float y = Random.Range(0.1f, 1f);
        float z = Random.Range(0.1f, 1f);

        Color randomColor = new Color(x, y, z);
        return randomColor;

    }

    void OffShadow()
    {
        int countOfChild = transform.childCount;

        for (int a = 0; a < countOfChild; a++)
        {
            GameObject childLevelOne = transform.GetChild(a).gameObject;
            if (childLevelOne.name == "AFRICA")
            {
                continue;

            }
            int countLevelOne = childLevelOne.transform.childCount;

            for (int b = 0; b < countLevelOne; b++)
            {
                GameObject childLevelTwo = childLevelOne.transform.GetChild(b).gameObject;
                int countLevelTwo = childLevelTwo.transform.childCount;

                for (int c = 0; c < countLevelTwo; c++)
                {
                    GameObject childLevelThree = childLevelTwo.transform.GetChild(c).gameObject;
                    int countLevelThree = childLevelThree.transform.childCount;

                    // A third-level node with no children is treated as a leaf and changed itself.
                    // One with children is not changed; its direct children are checked instead.
                    if (countLevelThree < 1)
                    {
                        try
                        {
                            // A missing MeshRenderer or MeshCollider makes these accesses throw
                            // and the node name is logged. Settings applied before the throw stay,
                            // and the rest are skipped. For example, a node with a renderer but no
                            // collider keeps the new shadow settings.
                            childLevelThree.GetComponent<MeshRenderer>().castShadows = true;
                            childLevelThree.GetComponent<MeshRenderer>().receiveShadows = false;
                            childLevelThree.GetComponent<MeshCollider>().enabled = false;
                            // Clearing sharedMesh drops the collider's mesh reference in addition
                            // to disabling it.
                            childLevelThree.GetComponent<MeshCollider>().sharedMesh = null;
                        }
                        catch
                        {
                            Debug.Log("final Obj Name :" + childLevelThree.name);
                            continue;
                        }
                    }
                    else
                    {
                        for (int d = 0; d < countLevelThree; d++)
                        {
                            GameObject childShade = childLevelThree.transform.GetChild(d).gameObject;
                            int countFinalObj = childShade.transform.childCount;

                            if (countFinalObj < 1)
                            {
                                try
                                {
                                    childShade.GetComponent<MeshRenderer>().castShadows = true;
                                    childShade.GetComponent<MeshRenderer>().receiveShadows = false;
                                    childShade.GetComponent<MeshCollider>().enabled = false;
                                    childShade.GetComponent<MeshCollider>().sharedMesh = null;
                                }
                                catch
                                {
                                    Debug.Log("final Child Count :" + childShade.name);
                                    continue;
                                }
                            }
                        }

                    }
                }
            }

        }

    }
    // Update is called once per frame
    void Update()
    {

    }
}
