/// <summary>
/// It has no fields, so there is nothing in it to serialize.
/// </summary>
[System.Serializable]
public class Guns
{
}
