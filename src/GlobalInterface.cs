/*
 * Runs a scripted scene sequence driven by an integer cue, currentCameraType, plus the public
 * inputs heartBeatReceived, heartBeat2ndReceived and specialRequest, which this class only reads.
 * Each frame, Update checks the cue against fixed values and ranges. It uses the result to show or
 * hide scene objects, play animator states, and move a few objects with simple per-frame gravity
 * steps. Some actions fire only on the frame the cue or special request changes; Update detects
 * this by comparing with lastCameraType and lastSpecial, which it stores at its very end. Start
 * must run first, because it caches the camera's MainControl and the resting positions that Update
 * uses as floors. Colour and field of view are pushed into MainControl through defaultHue,
 * globalContrast and defaultFov.
 */
using UnityEngine;

public class GlobalInterface : MonoBehaviour
{
 /// <summary>
 /// In cue 46, while this is true the upward speed is reset every frame, and the fall starts once
 /// it goes false; nothing here clears it.
 /// </summary>
 public bool heartBeatReceived = false;
 /// <summary>
 /// Triggers the dance floor heartbeat, and ends the knife and fork rise so it starts dropping.
 /// </summary>
 public bool heartBeat2ndReceived = false;
 public float knifeForkRaiseSpeed = 0.01f;
 /// <summary>
 /// Negative so that adding it moves the knife and fork down, at 0.1 units per second by default.
 /// </summary>
 public float knifeForkDropSpeed = -0.1f;
 /// <summary>
 /// True while the knife and fork rise. A second heartbeat sets it false, and landing at rest sets
 /// it true again.
 /// </summary>
 bool knifeForkRaising = true;

 /// <summary>
 /// Zero means no request. Values 1 to 5 are acted on once per change through lastSpecial, and 20
 /// and 21 are used in cue 51 through budBrainSpecial.
 /// </summary>
 public float specialRequest = 0f;

 public float clintonRaiseSpeed = 2f;

 /// <summary>
 /// Upward speed in units per second while flying; the forward z speed is twice this.
 /// </summary>
 float budbrainSpeed = 1f;

 public int currentCameraType = 0;
 public GameObject trampPartI;
 public GameObject trampPartII;
 public GameObject title;
 public GameObject sceneMissing;
 public GameObject wonderwheel;
 public GameObject trampPainting;
 public GameObject trampJumping;
 public GameObject trampMill;
 public GameObject trampPeas;
 public GameObject trampGreens;
 public GameObject trampHair;
 public GameObject trampHairBlond;
 public GameObject trampDJ;
 public GameObject mill;
 public GameObject djbutt;
 public GameObject scampiKnifeAndFork;
 public GameObject[] prawns;
 public GameObject danceFloor;
 public GameObject walkingLads;
 public GameObject trampLogo;
 public GameObject phunkLogo;
 public GameObject bootsy;
 public GameObject bootsyFinale;
 public GameObject bootsyDone;
 public GameObject clinton;
 public GameObject clintonParticle;
 public GameObject fallingA;
 public GameObject fallingAParticle;
 public GameObject budbrain;
 public GameObject fartParticle;
 public GameObject flyoverToilet;
 public Material danceFloorMaterial;
 public Texture danceFloorTrampTexture;
 /// <summary>
 /// Copy of the inspector texture made in Start, readable through the class without an instance.
 /// </summary>
 public static Texture danceFloorTrampTextureStatic;
 public Texture danceFloorColourTexture;

 /// <summary>
 /// Resting height per prawn, indexed like prawns; the prawns are clamped to these heights when
 /// they fall.
 /// </summary>
 float[] prawnY;
 float[] prawnSpeed;
 float knifeForkYStart;

 float clintonYStart;
 float clintonSpeed;
 bool clintonJump;

