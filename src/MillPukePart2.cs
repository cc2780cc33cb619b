/*
 * Counts single beats of the music, using the bpm of the MainControl on mainCamera, and stages a
 * scene by that count. Set counts switch on the second, third and fourth tramps. From beat
 * startDance on, each beat sets the mill blade's direction from a 32-step pattern and the speed of
 * four particle systems from a slow sine product of the music time. The application quits when
 * playback ends.
 */
using UnityEngine;

public class MillPukePart2 : MonoBehaviour
{
    public int numBeatsUntilSecondTramp = 16;
    public int numBeatsUntilThirdTramp = 17;
    public int numBeatsUntilFourthTramp = 18;
    public int startDance = 18;

    private bool[] dancePattern = new[]{true, true, true, true, false, false, true, true,
                                        false, true, false, true, false, true, false, true,
                                        false, false, false, false, true, true, false, false,
                                        true, false, true, false, true, false, true, false};

    public GameObject mainCamera;
    public GameObject millObject;
    private MainControl mainControl;

    public GameObject tramp1;
    public GameObject tramp2;
    public GameObject tramp3;
    public GameObject tramp4;

    public GameObject particle1;
    public GameObject particle2;
    public GameObject particle3;
    public GameObject particle4;

    private AudioSource music;
    private float lastMusicTime;

    private int numBeats;

    void Start()
    {
        music = mainCamera.GetComponent<AudioSource>();
        mainControl = mainCamera.GetComponent<MainControl>();

        numBeats = 0;
        // Beats are counted from the music time at Start, so crossings before this component
        // started are not counted.
        lastMusicTime = music.time;
    }

    void Update()
    {
        particle1.SetActive(true);

        float currentMusicTime = music.time;

        // A beat here is one bpm beat, a quarter of MainControl's heartbeat; at bpm 240 it lasts
        // 0.25 s.
        float beatPeriod = 60 / mainControl.bpm;

        bool isBeat = false;

        if (!music.isPlaying || music.time >= music.clip.length)
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Application.Quit();
        }
        
        if ((int)(lastMusicTime / beatPeriod) < (int)(currentMusicTime / beatPeriod))
        {
            isBeat = true;
        }

        if (isBeat)
        {
            numBeats++;
        }
        
        if (isBeat && numBeats >= startDance)
        {
            // The pattern repeats every 32 beats: with startDance 18, beat 50 uses step 0 again.
            int patternStep = numBeats - startDance;
            patternStep %= dancePattern.Length;

            millObject.GetComponent<BladeRotate>().speed = 2f;
            millObject.GetComponent<BladeRotate>().sign = dancePattern[patternStep];

            // Both sines lie in [-1, 1], so (sin1*sin2 + 1) / 2 lies in [0, 1] and start speed
            // ranges from 5 to 25.
            float sin1 = Mathf.Sin(music.time * 4 / Mathf.PI);
            float sin2 = Mathf.Sin(music.time * 4 / (Mathf.PI*2));
            float sinFinal = sin1 * sin2;
            sinFinal++;
            sinFinal *= 0.5f;

            particle1.GetComponent<ParticleSystem>().startSpeed = 5 + sinFinal*20f;
            particle2.GetComponent<ParticleSystem>().startSpeed = 5 + sinFinal*20f;
            particle3.GetComponent<ParticleSystem>().startSpeed = 5 + sinFinal*20f;
            particle4.GetComponent<ParticleSystem>().startSpeed = 5 + sinFinal*20f;
        }
        
        lastMusicTime = currentMusicTime;

        // Each tramp is switched on on every frame while numBeats equals its count, and it stays
        // active after the count moves on.
        if (numBeats == numBeatsUntilSecondTramp)
        {
            tramp2.SetActive(true);
        }
        if (numBeats == numBeatsUntilThirdTramp)
        {
            tramp3.SetActive(true);
        }
        if (numBeats == numBeatsUntilFourthTramp)
        {
            tramp4.SetActive(true);
        }
    }
}
