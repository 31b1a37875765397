using UnityEngine;

/// <summary>
/// A castle on the map: the centred world position it was built at and its name.
/// </summary>
[System.Serializable]
public class Forts
{
    public Vector3 location;
    public string name;
}
