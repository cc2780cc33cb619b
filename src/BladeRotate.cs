using UnityEngine;

/// <summary>
/// Turns the object about its own z axis by speed degrees a frame at 60 fps, one way while sign is
/// true and the other way while it is false.
/// </summary>
public class BladeRotate : MonoBehaviour
{
    public float speed;
    public bool sign;

    void Update()
    {
        float angle = speed * Time.deltaTime * 60;
        transform.Rotate(new Vector3(0f, 0f, 1f), sign ? angle : -angle);
    }
}
