/*
 * Moves an enemy projectile toward a target point and damages anything tagged Player that it
 * touches. Rockets also send themselves "Active" when they hit the Player or reach the target.
 */
using UnityEngine;

public class enemy_bullet_mover : MonoBehaviour {
  [HideInInspector]
  public Vector3 target;
  public bool is_rocket;

  public float damage = 2;

  // Use this for initialization
  void Start() {
    if(!is_rocket) {
      define_damage();
    }
  }
	
  // Update is called once per frame
  void Update() {
    // A zero target means none has been assigned yet, so the bullet stays where it is.
    if(target != Vector3.zero) {
      if(transform.position == target) {
        if(is_rocket) {
          gameObject.SendMessage("Active");
        }
        Destroy(gameObject);
      } else {
        transform.position = Vector3.MoveTowards(transform.position, target, 100 * Time.deltaTime);
      }
    }
  }

  void OnTriggerEnter(Collider other) {
    if(other.CompareTag("Player")) {
      other.SendMessage("make_damage", damage);
      if(is_rocket) {
        gameObject.SendMessage("Active");
      }
    }
  }

  public void define_damage() {
    int lvl = GameManager.level_no;
    // Integer division comes before the clamp: level 5 gives 2, level 9 gives 4, and anything
    // above 9 is capped at 4.
    damage = Mathf.Clamp(lvl / 2, 2f, 4f);
  }
}
