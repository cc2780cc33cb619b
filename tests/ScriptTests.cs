/*
 * Exercises single scene scripts through built shows: the Tetris and shoot-'em-up sequence, the
 * jumping tramp, the mill scenes, the blade, the dance floor, the linear camera, and prawns
 * heading for targets. Each test sets the poses it will later compare against before the first
 * Scene.Run. It then fires one or two cues through Scene.Build and checks the state at chosen
 * points in the running total of time. Positions are compared with Scene.Near, using tolerances
 * sized to a frame's step.
 */
using System.Linq;
using SonicBloom.Koreo.Demos;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Xunit;

public class ScriptTests
{
    [Fact]
    public void TetrisLoadsFadesDropsItsBlocksThenPlaysTheShootEmUp()
    {
        Show show = Scene.Build("0 int 52");
        Tetris tetris = show.tetris;
        // The blocks get these poses before the first frame. After the drop, each block is
        // expected back at its pose, so the drop has to end where the block was placed.
        Vector3[] places = { new Vector3(1, 0, 0), new Vector3(2, 1, 0), new Vector3(3, 0, 1) };
        for (int i = 0; i < places.Length; i++)
        {
            tetris.blockList[i].transform.position = places[i];
            tetris.blockList[i].transform.rotation = Quaternion.Euler(0, 0, 90 * i);
        }
        // The enemy waypoints are placed at x 1, 2 and onward, and every enemy is expected to end
        // on (3, 0, 0).
        for (int i = 0; i < tetris.enemywaypoints.Length; i++)
            tetris.enemywaypoints[i].transform.position = new Vector3(i + 1, 0, 0);
        show.profile.TryGetSettings(out ColorGrading grading);
        // At 1 s the loading screen is up, with exposure override -0.5 and contrast 40. At 2.25 s
        // the exposure has faded to about 0 and the title screen shows.
        Scene.Run(1);
        Assert.True(tetris.waitingPleaseLoad.activeSelf && !tetris.ZalreDor.activeSelf);
        Assert.Equal(-0.5f, show.mainControl.exposureOverride);
        Assert.Equal(40, grading.contrast.value);
        Scene.Run(1.25f);
        Assert.True(tetris.ZalreDor.activeSelf && tetris.insertCoin.activeSelf && !tetris.waitingPleaseLoad.activeSelf);
        Scene.Near(0, show.mainControl.exposureOverride, 0.05f);
        Scene.Run(4);
        for (int i = 0; i < places.Length; i++)
        {
            Scene.Near(places[i], tetris.blockList[i].transform.position);
            // The up vectors check the rotation: block i's up should be (0, 1, 0) turned 90·i
            // degrees about z. For block 1 that is (-1, 0, 0).
            Scene.Near(Quaternion.Euler(0, 0, 90 * i) * new Vector3(0, 1, 0), tetris.blockList[i].transform.up);
        }
        // The shoot-'em-up: the toilet flies to its last waypoint and shoots; four enemies follow three waypoints.
        Scene.Run(10);
        Scene.Near(new Vector3(0, 0, 3), tetris.shootEmUpToilet.transform.position);
        Assert.Equal("ToiletSpriteCombinedFlyPress", tetris.shootEmUpToilet.GetComponent<Animator>().state);
        Assert.Contains(tetris.bulletPool, bullet => bullet.activeSelf);
        // By 16.25 s every enemy stands on the last enemy waypoint, and the game world has moved
        // past z -6.
        Assert.All(tetris.enemyPool, enemy => Scene.Near(new Vector3(3, 0, 0), enemy.transform.position));
        Assert.True(tetris.shootEmUpGameWorld.transform.position.z < -6);
    }
}

public class MoreScriptTests
{
    [Fact]
    public void JumpingTrampBouncesSweepsAndDancesOnHeartbeats()
    {
        // Request 2 is due at 2.5 s. The loop's 66 frames cover 1.1 s, and at frame 59, about 0.98
        // s, no dance has played yet because the 1 s heartbeat has not come.
        Show show = Scene.Build("2500 float 2");
        GameObject tramp = show.globalInterface.trampJumping;
        Animator dance = tramp.GetComponent<JumpingTramp>().animGameObject.GetComponent<Animator>();
        float lowest = 1, highest = 0;
        for (int frame = 0; frame < 66; frame++)
        {
            if (frame == 59)
                Assert.Null(dance.state);
            Scene.Run(1f / 60);
            lowest = Mathf.Min(lowest, tramp.transform.position.y);
            highest = System.Math.Max(highest, tramp.transform.position.y);
        }
        // The bounce starts again from the floor on the heartbeat at 1 s, which also plays the dance.
        Assert.True(lowest >= 0 && lowest < 0.1f && highest <= 1 && highest > 0.5f);
        // The sweep moves along x at 1 a second, so after 1.1 s it is near 1.1.
        Scene.Near(1.1f, tramp.transform.position.x, 0.05f);
        Assert.Equal("DanceAnimDownUp", dance.state);
        // The heartbeat at 2 s swaps to the other dance.
        Scene.Run(1);
        Assert.Equal("DanceAnimUpDown", dance.state);
        // Request 2 plays its clip at once, between heartbeats.
        Scene.Run(0.5f);
        // By 2.6 s the sweep has gone out to 2 and come 0.6 back, which leaves x at 1.4, checked
        // below.
        Assert.Equal("DanceAnimDownUp3", dance.state);
        Assert.Equal(2, tramp.GetComponent<JumpingTramp>().animType);
        // The sweep turns back at 2.
        Scene.Near(1.4f, tramp.transform.position.x, 0.05f);
    }

