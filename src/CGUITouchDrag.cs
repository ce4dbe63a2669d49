/*
 * Lets the first touch drag a GUIText. A touch that begins on the text selects it, moves set its
 * pixel offset, and the end of the touch releases it. Without an obj assigned, Awake disables this
 * component.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GUIText))]
public class CGUITouchDrag : MonoBehaviour
{
	public GameObject obj;

	private GUIText ot;

	private bool selected;

	private void Awake()
	{
		if (this.obj)
		{
			this.ot = this.obj.guiText;
			return;
		}
		CGUITouchDrag dragComponent = base.GetComponent<CGUITouchDrag>();
		dragComponent.enabled = false;
	}

	private void Start()
	{
	}

	private void FixedUpdate()
	{
		if (this.obj && Input.touches.Length > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began)
			{
				if (this.ot.HitTest(touch.position))
				{
					this.selected = true;
					return;
				}
			}
			else if (touch.phase == TouchPhase.Moved)
			{
				if (this.selected)
				{
					Vector2 pixelOffset = this.ot.pixelOffset;
					// The offset becomes the absolute touch position in pixels; it is not shifted
					// by the touch's movement.
					pixelOffset.x = touch.position.x;
					pixelOffset.y = touch.position.y;
					this.ot.pixelOffset = pixelOffset;
					return;
				}
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				this.selected = false;
			}
		}
	}
}
