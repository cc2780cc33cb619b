/*
 * Makes an object hop and sway in time with the music. On each frame where
 * globalInterface.heartBeatReceived is set (MainControl's LateUpdate sets it on heartbeats),
 * Update plays an Animator clip picked by animType and an alternating up/down flag, and restarts
 * the hop timer. It then swings the object around startX by up to leftRightRange, rolls it with
 * the swing, sets its height from an absolute sine of the timer, and moves cameraTarget along the
 * same curve.
 */
using System;
using UnityEngine;

public class JumpingTramp : MonoBehaviour
{
    public GameObject globalControl;
    private GlobalInterface globalInterface;

    public GameObject mainControlGameObject;
    private MainControl mainControl;

    public GameObject cameraTarget;
    public float cameraTargetScalarX = 1f;
    public float cameraTargetScalarY = 1f;
    public float cameraTargetAdditionalX;
    public float cameraTargetAdditionalY = 1f;
    public float minTime;
    public float maxTime = 1f;
    public float animationSpeed = 2f;
    public float startX;
    private float startY;
    public float jumpHeight = 1f;
    public float leftRightRange = 2f;
    public float leftRightSpeed = 1f;
    private bool goingRight = true;

    public GameObject animGameObject;
    private Animator trampAnimator;
    private float currentTime;

    public float currentXPosition;

    public float rotationSpeedY;
    public float rotationSpeedZ;
    public float rotationSpeedZMax;
    public bool randomRotationSpeed;

    public bool noResetOnHeartbeat;
    public bool jumpOnHeartBeat = true;
    public bool dontPlayAnimation;
    public bool ignoreAfterAnim;

    public int animType;

    private bool updown;
    private int lastAnimType;

    private bool firstTime = true;
    
    void Start()
    {
        globalInterface = globalControl.GetComponent<GlobalInterface>();
        mainControl = mainControlGameObject.GetComponent<MainControl>();

        if (animGameObject!=null)
            trampAnimator = animGameObject.GetComponent<Animator>();

        // A random start phase within [minTime, maxTime] keeps several tramps from hopping in
        // lockstep until a heartbeat resets their timers.
        currentTime = UnityEngine.Random.Range(minTime, maxTime);
    }

    private float lastY;
    private float lastYdiff;
    
    void Update()
    {
        currentTime += Time.deltaTime;

        if (firstTime)
        {
            firstTime = false;
            startY = transform.position.y;
        }

        // A change of animType counts as a beat for the animation only. The new clip plays at
        // once, but updown does not flip and the hop timer keeps running.
        bool heartBeatTriggered = false;
        if (animType != lastAnimType)
            heartBeatTriggered = true;
        lastAnimType = animType;
        
        if (globalInterface.heartBeatReceived || heartBeatTriggered)
        {            
            if(!dontPlayAnimation && trampAnimator!=null)
            {
                Debug.Log("play anim " + animType);

                // updown flips on each real heartbeat, so successive beats alternate between the
                // UpDown and DownUp clips of the same type. animType values other than 0 to 3 play
                // nothing.
                if (updown)
                {
                    switch (animType)
                    {
                        case 0: trampAnimator.Play("DanceAnimUpDown"); break;
                        case 1: trampAnimator.Play("DanceAnimUpDown2"); break;
                        case 2: trampAnimator.Play("DanceAnimUpDown3"); break;
                        case 3: trampAnimator.Play("DanceAnimUpDown3Open"); break;
                    }
                }
                else
                {
                    switch (animType)
                    {
                        case 0: trampAnimator.Play("DanceAnimDownUp"); break;
                        case 1: trampAnimator.Play("DanceAnimDownUp2"); break;
                        case 2: trampAnimator.Play("DanceAnimDownUp3"); break;
                        case 3: trampAnimator.Play("DanceAnimDownUp3Open"); break;
                    }
                }
            }

            if (globalInterface.heartBeatReceived)
            {
                updown = !updown;

                if (!noResetOnHeartbeat)
                    currentTime = 0;
            }
        }

        if (ignoreAfterAnim)
            return;

        // The swing ping-pongs and flips only after passing the limit, so it can overshoot by one
        // frame's step. With range 2 and speed 1, a full swing from -2 to 2 and back takes about 8
        // s.
        if (goingRight) {
            currentXPosition += Time.deltaTime * leftRightSpeed;
            if (currentXPosition > leftRightRange)
            {
                goingRight = false;
            }
            transform.Rotate(new Vector3(0, 1, 0), rotationSpeedY * Time.deltaTime * 60);
            if (rotationSpeedZ != 0)
                transform.Rotate(new Vector3(0, 0, 1), rotationSpeedZ * Time.deltaTime * 60);
        }
        else
        { 
            currentXPosition -= Time.deltaTime * leftRightSpeed;
            if (currentXPosition < -leftRightRange)
            {
                goingRight = true;
            }
            transform.Rotate(new Vector3(0, 1, 0), -rotationSpeedY * Time.deltaTime * 60);
            if (rotationSpeedZ != 0)
                transform.Rotate(new Vector3(0, 0, 1), -rotationSpeedZ * Time.deltaTime * 60);
        }

        // The height is startY + |sin(currentTime * animationSpeed)| * jumpHeight. It touches
        // startY at each multiple of pi/animationSpeed; with animationSpeed 2, a hop lasts about
        // 1.57 s. A heartbeat reset of currentTime puts the object back on startY.
        float newY = startY + (Mathf.Abs(Mathf.Sin(currentTime * animationSpeed)) * jumpHeight);
        transform.position = new Vector3(startX + currentXPosition, newY, transform.position.z);

        float ydiff = newY - lastY;
        // The height turning from falling to rising marks the bottom of a hop, and a new roll
        // speed is drawn there from [-max, max]. For example, with max 3 a draw of 0.5 gives 2*0.5
        // - 3 = -2.
        if (rotationSpeedZMax != 0 && lastYdiff <= 0 && ydiff > 0)
        {
            rotationSpeedZ = 2f * UnityEngine.Random.Range(0f, rotationSpeedZMax) - rotationSpeedZMax;
        }

        lastYdiff = ydiff;
        lastY = newY;

        if (cameraTarget != null)
        {
            cameraTarget.transform.position = new Vector3(startX + cameraTargetAdditionalX + currentXPosition * cameraTargetScalarX, startY + cameraTargetAdditionalY + (Mathf.Abs(Mathf.Sin(currentTime * animationSpeed)) * jumpHeight * cameraTargetScalarY), transform.position.z);
        }
    }
}
