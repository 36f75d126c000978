// Stand-in for the weapon-system asset: WeaponLauncher fires its projectile prefab, and Damage is
// the projectile that flies on and hurts what it enters.
using UnityEngine;

public class WeaponLauncher : MonoBehaviour
{
    public GameObject Missile;

    /// <summary>Spawns the projectile at the launcher, facing its way.</summary>
    public void Shoot()
    {
        if (Missile == null) return;
        GameObject missile = Instantiate(Missile, transform.position, transform.rotation);
        missile.GetComponent<Damage>().Owner = transform.root.gameObject;
    }
}

// A field can't share its class's name, so Damage's Damage value stands here.
public class DamageBase : MonoBehaviour
{
    public int Damage = 10;
}

/// <summary>
/// Flies straight on at Speed; entering another object's trigger it sends that object ApplyDamage with
/// the object's name and damage with the Damage value, then Active removes it. One with no speed only
/// waits for Active.
/// </summary>
public class Damage : DamageBase
{
    public GameObject Owner;
    public float Speed;
    public float LifeTime = 3;

    void Start()
    {
        Destroy(gameObject, LifeTime);
    }

    void Update()
    {
        transform.position = transform.position + transform.rotation * Vector3.forward * Speed * Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        if (Speed <= 0 || other.transform.root.gameObject == Owner) return;
        other.SendMessage("ApplyDamage", other.name, SendMessageOptions.DontRequireReceiver);
        other.SendMessage("damage", Damage, SendMessageOptions.DontRequireReceiver);
        Active();
    }

    public void Active()
    {
        Destroy(gameObject);
    }
}
