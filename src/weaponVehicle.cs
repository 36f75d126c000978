using System.Collections.Generic;

/// <summary>
/// A level's vehicles of one kind: how many in all, how many open the level, and the waves after.
/// </summary>
[System.Serializable]
public class weaponVehicle
{
    public int enemiesCount;
    public int initialCount;
    public int[] enemiesInWaveArray;
    public List<EnemyMeta> initialMeta;
    public List<EnemyMeta> wavesMeta;
}