 /// <summary>
 /// Height above fallingAStart, counted down to zero during cue 47 and never restored, so a second
 /// entry into cue 47 starts on the ground.
 /// </summary>
 public float fallingAYOffset = 1000f;
 Vector3 fallingAStart;
 bool fallingAActive;

 public GameObject cloudLeft;
 public GameObject cloudRight;
 public float cloudSpeed = 0.1f;

 public GameObject cameraObject;
 Camera mainCamera;

 public Material mouthOpenFrame;

 /// <summary>
 /// Starts at -1 so the first frame, with cue 0, counts as a cue change.
 /// </summary>
 int lastCameraType = -1;
 /// <summary>
 /// Starts at -1 so that on entering cue 51 an animation plays even when specialRequest is still 0.
 /// </summary>
 float budBrainSpecial = -1;
 float lastSpecial = 0;

 MainControl mainControl;

 bool shrimpsOn = false;
 bool budBrainFlying = false;

 public GameObject tetris;

 public GameObject toiletLostTramp;
 public GameObject toiletLostToilet;
 public GameObject toiletParticle;
 public GameObject trampArseParticle;
 /// <summary>
 /// Seconds spent in cue 53 since the sequence last started; the three values below are never
 /// reset.
 /// </summary>
 float toiletTimer;
 float particleGravity;
 float toiletDrop;
 float trampDrop;

 public GameObject millPuke;
 public GameObject millPukePart2;
 public GameObject trampToMillScene;

 public GameObject trampolinePuke;

 public GameObject buildingPuke1;
 public GameObject buildingPuke2;
 public GameObject buildingPuke3;
 public GameObject buildingPuke4;

 public GameObject tableObject;
 public GameObject stageObject;
 public GameObject concreteFloor;
 public GameObject trampoline;
 public GameObject road8;

 public GameObject trampHeart;
 public GameObject trampScampi;

 public GameObject umbrella;
 /// <summary>
 /// Accumulates only during cue 43 and is never reset.
 /// </summary>
 float umbrellaTimer;

 public GameObject introToilet1;
 public GameObject introToilet2;
 public GameObject introToilet3;
 public GameObject introToilet4;
 public GameObject introSplash;

 // Start is called before the first frame update
 void Start()
 {
  // Forces full-screen 1920 by 1080 output.
  Screen.SetResolution(1920, 1080, true);

  mainCamera = cameraObject.GetComponent<Camera>();
  // cameraObject must carry MainControl; Update dereferences it without a null check.
  mainControl = cameraObject.GetComponent<MainControl>();

  // The dance floor starts on the colour texture; the tramp texture is only swapped in by the
  // heartbeat path.
  danceFloorMaterial.SetTexture("_MainTex", danceFloorColourTexture);

  // Resting heights are captured once here; every later drop clamps back to these values.
  // The knife and fork may be removed from the scene, as the cues below 40 allow.
  if (scampiKnifeAndFork != null)
   knifeForkYStart = scampiKnifeAndFork.transform.position.y;

  // Floor for the cue 46 jump, and the height the object is pinned to in every other cue.
  clintonYStart = clinton.transform.position.y;

  danceFloorTrampTextureStatic = danceFloorTrampTexture;

  // Both arrays match prawns in length so Update can index all three with the same i.
  prawnY = new float[prawns.Length];
  prawnSpeed = new float[prawns.Length];
  for (int i = 0; i < prawns.Length; i++)
  {
   prawnY[i] = prawns[i].transform.position.y;
   prawnSpeed[i] = 0f;
  }

  // The whole position is kept; Update rebuilds it with only y offset by fallingAYOffset.
  fallingAStart = fallingA.transform.position;

  umbrella.SetActive(false);
 }

