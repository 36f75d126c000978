/*
 * Holds one level's setup and spawns its enemies. Awake works out the number of human enemies and
 * sizes occupancy flags for tank and heli wave slots. Start takes cover points from environment
 * and the pooling object from GameController. InitEnemies runs a coroutine that activates the
 * first wave of pooled soldiers, then instantiates the initial tanks and helicopters at slots
 * chosen by the pool. Wave coroutines add more, capped by the configured totals, and FreeIndex and
 * MakeSpawningSlotsFree release slots. The remaining methods pick a fail message, place the player
 * and toggle scene objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelOrganiser : MonoBehaviour {

    public enum StartingType{ stealth, enemies, both }
    public bool isIntroNeeded = false;
    public int totalEnemies = 0;
    public bool isAlertNeeded =  false;
    public bool isAlertNeededForTanks = false;
    public int totalEnemiesWaves = 1;
    public int numberOfEnemiesInWave= 1;
    public int enemiesInFirstWave= 1;
    public int controllerId = 0;
    public List<EnemyMeta> enemyMetas;
    public List<EnemyMeta> enemyWavesMeta;
    public List<Transform> playerSpawningPoints;
    public List<int> waveGenerationCount;
    public weaponVehicle tankParams;
    public weaponVehicle HeliParams;
    public weaponVehicle HumveeParams;
    public int    totalhumanEnemies;
    public List<Transform> controllerPositions;
    public Transform targetObj;
    public Guns gun;
    public float levelTime = 300;
    /// <summary>
    /// Pool for getRandomfailedString.
    /// </summary>
    string[] levelFailedStrings = { "The enemies are very dangerous!", 
                                    "Game is over Keep Trying!!",
                                    "Kill the helicopter  quickly...!!!!",
                                    "The Air Jets are powerful! Always keep some extra medi kit and armors to protect yourself!", 
                                    "You are dead! Purchase armors from the store to be alive",
                                    "Ahhh you couldnot make it! You can get some medication from the store to survive!",
                                    "Have faith son . Try Again", "Try Again and show them what your made of",
                                    "Watch Videos To earn coins" };

    public string levelDescription = "Kill the enemies ..";

    /// <summary>
    /// One entry per slot, five by default.
    /// </summary>
    public int[] initialMissilesCount = new int[5];

    public List<bool> tankFillIndex;
    public List<bool> HeliFillIndex;
    bool IsFillTank = true;
    bool IsFillHeli = true;
    public GameObject playerHurdles;
    public GameObject fakeTank;
    public GameObject tankHurdles;
    public GameObject allTriggers;
    public GameObject permanentHurdles;
    public int missileAmount = 5;
    public GameObject playerPosition, enemyPosition, tankPosition;
    public StartingType startingType;
    public GameObject firingEnemies;
    public GameObject firingEnemiesPosition;
    public PositionMeta environment;
    public List<int> allowedSpwanIndex;
    public List<PositionMeta.CoverAndAlertPoints> gotCoverAndAlertPoints;
    public EnemiesPullingHandling enemiesPulling;
    int spawnId = 0, enemyId = 0;
    public  GameObject[] levelEnemies;
    public int levelMissiles;
    int numbOfEnemy = 0;
    int numbOfTank = 0;
    int numbOfHeli = 0;

    void Awake() {
		int tankCount = tankParams  != null? tankParams .enemiesCount:0;
        int heliCount = HeliParams != null ? HeliParams.enemiesCount:0;
        int humveeCount = HumveeParams != null ? HumveeParams.enemiesCount:0;
        // Human enemies are whatever vehicles leave: totalEnemies 20 with 3 tanks, 2 helis and 1
        // humvee gives 14.
        totalhumanEnemies = totalEnemies - tankCount - humveeCount -heliCount;

        // One flag per wave slot, false meaning free; generateTankWave and generateHeliWave set
        // them and FreeIndex clears them.
        tankFillIndex = new List<bool>();
        HeliFillIndex = new List<bool>();
        for(int i = 0 ; i < tankParams.wavesMeta.Count ; i++)
        {
            tankFillIndex.Add(false);
        }

        for (int i = 0; i < HeliParams.wavesMeta.Count; i++) 
        {
            HeliFillIndex.Add(false);
        }
    }

    void Start()
    {
        gotCoverAndAlertPoints = environment.coverAndAlertPoints;
        
        // One 0 (free) is appended per cover point; GetAvailableSpawnIndex marks a slot 1 when it
        // claims it.
        for(int i=0; i < gotCoverAndAlertPoints.Count; i++)
        {
           allowedSpwanIndex.Add(0);
        }

        enemiesPulling = Singleton<GameController>.Instance.enemiesPulling;
    }

    int GetAvailableSpawnIndex()
    {
        // The loop exits only on a free slot, so callers need at least one 0 in allowedSpwanIndex.
        int slotToReturn = Random.Range(0, gotCoverAndAlertPoints.Count);

        while(allowedSpwanIndex[slotToReturn] == 1)
        {
            slotToReturn = Random.Range(0, gotCoverAndAlertPoints.Count);
            print("In while loop");
        }
        allowedSpwanIndex[slotToReturn] = 1;
        return slotToReturn;
    }

    public void MakeSpawningSlotsFree(int slotId)
    {
        // Returns a slot claimed by GetAvailableSpawnIndex to the free pool.
        allowedSpwanIndex[slotId] = 0;
    }

    public void InitEnemies()
    {
        StartCoroutine(generateEnemies());
    }

    IEnumerator generateEnemies()
    {
        // tempmeta is a fresh list of copies, so removing entries leaves enemyMetas and its
        // objects untouched.
        List<EnemyMeta> tempmeta = new List<EnemyMeta>();
        for(int i = 0; i < enemyMetas.Count; i++)
        {
            EnemyMeta tempEnemyMeta = new EnemyMeta();
            tempEnemyMeta.CopyCOnstructor(enemyMetas[i]);

            tempmeta.Add(tempEnemyMeta);
        }

        // WaitForSeconds uses scaled time, so spawning stalls while Time.timeScale is 0; later
        // spawns are spaced 0.15 s apart.
        yield return new WaitForSeconds(0.1f);

        {
            for (int i = 0; i < enemiesInFirstWave; i++)
            {
                // Each pass removes one entry, so enemiesInFirstWave should not exceed
                // enemyMetas.Count; the soldier itself comes from the pool, not from tempmeta.
                int r = Random.Range(0, tempmeta.Count);

                // Fetched again in case the coroutine runs before Start has assigned the pool.
                if (!enemiesPulling)
                {
                    enemiesPulling = Singleton<GameController>.Instance.enemiesPulling;
                }

                GameObject enemy = enemiesPulling.GetAvaiableEnemy();

                DescribeEnemyBehaviour enemyBehaviour = enemy.GetComponent<DescribeEnemyBehaviour>();

                if (enemyBehaviour)
                {
                    enemyBehaviour.AlertEnemy();
                }
                tempmeta.RemoveAt(r);

                yield return new WaitForSeconds(0.15f);
            }
        }
        tempmeta.Clear();

        if(tankParams != null)
        {
            for (int i = 0; i < tankParams.initialMeta.Count; i++)
            {
                EnemyMeta tempEnemyMeta = new EnemyMeta();
                tempEnemyMeta.CopyCOnstructor(tankParams.initialMeta[i]);

                tempmeta.Add(tempEnemyMeta);
            }

            // Spawns up to initialCount tanks, and none when enemiesCount is 0. The pool's
            // returned index picks the spawn entry and is stored on humvee_controller.
            for (int i = 0; i < tankParams.initialCount && tankParams.enemiesCount > 0; i++)
            {
                if (!enemiesPulling)
                {
                    enemiesPulling = Singleton<GameController>.Instance.enemiesPulling;
                }

                int r = enemiesPulling.GetAvaiableHumvee();

                Transform point = tempmeta[r].enemyTransform;

                GameObject tank = Instantiate(tempmeta[r].prefab);
                tank.transform.position = point.position;
                tank.transform.eulerAngles = point.eulerAngles;

                // Tanks get a fixed speed of 2.5, while helis take the speed from their meta.
                tank.GetComponent<SWS.splineMove>().pathContainer = tempmeta[r].path;
                tank.GetComponent<SWS.splineMove>().speed = 2.5f;
                
                tank.GetComponent<humvee_controller>().index = r;

                // RemoveAt shifts later entries down, so a later index refers to the shrunken
                // list, not to the original initialMeta order.
                tempmeta.RemoveAt(r);

                yield return new WaitForSeconds(0.15f);
            }
        }
        
        tempmeta.Clear();
        //heli

        if (HeliParams != null)
        {
            for (int i = 0; i < HeliParams.initialMeta.Count; i++)
            {
                EnemyMeta tempEnemyMeta = new EnemyMeta();
                tempEnemyMeta.CopyCOnstructor(HeliParams.initialMeta[i]);
                tempmeta.Add(tempEnemyMeta);
            }

            // Same pattern as the tanks, with the pool index stored on heli_controller.
            for (int i = 0; i < HeliParams.initialCount && HeliParams.enemiesCount > 0; i++)
            {
                if (!enemiesPulling)
                {
                    enemiesPulling = Singleton<GameController>.Instance.enemiesPulling;
                }

                int r = enemiesPulling.GetAvaiableHeliIndex();

                print(" val is : " + r + "initialize positions " + r);

                Transform point = tempmeta[r].enemyTransform;

                GameObject heli = Instantiate(tempmeta[r].prefab);

                heli.transform.position = point.position;
                heli.transform.eulerAngles = point.eulerAngles;

                heli.GetComponent<SWS.splineMove>().pathContainer = tempmeta[r].path;
                heli.GetComponent<SWS.splineMove>().speed = tempmeta[r].speed;

                heli.GetComponent<heli_controller>().index = r;

                tempmeta.RemoveAt(r);

                yield return new WaitForSeconds(0.15f);
            }
        }

        tempmeta.Clear();

        yield break;
    }

    /// <summary>
    /// Adds up to numberOfEnemiesInWave pooled soldiers and stops once numbOfEnemy plus the first
    /// wave reaches totalhumanEnemies. Example: 14 humans, first wave 4, 9 already spawned: 9+4=13
    /// is under 14, so one more spawns, then 10+4=14 stops.
    /// </summary>
    public IEnumerator generateEnemiesWave()
    {
        List<EnemyMeta> tempmeta = new List<EnemyMeta>();
        for (int i = 0; i < enemyWavesMeta.Count; i++)
        {
            EnemyMeta tempEnemyMeta = new EnemyMeta();
            tempEnemyMeta.CopyCOnstructor(enemyWavesMeta[i]);

            tempmeta.Add(tempEnemyMeta);
        }

        yield return new WaitForSeconds(0.1f);

        {
            for (int i = 0; i < numberOfEnemiesInWave; i++)
            {
                // numbOfEnemy counts wave spawns only; enemiesInFirstWave accounts for the opening
                // wave.
                if (numbOfEnemy + enemiesInFirstWave >= totalhumanEnemies)
                {
                    break;
                }

                int r = Random.Range(0, tempmeta.Count);

                if (!enemiesPulling)
                {
                    enemiesPulling = Singleton<GameController>.Instance.enemiesPulling;
                }

                GameObject enemy = enemiesPulling.GetAvaiableEnemy();

                DescribeEnemyBehaviour enemyBehaviour = enemy.GetComponent<DescribeEnemyBehaviour>();

                if (enemyBehaviour)
                {
                    enemyBehaviour.AlertEnemy();
                }

                tempmeta.RemoveAt(r);
                numbOfEnemy++;

                yield return new WaitForSeconds(0.15f);
            }
        }

        yield break;
    }

    /// <summary>
    /// Same as generateEnemiesWave, but also capped by enemyWavesMeta.Count. When that list is used
    /// up and the human total is not yet reached, it hands off to generateEnemiesWave, which checks
    /// only the total.
    /// </summary>
    public IEnumerator generateEnemiesWaveStatic()
    {
        Debug.Log("generatedWave " +numbOfEnemy);

        yield return new WaitForSeconds(0.1f);

        {
            for (int i = 0; i < numberOfEnemiesInWave; i++)
            {

                if(numbOfEnemy >= enemyWavesMeta.Count && numbOfEnemy + enemiesInFirstWave < totalhumanEnemies)
                {
                    StartCoroutine(generateEnemiesWave());
                    break;
                }
                else if(numbOfEnemy >= enemyWavesMeta.Count)
                {
                    break;
                }

                else if (numbOfEnemy + enemiesInFirstWave >= totalhumanEnemies)
                {
                    break;
                }

                if (!enemiesPulling)
                {
                    enemiesPulling = Singleton<GameController>.Instance.enemiesPulling;
                }

                GameObject enemy = enemiesPulling.GetAvaiableEnemy();

                DescribeEnemyBehaviour enemyBehaviour = enemy.GetComponent<DescribeEnemyBehaviour>();

                if (enemyBehaviour)
                {
                    enemyBehaviour.AlertEnemy();
                }

                numbOfEnemy++;

                yield return new WaitForSeconds(0.15f);
            }
        }

        yield break;
    }

    /// <summary>
    /// Spawns enemiesInWaveArray[waveNumb] tanks for this wave, limited by wavesMeta slots and by
    /// enemiesCount minus initialCount. When slots run out but tanks remain, it starts
    /// generateEnemiesWave, which spawns soldiers instead.
    /// </summary>
    public IEnumerator generateTankWave(int waveNumb)
    {
        print("enemiesInWaveArray[waveNumb]" + tankParams.enemiesInWaveArray[waveNumb] + "  waveNumb" + waveNumb );
        print("numbOfTank]" + numbOfTank );

        yield return new WaitForSeconds(0.2f);

        {
            for (int i = 0; i < tankParams.enemiesInWaveArray[waveNumb]; i++)
            {
                if(numbOfTank >= tankParams.wavesMeta.Count && numbOfTank + tankParams.initialCount < tankParams.enemiesCount)
                {
                    StartCoroutine(generateEnemiesWave());
                    break;
                }
                else if (numbOfTank >= tankParams.wavesMeta.Count)
                {
                    break;
                }

                else if (numbOfTank + tankParams.initialCount >= tankParams.enemiesCount)
                {
                    break;
                }

                // Integer Random.Range excludes its upper bound, so Count-1 leaves the last
                // wavesMeta slot out of this pick.
                int r = Random.Range(0, tankParams.wavesMeta.Count -1);
                int CheckCount = 0;
                
                // IsFillTank starts true and is only ever set false, so this marking loop runs at
                // most once per organiser and gives up after Count+1 tries.
                while(IsFillTank)
                {
                    r = Random.Range(0, tankParams.wavesMeta.Count - 1);
                    if(tankFillIndex[r] == false)
                    {
                        tankFillIndex[r] = true;
                        IsFillTank = false;
                    }
                    CheckCount++;
                    if (CheckCount > tankFillIndex.Count)
                    {
                        IsFillTank = false;
                    }
                }

                if (!enemiesPulling)
                {
                    enemiesPulling = Singleton<GameController>.Instance.enemiesPulling;
                }

                // The spawn slot actually used comes from the pool and replaces the index picked
                // above.
                r = enemiesPulling.GetAvaiableHumvee();

                // wavesMeta entries are used directly, not copied.
                EnemyMeta tempEnemyMeta = tankParams.wavesMeta[r];

                Transform point = tempEnemyMeta.enemyTransform;

                GameObject enemy = Instantiate(tempEnemyMeta.prefab);
                enemy.transform.position = point.position;
                enemy.transform.eulerAngles = point.eulerAngles;

                enemy.GetComponent<SWS.splineMove>().pathContainer = tempEnemyMeta.path;
                enemy.GetComponent<SWS.splineMove>().speed = 2.5f;

                enemy.GetComponent<humvee_controller>().index = r;

                numbOfTank++;

                yield return new WaitForSeconds(0.1f);
            }
        }

        print("numbOfTank  after" + numbOfTank);
        yield break;
    }

    /// <summary>
    /// Follows generateTankWave for helicopters, with the same caps and the same hand-off to
    /// generateEnemiesWave; speed comes from each meta and the pool index is stored on
    /// heli_controller.
    /// </summary>
    public IEnumerator generateHeliWave(int waveNumb)
    {
        yield return new WaitForSeconds(0.1f);

        {
            for (int i = 0; i < HeliParams.enemiesInWaveArray[waveNumb]; i++)
            {
                if (numbOfHeli >= HeliParams.wavesMeta.Count && numbOfHeli + HeliParams.initialCount < HeliParams.enemiesCount)
                {
                    StartCoroutine(generateEnemiesWave());
                    break;
                }
                else if (numbOfHeli >= HeliParams.wavesMeta.Count)
                {
                    break;
                }

                else if (numbOfHeli + HeliParams.initialCount >= HeliParams.enemiesCount)
                {
                    break;
                }

                int r = Random.Range(0, HeliParams.wavesMeta.Count - 1);

                int CheckCount = 0;

                while (IsFillHeli)
                {
                    r = Random.Range(0, HeliParams.wavesMeta.Count - 1);
                    if (HeliFillIndex[r] == false)
                    {
                        HeliFillIndex[r] = true;
                        IsFillHeli = false;
                    }
                    CheckCount++;
                    if (CheckCount > HeliFillIndex.Count)
                    {
                        IsFillHeli = false;
                    }
                }

                if (!enemiesPulling)
                {
                    enemiesPulling = Singleton<GameController>.Instance.enemiesPulling;
                }

                r = enemiesPulling.GetAvaiableHeliIndex();

                EnemyMeta tempEnemyMeta = HeliParams.wavesMeta[r];

                print("heli is : " + HeliParams.wavesMeta[r]);

                Transform point = tempEnemyMeta.enemyTransform;
                GameObject enemy = Instantiate(tempEnemyMeta.prefab);
                enemy.transform.position = point.position;
                enemy.transform.eulerAngles = point.eulerAngles;
    

                enemy.GetComponent<SWS.splineMove>().pathContainer = tempEnemyMeta.path;
                enemy.GetComponent<SWS.splineMove>().speed = tempEnemyMeta.speed;

                enemy.GetComponent<heli_controller>().index = r;

                numbOfHeli++;

                yield return new WaitForSeconds(0.15f);
            }
        }

        yield break;
    }

    public void FreeIndex(int index , int enemyType)
    {
        // enemyType 1 frees a tank slot and 2 a heli slot; any other value does nothing.
        switch (enemyType)
        {
            case 1:

                tankFillIndex[index] = false;
                break;

            case 2:

                HeliFillIndex[index] = false;
                break;

        }
    }

    public string getRandomfailedString()
    {
        string s = "Value Is Null";

        // The placeholder is returned only for an empty array; integer Random.Range excludes
        // Length, so any message can be picked.
        if ( levelFailedStrings.Length > 0)
        {
            int nd = Random.Range(0, levelFailedStrings.Length);
            s = levelFailedStrings[nd];
        }

        return s;
    }

    /// <summary>
    /// Sets the player position.
    /// </summary>
    public void setRandomPlayerPosition(Transform t)
    {
        // Local values are copied, so t lands on the point only when it shares the points' parent
        // space.
        int s = Random.Range(0,playerSpawningPoints.Count);

        t.localPosition = playerSpawningPoints[s].localPosition;
        t.localEulerAngles = playerSpawningPoints[s].localEulerAngles;

        Debug.Log("rot " +playerSpawningPoints[s].localEulerAngles);
    }

    public void enableFakeTank(bool isenable)
    {
        // These toggles only activate or deactivate the assigned scene objects.
        fakeTank.SetActive(isenable);
    }

    public void enablePlayerHurdles(bool isEnable)
    {
        playerHurdles.SetActive(isEnable);
    }

    public void enableTankHurdles(bool isEnable)
    {
        tankHurdles.SetActive(isEnable);
    }

    public void enablePermanentHurdles(bool isEnable)
    {
        permanentHurdles.SetActive(isEnable);
    }

    public void enableAllTriggers(bool isEnable)
    {
        allTriggers.SetActive(isEnable);
    }

}
