/*
 * Makes the object hop once from its starting height while spinning about z: it rises at
 * jumpSpeed, slows by fallSpeed per second, and stops once below the start.
 */
using UnityEngine;

public class ToiletJump : MonoBehaviour
{
    public float jumpSpeed;
    public float fallSpeed;
    public float rotateSpeed;
    public float holdAbove;
    public float holdMultiplier = 2.0f;

    private float currentJumpSpeed;

    private float startY;
    private float currentY;

    // Use this for initialization
    void Start()
    {
        startY = gameObject.transform.position.y;
        currentY = startY;
        currentJumpSpeed = jumpSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        // Below the start height vertical speed is zeroed each frame, so the object rests just
        // under startY while still spinning.
        if(currentY < startY)
        {
            currentJumpSpeed = 0.0f;
        }

        Vector3 pos = gameObject.transform.position;
        pos.y = currentY;
        gameObject.transform.position = pos;

        float localJumpSpeed = currentJumpSpeed;
        float localFallSpeed = fallSpeed;
        float localRotateSpeed = rotateSpeed;
        // When holdAbove is nonzero and the object is at or above it, jump, fall and spin rates
        // are multiplied by holdMultiplier.
        if(holdAbove != 0.0f)
        {
            if (pos.y >= holdAbove)
            {
                localJumpSpeed *= holdMultiplier;
                localFallSpeed *= holdMultiplier;
                localRotateSpeed *= holdMultiplier;
            }
        }
          
        currentY += (localJumpSpeed * Time.deltaTime * 1.5f);
        gameObject.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), localRotateSpeed * Time.deltaTime);
        currentJumpSpeed -= (localFallSpeed * Time.deltaTime * 1.5f);
    }
}
