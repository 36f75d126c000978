/*
 * Holds per-enemy settings and passes damage and lifecycle events to the enemy's
 * TerroristController and to the shared enemy pool. Awake records the placed position and picks a
 * random material. MakeDamage turns a body part name into one of four damage values. ResetEnemy
 * gives back the enemy's spawn slot and pool slot, restores the recorded position and deactivates
 * the object.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// This class is used to define enemy specific tasks.
/// </summary>
public class DescribeEnemyBehaviour : MonoBehaviour {

    public List<Transform> coverPoints;
    public List<Transform> alertPoints;
    public int spawnIndex;
    public int enemyIndex;
    public TerroristController terroristController;
    public Transform startPoint,endPoint;
    Vector3 startPosition;
    public Material[] enemyMaterials;
    public SkinnedMeshRenderer mesh;
    public int materialIndex;
    public float headDamage = 100f, bodyDamage = 100f, handDamage = 100f, legDamage = 100f;

    void Awake()
    {
        terroristController = GetComponent<TerroristController>();

        // Saved here so ResetEnemy can put the enemy back at the spot it had when the scene
        // loaded.
        startPosition = transform.position;

        // The int overload of Random.Range excludes the maximum, so with 3 materials the index is
        // 0, 1 or 2; enemyMaterials must hold at least one entry.
        materialIndex = Random.Range(0, enemyMaterials.Length);
        mesh.material = enemyMaterials[materialIndex];
    }

    void Start () {	

	}

    /// <summary>
    /// This function moves the enemy to its first walking point.
    /// </summary>
    public void AlertEnemy()
    {
        terroristController = GetComponent<TerroristController>();
        if (terroristController != null)
        {
            transform.position = terroristController.WalkingPoints[0].transform.position;
        }
    }

    void Update () {
		
	}

    void Alert()
    {
        terroristController.getAlert();
    }

    /// <summary>
    /// Apply damage to this enemy.
    /// </summary>
    public void MakeDamage(string partName)
    {
        // The controller is looked up on every call; if none is attached, the hit applies no
        // damage.
        terroristController = GetComponent<TerroristController>();

        if (terroristController != null)
        {
            // Names are matched exactly and case-sensitively, so a name such as "head" or "Arm"
            // applies no damage.
            if(partName.Equals("Head"))
                terroristController.damageHit(headDamage);
            else if (partName.Equals("Body"))
                terroristController.damageHit(bodyDamage);
            else if (partName.Equals("Hand"))
                terroristController.damageHit(handDamage);
            else if (partName.Equals("Legs"))
                terroristController.damageHit(legDamage);
        }
    }

    public void damage(int amount)
    {
        MakeDamage("Head");
    }

    public void ResetEnemy()
    {
        // Clearing both slots lets the pool hand this object out again; enemyIndex is the value
        // GetAvaiableEnemy stored on it.
        Singleton<GameController>.Instance.gameSceneController.currentLevelMeta.MakeSpawningSlotsFree(spawnIndex);
        Singleton<GameController>.Instance.enemiesPulling.MakeEnemySlotFree(enemyIndex);
        gameObject.transform.position = startPosition;
        // The object is moved back before it is deactivated, so it is already at its start
        // position when the pool next activates it.
        gameObject.SetActive(false);
        Singleton<GameController>.Instance.gameSceneController.IncrementEnemiesCountWithType(0);
    }
}
