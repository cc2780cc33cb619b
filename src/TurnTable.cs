using UnityEngine;

public class TurnTable : MonoBehaviour
{

    public GameObject turnTable;
    public float turnSpeed = 0.1f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // turnSpeed is degrees per frame about local Y, so the rate follows frame rate.
        turnTable.transform.Rotate(new Vector3(0.0f, 1.0f, 0.0f), turnSpeed);
    }
}