    [Fact]
    public void MillPukesAfterItsDelayThenTheMillDancesToTheBeat()
    {
        Show show = Scene.Build("0 int 58", "2500 int 59");
        GlobalInterface g = show.globalInterface;
        Animator puke = g.millPuke.GetComponent<MillPuke>().pukeTramp.GetComponent<Animator>();
        MillPukePart2 part2 = g.millPukePart2.GetComponent<MillPukePart2>();
        BladeRotate blade = g.mill.GetComponent<BladeRotate>();
        // Cue 58 fires at 0 s, and the puke is expected between 1.9 and 2.1 s.
        Scene.Run(1.9f);
        Assert.Null(puke.state);
        Scene.Run(0.2f);
        Assert.Equal("TrampPuke", puke.state);
        // Beats count from 2.5 s, four a second: tramp 2 comes at beat 16, 3 at 17, 4 and the dance at 18.
        Scene.Run(4.3f);
        // Beat 16 is 2.5 + 16/4 = 6.5 s. At 6.4 s only the first particle shows. At 6.6 s tramp 2
        // has come, with the blade still at speed 0. At 7.1 s, past beat 18 at 7 s, tramps 3 and 4
        // show and the blade turns at speed 2.
        Assert.True(part2.particle1.activeSelf);
        Assert.False(part2.tramp2.activeSelf);
        Scene.Run(0.2f);
        Assert.True(part2.tramp2.activeSelf && !part2.tramp3.activeSelf);
        Assert.Equal(0, blade.speed);
        Scene.Run(0.5f);
        Assert.True(part2.tramp3.activeSelf && part2.tramp4.activeSelf);
        Assert.Equal(2, blade.speed);
        Assert.True(blade.sign);
        Assert.InRange(part2.particle4.GetComponent<ParticleSystem>().startSpeed, 5, 25);
        // A second later the dance is expected to have flipped the blade's sign.
        Scene.Run(1);
        Assert.False(blade.sign);
    }

    [Fact]
    public void TrampFliesToTheMillIsCarriedRoundAndDetaches()
    {
        Show show = Scene.Build("0 int 55");
        GlobalInterface g = show.globalInterface;
        TrampToMill toMill = g.trampToMillScene.GetComponent<TrampToMill>();
        GameObject tramp = toMill.trampToMill;
        BladeRotate blade = g.mill.GetComponent<BladeRotate>();
        // The tramp starts at x 4. At 2 s it is expected at (2, -0.2, 0), flying, with the field
        // of view narrowed below 48.
        tramp.transform.position = new Vector3(4, 0, 0);
        Scene.Run(2);
        Scene.Near(new Vector3(2, -0.2f, 0), tramp.transform.position, 0.05f);
        Assert.Equal("ToiletSpriteFly", tramp.GetComponent<Animator>().state);
        Assert.True(show.mainControl.defaultFov < 48);
        Scene.Run(3);
        // By 5 s it rides under the destination with the blade at speed 1.5, and by 7 s the blade
        // turns faster than 3.
        Assert.Same(toMill.destination.transform, tramp.transform.parent);
        Scene.Near(new Vector3(0, -0.4f, 0), tramp.transform.position);
        Scene.Near(1.5f, blade.speed, 0.05f);
        Scene.Run(2);
        Assert.True(blade.speed > 3);
        Scene.Run(2);
        // By 9 s it is back under the mill scene and is expected to cover 2.4 in 0.1 s, which is
        // 24 units a second.
        Assert.Same(toMill.transform, tramp.transform.parent);
        Vector3 position = tramp.transform.position;
        Scene.Run(0.1f);
        Scene.Near(2.4f, Vector3.Distance(position, tramp.transform.position), 0.05f);
    }

