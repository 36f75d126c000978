using UnityEngine;

/// <summary>
/// Sits on a body part and forwards hits to the enemy's DescribeEnemyBehaviour.
/// </summary>
public class EnemyDamageHandler : MonoBehaviour {

    public DescribeEnemyBehaviour enemyBehaviour;

	// Use this for initialization
	void Start () {
  
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ApplyDamage(string nameOfPart)
    {
        enemyBehaviour.MakeDamage(nameOfPart);
    }
}
