using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time, each on a scene of its own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the show through the start's own scene code and runs its frames.</summary>
static class Scene
{
    /// <summary>
    /// The show for a 60 s song at 1000 samples a second; an event "sample type value" goes on the show's
    /// track, any other line into the koreography as it is.
    /// </summary>
    public static Show Build(params string[] events)
    {
        return new Show("rate 1000\nlength 60000\n" + string.Concat(events.Select(e => char.IsDigit(e[0]) ? "TrampKoreographyTrack " + e.Split(' ')[0] + " " + e + "\n" : e + "\n")));
    }

    public static void Run(float seconds) => PlayerLoop.Run(seconds);

    public static void Near(float expected, float actual, float tolerance = 0.02f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.02f) => Assert.InRange(Vector3.Distance(expected, actual), 0f, tolerance);
}
