/*
 * Checks the main control's handling of camera cues, intro title events and per-scene
 * post-processing, using shows built by Scene.Build. A camera cue picks an entry of show.camList.
 * That entry's SceneSettings then drive the camera's path or attachment, the effects in
 * show.profile and the field of view. Tests tune an entry's settings before the first Run, so the
 * values are in place when its cue fires. The last test runs a 4.5 s song frame by frame to time
 * the heartbeats and the end of the show.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

public class MainControlTests
{
    [Fact]
    public void CameraCueSwitchesTheCameraStopsTheOldPathAndPlaysTheNew()
    {
        Show show = Scene.Build("0 int 3", "500 int 129");
        // With an offset of 0, the cues pick entries 3 and 1, as the asserts show. The offset test
        // below relies on the same mapping.
        show.mainControl.cameraOffset = 0;
        Scene.Run(0.1f);
        Assert.Equal(3, show.globalInterface.currentCameraType);
        Scene.Run(1f);
        // 129 is camera 1: entry 3's path stopped, so entry 1's path alone moves the camera, 0.6 s into its 2 s.
        Assert.Equal(1, show.globalInterface.currentCameraType);
        Scene.Near(new Vector3(1, 0.4f, -10), show.mainCamera.transform.position, 0.05f);
        Scene.Run(2f);
        // At 3.1 s, entry 1's 2 s path, started at 0.5 s, is over, so the camera rests at its end.
        Scene.Near(new Vector3(1, -1, -10), show.mainCamera.transform.position);
    }

    [Fact]
    public void CameraOffsetShiftsTheCue()
    {
        Show show = Scene.Build("0 int 130");
        // Cue 130 is one above 129, which is camera 1, so with no offset it maps to 2. An offset
        // of 5 gives 7.
        show.mainControl.cameraOffset = 5;
        Scene.Run(0.1f);
        Assert.Equal(7, show.globalInterface.currentCameraType);
    }

    [Fact]
    public void AttachedSceneHoldsTheCameraUnderItsObjectUntilTheNextCue()
    {
        Show show = Scene.Build("0 int 4", "500 int 5");
        SceneSettings settings = show.camList[4].GetComponent<SceneSettings>();
        // After its 90 degree turn about y, the object faces +x, so attachZ 2 along its forward
        // puts the camera at (12, 0, 0). attachRotY 90 on top of the object's 90 makes 180, so the
        // camera faces -z.
        settings.attachToGameObject = true;
        settings.attachObject.transform.position = new Vector3(10, 0, 0);
        settings.attachObject.transform.rotation = Quaternion.Euler(0, 90, 0);
        settings.attachZ = 2;
        settings.attachRotY = 90;
        Scene.Run(0.4f);
        Assert.Same(settings.attachObject.transform, show.mainCamera.transform.parent);
        // Entry 4's own path does not play: the camera stays at the pose given, 2 ahead of the object.
        Scene.Near(new Vector3(12, 0, 0), show.mainCamera.transform.position);
        Scene.Near(-1, show.mainCamera.transform.forward.z);
        // Cue 5 at 0.5 s is expected to unparent the camera.
        Scene.Run(0.5f);
        Assert.Null(show.mainCamera.transform.parent);
    }

    [Fact]
    public void CueToAnEntryWithoutSceneSettingsLogsIt()
    {
        Show show = Scene.Build("0 int 6");
        // Destroy acts at once, so the settings are gone before the first frame. The cue is still
        // expected to log the line and record camera 6.
        UnityEngine.Object.Destroy(show.camList[6].GetComponent<SceneSettings>());
        StringWriter log = new StringWriter();
        // Console output goes to the writer so that the log line can be searched.
        Console.SetOut(log);
        Scene.Run(0.1f);
        Assert.Contains("SCENE IS NULL", log.ToString());
        Assert.Equal(6, show.globalInterface.currentCameraType);
    }

    [Fact]
    public void IntroEventsShowTheTitlesAndSetTheTextStage()
    {
        // Events 7000 to 7003 arrive every 0.2 s from 0 s, so each loop step shows one intro
        // toilet and moves the title text and its material to the next stage, 0 to 3. Event 7004
        // at 0.8 s shows the splash.
        Show show = Scene.Build("0 int 7000", "200 int 7001", "400 int 7002", "600 int 7003", "800 int 7004");
        GlobalInterface g = show.globalInterface;
        show.titleText.stage4directionG = 0.5f;
        GameObject[] toilets = { g.introToilet1, g.introToilet2, g.introToilet3, g.introToilet4 };
        // The material is fetched once before the run, and the stage values are expected to land
        // on this same object.
        Material material = show.titleText.GetComponent<UnityEngine.UI.Text>().material;
        for (int stage = 0; stage < 4; stage++)
        {
            Assert.False(toilets[stage].activeSelf);
            Scene.Run(0.2f);
            Assert.True(toilets[stage].activeSelf);
            Assert.Equal(stage, show.titleText.stage);
            Assert.Equal(stage, material.GetInt("_Stage"));
        }
        Assert.Equal(0.5f, material.GetFloat("_DirectionG"));
        Assert.False(g.introSplash.activeSelf);
        Scene.Run(0.2f);
        Assert.True(g.introSplash.activeSelf);
    }

    [Fact]
    public void EffectsFollowTheActiveSceneSettings()
    {
        Show show = Scene.Build("0 int 61");
        SceneSettings s = show.camList[61].GetComponent<SceneSettings>();
        // Every effect time is 1 s, so at 0.25 s each effect is a quarter through. Exposure 3 is
        // three quarters of the starting 4, and hue 25 is a quarter of 100.
        s.flashTime = s.distortionTime = s.scaleTime = s.fovTime = s.saturateTime = s.hueShiftTime = s.dofTime = 1;
        s.exposureAtFlashStart = 4;
        s.maxDistortion = 0.8f;
        s.scaleMax = 0.2f;
        s.fovMax = 0.1f;
        s.saturateMin = 0;
        s.saturateMax = 50;
        s.hueShiftEnd = 100;
        s.bloomDiffusion = 7;
        s.dofEnable = true;
        s.dofFocusDistanceEnd = 30;
        s.dofApertureEnd = 9;
        s.dofFocalLengthEnd = 90;
        // The settings are fetched once and read after each run, so the asserts see whatever the
        // main control wrote into them.
        show.profile.TryGetSettings(out ColorGrading grading);
        show.profile.TryGetSettings(out LensDistortion distortion);
        show.profile.TryGetSettings(out Bloom bloom);
        show.profile.TryGetSettings(out DepthOfField dof);
        Scene.Run(0.25f);
        // A quarter into each effect's time.
        Scene.Near(3, grading.postExposure, 0.1f);
        Scene.Near(0.4f, distortion.intensity, 0.05f);
        Scene.Near(1.1f, distortion.scale);
        Assert.Equal(45, show.mainCamera.GetComponent<Camera>().fieldOfView);
        Scene.Near(25, grading.saturation, 1f);
        Scene.Near(25, grading.hueShift, 1f);
        Assert.Equal(7, bloom.diffusion.value);
        Assert.True(dof.active);
        Scene.Near(15, dof.focusDistance, 0.5f);
        Scene.Near(6, dof.aperture, 0.1f);
        Scene.Near(60, dof.focalLength, 1f);
        // From cue 61 the contrast is 32.
        Assert.Equal(32, grading.contrast.value);
        // At 1.25 s every effect time is over. The override exposure of 0.7 is used as it is,
        // depth of field is off, distortion scale is back at 1 and the field of view is back at
        // 48.
        show.mainControl.exposureOverride = 0.7f;
        Scene.Run(1);
        Assert.Equal(0.7f, grading.postExposure.value);
        Assert.False(dof.active);
        Assert.Equal(1, distortion.scale.value);
        Assert.Equal(48, show.mainCamera.GetComponent<Camera>().fieldOfView);
    }

    [Fact]
    public void HueStepsOnEachHeartbeat()
    {
        Show show = Scene.Build("0 int 2");
        // Cue 2 picks entry 2, so the jump of 30 applies. With a default hue of 10, the hue is
        // expected at 60 after 2.5 s.
        show.camList[2].GetComponent<SceneSettings>().hueShiftJumpOnHeartBeat = 30;
        show.mainControl.defaultHue = 10;
        show.profile.TryGetSettings(out ColorGrading grading);
        Scene.Run(2.5f);
        Assert.Equal(60, grading.hueShift.value);
    }

    [Fact]
    public void HeartbeatsFollowTheMusicAndTheShowQuitsAtTheSongsEnd()
    {
        // 4500 samples at 1000 a second make a 4.5 s song with no events.
        Show show = new Show("rate 1000\nlength 4500\n");
        show.mainControl.bpm = 120;
        List<float> beats = new List<float>();
        List<float> offBeats = new List<float>();
        // Frames of 1/60 s run until PlayerLoop.Run returns false, which the last assert ties to
        // the music ending at 4.5 s. Both flags are read every frame, and their times are rounded
        // to 0.1 s to absorb the frame steps.
        while (PlayerLoop.Run(1f / 60))
        {
            if (show.globalInterface.heartBeatReceived)
                beats.Add(MathF.Round(show.music.time, 1));
            if (show.globalInterface.heartBeat2ndReceived)
                offBeats.Add(MathF.Round(show.music.time, 1));
        }
        // A heartbeat every 2 s at 120 bpm, the off-beat half a heartbeat after each.
        Assert.Equal(new[] { 2f, 4f }, beats);
        Assert.Equal(new[] { 1f, 3f }, offBeats);
        Assert.Equal(4.5f, show.music.time);
    }
}
