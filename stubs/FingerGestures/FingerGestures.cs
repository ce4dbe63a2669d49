// Stand-in for the FingerGestures plug-in: a component that reads Input each frame and raises its static events for one finger
// (down, up, tap, double tap, drag begin, move and end, swipe). The scene holds it as FingerGestures' prefab.
using System;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public enum SwipeDirection { Right, Left, Up, Down }

	public const int LEFT_MOUSE_BUTTON = 0;

	public static event Action<int, Vector2> OnFingerDown, OnFingerTap, OnFingerDoubleTap, OnFingerDragEnd;
	public static event Action<int, Vector2, float> OnFingerUp;
	public static event Action<int, Vector2, Vector2> OnFingerDragBegin, OnFingerDragMove;
	public static event Action<int, Vector2, SwipeDirection, float> OnFingerSwipe;

	// Pixels a finger moves before it drags; seconds between the taps of a double tap; pixels a second of a swipe.
	public float dragThreshold = 5, doubleTapTime = 0.3f, swipeVelocity = 200;

	Vector2 start, last;
	float downAt, lastTapAt = -10;
	bool dragging;

	void Update()
	{
		if (Input.touchCount == 0) return;
		Touch touch = Input.GetTouch(0);
		Vector2 p = touch.position;
		switch (touch.phase)
		{
			case TouchPhase.Began:
				start = last = p;
				downAt = Time.time;
				dragging = false;
				Raise(OnFingerDown, p);
				break;
			case TouchPhase.Moved:
				if (!dragging && Distance(p, start) >= dragThreshold)
				{
					dragging = true;
					if (OnFingerDragBegin != null) OnFingerDragBegin(0, p, start);
				}
				if (dragging && OnFingerDragMove != null) OnFingerDragMove(0, p, new Vector2(p.x - last.x, p.y - last.y));
				last = p;
				break;
			case TouchPhase.Ended:
				float held = Time.time - downAt;
				if (OnFingerUp != null) OnFingerUp(0, p, held);
				if (dragging)
				{
					Raise(OnFingerDragEnd, p);
					float velocity = Distance(p, start) / Math.Max(held, Time.deltaTime);
					if (velocity >= swipeVelocity && OnFingerSwipe != null) OnFingerSwipe(0, start, Direction(start, p), velocity);
				}
				else
				{
					Raise(OnFingerTap, p);
					if (Time.time - lastTapAt <= doubleTapTime)
					{
						Raise(OnFingerDoubleTap, p);
						lastTapAt = -10;
					}
					else lastTapAt = Time.time;
				}
				break;
		}
	}

	static void Raise(Action<int, Vector2> e, Vector2 p) { if (e != null) e(0, p); }

	static float Distance(Vector2 a, Vector2 b) { return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }

	static SwipeDirection Direction(Vector2 from, Vector2 to)
	{
		float dx = to.x - from.x, dy = to.y - from.y;
		if (Math.Abs(dx) >= Math.Abs(dy)) return dx > 0 ? SwipeDirection.Right : SwipeDirection.Left;
		return dy > 0 ? SwipeDirection.Up : SwipeDirection.Down;
	}
}
