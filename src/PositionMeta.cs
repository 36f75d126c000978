using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A level's environment: its cover and alert points, one spawning slot each.
/// </summary>
public class PositionMeta : MonoBehaviour
{
    public List<CoverAndAlertPoints> coverAndAlertPoints;

    [System.Serializable]
    public class CoverAndAlertPoints
    {
    }
}
