// Stand-in for the MegaFiers mesh-deformation plug-in: the modify object and modifiers hold the values they are given; no mesh is
// deformed. MegaBend and MegaTwist are the modifiers the text styles name.
using UnityEngine;

public class MegaModifyObject : MonoBehaviour
{
}

public class MegaModifier : MonoBehaviour
{
	public int Order;
	public Vector3 Offset, gizmoPos, gizmoRot, gizmoScale = Vector3.one;
}

public class MegaBend : MegaModifier
{
	public float angle, dir;
}

public class MegaTwist : MegaModifier
{
	public float angle;
}
