using System;
using UnityEngine;

/// <summary>
/// Once triggered, moves the object toward the target over about 1/timeUntilTarget seconds and then
/// keeps it wobbling around the target.
/// </summary>
public class ObjectToTarget : MonoBehaviour
{
    public GameObject target;
    public float timeUntilTarget = 1f;
    public float moveOnSpotRange = 0.3f;
    public float moveOnSpotSpeed;
    public bool active;

    private float time;
    private float xWobbleRate;
    private float yWobbleRate;

    private Vector3 originalPosition;
    private Quaternion originalRotation;
    
    void Start()
    {
        originalPosition = transform.position;
        originalRotation = transform.rotation;
        xWobbleRate = UnityEngine.Random.Range(1f, 2f);
        yWobbleRate = UnityEngine.Random.Range(1f, 2f);
    }

    void Update()
    {
        if (active)
        {
            // The lerp factor is capped at 1; after that the object stays at the target apart from
            // the wobble.
            Vector3 newPos = Vector3.Lerp(originalPosition, target.transform.position, time>1 ? 1 : time);
            Quaternion newRot = Quaternion.Slerp(originalRotation, target.transform.rotation, time > 1 ? 1 : time);

            // The wobble uses time minus 1 and random rates between 1 and 2, so it is not zero at
            // the start or on arrival.
            transform.position = new Vector3(newPos.x + moveOnSpotRange*Mathf.Sin((time-1)*xWobbleRate), newPos.y + moveOnSpotRange*Mathf.Sin((time - 1)*yWobbleRate), newPos.z);
            Quaternion wobbleRot = Quaternion.AngleAxis(Mathf.Sin((time - 1) * xWobbleRate*2)*2, transform.forward);
            transform.rotation = wobbleRot * newRot;

            // timeUntilTarget multiplies the speed, so a value of 2 reaches the target in half a
            // second.
            time += Time.deltaTime* timeUntilTarget;
        }
    }

    public void Trigger()
    {
        // A second trigger while moving is ignored.
        if (active)
            return;
        
        // The move starts from the pose the object has when triggered.
        originalPosition = transform.position;
        originalRotation = transform.rotation;
        active = true;
    }

    public void Reset()
    {
        active = false;
        // Puts the object back where it was when triggered.
        transform.SetPositionAndRotation(originalPosition, originalRotation);
        time = 0;
    }
}
