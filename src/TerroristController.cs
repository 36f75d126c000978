using UnityEngine;

/// <summary>
/// A pooled soldier: from the first walking point it walks through the others, then stands and
/// fires at the player on a fixed interval.
/// </summary>
public class TerroristController : MonoBehaviour
{
    public Transform[] WalkingPoints;
    public float speed = 4f;
    public float health = 100f;
    public float fireInterval = 1.5f;
    public GameObject bulletPrefab;

    float fullHealth;
    int nextPoint;
    bool isAlerted;
    float nextFireTime;

    void Awake()
    {
        fullHealth = health;
    }

    /// <summary>
    /// Each time the pool hands it out, it walks again from its first point.
    /// </summary>
    void OnEnable()
    {
        nextPoint = 1;
        isAlerted = false;
    }

    void Update()
    {
        if (!isAlerted && nextPoint < WalkingPoints.Length)
        {
            transform.position = Vector3.MoveTowards(transform.position, WalkingPoints[nextPoint].position, speed * Time.deltaTime);
            if (transform.position == WalkingPoints[nextPoint].position)
            {
                nextPoint++;
                nextFireTime = Time.time + fireInterval;
            }
        }
        else if (Time.time >= nextFireTime)
        {
            Fire();
        }
    }

    /// <summary>
    /// Stops walking and fires at once.
    /// </summary>
    public void getAlert()
    {
        isAlerted = true;
        Fire();
    }

    void Fire()
    {
        nextFireTime = Time.time + fireInterval;
        Vector3 target = GameObject.FindGameObjectWithTag("Player").transform.position;
        GameObject bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity);
        bullet.GetComponent<enemy_bullet_mover>().target = target;
    }

    /// <summary>
    /// At 0 health or below the soldier dies: its health is restored for the pool's next use and it
    /// is given back.
    /// </summary>
    public void damageHit(float amount)
    {
        health -= amount;
        if (health <= 0)
        {
            health = fullHealth;
            GetComponent<DescribeEnemyBehaviour>().ResetEnemy();
        }
    }
}
