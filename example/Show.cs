/*
 * Assembles the scene in code: one object carries the camera, the song's AudioSource, MainControl
 * and Koreographer, and the others are mostly placeholder objects that get the show's scripts,
 * with references set by hand to each other, to the main camera and to the GlobalControl object.
 * The koreography is loaded first because the song clip is sized from it. Once every script is in
 * place, Fill gives placeholders to the public fields still null. Only then is the listed art
 * hidden, since several of those objects exist only through Fill.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SonicBloom.Koreo;
using SonicBloom.Koreo.Demos;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Does the scene file's part: creates the show's objects, puts the scripts of src/ on them and joins
/// them. Missing art gets blank placeholders named after the fields they fill.
/// </summary>
public class Show
{
    /// <summary>
    /// Number of camera cue objects put in camList. Cue i sits at x = i, so the last one, 67, sits
    /// at x 67.
    /// </summary>
    public const int cameraCount = 68;

    /// <summary>
    /// Koreographer finds the song with GetComponent&lt;AudioSource&gt; in its Start, so the music,
    /// the Koreographer and MainControl must all sit on this one object.
    /// </summary>
    public readonly GameObject mainCamera = new GameObject("Main Camera");
    public readonly AudioSource music;
    public readonly MainControl mainControl;
    public readonly Koreographer koreographer;
    public readonly PostProcessProfile profile = new PostProcessProfile();
    public readonly GlobalInterface globalInterface;
    public readonly GameObject[] camList = new GameObject[cameraCount];
    public readonly IntroTextControl titleText;
    public readonly Tetris tetris;
    public readonly HeartFart heartFart;
    public readonly ToiletJump toiletJump;
    public readonly TurnTable turnTable;
    public readonly LinearMove linearMove;
    public readonly SetAnimation setAnimation;
    public readonly CubeScaler cube;
    public readonly MusicalImpulse ball;

    /// <summary>Empties the scene and builds the show in it for the koreography given.</summary>
    public Show(string koreography)
    {
        // Runs before the first AddComponent, so components and the clock left by an earlier Show
        // in the same process do not carry into this one.
        PlayerLoop.Reset();
        mainCamera.AddComponent<Camera>();
        music = mainCamera.AddComponent<AudioSource>();
        mainControl = mainCamera.AddComponent<MainControl>();
        koreographer = mainCamera.AddComponent<Koreographer>();
        // Must come before the clip is made, because rate and length are read from the koreography
        // and are zero until Load runs.
        koreographer.Load(koreography);
        // A one-channel clip of length samples at rate per second, so its length in seconds is
        // length / rate: rate 44100 and length 441000 give a 10 s song.
        music.clip = AudioClip.Create("song", koreographer.length, 1, koreographer.rate, false);

        // One setting of each type. TryGetSettings hands back the first match, so adding a type
        // twice would leave the second copy unused.
        profile.AddSettings<DepthOfField>();
        profile.AddSettings<LensDistortion>();
        profile.AddSettings<ColorGrading>();
        profile.AddSettings<Bloom>();
        mainControl.postProfile = profile;

        // Handed on as a GameObject, not as the GlobalInterface, to MainControl and later to
        // JumpingTramp.
        GameObject globalControl = new GameObject("GlobalControl");
        globalInterface = globalControl.AddComponent<GlobalInterface>();
        globalInterface.cameraObject = mainCamera;
        mainControl.globalControl = globalControl;

        // Even cues move the camera with a LinearCamera, odd ones with a camera path; each goes
        // from above the ground to below it.
        for (int i = 0; i < cameraCount; i++)
        {
            camList[i] = new GameObject("Camera " + i);
            // Every cue plays for 2 seconds.
            camList[i].AddComponent<SceneSettings>().cameraPlayTime = 2;
            // Cue 3, for example, runs from (3, 1, -10) to (3, -1, -10).
            Vector3 from = new Vector3(i, 1, -10);
            Vector3 to = new Vector3(i, -1, -10);
            if (i % 2 == 0)
            {
                LinearCamera linearCamera = camList[i].AddComponent<LinearCamera>();
                linearCamera.gameCamera = mainCamera;
                linearCamera.AddPoint(from, Quaternion.identity);
                linearCamera.AddPoint(to, Quaternion.identity);
            }
            else
            {
                // The points go straight into the path's list. CPC_CameraPath.Update moves nothing
                // while it holds fewer than two.
                CPC_CameraPath cameraPath = camList[i].AddComponent<CPC_CameraPath>();
                cameraPath.cameraObject = mainCamera;
                cameraPath.points.Add(new CPC_CameraPath.Point { position = from, rotation = Quaternion.identity });
                cameraPath.points.Add(new CPC_CameraPath.Point { position = to, rotation = Quaternion.identity });
            }
        }
        mainControl.camList = camList;

        GameObject title = new GameObject("title");
        title.AddComponent<Text>();
        titleText = title.AddComponent<IntroTextControl>();
        mainControl.titleTextFX = title;
        globalInterface.title = title;

        // Its mainControlGameObject is the main camera, since MainControl sits there.
        JumpingTramp jumpingTramp = Placeholder("trampJumping").AddComponent<JumpingTramp>();
        jumpingTramp.globalControl = globalControl;
        jumpingTramp.mainControlGameObject = mainCamera;
        globalInterface.trampJumping = jumpingTramp.gameObject;

        GameObject mill = Placeholder("mill");
        mill.AddComponent<BladeRotate>();
        globalInterface.mill = mill;
        globalInterface.danceFloor = DanceFloor("danceFloor");
        globalInterface.trampPartII = DanceFloor("trampPartII");

        globalInterface.prawns = new GameObject[3];
        for (int i = 0; i < globalInterface.prawns.Length; i++)
        {
            // The prawn itself is a bare object holding ObjectToTarget. The renderers and the
            // animator are on its sprite child instead.
            globalInterface.prawns[i] = new GameObject("prawn " + i);
            globalInterface.prawns[i].AddComponent<ObjectToTarget>();
            Placeholder("prawn sprite " + i).transform.SetParent(globalInterface.prawns[i].transform);
        }

        tetris = Placeholder("tetris").AddComponent<Tetris>();
        tetris.mainControl = mainCamera;
        tetris.insertCoin = Placeholder("insertCoin");
        tetris.insertCoin.AddComponent<Text>();
        tetris.shootEmUpWorld = Placeholder("shootEmUpWorld");
        // Two turquoise panels as children of shootEmUpWorld.
        for (int i = 0; i < 2; i++)
            Placeholder("Dance_Floor_Panel_Turquoise").transform.SetParent(tetris.shootEmUpWorld.transform);
        tetris.shootEmUpToilet = Placeholder("shootEmUpToilet");
        tetris.shootEmUpToilet.AddComponent<AudioSource>();
        tetris.shootEmUpGameWorld = Placeholder("shootEmUpGameWorld");
        // Four waypoints one unit apart along z: waypoint i sits at (0, 0, i).
        tetris.waypoints = new GameObject[4];
        for (int i = 0; i < tetris.waypoints.Length; i++)
        {
            tetris.waypoints[i] = Placeholder("waypoint " + i);
            tetris.waypoints[i].transform.position = new Vector3(0, 0, i);
        }
        // More enemies than enemy waypoints: they all follow the one path.
        tetris.enemyPool = new GameObject[4];
        for (int i = 0; i < tetris.enemyPool.Length; i++)
        {
            tetris.enemyPool[i] = Placeholder("enemy " + i);
            // Every enemy's Koopa points to the same shootEmUpGameWorld.
            tetris.enemyPool[i].AddComponent<Koopa>().gameWorld = tetris.shootEmUpGameWorld;
        }
        globalInterface.tetris = tetris.gameObject;

        globalInterface.millPuke = Placeholder("millPuke");
        globalInterface.millPuke.AddComponent<MillPuke>();
        MillPukePart2 millPukePart2 = Placeholder("millPukePart2").AddComponent<MillPukePart2>();
        millPukePart2.mainCamera = mainCamera;
        millPukePart2.millObject = mill;
        globalInterface.millPukePart2 = millPukePart2.gameObject;
        TrampToMill trampToMill = Placeholder("trampToMillScene").AddComponent<TrampToMill>();
        trampToMill.mainCamera = mainCamera;
        trampToMill.windMillBlade = mill;
        trampToMill.destination = Placeholder("destination");
        // The destination becomes a child of the mill, the object that carries BladeRotate.
        trampToMill.destination.transform.SetParent(mill.transform);
        globalInterface.trampToMillScene = trampToMill.gameObject;
        globalInterface.trampolinePuke = Placeholder("trampolinePuke");
        globalInterface.trampolinePuke.AddComponent<TrampolinePuke>();
        globalInterface.trampMill = Placeholder("trampMill");
        globalInterface.trampMill.AddComponent<TrampMill>();

        globalInterface.trampHeart = Placeholder("trampHeart");
        heartFart = globalInterface.trampHeart.AddComponent<HeartFart>();
        globalInterface.walkingLads = Placeholder("walkingLads");
        linearMove = globalInterface.walkingLads.AddComponent<LinearMove>();
        linearMove.moveX = 1;
        globalInterface.trampDJ = Placeholder("trampDJ");
        turnTable = globalInterface.trampDJ.AddComponent<TurnTable>();
        globalInterface.djbutt = Placeholder("djbutt");
        setAnimation = globalInterface.djbutt.AddComponent<SetAnimation>();
        setAnimation.animationToPlay = "DJButt";
        toiletJump = Placeholder("jumpingToilet").AddComponent<ToiletJump>();
        toiletJump.jumpSpeed = 2;
        toiletJump.fallSpeed = 1;
        toiletJump.rotateSpeed = 90;
        // Kept in no field: Light_Cone is reached only by the FindObjectsOfType pass below.
        Placeholder("lightCone").AddComponent<Light_Cone>();

        cube = Placeholder("cube").AddComponent<CubeScaler>();
        // Koreographer calls a callback only when its eventID equals a track name of the
        // koreography exactly. With no CubeTrack events in the file, the cube never reacts, and
        // the same holds for BallTrack.
        cube.eventID = "CubeTrack";
        ball = Placeholder("ball").AddComponent<MusicalImpulse>();
        ball.eventID = "BallTrack";

        // Runs after every script is added, so each script's leftover null fields are filled. The
        // placeholders it creates hold no MonoBehaviour, so the array taken here already covers
        // every script.
        foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
            Fill(script);

        // What the scripts only ever show starts hidden.
        GlobalInterface g = globalInterface;
        // Many of these, such as introToilet1 or trampolineParticle, are set only by Fill above.
        // Building this list earlier would give null entries, and SetActive would fail on them.
        List<GameObject> hidden = new List<GameObject> { g.introToilet1, g.introToilet2, g.introToilet3, g.introToilet4, g.introSplash,
            g.wonderwheel, g.trampHairBlond, g.bootsy, g.fartParticle, g.toiletLostTramp, g.toiletLostToilet, g.trampArseParticle,
            g.millPukePart2, g.trampolinePuke, g.buildingPuke1, g.buildingPuke2, g.buildingPuke3, g.buildingPuke4,
            millPukePart2.tramp2, millPukePart2.tramp3, millPukePart2.tramp4, millPukePart2.particle1,
            g.trampolinePuke.GetComponent<TrampolinePuke>().trampolineParticle };
        // One fartParticle per enemy, four in all.
        hidden.AddRange(tetris.enemyPool.Select(enemy => enemy.GetComponent<Koopa>().fartParticle));
        foreach (GameObject art in hidden)
            art.SetActive(false);
    }

    /// <summary>A dance floor with its panels.</summary>
    static GameObject DanceFloor(string name)
    {
        GameObject floor = Placeholder(name);
        floor.AddComponent<DanceFloor_ChangeSpeed>();
        // With the floor's own MeshRenderer, DanceFloor_ChangeSpeed finds three panels: the floor
        // and its two children.
        for (int i = 0; i < 2; i++)
            Placeholder(name + " panel " + i).transform.SetParent(floor.transform);
        return floor;
    }

    /// <summary>A blank object with the components the scripts look up on art.</summary>
    static GameObject Placeholder(string name)
    {
        GameObject placeholder = new GameObject(name);
        // Gives each of these four component types to every placeholder, so a script's
        // GetComponent for any of them on art finds one.
        placeholder.AddComponent<Animator>();
        placeholder.AddComponent<ParticleSystem>();
        placeholder.AddComponent<MeshRenderer>();
        placeholder.AddComponent<SpriteRenderer>();
        return placeholder;
    }

    /// <summary>Fills each unset GameObject, GameObject[], Material and Texture field of the script with placeholders.</summary>
    static void Fill(MonoBehaviour script)
    {
        // Only public instance fields are filled. Private fields, even serialized ones, stay null.
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Keeps anything set earlier in the constructor, such as tetris.insertCoin or the
            // waypoints, from being replaced.
            if (field.GetValue(script) != null)
                continue;
            // Types are matched exactly, so a field declared as a subclass, such as a Texture2D,
            // is left null.
            if (field.FieldType == typeof(GameObject))
                field.SetValue(script, Placeholder(field.Name));
            else if (field.FieldType == typeof(GameObject[]))
                field.SetValue(script, new[] { Placeholder(field.Name + " 0"), Placeholder(field.Name + " 1"), Placeholder(field.Name + " 2") });
            else if (field.FieldType == typeof(Material))
                field.SetValue(script, new Material { name = field.Name });
            else if (field.FieldType == typeof(Texture))
                field.SetValue(script, new Texture { name = field.Name });
        }
    }
}
