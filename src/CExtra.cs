/*
 * Links a scene object to the step item with the same Id, and copies the attached object's local
 * position, scale and rotation back into that item whenever OnGizmoChanged runs.
 */
using UnityEngine;

public class CExtra : MonoBehaviour {

	public int 		Id;
	public CObject 	AttachedObject;
	public EnumObjectType ObjectType;

	public void OnGizmoChanged()
	{
		CItem item = GUIController.Instance.GetCurrentStep().FindItem(Id);
		if (item != null) {
			item.Position = AttachedObject.gameObject.transform.localPosition;
			item.Scale = AttachedObject.gameObject.transform.localScale;
			item.Rotation = AttachedObject.gameObject.transform.localRotation;
		}
	}

	public static implicit operator bool (CExtra pExtra)
	{
		return (pExtra != null);
	}
}
