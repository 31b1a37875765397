/*
 * Holds one static save record that stays readable across scene loads.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameSaveData loadedGameData;
}
