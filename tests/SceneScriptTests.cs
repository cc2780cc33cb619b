/*
 * Runs single scene scripts inside a built show and checks their motion over time: straight moves,
 * a turntable, a jumping toilet, waypoint paths, the Koopa enemy, and the cube and ball demos.
 * Times add up across Scene.Run calls, and tolerances are sized to the per-frame steps. The last
 * test loads the shipped koreography and runs it to the song's end.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SceneScriptTests
{
    [Fact]
    public void SceneScriptsMoveTurnJumpAndAnimate()
    {
        Show show = Scene.Build("0 int 29", "1000 int 60", "1500 int 67");
        GameObject[] waypoints = show.heartFart.waypoints;
        for (int i = 0; i < waypoints.Length; i++)
            waypoints[i].transform.position = new Vector3(0, 0, i + 1);
        Scene.Run(1);
        Scene.Near(1, show.linearMove.transform.position.x, 0.05f);
        // 0.1 degree a frame.
        Scene.Near(Mathf.Sin(6 * Mathf.PI / 180), show.turnTable.turnTable.transform.forward.x, 0.002f);
        // Up at 3 a second, slowing by 1.5 a second each second, turning 90 degrees a second.
        Scene.Near(1.875f, show.toiletJump.transform.position.y, 0.05f);
        // An up.x of -1 means the toilet has turned 90 degrees about z in its first second.
        Scene.Near(-1, show.toiletJump.transform.up.x, 0.05f);
        Assert.Equal("DJButt", show.setAnimation.GetComponent<Animator>().state);
        // The particle is still hidden at 1 s and shows by 1.5 s, when cue 67 is due.
        GameObject particle = show.globalInterface.trampolinePuke.GetComponent<TrampolinePuke>().trampolineParticle;
        Assert.False(particle.activeSelf);
        Scene.Run(0.5f);
        Assert.True(particle.activeSelf);
        Scene.Run(1);
        Scene.Near(new Vector3(0, 0, 3), show.heartFart.tramp.transform.position, 0.1f);
        // Having fallen below its start, the toilet stays where it is and only turns.
        Scene.Run(1);
        float landed = show.toiletJump.transform.position.y;
        Assert.True(landed < 0);
        Scene.Run(1);
        Assert.Equal(landed, show.toiletJump.transform.position.y);
    }

    [Fact]
    public void KoopaFlashesAndClimbsOnceTheGameWorldHasPassed()
    {
        Show show = Scene.Build();
        GameObject enemy = show.tetris.enemyPool[0];
        Koopa koopa = enemy.GetComponent<Koopa>();
        SpriteRenderer sprite = enemy.GetComponent<SpriteRenderer>();
        Scene.Run(0.1f);
        // Flash is called by hand. One frame later the sprite is tinted (1, 0.2, 0.2), and 0.5 s
        // later it is white again.
        koopa.Flash();
        Scene.Run(1f / 60);
        Scene.Near(new Vector3(1, 0.2f, 0.2f), new Vector3(sprite.color.r, sprite.color.g, sprite.color.b), 0.001f);
        Scene.Run(0.5f);
        Assert.Equal(Color.white, sprite.color);
        Scene.Run(1);
        Assert.False(koopa.fartParticle.activeSelf);
        Assert.Equal(0, enemy.transform.position.y);
        // Moving the game world to z -16.5 is what lets the Koopa start. Until then it stays at y
        // 0 with its fart particle hidden.
        show.tetris.shootEmUpGameWorld.transform.position = new Vector3(0, 0, -16.5f);
        Scene.Run(1);
        Assert.True(koopa.fartParticle.activeSelf);
        // The climb speeds up by 4 a second from 0.1, to at most 4.
        Scene.Near(2.1f, enemy.transform.position.y, 0.1f);
        Scene.Run(1);
        // The 2.1 is 0.1 + 2 from the first second's ramp. In the next second the speed is held at
        // the cap of 4, which adds 4 to make 6.1.
        Scene.Near(6.1f, enemy.transform.position.y, 0.1f);
    }

    [Fact]
    public void DemosScaleTheCubeAndBounceTheBallUntilDestroyed()
    {
        // These raw lines go into the koreography unchanged. The events at 1.2 and 1.5 s fall
        // after both objects are destroyed.
        Show show = Scene.Build("CubeTrack 0 1000 curve 0 1 0", "BallTrack 500 500 int 1", "CubeTrack 1200 1400 curve 0 0", "BallTrack 1500 1500 int 1");
        Transform cube = show.cube.transform;
        Rigidbody ball = show.ball.GetComponent<Rigidbody>();
        Scene.Run(0.25f);
        Scene.Near(1, cube.localScale.x, 0.05f);
        Assert.Equal(0, ball.velocity.y);
        Scene.Run(0.3f);
        Scene.Near(1.4f, cube.localScale.x, 0.05f);
        Assert.Equal(3, ball.velocity.y);
        // The velocity is zeroed so the later check shows whether the 1.5 s event kicked the ball
        // again.
        ball.velocity = new Vector3();
        Scene.Run(0.5f);
        float scale = cube.localScale.x;
        // Destroy acts at once, so the cube's and ball's scripts leave the player loop before the
        // next Run.
        Object.Destroy(show.cube.gameObject);
        Object.Destroy(show.ball.gameObject);
        Scene.Run(1);
        Assert.Equal(scale, cube.localScale.x);
        Assert.Equal(0, ball.velocity.y);
    }

    [Fact]
    public void TheShowRunsTheShippedKoreographyToItsEnd()
    {
        Show show = new Show(File.ReadAllText("koreography.txt"));
        // Run with infinite time is expected to return false once the show ends, and the music
        // time to equal the clip's length.
        Assert.False(PlayerLoop.Run(float.PositiveInfinity));
        Assert.Equal(show.music.clip.length, show.music.time);
        Assert.Equal(67, show.globalInterface.currentCameraType);
        Assert.True(show.globalInterface.trampHeart.activeSelf);
        Assert.Equal(21, show.globalInterface.specialRequest);
    }
}
