using UnityEngine;

/// <summary>
/// Moves the object by a fixed world-space velocity in units per second.
/// </summary>
public class LinearMove : MonoBehaviour
{
    public float moveX;
    public float moveY;
    public float moveZ;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = transform.position;
        pos.x += moveX * Time.deltaTime;
        pos.y += moveY * Time.deltaTime;
        pos.z += moveZ * Time.deltaTime;
        transform.position = pos;
    }
}
