/*
 * Runs an arcade attract sequence and then a scripted shoot-'em-up. For two seconds a loading
 * message shows at lowered exposure, then the title and insert-coin text fade in over half a
 * second while the coin text cycles hue. Next, each block falls from startPosition in three lerped
 * stages (drop, rotating descent, settle) into the pose it had at Start. When the blocks run out,
 * Update switches permanently to HandleShootEmUp, which scrolls the world, flies the toilet along
 * waypoints firing pooled bullets, and releases enemies along a shared path.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tetris : MonoBehaviour
{
    public Vector3 startPosition;
    public GameObject[] blockList;
    
    public GameObject insertCoin;

    public GameObject shootEmUpWorld;

    public GameObject pointLight;
    public GameObject waitingPleaseLoad;
    public GameObject ZalreDor;
    public GameObject mainControl;

    private int currentEntry;
    private float currentEntryLerp;

    private bool finished;

    private Vector3[] dropPositions;
    private Vector3[] midPositions;
    private Vector3[] endPositions;
    private Quaternion[] endOrientations;
    
    private int stage;
    private float stage1Timer;
    public float defaultFallSpeed = 1.0f;
    public float rotationSpeed = 4.0f;

    private float timeSinceStarted;

    private float fade;

    private GameObject[] danceFloorObjects;

    public GameObject shootEmUpCamera;

    public GameObject shootEmUpToilet;
    public GameObject shootEmUpGameWorld;

    public float toiletMoveSpeed = 1.0f;

    private float gameWorldRot;
    private Vector3 gameWorldToiletStart;

    public GameObject[] waypoints;
    private int destPoint;

    public GameObject[] enemyPool;
    public GameObject[] enemywaypoints;
    public float enemyMoveSpeed = 1.0f;

    private int[] enemyDestPoints;
    private int enemiesSpawned;

    public float shootInterval = 0.15f;
    public float shootSuccessPercentage = 70.0f;
    private float timeSinceLastShoot;

    public GameObject bulletStart;
    public GameObject[] bulletPool;
    private int currentBullet;
    private float enemyInterval;
    public float maxBulletDist = 4.0f;

    private float initialEnemyDelay = 3.0f;
    private float initialEnemyTimer;
    
    // Use this for initialization
    void Start()
    {
        // Parallel arrays indexed like blockList, holding each block's three key positions and
        // final rotation.
        dropPositions = new Vector3[blockList.Length];
        midPositions = new Vector3[blockList.Length];
        endPositions = new Vector3[blockList.Length];
        endOrientations = new Quaternion[blockList.Length];

        enemyDestPoints = new int[enemyPool.Length];
        for(int i = 0; i < enemyDestPoints.Length; i++)
        {
            enemyDestPoints[i] = 0;
        }

        // Store all of the final Positions.
        for (int i = 0; i < blockList.Length; i++)
        {
            // The block's scene pose is its landing target; it is captured here because Update
            // later moves the block away from it.
            endPositions[i] = blockList[i].transform.position;
            
            // Then create a version that goes towards the drop but stops.
            Vector3 dropPosition = startPosition;
            // The pause point keeps startPosition's x and z; its height is 0.35 of the end and
            // start heights summed, e.g. start y 10 and end y 0 give 3.5.
            dropPosition.y = 0.35f * (endPositions[i].y + startPosition.y);
            dropPositions[i] = dropPosition;

            // Then create a mid position that has the rotate change.
            Vector3 midPosition = blockList[i].transform.position;
            // The mid point sits above the final x and z at 0.6 of end height plus drop height,
            // e.g. end y 0 and drop y 3.5 give 2.1.
            midPosition.y = 0.60f * (blockList[i].transform.position.y + dropPosition.y);
            midPositions[i] = midPosition;

            endOrientations[i] = blockList[i].transform.rotation;
        }

        int danceFloorCount = 0;

        // The first pass counts panels by exact name so the array is sized exactly; the second
        // fills it in the same order.
        Transform[] childList = shootEmUpWorld.GetComponentsInChildren<Transform>();
        foreach (Transform child in childList)
        {
            if (child.gameObject.name == "Dance_Floor_Panel_Turquoise")
            {
                danceFloorCount++;
            }
        }

        danceFloorObjects = new GameObject[danceFloorCount];

        int danceFloorIndex = 0;
        foreach (Transform child in childList)
        {
            if (child.gameObject.name == "Dance_Floor_Panel_Turquoise")
            {
                danceFloorObjects[danceFloorIndex++] = child.gameObject;
            }
        }

        waitingPleaseLoad.SetActive(true);
        ZalreDor.SetActive(false);
        insertCoin.SetActive(false);

        // Blue Dance floor
        for (int i = 0;i < danceFloorObjects.Length; i++)
        {
            Color dropColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
            // A black emission colour turns the panels' glow off; reading .material gives each
            // renderer its own material instance.
            danceFloorObjects[i].GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", dropColor);
        }

        pointLight.SetActive(false);

        gameWorldToiletStart = shootEmUpToilet.transform.position;
        shootEmUpToilet.GetComponent<Animator>().Play("ToiletSpriteCombinedFly");

        stage = 0;
    }

    /// <summary>
    /// Fires bullets in round-robin order from bulletStart; after the last pool entry it wraps to 0
    /// and reuses the oldest bullet even if it is still in flight.
    /// </summary>
    void Shoot()
    {
        shootEmUpToilet.GetComponent<AudioSource>().Play();

        bulletPool[currentBullet].SetActive(true);
        bulletPool[currentBullet].transform.position = bulletStart.transform.position;
        currentBullet++;
        if(currentBullet >= bulletPool.Length)
        {
            currentBullet = 0;
        }
    }

    void HandleShootEmUp()
    {
        Vector3 dolly = shootEmUpGameWorld.transform.position;
        // The game world scrolls toward negative z at 0.64 units per second.
        dolly = dolly - new Vector3(0.0f, 0.0f, 0.64f * Time.deltaTime);
        shootEmUpGameWorld.transform.position = dolly;

        Vector3 destVector = waypoints[destPoint].transform.position - shootEmUpToilet.transform.position;
        destVector.Normalize();

        // Moves on toward the last waypoint too, and stops once it is there.
        if (destPoint < waypoints.Length - 1 || Vector3.Distance(waypoints[destPoint].transform.position, shootEmUpToilet.transform.position) > Time.deltaTime * toiletMoveSpeed)
        {
            // Moves one frame's step, toiletMoveSpeed units per second, toward the current
            // waypoint.
            destVector = destVector * Time.deltaTime * toiletMoveSpeed;
            shootEmUpToilet.transform.position = shootEmUpToilet.transform.position + destVector;
        }

        // Waypoint advancing, bullet culling and firing happen only while the toilet is active;
        // the world and enemies keep moving regardless.
        if(shootEmUpToilet.active == true)
        {
            // A waypoint counts as reached when within one frame's step; the index never goes past
            // the last waypoint.
            if (Vector3.Distance(waypoints[destPoint].transform.position, shootEmUpToilet.transform.position) <= Time.deltaTime * toiletMoveSpeed)
            {
                if(destPoint < waypoints.Length - 1)
                {
                    destPoint++;
                    // From waypoint index 3 on, the press animation is replayed on each advance.
                    if (destPoint >= 3)
                    {
                        shootEmUpToilet.GetComponent<Animator>().Play("ToiletSpriteCombinedFlyPress");
                    }
                }
            }

            for (int i = 0; i < bulletPool.Length; i++)
            {
                // Only z distance is compared, so a bullet more than maxBulletDist ahead of or
                // behind the toilet along z is switched off.
                if (Mathf.Abs(shootEmUpToilet.transform.position.z - bulletPool[i].transform.position.z) > maxBulletDist)
                {
                    bulletPool[i].SetActive(false);
                }
            }

            if (destPoint >= 3)
            {
                // Every shootInterval seconds a shot fires with probability
                // shootSuccessPercentage/100; with defaults 0.15 s and 70, about 4.7 shots per
                // second on average.
                timeSinceLastShoot += Time.deltaTime;
                if (timeSinceLastShoot >= shootInterval)
                {
                    timeSinceLastShoot = 0.0f;
                    if (Random.Range(0.0f, 1.0f) <= (shootSuccessPercentage * 0.01f))
                    {
                        Shoot();
                    }
                }
            }
        }
        
        // This timer only runs inside this method, so enemies wait 3 seconds after the
        // shoot-'em-up begins and the first joins 0.75 seconds later.
        initialEnemyTimer += Time.deltaTime;
        if(initialEnemyTimer < initialEnemyDelay)
        {
            return;
        }

        enemyInterval += Time.deltaTime;
        // One more pool entry is released every 0.75 seconds until all are; only entries with
        // index below enemiesSpawned move, so they enter in pool order.
        if(enemyInterval >= 0.75f)
        {
            if (enemiesSpawned != enemyPool.Length)
            {
                enemiesSpawned++;
            }
            enemyInterval = 0.0f;
        }

        for (int i = 0; i < enemiesSpawned; i++)
        {
            // All enemies share one path and keep heading for its last point.
            Vector3 enemyDestVector = enemywaypoints[enemyDestPoints[i]].transform.position - enemyPool[i].transform.position;
            enemyDestVector.Normalize();
            enemyDestVector = enemyDestVector * Time.deltaTime * enemyMoveSpeed;
            enemyPool[i].transform.position = enemyPool[i].transform.position + enemyDestVector;
            if (Vector3.Distance(enemywaypoints[enemyDestPoints[i]].transform.position, enemyPool[i].transform.position) <= Time.deltaTime * enemyMoveSpeed)
            {
                if(enemyDestPoints[i] < enemywaypoints.Length - 1)
                {
                    enemyDestPoints[i]++;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // After the last block lands, every frame hides the attract text, reparents this object
        // under shootEmUpWorld and runs only the shoot-'em-up.
        if(finished == true)
        {
            ZalreDor.SetActive(false);
            insertCoin.SetActive(false);
            waitingPleaseLoad.SetActive(false);

            transform.SetParent(shootEmUpWorld.transform);

            HandleShootEmUp();
            return;
        }
        
        mainControl.GetComponent<MainControl>().globalContrast = 40;

        // Cycle Insert Coin
        {
            float h, s, v;
            // Hue advances 0.25 per second and wraps past 1, so the text cycles through all hues
            // every 4 seconds at full saturation and value.
            Color.RGBToHSV(insertCoin.GetComponent<Text>().color, out h, out s, out v);
            h = h + (Time.deltaTime * 0.25f);
            if(h > 1.0f)
            {
                h = h - 1.0f;
            }
            insertCoin.GetComponent<Text>().color = Color.HSVToRGB(h, 1.0f, 1.0f);
        }

        timeSinceStarted += Time.deltaTime;
        if(timeSinceStarted <= 2.0f)
        {
            waitingPleaseLoad.SetActive(true);
            ZalreDor.SetActive(false);
            insertCoin.SetActive(false);

            mainControl.GetComponent<MainControl>().exposureOverride = -0.5f;
            
            return;
        }
        else if(fade < 1.0f)
        {
            pointLight.SetActive(true);
            waitingPleaseLoad.SetActive(false);
            ZalreDor.SetActive(true);
            insertCoin.SetActive(true);

            // fade reaches 1 in half a second, raising exposure from -0.5 to 0.5; on later frames
            // exposure is set to 0.
            fade = fade + (Time.deltaTime * 2.0f);
            if(fade >= 1.0f)
            {
                fade = 1.0f;
            }
            mainControl.GetComponent<MainControl>().exposureOverride = -0.5f + fade;

            return;
        }
        else
        {
            mainControl.GetComponent<MainControl>().exposureOverride = 0.0f;
        }

        {
            // Later blocks fall faster: the factor is index + 2, capped at 32, so block 0 uses 2
            // and block 30 on uses 32; at defaultFallSpeed 1 each stage of block 0 lasts half a
            // second.
            float steps = currentEntry + 2.0f;
            if(steps >= 32.0f)
            {
                steps = 32.0f;
            }

            blockList[currentEntry].SetActive(true);

            currentEntryLerp = currentEntryLerp + (Time.deltaTime * defaultFallSpeed * steps);
            if (currentEntryLerp >= 1.0f)
            {
                // Clamping to exactly 1 is what lets the equality test below detect the end of a
                // stage.
                currentEntryLerp = 1.0f;
            }

            if (stage == 0)
            {
                Vector3 dropState = Vector3.Lerp(startPosition, dropPositions[currentEntry], currentEntryLerp);
                blockList[currentEntry].transform.position = dropState;
                // Stage 0 holds the block unrotated and resets the rotation timer for stage 1.
                blockList[currentEntry].transform.rotation = Quaternion.identity;
                stage1Timer = 0.0f;
            }
            else if (stage == 1)
            {
                Vector3 midState = Vector3.Lerp(dropPositions[currentEntry], midPositions[currentEntry], currentEntryLerp);
                blockList[currentEntry].transform.position = midState;

                // Rotation has its own timer at rotationSpeed times steps, and Slerp clamps it at
                // 1; with defaults 4 against 1 the turn finishes in a quarter of the descent.
                stage1Timer = stage1Timer + (Time.deltaTime * rotationSpeed * steps);
                Quaternion emptyLerp = Quaternion.Slerp(Quaternion.identity, endOrientations[currentEntry], stage1Timer);
                blockList[currentEntry].transform.rotation = emptyLerp;

            }
            else
            {
                // Stage 2 leaves rotation alone, so the block keeps whatever orientation stage 1
                // reached.
                Vector3 endState = Vector3.Lerp(midPositions[currentEntry], endPositions[currentEntry], currentEntryLerp);
                blockList[currentEntry].transform.position = endState;
            }

            // Each block passes through stages 0, 1 and 2, then the next block starts at stage 0.
            if (currentEntryLerp == 1.0f)
            {
                currentEntryLerp = 0.0f;
                if (stage < 2)
                {
                    stage++;
                }
                else
                {
                    stage = 0;
                    currentEntry++;
                    // Index 13 is skipped, so block 12 is followed by block 14 and blockList[13]
                    // is never shown or moved here.
                    if(currentEntry == 13)
                    {
                        currentEntry++;
                    }

                    // Past the last block the sequence ends and the next Update takes the finished
                    // branch.
                    if (currentEntry >= blockList.Length)
                    {
                        finished = true;
                    }
                }
            }
        }
    }


}