 // Update is called once per frame
 void Update()
 {
  // True only on the frame the knife and fork land, which launches the prawns.
  bool knifeForkDrop = false;

  // From cue 41 on this is re-shown every frame; nothing in this class hides it again.
  if (currentCameraType >= 41)
  {
   bootsy.SetActive(true);
  }

  if (currentCameraType == 47)
  {
   trampJumping.SetActive(false);

   if (fallingAActive)
   {
    // The offset falls at a steady 39.24 units per second, so from the default 1000 it lands after
    // about 25.5 seconds.
    fallingAYOffset -= 9.81f * Time.deltaTime * 4f;
    // On crossing zero the offset is clamped, the impact particles play once and the fall stops.
    if (fallingAYOffset < 0f)
    {
     fallingAYOffset = 0f;
     fallingAParticle.GetComponent<ParticleSystem>().Play();
     fallingAActive = false;
     trampScampi.SetActive(false);
    }
    fallingA.transform.position = new Vector3(fallingAStart.x, fallingAStart.y + fallingAYOffset, fallingAStart.z);
   }
  }
  else
  {
   // Hidden every frame outside cue 47; the cue-change block below re-enables it on entry.
   fallingA.SetActive(false);
  }

  if (currentCameraType >= 42 && currentCameraType < 44)
  {
   // The 60 factor turns the rate into 0.02 per frame at 60 fps, which is 1.2 units per second in
   // local z; cue 48 below gives 3 units per second.
   bootsy.transform.Translate(new Vector3(0f, 0f, -0.02f * Time.deltaTime * 60));
  }

  if (currentCameraType == 48)
  {
   bootsy.transform.Translate(new Vector3(0f, 0f, -0.05f * Time.deltaTime * 60));
  }

  if (currentCameraType == 46)
  {
   if (heartBeatReceived)
   {
    clintonSpeed = clintonRaiseSpeed;
    clintonJump = true;
   }
   else if (clintonJump)
   {
    // Gravity here is 58.86 units per second squared, so with the default raise speed of 2 the
    // peak comes after about 0.034 seconds and the landing after about 0.068.
    clintonSpeed -= 9.81f * Time.deltaTime * 6;
    Vector3 pos = clinton.transform.position;
    pos.y += clintonSpeed * Time.deltaTime;
    if (pos.y <= clintonYStart)
    {
     pos.y = clintonYStart;
     clintonParticle.GetComponent<ParticleSystem>().Play();
     clintonJump = false;
    }
    clinton.transform.position = pos;
   }
  }
  else
  {
   // Only the height is pinned; clintonJump is left as it was.
   clinton.transform.position = new Vector3(clinton.transform.position.x, clintonYStart, clinton.transform.position.z);
  }

  // From cue 61 up, neither branch runs, so both logos keep whatever state they last had.
  if (currentCameraType >= 48 && currentCameraType < 51)
  {
   trampLogo.SetActive(false);
   phunkLogo.SetActive(true);
  }
  else if (currentCameraType < 61)
  {
   trampLogo.SetActive(true);
   phunkLogo.SetActive(false);
  }

  // Below cue 15 the hue is left to whatever set it last, including the special request handling
  // at the end.
  if (currentCameraType >= 15)
  {
   if (currentCameraType >= 48 && currentCameraType < 51)
   {
    mainControl.defaultHue = -30;
   }
   else if (currentCameraType >= 61)
   {
    mainControl.globalContrast = 32;
    // The hue is the product of two sines of the music time, scaled to the range -179 to 179. The
    // periods are about 39.5 and 79 seconds, and at time 0 the hue is 0.
    float sin1 = Mathf.Sin(mainControl.music.time * 0.5f / Mathf.PI);
    float sin2 = Mathf.Sin(mainControl.music.time * 0.5f / (Mathf.PI * 2f));
    float modifier = sin1 * sin2;
    modifier *= 179f;
    mainControl.defaultHue = (int)modifier;
   }
   else
   {
    mainControl.defaultHue = 0;
   }
  }

  // Contrast is reset each frame except in cues 56 and 57 and from 61 up, where the branch above
  // sets it to 32.
  if (currentCameraType != 56 && currentCameraType != 57 && currentCameraType < 61)
  {
   mainControl.globalContrast = 0;
  }

  if (heartBeat2ndReceived)
  {
   if (trampPartII.activeSelf)
   {
    // When part II is showing, its own floor gets the beat and switches to the tramp texture;
    // otherwise the separate dance floor gets the beat.
    trampPartII.GetComponent<DanceFloor_ChangeSpeed>().Heartbeat();
    trampPartII.GetComponent<DanceFloor_ChangeSpeed>().SetTextureToTramp();
   }
   else
    danceFloor.GetComponent<DanceFloor_ChangeSpeed>().Heartbeat();
  }

  if (currentCameraType == 43)
  {
   umbrellaTimer += Time.deltaTime;
   // The umbrella appears once two seconds of cue 43 have accumulated.
   if (umbrellaTimer >= 2f)
   {
    umbrella.SetActive(true);
   }
  }

  if (currentCameraType == 51)
  {
   // The animation is chosen only when the request differs from the last one handled. 20 turns it
   // red, 21 starts the flight and the particles, and any other value, including 0 on entry, plays
   // the press.
   if (budBrainSpecial != specialRequest)
   {
    budBrainSpecial = specialRequest;

    if (specialRequest == 20)
    {
     Debug.Log("anim set to turn red");
     budbrain.GetComponent<Animator>().Play("ToiletSpriteTurnRed");
    }
    else if (specialRequest != 21)
    {
     Debug.Log("anim set to combined press");
     budbrain.GetComponent<Animator>().Play("ToiletSpriteCombinedPress");
    }
    else if (specialRequest == 21)
    {
     Debug.Log("anim set to combined fly");
     budbrain.GetComponent<Animator>().Play("ToiletSpriteCombinedFly");
     budBrainFlying = true;
     fartParticle.active = true;
     fartParticle.GetComponent<ParticleSystem>().Play();
    }
   }

   // Once flying, it keeps climbing and moving forward for as long as cue 51 lasts; the flag is
   // never cleared.
   if (budBrainFlying)
   {
    Vector3 pos = budbrain.transform.position;
    pos.y += budbrainSpeed * Time.deltaTime;
    pos.z += 2f * budbrainSpeed * Time.deltaTime;
    budbrain.transform.position = pos;
   }
  }
  else if (currentCameraType >= 4 && currentCameraType <= 8)
  {
   // set anim to combined
   Debug.Log("anim set to combined");
   budbrain.GetComponent<Animator>().Play("ToiletSpriteCombined");
  }
  else if (currentCameraType >= 26)
  {
   // Deactivated every frame from cue 26 onward, except in cue 51, which the first branch catches.
   budbrain.active = false;
  }

  if (currentCameraType == 30)
  {
   flyoverToilet.GetComponent<Animator>().Play("ToiletSpriteFront");
   flyoverToilet.active = true;
   Vector3 tmp = flyoverToilet.transform.position;
   // Moves toward negative z at 18 units per second.
   tmp.z -= 18 * Time.deltaTime;
   flyoverToilet.transform.position = tmp;
  }
  else
  {
   flyoverToilet.active = false;
  }

  // The knife and fork rise very slowly until a second heartbeat, then drop back. With the
  // defaults, ten seconds of rising gives 0.1 units, which the 0.1 per second drop undoes in one
  // second.
  if (currentCameraType < 40)
  {
   if (scampiKnifeAndFork != null)
   {
    if (heartBeat2ndReceived)
    {
     knifeForkRaising = false;
    }

    Vector3 knifeForkPos = scampiKnifeAndFork.transform.position;
    if (knifeForkRaising)
    {
     knifeForkPos.y += knifeForkRaiseSpeed * Time.deltaTime;
    }
    else
    {
     knifeForkPos.y += knifeForkDropSpeed * Time.deltaTime;
     if (knifeForkPos.y <= knifeForkYStart)
     {
      knifeForkPos.y = knifeForkYStart;
      knifeForkRaising = true;

      knifeForkDrop = true;
     }
    }
    scampiKnifeAndFork.transform.position = knifeForkPos;

    // On the landing frame each prawn gets a random upward speed from 0.5 to 2. On other frames
    // the prawns fall under gravity and are clamped at their resting heights.
    if (knifeForkDrop)
    {
     for (int i = 0; i < prawns.Length; i++)
     {
      prawnSpeed[i] = Random.Range(0.5f, 2f);
     }
    }
    else
    {
     for (int i = 0; i < prawns.Length; i++)
     {
      prawnSpeed[i] -= 9.81f * Time.deltaTime;
      Vector3 pos = prawns[i].transform.position;
      pos.y += prawnSpeed[i] * Time.deltaTime;
      if (pos.y <= prawnY[i])
      {
       pos.y = prawnY[i];
      }
      prawns[i].transform.position = pos;
     }
    }
   }
  }

  bool newCameraType = false;

  // newCameraType holds only on the single frame where the cue differs from the previous frame's.
  if (lastCameraType != currentCameraType)
  {
   newCameraType = true;
   Debug.Log("camera change " + lastCameraType + " to " + currentCameraType);
  }

  if (currentCameraType != 0)
  {
   title.SetActive(false);
  }

  if (currentCameraType == 0)
  {
   trampPartII.SetActive(false);
  }

  if (currentCameraType == 1)
  {
   cloudLeft.SetActive(true);
   cloudRight.SetActive(true);
   cloudLeft.transform.Translate(new Vector3(-cloudSpeed * Time.deltaTime * 60, 0f, 0f));
   cloudRight.transform.Translate(new Vector3(cloudSpeed * Time.deltaTime * 60, 0f, 0f));
   // The speed grows 0.1 percent per frame, so the growth depends on frame rate; after 600 frames
   // it is about 1.82 times the start value.
   cloudSpeed *= 1.001f;
  }

  if (currentCameraType >= 2)
  {
   cloudLeft.SetActive(false);
   cloudRight.SetActive(false);
  }

  // One-shot actions: the states set here last until the next cue change, not every frame.
  if (newCameraType)
  {
   if (currentCameraType == 3)
   {
    wonderwheel.SetActive(true);
   }

   if (currentCameraType == 6)
   {
    trampPainting.GetComponent<MeshRenderer>().material = mouthOpenFrame;
   }

   if (currentCameraType == 12)
   {
    trampPeas.GetComponent<Animator>().Play("ImTrampNormal");
   }

   if (currentCameraType == 16)
   {
    trampGreens.GetComponent<Animator>().Play("ImTrampIndian");
   }

   if (currentCameraType == 19)
   {
    trampHair.GetComponent<Animator>().Play("ImTrampSmurf");
   }

   if (currentCameraType == 20)
   {
    trampHair.GetComponent<SpriteRenderer>().enabled = false;
    trampHairBlond.SetActive(true);
   }

   if (currentCameraType == 24)
   {
    trampDJ.GetComponent<Animator>().Play("ImTrampNormal");
   }

   if (currentCameraType == 25)
   {
    trampDJ.GetComponent<Animator>().Play("ImTrampDJIdle");
   }

   if (currentCameraType == 28)
   {
    djbutt.SetActive(true);
   }
   else
   {
    djbutt.SetActive(false);
   }

   if (currentCameraType == 29 || currentCameraType == 30)
   {
    walkingLads.SetActive(true);
   }
   else
   {
    walkingLads.SetActive(false);
   }

   if (currentCameraType == 67)
   {
    trampHeart.SetActive(true);
   }
   else
   {
    trampHeart.SetActive(false);
   }

   if (currentCameraType == 47)
   {
    fallingA.SetActive(true);
    // The object is placed at its start plus the current offset, and the fall above begins from
    // there.
    fallingA.transform.position = new Vector3(fallingAStart.x, fallingAStart.y + fallingAYOffset, fallingAStart.z);
    fallingAActive = true;
   }

   if (currentCameraType == 48)
   {
    // Snaps to the marker object's position; the per-frame translate above then moves it from
    // there.
    bootsy.transform.position = bootsyFinale.transform.position;
   }

   if (currentCameraType == 49)
   {
    bootsy.transform.position = bootsyDone.transform.position;
   }
  }

  if (currentCameraType >= 34 && currentCameraType < 39)
  {
   // In cues 34 to 38 the halves swap once the camera reaches height 0 or below.
   if (cameraObject.transform.position.y <= 0f)
   {
    trampPartI.SetActive(false);
    trampPartII.SetActive(true);
   }
  }

  // The branch order matters: 52 and 56 show only part II, 57 shows both, and any other cue from
  // 39 on shows only part I. Cues 34 to 38 fall through untouched.
  if (currentCameraType == 52)
  {
   trampPartI.SetActive(false);
   trampPartII.SetActive(true);
  }
  else if (currentCameraType == 56)
  {
   trampPartI.SetActive(false);
   trampPartII.SetActive(true);
  }
  else if (currentCameraType == 57)
  {
   trampPartI.SetActive(true);
   trampPartII.SetActive(true);
  }
  else if (currentCameraType >= 39)
  {
   trampPartI.SetActive(true);
   trampPartII.SetActive(false);
  }

  // Only this object is hidden again; those enabled in cues 59 and 60 stay on.
  if (currentCameraType == 58)
  {
   millPuke.SetActive(true);
  }
  else
  {
   millPuke.SetActive(false);
  }

  if (currentCameraType == 59)
  {
   millPukePart2.SetActive(true);
  }

  if (currentCameraType == 60)
  {
   trampolinePuke.SetActive(true);
  }

  if (currentCameraType == 52 || currentCameraType == 56)
  {
   mainControl.defaultFov = 60;
   tetris.SetActive(true);
  }
  else
  {
   tetris.SetActive(false);
  }

  if (currentCameraType == 32)
  {
   mainControl.defaultFov = 48;
  }

  if (currentCameraType == 55)
  {
   trampToMillScene.SetActive(true);
  }
  else
  {
   trampToMillScene.SetActive(false);
  }

  if (currentCameraType == 53)
  {
   // The tramp being inactive marks a fresh entry into cue 53. Both sprites are then shown and
   // parented to the camera, and the timer restarts.
   if (!toiletLostTramp.active)
   {
    toiletLostTramp.active = true;
    toiletLostToilet.active = true;
    toiletLostTramp.GetComponent<Animator>().Play("ToiletSpriteFly");
    toiletLostToilet.GetComponent<Animator>().Play("ToiletSpriteToilet");
    toiletLostTramp.transform.SetParent(cameraObject.transform);
    toiletLostToilet.transform.SetParent(cameraObject.transform);
    toiletTimer = 0f;
   }

   // Timeline: from 1 second the particle gravity ramps by 40 per second. From 4 seconds the
   // toilet sinks faster and faster while turning 1 degree per second, and the tramp sinks too.
   // From 6 seconds the tramp presses and rises, and the field of view grows by 1 per frame up to
   // 100.
   if (toiletTimer >= 6f)
   {
    toiletLostTramp.GetComponent<Animator>().Play("ToiletSpritePress");
    trampArseParticle.active = true;
    // trampDrop carries over from the sinking phase, so the rise starts at the speed the sink had
    // reached.
    trampDrop += 0.015f * Time.deltaTime;
    Vector3 tmp = toiletLostTramp.transform.position;
    tmp += new Vector3(0f, trampDrop, 0f);
    toiletLostTramp.transform.position = tmp;
    if (mainControl.defaultFov < 100)
     mainControl.defaultFov += 1;
   }
   else if (toiletTimer >= 4f)
   {
    toiletDrop += 0.05f * Time.deltaTime;
    Vector3 tmp = toiletLostToilet.transform.position;
    tmp += new Vector3(0f, 0f - toiletDrop, 0f);
    toiletLostToilet.transform.position = tmp;
    toiletLostToilet.transform.Rotate(new Vector3(0f, 0f, 1f), Time.deltaTime);
    if (toiletTimer >= 3.5f)
    {
     if (toiletTimer >= 2.5f)
     {
      toiletParticle.active = false;
     }

     trampDrop += 0.01f * Time.deltaTime;
     tmp = toiletLostTramp.transform.position;
     tmp += new Vector3(0f, 0f - trampDrop, 0f);
     toiletLostTramp.transform.position = tmp;
    }
   }
   else if (toiletTimer >= 1f)
   {
    var main = toiletParticle.GetComponent<ParticleSystem>().main;
    particleGravity += 40 * Time.deltaTime;
    main.gravityModifier = particleGravity;
   }

   toiletTimer += Time.deltaTime;
  }
  else
  {
   // Hiding the tramp here is what lets the next entry into cue 53 restart the timer.
   toiletLostTramp.active = false;
   toiletLostToilet.active = false;
   trampArseParticle.active = false;
  }

  // Cue 57 strips the environment; every other cue restores it on every frame.
  if (currentCameraType == 57)
  {
   tableObject.SetActive(false);
   stageObject.GetComponent<MeshRenderer>().enabled = false;
   concreteFloor.SetActive(false);
   trampoline.SetActive(false);
   road8.SetActive(false);
  }
  else
  {
   tableObject.SetActive(true);
   stageObject.GetComponent<MeshRenderer>().enabled = true;
   concreteFloor.SetActive(true);
   trampoline.SetActive(true);
   road8.SetActive(true);
  }

  if (currentCameraType == 40)
  {
   // shrimpsOn is never reset, so the prawns are triggered only once per run.
   if (!shrimpsOn)
   {
    for (int i = 0; i < prawns.Length; i++)
    {
     // send a trigger event
     prawns[i].GetComponent<ObjectToTarget>().Trigger();
     prawns[i].GetComponentInChildren<Animator>().Play("andwelovetramp");
    }
   }
   shrimpsOn = true;
  }

  // Each of these cues enables one object, and none are disabled here.
  if (currentCameraType == 62)
  {
   buildingPuke1.active = true;
  }

  if (currentCameraType == 63)
  {
   buildingPuke2.active = true;
  }

  if (currentCameraType == 64)
  {
   buildingPuke3.active = true;
  }

  if (currentCameraType == 65)
  {
   buildingPuke4.active = true;
  }

  if (specialRequest != 0)
  {
   if (lastSpecial != specialRequest)
   {
    // Requests 1 to 3 become the jump animation type, and 4 or 5 flip the mill's blade direction,
    // but only on the frame the request changes.
    if (specialRequest >= 1 && specialRequest <= 3)
    {
     trampJumping.GetComponent<JumpingTramp>().animType = (int)specialRequest;
    }

    if (specialRequest == 4 || specialRequest == 5)
    {
     mill.GetComponent<BladeRotate>().sign = !mill.GetComponent<BladeRotate>().sign;

     if (specialRequest == 4)
     {
      // Outside cues 15 and up, which rewrite the hue every frame above, this 90 persists after
      // the change frame.
      mainControl.defaultHue = 90;
     }
    }
   }

   // While any request from 1 to 10 other than 4 stays set, the hue is forced to 0 every frame,
   // overriding the cue-based hue above.
   if (specialRequest != 4 && specialRequest <= 10)
   {
    mainControl.defaultHue = 0;
   }
  }

  // These must be stored last so the next frame's change checks compare against this frame's
  // values.
  lastSpecial = specialRequest;

  lastCameraType = currentCameraType;
 }
}
