// Stand-in for the UI tween component TweenRotation: while enabled it turns its object a little
// every frame.
using UnityEngine;

public class TweenRotation : MonoBehaviour
{
    public float degreesPerSecond = 90f;

    void Update()
    {
        transform.Rotate(0, 0, degreesPerSecond * Time.deltaTime);
    }
}
