using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The turn: Draw picks a weighted card, and ReDraw sets up what the card lets the player do. The
/// flags isCreated, hasUnited and isBuilt record which part of the card is done, so ReDraw can run
/// again after a load without repeating it.
/// </summary>
public class drawCard : MonoBehaviour
{
    public List<Card> allCards = new List<Card>();
    public List<string> leaderName;
    public string cardName;
    public bool nextTurn = true;
    public bool isUniting;
    public bool hasUnited;
    public bool isCreated;
    public bool isBuilt;
    public int turnCount;

    public mouseBrush brush;
    public TilemapManager tileMan;
    public TMP_Text cardText;
    public GameObject newNationPanel;
    public TMP_InputField newNationInput;
    public GameObject newFaithPanel;
    public TMP_InputField newFaithInput;

    string[] traits = { "Uniter", "Divisive", "Zealous", "Tolerant", "Expansionist", "Isolationist", "Conqueror", "Peaceful", "Average" };
    string[] terrains = { "Flatlander", "Hill Dweller", "Mountaineer" };

    void Awake()
    {
        // The pool is the leaderNames list itself, so baron names added to it here reach it too.
        leaderName = GetComponent<leaderNames>().leaderName;
    }

    void Start()
    {
        if (brush.currCoroutine == null)
        {
            brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
        }
    }

    /// <summary>
    /// Draw button. Each card's chance is its weight over the sum of all weights.
    /// </summary>
    public void Draw()
    {
        if (!nextTurn)
        {
            return;
        }

        float totalWeight = 0;
        foreach (Card c in allCards)
        {
            totalWeight += c.weight;
        }
        float roll = Random.Range(0f, totalWeight);
        Card drawn = null;
        foreach (Card c in allCards)
        {
            if (c.weight <= 0)
            {
                continue;
            }
            drawn = c;
            if (roll < c.weight)
            {
                break;
            }
            roll -= c.weight;
        }
        // An empty deck, or one whose weights are all zero, draws nothing.
        if (drawn == null)
        {
            return;
        }

        turnCount++;
        cardName = drawn.cardName;
        isCreated = false;
        hasUnited = false;
        isBuilt = false;

        // A split costs one power a tile and an expansion about nine, so a split's power is a
        // ninth of a large expansion's for about the same area.
        if (cardName == "Large Expand")
        {
            brush.colorPower = brush.normalPower;
        }
        if (cardName == "Medium Expand")
        {
            brush.colorPower = brush.normalPower / 2;
        }
        if (cardName == "Small Expand" || cardName == "New Nation")
        {
            brush.colorPower = brush.normalPower / 4;
        }
        if (cardName == "Split")
        {
            brush.colorPower = brush.normalPower / 9;
        }
        if (cardName == "Small Split")
        {
            brush.colorPower = brush.normalPower / 18;
        }
        if (cardName == "New Leader")
        {
            NewLeader(brush.selectedNation);
        }

        ReDraw();
    }

    /// <summary>
    /// Shows the card and starts what it needs. Whatever runs no brush runs inspectNation.
    /// </summary>
    public void ReDraw()
    {
        cardText.text = cardName;
        if (brush.currCoroutine != null)
        {
            brush.StopCoroutine(brush.currCoroutine);
        }
        brush.selectButton.SetActive(true);
        brush.uniteButton.SetActive(false);
        brush.faithButton.SetActive(false);
        isUniting = false;

        IEnumerator next = brush.inspectNation();
        bool expand = cardName == "Large Expand" || cardName == "Medium Expand" || cardName == "Small Expand";
        bool split = cardName == "Split" || cardName == "Small Split";
        bool founding = cardName == "New Nation" || split;

        if (founding && !isCreated)
        {
            newNationPanel.SetActive(true);
        }
        if ((expand || (founding && isCreated)) && brush.colorPower > 0)
        {
            nextTurn = false;
            next = split ? brush.SplitNation() : brush.colorBrush();
        }
        if (cardName == "Found Religion" && !isCreated)
        {
            newFaithPanel.SetActive(true);
        }
        if ((cardName == "Union" || cardName == "Adopt Religion") && !hasUnited)
        {
            // The player inspects the other nation or the faith, then presses the shown button.
            isUniting = true;
            brush.selectButton.SetActive(false);
            if (cardName == "Union")
            {
                brush.uniteButton.SetActive(true);
            }
            else
            {
                brush.faithButton.SetActive(true);
            }
        }
        if (cardName == "Build Castle" && !isBuilt)
        {
            nextTurn = false;
            next = brush.foundCity();
        }

        brush.currCoroutine = brush.StartCoroutine(next);
    }

    /// <summary>
    /// Enter on the new nation panel. New Nation founds an origin of the same name; a split keeps
    /// the brush's origin and faith and takes its tiles from the selected nation.
    /// </summary>
    public void NewNation()
    {
        string nationName = newNationInput.text;
        if (string.IsNullOrEmpty(nationName))
        {
            return;
        }

        Color nationColor = new Color(Random.value, Random.value, Random.value);
        tileMan.kingdomNames.Add(nationName);
        tileMan.kingdomColors.Add(nationColor);
        int nation = tileMan.kingdomNames.Count - 1;
        NewLeader(nation);

        if (cardName == "New Nation")
        {
            tileMan.originNames.Add(nationName);
            tileMan.originColors.Add(nationColor);
            brush.selectedOrigin = tileMan.originNames.Count - 1;
            brush.selectedFaith = 0;
        }
        else
        {
            brush.splitNation = brush.selectedNation;
        }
        brush.selectedNation = nation;
        brush.pickedLeader = nation;

        isCreated = true;
        newNationInput.text = null;
        newNationPanel.SetActive(false);
        ReDraw();
    }

    /// <summary>
    /// Enter on the new faith panel. The selected nation adopts the new faith, which ends the turn.
    /// </summary>
    public void NewFaith()
    {
        string faithName = newFaithInput.text;
        if (string.IsNullOrEmpty(faithName))
        {
            return;
        }

        tileMan.faithNames.Add(faithName);
        tileMan.faithColors.Add(new Color(Random.value, Random.value, Random.value));
        isCreated = true;
        newFaithInput.text = null;
        newFaithPanel.SetActive(false);
        tileMan.AdoptFaith(brush.selectedNation, tileMan.faithNames.Count - 1);
    }

    /// <summary>
    /// Leaders are stored by nation index; a new nation's leader is added at its index.
    /// </summary>
    void NewLeader(int nation)
    {
        string leader = leaderName[Random.Range(0, leaderName.Count)];
        string trait = traits[Random.Range(0, traits.Length)];
        string terrain = terrains[Random.Range(0, terrains.Length)];
        if (nation < tileMan.leaderNames.Count)
        {
            tileMan.leaderNames[nation] = leader;
            tileMan.leaderTraits[nation] = trait;
            tileMan.terrainTraits[nation] = terrain;
        }
        else
        {
            tileMan.leaderNames.Add(leader);
            tileMan.leaderTraits.Add(trait);
            tileMan.terrainTraits.Add(terrain);
        }
    }
}
