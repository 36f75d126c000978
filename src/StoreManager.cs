using UnityEngine;

/// <summary>
/// The player's stock, kept in PlayerPrefs. Give adds the amount, which may be negative.
/// </summary>
public class StoreManager : MonoBehaviour
{
    // The strength of each armour pack; pack i is owned while "shield_" + (i + 1) is 1.
    public int[] armourPackItemCount;

    void Awake()
    {
        Singleton<GameController>.Instance.storeManager = this;
    }

    public int GetMissileCount()
    {
        return PlayerPrefs.GetInt("saved_missiles", 0);
    }

    public void GiveMissile(int amount)
    {
        Give("saved_missiles", amount);
    }

    public int GetMediPackCount()
    {
        return PlayerPrefs.GetInt("medic_pack_count", 0);
    }

    public void GiveMediPack(int amount)
    {
        Give("medic_pack_count", amount);
    }

    public int GetAirStrikeCount()
    {
        return PlayerPrefs.GetInt("air_strike_count", 0);
    }

    public void GiveAirStrike(int amount)
    {
        Give("air_strike_count", amount);
    }

    public void addCoins(int amount)
    {
        Give("total_coins", amount);
    }

    public void addCash(int amount)
    {
        Give("total_cash", amount);
    }

    void Give(string key, int amount)
    {
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + amount);
    }

    /// <summary>
    /// The first owned pack while armour is selected, else -1.
    /// </summary>
    public int GetSelectedArmour()
    {
        if (PlayerPrefs.GetInt("armour_selected", 0) != 1)
        {
            return -1;
        }
        for (int i = 0; i < armourPackItemCount.Length; i++)
        {
            if (PlayerPrefs.GetInt("shield_" + (i + 1), 0) == 1)
            {
                return i;
            }
        }
        return -1;
    }

    public void consumeArmour(int index)
    {
        PlayerPrefs.SetInt("armour_selected", 0);
        PlayerPrefs.SetInt("shield_" + (index + 1), 0);
    }
}
