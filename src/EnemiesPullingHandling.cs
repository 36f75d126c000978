/*
 * Keeps a pool of enemy GameObjects and occupancy arrays for humvee and helicopter spawn slots,
 * where 1 marks a slot in use and 0 a free one. Start registers this instance with GameController
 * and takes the level's enemy list. It then deactivates every enemy and sizes the humvee and heli
 * arrays from the counts in the level's initial metadata. Each GetAvaiable method takes either the
 * fixed index or a random one, keeps drawing at random while that slot is taken, and then marks it
 * used. The matching MakeSlotFree method sets it back to 0.
 */
using UnityEngine;

//A centralized class to manage enemy and tanks as an object (copies) pulling
public class EnemiesPullingHandling : MonoBehaviour {

    public GameObject[] totalEnemies;
    public int[] freeEnemySlots;
    public int[] freeHumveeSlots;
    public int[] freeHeliSlots;
    public bool isUseThisIndex;        // we can use this variable to specify  exact enemy
    public bool isUseThisIndexForHumvee;
    public bool isUseThisIndexForHeli;
    public int indexToUse;
    public int indexToUseForHumvee;
    public int indexToUseForHeli;

    /// <summary>
    /// Scratch index shared by the three getters; between calls it keeps the last slot chosen.
    /// </summary>
    int val;

    void Awake () {
		
	}

	void Start () {
        // Registering here lets DescribeEnemyBehaviour.ResetEnemy reach this pool through
        // GameController.
        Singleton<GameController>.Instance.enemiesPulling = this;

        totalEnemies = Singleton<GameController>.Instance.gameSceneController.currentLevelMeta.levelEnemies;

        freeHumveeSlots = new int[Singleton<GameController>.Instance.gameSceneController.currentLevelMeta.tankParams.initialMeta.Count];
        freeHeliSlots = new int[Singleton<GameController>.Instance.gameSceneController.currentLevelMeta.HeliParams.initialMeta.Count];

        // Enemies start inactive and are switched on only when GetAvaiableEnemy hands them out.
        for (int i = 0; i < totalEnemies.Length; i++)
        {
            totalEnemies[i].SetActive(false);
        }

        freeEnemySlots = new int[totalEnemies.Length];

        //free Enemy array intialization
        for(int i = 0; i < freeEnemySlots.Length; i++)
        {
            freeEnemySlots[i] = 0;
        }

        for (int i = 0; i < freeHumveeSlots.Length; i++)
        {
            freeHumveeSlots[i] = 0;
        }

        for (int i = 0; i < freeHeliSlots.Length; i++)
        {
            freeHeliSlots[i] = 0;
        }
    }

    void Update () {
		
	}

    public GameObject GetAvaiableEnemy()
    {
        // The fixed index is only a first choice: if that slot is already taken, the loop below
        // falls back to random picks.
        if (isUseThisIndex )
                val = indexToUse;
        else
            val = Random.Range(0, totalEnemies.Length);


        // Each retry draws over all slots, taken ones included; with 10 enemies and 9 in use,
        // finding the free one takes 10 draws on average.
        while (freeEnemySlots[val] == 1)
        {
            val = Random.Range(0, totalEnemies.Length);
            print("In while loop");
        }
        freeEnemySlots[val] = 1;
        
        totalEnemies[val].SetActive(true);

        // Stores the pool index on the enemy so its ResetEnemy can free this exact slot.
        totalEnemies[val].GetComponent<DescribeEnemyBehaviour>().enemyIndex = val;
        return totalEnemies[val];
    }

    /// <summary>
    /// Returns a free slot of humvee, returns empty humvee spawn locations.
    /// </summary>
    public int GetAvaiableHumvee()
    {
        if (isUseThisIndexForHumvee )
            val = indexToUseForHumvee;
        else
            val = Random.Range(0, freeHumveeSlots.Length);


        while (freeHumveeSlots[val] == 1)
        {
            val = Random.Range(0, freeHumveeSlots.Length);
            print("In while loop");
        }
        freeHumveeSlots[val] = 1;
        // Only the index is returned; the slot stays marked until the same index is passed to
        // MakeHumveeSlotFree.
        return val;
    }

    /// <summary>
    /// Returns a free slot of heli, returns empty heli spawn locations.
    /// </summary>
    public int GetAvaiableHeliIndex()
    {
        if (isUseThisIndexForHeli)
            val = indexToUseForHeli;
        else
            val = Random.Range(0, freeHeliSlots.Length);


        while (freeHeliSlots[val] == 1)
        {
            val = Random.Range(0, freeHeliSlots.Length);
            print("In while loop");
        }
        freeHeliSlots[val] = 1;

        return val;
    }

    /// <summary>
    /// id must be a valid index into freeEnemySlots, as set by GetAvaiableEnemy.
    /// </summary>
    public void MakeEnemySlotFree(int id)
    {
        freeEnemySlots[id] = 0;
    }

    public void MakeHumveeSlotFree(int id)
    {
        freeHumveeSlots[id] = 0;
    }

    public void MakeHeliSlotFree(int id)
    {
        freeHeliSlots[id] = 0;
    }
}
