/*
 * Builds shows from short koreography event lists and steps the player loop to check how the
 * global interface's scene objects respond to cues, requests and beats. Event times are samples at
 * 1000 a second, so "200 float 2" fires at 0.2 s. Checks are placed between events, so each one
 * sees a state after one cue and before the next. Times add up across Scene.Run calls within a
 * test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GlobalInterfaceTests
{
    [Fact]
    public void SpecialRequestsSetTheDanceAndReverseTheMill()
    {
        // Requests 1 to 5 fall every 0.2 s. Each check lands just as the next request is due and
        // expects the one before it.
        Show show = Scene.Build("0 float 1", "200 float 2", "400 float 3", "600 float 4", "800 float 5");
        GlobalInterface g = show.globalInterface;
        BladeRotate blade = g.mill.GetComponent<BladeRotate>();
        for (int request = 1; request <= 3; request++)
        {
            Scene.Run(0.2f);
            Assert.Equal(request, g.trampJumping.GetComponent<JumpingTramp>().animType);
        }
        // At 0.8 s request 4 is expected to have set the blade's sign and a default hue of 90. At
        // 1.0 s request 5 clears the sign and puts the hue back to 0.
        Scene.Run(0.2f);
        Assert.True(blade.sign);
        Assert.Equal(90, show.mainControl.defaultHue);
        Scene.Run(0.2f);
        Assert.False(blade.sign);
        Assert.Equal(0, show.mainControl.defaultHue);
    }

    [Fact]
    public void BudbrainPlaysTheRequestedStatesAndFliesWithTheFart()
    {
        // Cue 51 fires at 0 s, then requests 20 and 21 at 0.2 and 0.4 s. The checks at 0.1, 0.3
        // and 0.9 s see the press, the red turn with the fart still hidden, and then the flight.
        Show show = Scene.Build("0 int 51", "200 float 20", "400 float 21");
        GlobalInterface g = show.globalInterface;
        Animator budbrain = g.budbrain.GetComponent<Animator>();
        Scene.Run(0.1f);
        Assert.Equal("ToiletSpriteCombinedPress", budbrain.state);
        Scene.Run(0.2f);
        Assert.Equal("ToiletSpriteTurnRed", budbrain.state);
        Assert.False(g.fartParticle.activeSelf);
        Scene.Run(0.6f);
        Assert.Equal("ToiletSpriteCombinedFly", budbrain.state);
        Assert.True(g.fartParticle.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(g.fartParticle.activeSelf);
        Vector3 position = g.budbrain.transform.position;
        Assert.InRange(position.y, 0.3f, 0.6f);
        // In flight, the toilet's z is expected at twice its height, within the default tolerance
        // of 0.02.
        Scene.Near(2 * position.y, position.z);
    }

    [Fact]
    public void EarlyCuesMoveTheCloudsAndTheKnifeAndForkKicksThePrawns()
    {
        Show show = Scene.Build("0 int 1", "1000 int 2");
        GlobalInterface g = show.globalInterface;
        // At 0.45 s, before the off-beat, only cue 1 has acted.
        Scene.Run(0.45f);
        Assert.True(g.cloudLeft.activeSelf && g.cloudRight.activeSelf);
        Assert.True(g.cloudLeft.transform.position.x < -1 && g.cloudRight.transform.position.x > 1);
        Assert.True(g.scampiKnifeAndFork.transform.position.y > 0);
        Assert.All(g.prawns, prawn => Assert.Equal(0, prawn.transform.position.y));
        // The off-beat at 0.5 s drops the knife and fork; landing kicks every prawn up.
        float[] highest = new float[g.prawns.Length];
        // Twenty frames take the music from 0.45 to about 0.78 s. Each prawn's highest y is kept,
        // because a kicked prawn may already be falling back by the last frame.
        for (int frame = 0; frame < 20; frame++)
        {
            Scene.Run(1f / 60);
            highest = highest.Zip(g.prawns, (y, prawn) => Math.Max(y, prawn.transform.position.y)).ToArray();
        }
        Assert.All(highest, y => Assert.True(y > 0));
        // At 1.28 s, cue 2, due at 1 s, is expected to have hidden both clouds.
        Scene.Run(0.5f);
        Assert.False(g.cloudLeft.activeSelf || g.cloudRight.activeSelf);
    }

    [Fact]
    public void SceneHalvesFollowTheCues()
    {
        Show show = Scene.Build("0 int 0", "100 int 35", "2000 int 41", "2500 int 52", "3000 int 57", "3500 int 56");
        GlobalInterface g = show.globalInterface;
        // Under cue 35 the halves swap once the camera has gone below ground, 1 s into its path.
        (float seconds, bool partI, bool partII)[] steps = { (0.8f, true, false), (0.9f, false, true), (0.5f, true, false), (0.5f, false, true), (0.5f, true, true), (0.5f, false, true) };
        foreach ((float seconds, bool partI, bool partII) in steps)
        {
            Scene.Run(seconds);
            Assert.Equal((partI, partII), (g.trampPartI.activeSelf, g.trampPartII.activeSelf));
        }
    }

    [Fact]
    public void FinaleCuesMoveBootsyClintonAndTheFallingAAndSetLogosAndHue()
    {
        Show show = Scene.Build("0 int 48", "500 int 49", "700 int 46", "2000 int 47", "2500 int 61");
        GlobalInterface g = show.globalInterface;
        // The finale and done marks sit at x 5 and x 9, so Bootsy's arrival at each can be told
        // apart. The falling A's offset of 10 should put it between 1 and 9 at 2.1 s and on the
        // ground at 2.4 s.
        g.bootsyFinale.transform.position = new Vector3(5, 0, 0);
        g.bootsyDone.transform.position = new Vector3(9, 0, 0);
        g.fallingAYOffset = 10;
        // The knife and fork may be removed from the scene.
        g.scampiKnifeAndFork = null;
        // At 0.4 s only cue 48 has fired.
        Scene.Run(0.4f);
        Assert.True(g.bootsy.activeSelf);
        Assert.Equal(5, g.bootsy.transform.position.x);
        Assert.True(g.bootsy.transform.position.z < -1);
        Assert.True(g.phunkLogo.activeSelf && !g.trampLogo.activeSelf);
        Assert.Equal(-30, show.mainControl.defaultHue);
        // By 0.9 s, cue 49, due at 0.5 s, has brought Bootsy to the done mark.
        Scene.Run(0.5f);
        Scene.Near(new Vector3(9, 0, 0), g.bootsy.transform.position);
        // Clinton jumps on the heartbeat at 1 s and lands with his particle.
        Assert.False(g.clintonParticle.GetComponent<ParticleSystem>().isPlaying);
        Scene.Run(1f);
        Assert.True(g.clintonParticle.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(0, g.clinton.transform.position.y);
        Assert.True(g.trampLogo.activeSelf && !g.phunkLogo.activeSelf);
        Scene.Run(0.2f);
        Assert.True(g.fallingA.activeSelf);
        Assert.InRange(g.fallingA.transform.position.y, 1, 9);
        Scene.Run(0.3f);
        Assert.Equal(0, g.fallingA.transform.position.y);
        Assert.True(g.fallingAParticle.GetComponent<ParticleSystem>().isPlaying);
        // At 2.4 s the scampi and jumping tramps are expected hidden, and the null knife and fork
        // has not stopped the cues that ran.
        Assert.False(g.trampScampi.activeSelf || g.trampJumping.activeSelf);
        Scene.Run(0.6f);
        // From cue 61 the hue wobbles with the music time: 19 at 3 s.
        Assert.Equal(19, show.mainControl.defaultHue);
    }

    [Fact]
    public void TheLostToiletFliesOffWithTheCamera()
    {
        // Cue 53 fires at 0 s and cue 54 at 6.8 s. The checks fall at 0.5, 3, 5, 6.5 and 7 s.
        Show show = Scene.Build("0 int 53", "6800 int 54");
        GlobalInterface g = show.globalInterface;
        Scene.Run(0.5f);
        Assert.True(g.toiletLostTramp.activeSelf && g.toiletLostToilet.activeSelf);
        // Both objects are parented to the main camera, so the later checks read localPosition to
        // see them fall relative to it.
        Assert.Same(show.mainCamera.transform, g.toiletLostTramp.transform.parent);
        Assert.Same(show.mainCamera.transform, g.toiletLostToilet.transform.parent);
        Assert.Equal("ToiletSpriteFly", g.toiletLostTramp.GetComponent<Animator>().state);
        Assert.Equal("ToiletSpriteToilet", g.toiletLostToilet.GetComponent<Animator>().state);
        Scene.Run(2.5f);
        // Particle gravity grows by 40 a second from 1 s.
        Scene.Near(80, g.toiletParticle.GetComponent<ParticleSystem>().main.gravityModifier, 1);
        Scene.Run(2);
        Assert.True(g.toiletLostToilet.transform.localPosition.y < 0);
        Assert.True(g.toiletLostTramp.transform.localPosition.y < 0);
        // At 6.5 s, still before cue 54, the tramp presses, its particle shows and the default
        // field of view is 78. At 7 s, cue 54 has hidden all three.
        Scene.Run(1.5f);
        Assert.Equal("ToiletSpritePress", g.toiletLostTramp.GetComponent<Animator>().state);
        Assert.True(g.trampArseParticle.activeSelf);
        Assert.Equal(78, show.mainControl.defaultFov);
        Scene.Run(0.5f);
        Assert.False(g.toiletLostTramp.activeSelf || g.toiletLostToilet.activeSelf || g.trampArseParticle.activeSelf);
    }
}