    [Fact]
    public void BladeTurnsBySpeedOneWayOrTheOtherBySign()
    {
        Show show = Scene.Build();
        BladeRotate blade = show.globalInterface.mill.GetComponent<BladeRotate>();
        blade.speed = 1;
        blade.sign = true;
        // Speed 1 turns the blade 60 degrees in 1 s, so up goes from (0, 1, 0) to (-sin 60, 0.5,
        // 0), anticlockwise about z.
        Scene.Run(1);
        Scene.Near(new Vector3(-Mathf.Sin(Mathf.PI / 3), 0.5f, 0), blade.transform.up);
        blade.sign = false;
        // With the sign cleared, 2 s turn the blade 120 degrees back, to -60 degrees, which
        // mirrors x.
        Scene.Run(2);
        Scene.Near(new Vector3(Mathf.Sin(Mathf.PI / 3), 0.5f, 0), blade.transform.up);
    }

    [Fact]
    public void DanceFloorChangesColourOnTheOffBeatAndTakesTheTrampTexture()
    {
        Show show = Scene.Build("0 int 0", "1000 int 52");
        GlobalInterface g = show.globalInterface;
        // Index 2 picks the third renderer, counting this object's own renderers before its
        // children's, depth first.
        Material floor = g.danceFloor.GetComponentsInChildren<MeshRenderer>()[2].material;
        Material partII = g.trampPartII.GetComponentsInChildren<MeshRenderer>()[2].material;
        // The emission is black at 0.4 s and is a colour at full saturation and full value at 0.6
        // s, after the 0.5 s off-beat.
        Scene.Run(0.4f);
        Assert.Equal(new Color(), floor.GetColor("_EmissionColor"));
        Scene.Run(0.2f);
        Color.RGBToHSV(floor.GetColor("_EmissionColor"), out float hue, out float saturation, out float value);
        Assert.Equal((1f, 1f), (saturation, value));
        Assert.Null(partII.GetTexture("_MainTex"));
        // Cue 52 at 1 s is expected to give part II the dance floor's tramp texture and a
        // full-colour emission.
        Scene.Run(1);
        Assert.Same(g.danceFloorTrampTexture, partII.GetTexture("_MainTex"));
        Color.RGBToHSV(partII.GetColor("_EmissionColor"), out hue, out saturation, out value);
        Assert.Equal((1f, 1f), (saturation, value));
    }

    [Fact]
    public void LinearCameraPlaysThroughItsPoints()
    {
        Show show = Scene.Build("0 int 2");
        LinearCamera linearCamera = show.camList[2].GetComponent<LinearCamera>();
        // Two points are added, then the last and the first are removed, and one more is added.
        // This leaves the three points given in the comment below.
        linearCamera.AddPoint(new Vector3(2, -1, 0), Quaternion.identity);
        linearCamera.AddPoint(new Vector3(9, 9, 9), Quaternion.identity);
        linearCamera.RemovePointLast();
        linearCamera.RemovePointFirst();
        linearCamera.AddPoint(new Vector3(4, -1, 0), Quaternion.Euler(0, 90, 0));
        // Now (2, -1, -10), (2, -1, 0), (4, -1, 0), two seconds a segment.
        Scene.Run(1);
        // At 1 s the camera is halfway along the first 2 s segment, z -10 to 0. At 3 s it is
        // halfway along the second, x 2 to 4, with its turn halfway to 90, at 45 degrees.
        Scene.Near(new Vector3(2, -1, -5), show.mainCamera.transform.position, 0.1f);
        Scene.Run(2);
        Scene.Near(new Vector3(3, -1, 0), show.mainCamera.transform.position, 0.05f);
        Scene.Near(Quaternion.Euler(0, 45, 0) * new Vector3(0, 0, 1), show.mainCamera.transform.forward, 0.05f);
    }

    [Fact]
    public void PrawnsGoToTheirTargetsAtCue40AndResetBack()
    {
        Show show = Scene.Build("0 int 40");
        GameObject prawn = show.globalInterface.prawns[0];
        ObjectToTarget toTarget = prawn.GetComponent<ObjectToTarget>();
        // The start pose is set before the first frame. Reset, called without running a frame, is
        // expected to restore it at once and face the prawn along +z.
        prawn.transform.position = new Vector3(1, 0, 0);
        toTarget.target.transform.position = new Vector3(5, 0, 0);
        Scene.Run(0.5f);
        Assert.All(show.globalInterface.prawns, p => Assert.True(p.GetComponent<ObjectToTarget>().active));
        Assert.Equal("andwelovetramp", prawn.GetComponentInChildren<Animator>().state);
        // At 0.5 s the prawn is about halfway from x 1 to x 5, and it is near x 5 a second later.
        Scene.Near(3, prawn.transform.position.x, 0.35f);
        Scene.Run(1);
        Scene.Near(5, prawn.transform.position.x, 0.31f);
        toTarget.Reset();
        Assert.False(toTarget.active);
        Scene.Near(new Vector3(1, 0, 0), prawn.transform.position, 0.001f);
        Scene.Near(new Vector3(0, 0, 1), prawn.transform.forward, 0.001f);
    }
}
