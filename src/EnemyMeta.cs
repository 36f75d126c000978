using UnityEngine;

/// <summary>
/// Where and how one enemy enters a level.
/// </summary>
[System.Serializable]
public class EnemyMeta
{
    public GameObject prefab;
    public Transform enemyTransform;
    public SWS.PathManager path;
    public float speed;

    public void CopyCOnstructor(EnemyMeta other)
    {
        prefab = other.prefab;
        enemyTransform = other.enemyTransform;
        path = other.path;
        speed = other.speed;
    }
}
