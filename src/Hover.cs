using UnityEngine;

public class Hover : MonoBehaviour
{
    public float upperLimit = 1.0f;
    public float lowerLimit;
    public float speed = 0.025f; //default speed, use the Inspector window of Unity to change it

    private bool minus = false;
    private bool plus = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        float y = transform.localPosition.y;
        if (y >= upperLimit)
        {
            plus = false;
            // Flipping the sign at each limit makes the object bounce between lowerLimit and
            // upperLimit.
            speed = -Mathf.Abs(speed);
        }
        if (y <= lowerLimit)
        {
            plus = true;
            speed = Mathf.Abs(speed);
        }

        // x and z are reset to 0 every frame. The step is per frame, so the motion speed depends
        // on frame rate.
        transform.localPosition = new Vector3(0, y + speed, 0);

    }
}
