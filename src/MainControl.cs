/*
 * Synchronises camera switching and post-processing to the music. Koreography events on one track
 * choose the active camList entry, start its path and make its SceneSettings current; payloads
 * 7000 to 7004 show intro objects instead. LateUpdate turns the music clock into heartbeats of
 * four beats each and publishes them as flags on globalInterface. Update reads the heartbeat flag
 * and the current SceneSettings to drive flashes, distortion, zoom, field of view, saturation, hue
 * and depth of field from their timers. The application quits when playback ends.
 */
using System.Xml.Serialization;
using UnityEngine;

using SonicBloom.Koreo;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public class MainControl : MonoBehaviour
{
    /// <summary>
    /// Update, LateUpdate and the Koreography handler all run their bodies under this lock, so none
    /// of them sees the timers or currentSceneSettings half changed by another.
    /// </summary>
    private readonly object threadLocker = new object();

    public PostProcessProfile postProfile;

    public bool debug;
    
    public GameObject globalControl;
    public GameObject titleTextFX;
    private GlobalInterface globalInterface;

    public GameObject[] camList;

    private Camera mainCamera;
    public int globalContrast;
    public int cameraOffset;
    public float audioStartTime;

    /// <summary>
    /// Each effect has its own timer, so a heartbeat can restart one without touching the others.
    /// currentTime drives saturation, hue and depth of field, and in this code only
    /// ResetEffectStatus resets it.
    /// </summary>
    private float currentTime;
    private float currentTimeFlash;
    private float currentTimeZoom;
    private float currentTimeFov;
    private float currentTimeDistortion;
    private int currentCamera;

    public SceneSettings currentSceneSettings;

    public int defaultHue;

    public int defaultFov = 48;

    public float exposureOverride;

    public float bpm = 240;
    public AudioSource music;

    private float lastMusicTime;

    /// <summary>
    /// settingsSet stays false until the first camera event that finds a SceneSettings. Update
    /// applies no timed effects before then.
    /// </summary>
    private bool settingsSet;

    void Start()
    {
        globalInterface = globalControl.GetComponent<GlobalInterface>();

        music = GetComponent<AudioSource>();

        mainCamera = GetComponent<Camera>();
        Koreographer.Instance.RegisterForEvents("TrampKoreographyTrack", OnKoreographyEvent);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // lastMusicTime is still 0 here. If audioStartTime is at least one heartbeat period, the
        // first LateUpdate counts a heartbeat.
        music.time = audioStartTime;
    }

    public void ResetEffectStatus()
    {
        currentTime = 0;
    }

    int frameCount;

    void Update()
    {
        
        lock (threadLocker)
        {
            currentTime += Time.deltaTime;
            currentTimeFlash += Time.deltaTime;
            currentTimeZoom += Time.deltaTime;
            currentTimeFov += Time.deltaTime;
            currentTimeDistortion += Time.deltaTime;

            DepthOfField dof;
            postProfile.TryGetSettings(out dof);

            LensDistortion ld;
            postProfile.TryGetSettings(out ld);

            ColorGrading grading;
            postProfile.TryGetSettings(out grading);

            Bloom bloom;
            postProfile.TryGetSettings(out bloom);

            // heartBeatReceived was set by the previous frame's LateUpdate, so every Update in
            // this frame sees the same value. The OnHeartBeat values are copied into the live
            // fields of the SceneSettings component and replace its scaleTime, fovTime, distortion
            // and flash settings from then on.
            if (globalInterface.heartBeatReceived && currentSceneSettings != null)
            {
                if (currentSceneSettings.scaleOnHeartBeatTime != 0)
                {
                    currentSceneSettings.scaleTime = currentSceneSettings.scaleOnHeartBeatTime;
                    currentSceneSettings.scaleMax = currentSceneSettings.scaleOnHeartBeatMax;
                    currentTimeZoom = 0;
                }
                if (currentSceneSettings.fovOnHeartBeatTime != 0)
                {
                    currentSceneSettings.fovTime = currentSceneSettings.fovOnHeartBeatTime;
                    currentSceneSettings.fovMax = currentSceneSettings.fovOnHeartBeatMax;
                    currentTimeFov = 0;
                }
                if (currentSceneSettings.distortionOnHeartBeatTime != 0)
                {
                    currentSceneSettings.distortionTime = currentSceneSettings.distortionOnHeartBeatTime;
                    currentSceneSettings.maxDistortion = currentSceneSettings.distortionOnHeartBeatMax;
                    currentTimeDistortion = 0;
                }
                if (currentSceneSettings.flashOnHeartBeatTime != 0)
                {
                    currentSceneSettings.flashTime = currentSceneSettings.flashOnHeartBeatTime;
                    currentSceneSettings.exposureAtFlashStart = currentSceneSettings.flashOnHeartBeatExposure;
                    currentTimeFlash = 0;
                }
                // With a nonzero defaultHue, each heartbeat adds hueShiftJumpOnHeartBeat to the
                // current hue shift, so the hue keeps stepping rather than returning to one value.
                if(defaultHue!=0)
                {
                    grading.hueShift.Override(grading.hueShift + currentSceneSettings.hueShiftJumpOnHeartBeat);
                }
            }

            if (settingsSet && currentSceneSettings!=null)
            {
                // A nonzero exposureOverride wins over any flash. Otherwise, exposure runs from
                // exposureAtFlashStart to exposureAtFlashTarget over flashTime and then stays at
                // the target. For example, with start 3, target 0 and flashTime 0.5, exposure is
                // 1.5 after 0.25 s.
                if (exposureOverride == 0)
                {
                    if (currentSceneSettings.flashTime > 0)
                    {
                        grading.postExposure.Override(Mathf.Lerp(currentSceneSettings.exposureAtFlashStart, currentSceneSettings.exposureAtFlashTarget, Mathf.Min(1f, currentTimeFlash / currentSceneSettings.flashTime)));
                    }
                    else
                    {
                        grading.postExposure.Override(0);
                    }
                }
                else
                {
                    grading.postExposure.Override(exposureOverride);
                }

                // Distortion follows cos squared across its window: full maxDistortion when the
                // timer restarts, zero halfway, full again at the end, then 0. With distortionTime
                // 1, it is half of maxDistortion at 0.25 s.
                if (currentSceneSettings.distortionTime > 0 && currentTimeDistortion < currentSceneSettings.distortionTime)
                {
                    float angle = Mathf.PI * (currentTimeDistortion / currentSceneSettings.distortionTime);
                    ld.intensity.Override(currentSceneSettings.maxDistortion * Mathf.Abs(Mathf.Cos(angle) * Mathf.Cos(angle)));
                }
                else
                {
                    ld.intensity.Override(0);
                }

                // Zoom follows sin squared instead: scale 1 at both ends of the window and 1 +
                // scaleMax at its middle.
                if (currentSceneSettings.scaleTime > 0 && currentTimeZoom < currentSceneSettings.scaleTime)
                {
                    float angle = Mathf.PI * (currentTimeZoom / currentSceneSettings.scaleTime);
                    ld.scale.Override(1f+currentSceneSettings.scaleMax * Mathf.Abs(Mathf.Sin(angle) * Mathf.Sin(angle)));
                }
                else
                {
                    ld.scale.Override(1f);
                }

                if (currentSceneSettings.fovTime > 0 && currentTimeFov < currentSceneSettings.fovTime)
                {
                    float angle = Mathf.PI * (currentTimeFov / currentSceneSettings.fovTime);
                    // The view narrows to defaultFov * (1 - fovMax) at mid-window, truncated to
                    // whole degrees. For example, defaultFov 48 with fovMax 0.25 gives 36 at the
                    // peak.
                    float fovScalar = 1 - currentSceneSettings.fovMax * Mathf.Abs(Mathf.Sin(angle) * Mathf.Sin(angle));
                    mainCamera.fieldOfView = (int)(defaultFov * fovScalar);
                }
                else
                {
                    mainCamera.fieldOfView = defaultFov;
                }
                
                // Saturation goes from saturateMin to saturateMax at the middle of saturateTime
                // and back, then drops to 0.
                if (currentSceneSettings.saturateTime > 0 && currentTime < currentSceneSettings.saturateTime)
                {
                    float angle = Mathf.PI * (currentTime / currentSceneSettings.saturateTime);
                    grading.saturation.Override(currentSceneSettings.saturateMin + (currentSceneSettings.saturateMax - currentSceneSettings.saturateMin) * Mathf.Abs(Mathf.Sin(angle) * Mathf.Sin(angle)));
                }
                else
                {
                    grading.saturation.Override(0);
                }

                grading.contrast.Override(globalContrast);

                // Scenes with heartbeat hue jumps skip the timed sweep, and hueShift is left as it
                // is here. With hueShiftLoop, the % 1 restarts the sweep every period:
                // hueShiftTime 4 at currentTime 5 gives a fraction of 0.25.
                if (currentSceneSettings.hueShiftJumpOnHeartBeat == 0)
                {
                    if (currentSceneSettings.hueShiftTime > 0 && (currentTime < currentSceneSettings.hueShiftTime || currentSceneSettings.hueShiftLoop))
                    {
                        grading.hueShift.Override(Mathf.Lerp(currentSceneSettings.hueShiftStart, currentSceneSettings.hueShiftEnd, (currentTime / currentSceneSettings.hueShiftTime) % 1));
                    }
                    else
                    {
                        grading.hueShift.Override(defaultHue);
                    }
                }

                bloom.diffusion.Override(currentSceneSettings.bloomDiffusion);

                if (currentSceneSettings.dofEnable && currentTime < currentSceneSettings.dofTime)
                {
                    dof.active = true;

                    // The values move from the Start settings to the End settings over dofTime.
                    dof.focusDistance.Override(Mathf.Lerp(currentSceneSettings.dofFocusDistanceStart, currentSceneSettings.dofFocusDistanceEnd, (currentTime / (currentSceneSettings.dofTime)) % 1));
                    dof.aperture.Override(Mathf.Lerp(currentSceneSettings.dofApertureStart, currentSceneSettings.dofApertureEnd, (currentTime / (currentSceneSettings.dofTime)) % 1));
                    dof.focalLength.Override(Mathf.Lerp(currentSceneSettings.dofFocalLengthStart, currentSceneSettings.dofFocalLengthEnd, (currentTime / (currentSceneSettings.dofTime)) % 1));
                }
                else
                {
                    dof.active = false;
                }
            }
        }
    }

    /// <summary>
    /// Integer payloads below 7000 switch cameras, and 7000 to 7004 trigger intro objects; other
    /// integers have no effect. Float payloads are stored in globalInterface.specialRequest.
    /// </summary>
    private void OnKoreographyEvent(KoreographyEvent koreoEvent)
    {
        lock (threadLocker)
        {
            if (koreoEvent.HasIntPayload())
            {
                int value = koreoEvent.GetIntValue();
                int newCamera;
                if (value < 7000)
                {
                    // Only the low seven bits pick the camera, so 130 selects index 2 before
                    // cameraOffset is added. In debug mode every event selects camera 0 plus the
                    // offset, and a repeat for the active camera is ignored.
                    newCamera = koreoEvent.GetIntValue() & 127;
                    if (debug)
                        newCamera = 0;

                    newCamera += cameraOffset;

                    if (debug && ((currentCamera == newCamera)))
                        return;

                    // Components are read from both the outgoing and the incoming entry.
                    // currentCamera starts at 0, so the first event stops any path on entry 0.
                    CPC_CameraPath cameraPath = camList[currentCamera].GetComponent<CPC_CameraPath>();
                    CPC_CameraPath newCameraPath = camList[newCamera].GetComponent<CPC_CameraPath>();

                    LinearCamera linearCamera = camList[currentCamera].GetComponent<LinearCamera>();
                    LinearCamera newLinearCamera = camList[newCamera].GetComponent<LinearCamera>();

                    SceneSettings newSceneSettings = camList[newCamera].GetComponent<SceneSettings>();

                    bool hasPath = cameraPath != null;
                    bool hasNewPath = newCameraPath != null;
                    bool hasLinearPath = linearCamera != null;
                    bool hasNewLinearPath = newLinearCamera != null;

                    // The camera type is published even when the new entry has no SceneSettings
                    // and the switch itself is skipped.
                    globalInterface.currentCameraType = newCamera;

                    if (newSceneSettings != null)
                    {
                        if (hasPath)
                        {
                            cameraPath.StopPath();
                        }
                        if (hasLinearPath)
                        {
                            linearCamera.StopPath();
                        }
                        if (!newSceneSettings.attachToGameObject)
                        {
                            if (hasNewPath)
                                newCameraPath.PlayPath(newSceneSettings.cameraPlayTime);
                            if (hasNewLinearPath)
                                newLinearCamera.PlayPath(newSceneSettings.cameraPlayTime);
                        }

                        currentCamera = newCamera;

                        // The camera is unparented only when the outgoing scene was attached. This
                        // happens before the new parent is set, so moving between two attached
                        // scenes passes through an unparented step.
                        if (settingsSet && currentSceneSettings.attachToGameObject)
                        {
                            transform.parent = null;
                        }

                        if (newSceneSettings.attachToGameObject && newSceneSettings.attachObject!=null)
                        {
                            transform.parent = newSceneSettings.attachObject.transform;
                            transform.localRotation = Quaternion.Euler(newSceneSettings.attachRotX,
                                newSceneSettings.attachRotY,
                                newSceneSettings.attachRotZ);

                            transform.localPosition = new Vector3(newSceneSettings.attachX,
                                newSceneSettings.attachY,
                                newSceneSettings.attachZ);
                            transform.localScale = Vector3.one;
                        }

                        settingsSet = true;

                        // The outgoing scene's currentActiveScene flag is cleared before the
                        // incoming one is set.
                        if (currentSceneSettings != null)
                        {
                            currentSceneSettings.currentActiveScene = false;
                        }
                        currentSceneSettings = newSceneSettings;

                        if (newSceneSettings.forceResetFlashTime)
                            currentTimeFlash = 0;
                        newSceneSettings.currentActiveScene = true;
                    }
                    else
                    {
                        Debug.Log("SCENE IS NULL");
                    }

                    // Distortion restarts on every camera event that gets this far, including
                    // those skipped for missing settings.
                    currentTimeDistortion = 0;
                }
                else
                {
                    IntroTextControl introTextControl = titleTextFX.GetComponent<IntroTextControl>();
                    if (value == 7000)
                    {
                        globalInterface.introToilet1.SetActive(true);
                        introTextControl.stage = 0;
                    }
                    else if (value == 7001)
                    {
                        globalInterface.introToilet2.SetActive(true);
                        introTextControl.stage = 1;
                    }
                    else if (value == 7002)
                    {
                        globalInterface.introToilet3.SetActive(true);
                        introTextControl.stage = 2;
                    }
                    else if (value == 7003)
                    {
                        globalInterface.introToilet4.SetActive(true);
                        introTextControl.stage = 3;
                    }
                    else if (value == 7004)
                    {
                        globalInterface.introSplash.SetActive(true);
                    }
                }
            }
            else if (koreoEvent.HasFloatPayload())
            {
                float value = koreoEvent.GetFloatValue();
                globalInterface.specialRequest = value;
            }
        }
    }

    void LateUpdate()
    {
        lock (threadLocker)
        {
            float currentMusicTime = music.time;

            // A heartbeat spans four beats: at bpm 240 it lasts 60/240*4 = 1 s, and the second
            // beat falls 0.5 s after it.
            float heartBeatPeriod = 60 / bpm * 4;
            float halfHeartBeatPeriod = heartBeatPeriod / 2;


            // Stopped playback or reaching the clip end restores the system sleep timeout and
            // quits.
            if (!music.isPlaying || music.time >= music.clip.length)
            {
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
                Application.Quit();
            }

            // A heartbeat fires on the frame where the music time crosses a multiple of
            // heartBeatPeriod; a jump across several periods still counts as one.
            if ((int)(lastMusicTime / heartBeatPeriod) < (int)(currentMusicTime / heartBeatPeriod))
            {
                // Restarting these timers opens each effect window again; the next Update, seeing
                // the flag, copies in the matching OnHeartBeat durations.
                if (currentSceneSettings != null)
                {
                    if (currentSceneSettings.flashOnHeartBeatTime != 0)
                    {
                        currentTimeFlash = 0;
                    }
                    if (currentSceneSettings.scaleOnHeartBeatTime != 0)
                    {
                        currentTimeZoom = 0;
                    }
                    if (currentSceneSettings.fovOnHeartBeatTime != 0)
                    {
                        currentTimeFov = 0;
                    }
                    if (currentSceneSettings.distortionOnHeartBeatTime != 0)
                    {
                        currentTimeDistortion = 0;
                    }
                }

                // The flag holds until the next LateUpdate recomputes it, so normally it is true
                // during one frame of Update calls per heartbeat.
                globalInterface.heartBeatReceived = true;
            }
            else
            {
                globalInterface.heartBeatReceived = false;
            }

            // The second beat falls half a heartbeat after each heartbeat.
            if ((int)((lastMusicTime + halfHeartBeatPeriod) / heartBeatPeriod) < (int)((currentMusicTime + halfHeartBeatPeriod) / heartBeatPeriod))
            {
                globalInterface.heartBeat2ndReceived = true;
            }
            else
            {
                globalInterface.heartBeat2ndReceived = false;
            }

            lastMusicTime = currentMusicTime;
        }
    }

}
