/*
 * Flies trampToMill from its start pose to 0.4 units below destination over flyTime seconds while
 * narrowing the camera's field of view, then parents it to destination. It then spins the blade up
 * and widens the view until blade speed passes 3, waits for a set orientation, reparents the
 * object to this one and slides it along its negative right axis at 24 units per second.
 */
using UnityEngine;

public class TrampToMill : MonoBehaviour
{
    public GameObject trampToMill;
    public GameObject destination;
    public GameObject windMillBlade;
    public GameObject mainCamera;
    private float timer;

    private bool detached;
    public float flyTime = 4.0f;
    private Vector3 startPos = new Vector3(0.0f, 0.0f, 0.0f);
    private Quaternion startRot = Quaternion.identity;
    
    // Use this for initialization
    void Start()
    {
        startPos = trampToMill.transform.position;
        startRot = trampToMill.transform.rotation;
    }
    
    // Update is called once per frame
    void Update()
    {
        MainControl cameraControl = mainCamera.GetComponent<MainControl>();
        Vector3 endPos = destination.transform.position;
        endPos.y -= 0.4f;
        Quaternion endRot = destination.transform.rotation;

        if (timer >= flyTime)
        {
            if(detached == true)
            {
                trampToMill.transform.position = trampToMill.transform.position - trampToMill.transform.right * Time.deltaTime * 24.0f;
            }
            else
            {
                // During spin-up the object is pinned to the landing pose each frame and field of
                // view rises by 1 per frame up to 48, so that rise depends on frame rate.
                if (windMillBlade.GetComponent<BladeRotate>().speed <= 3.0f)
                {
                    if (cameraControl.defaultFov < 48)
                    {
                        cameraControl.defaultFov += 1;
                    }
                    windMillBlade.GetComponent<BladeRotate>().speed += Time.deltaTime * 1.5f;
                    trampToMill.transform.position = endPos;
                    trampToMill.transform.rotation = destination.transform.rotation;
                }
                else
                {
                    // Release happens once the object's up axis points mostly along +z and partly
                    // downward.
                    if (trampToMill.transform.up.z >= 0.75f && trampToMill.transform.up.y <= -0.3f)
                    {
                        trampToMill.transform.SetParent(gameObject.transform);
                        detached = true;
                    }
                }
            }
        }
        else
        {
            // The blade is held at a fixed angle for the first 3 seconds of flight.
            if(timer <= 3.0f)
            {
                windMillBlade.transform.rotation = Quaternion.Euler(new Vector3(0.0f, -90.0f, 214.0f));
            }

            trampToMill.GetComponent<Animator>().Play("ToiletSpriteFly");

            timer += Time.deltaTime;

            // Clamping timer to flyTime makes the final lerp land exactly on the target and the
            // reparenting happen once.
            if(timer >= flyTime)
            {
                trampToMill.transform.SetParent(destination.transform);
                timer = flyTime;
            }

            float lerper = timer / flyTime;

            // After 1.5 seconds field of view drops by 1 per frame to a floor of 15.
            if(cameraControl.defaultFov > 15 && timer >= 1.5f)
            {
                cameraControl.defaultFov--;
            }

            Vector3 lerpVector = Vector3.Lerp(startPos, endPos, lerper);
            Quaternion lerpRotation = Quaternion.Slerp(startRot, endRot, timer / flyTime);
            trampToMill.transform.position = lerpVector;
            trampToMill.transform.rotation = lerpRotation;
        }
    }
}
