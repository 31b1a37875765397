/*
 * Holds one card's name and weight, stored in drawCard's allCards list.
 */
using UnityEngine;

[System.Serializable]
public class Card
{
    public string cardName;
    public float weight;
}
