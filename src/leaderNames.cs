using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class leaderNames : MonoBehaviour  //stores names that can be assigned to a leader
{
    /// <summary>
    /// Default pool of names a leader can be given; editable in the Inspector.
    /// </summary>
    public List<string> leaderName = new List<string> { "Alexander", "John", "Charles", "Elizabeth", "Louis", "Mary", "Robert", "Cleopatra", "Boudicca", "Atilla", "Maria", "Augustus" };

}
