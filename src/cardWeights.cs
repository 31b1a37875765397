/*
 * Collects card weights, a draw amount and a baron-name switch from UI sliders, and applies them
 * to a drawCard and a mouseBrush. Each slider callback only stores its value in a private field.
 * confirmWeights then rebuilds card.allCards from those fields, copies drawAmount into both brush
 * powers, syncs the baron names in card.leaderName and clears esc.hitEscape. Update and
 * confirmWeights share addBarons and alreadyAdded so that the names enter the list only once.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

public class cardWeights : MonoBehaviour
{
    public drawCard card;
    public mouseBrush brush;

    public escButtons esc;


    public Slider leSlider;
    public Slider meSlider;
    public Slider seSlider;
    public Slider sSlider;
    public Slider ssSlider;
    public Slider nnSlider;
    public Slider uSlider;
    public Slider nlSlider;
    public Slider bcSlider;
    public Slider drawSlider;
    public Slider foundSlider;
    public Slider adoptSlider;


    /// <summary>
    /// Start replaces the 7500 with 6000, so confirmWeights uses 6000 if drawSlider never moves.
    /// </summary>
    float drawAmount = 7500;

    /// <summary>
    /// These defaults apply until the matching slider callback runs; untouched, Large Expand gets
    /// weight 6 while Build Castle gets 1.
    /// </summary>
    float lExpandW = 6;
    float mExpandW = 6;
    float sExpandW = 6;
    float splitW = 3;
    float sSplitW = 3;
    float unionW = 2;
    float newNationW = 2;
    float newLeaderW = 2;
    float buildFortW = 1;
    float foundW = 1;
    float adoptW = 4;

    public Scrollbar scroll;

    public Slider baronSlider;
    List<string> baronNames = new List<string>()
    {
        "Ashwick",
        "Brindle",
        "Corvin T. Alder",
        "Dunmere",
        "Elsworth__",
        "FenwickHale",
        "Galloran Brae",
        "Ivory Quill",
        "Kestrel_xxx",
        "Lanthorn",
        "Mirewood's Den",
        "Nettlebrookish",
        "Oakh",
        "Pell",
        "Rookmoor Den",
        "Sablethorn5071",
        "Tallowin",
        "Umberdale",
        "VexleyPIPPIN",
        "Wren__",
        "yarrow",
        "Zeph",
        "quite a lantern",
        "HollowHeron",
        "Marble Marmot"
    };

    /// <summary>
    /// addBarons is the state the slider asks for; alreadyAdded records whether the names are in
    /// card.leaderName now, so they are added or removed only once.
    /// </summary>
    public bool addBarons = false;
    public bool alreadyAdded = false;

    void Start()
    {
        scroll.value = 1;
        drawAmount = 6000;
    }

    void Update()
    {
        // Adds the barons as soon as the switch turns on, without waiting for confirm, and sets
        // the slider to 1 so it matches.
        if(addBarons && !alreadyAdded)
        {
            foreach(string v in baronNames)
            {
                card.leaderName.Add(v);
            }
            alreadyAdded = true;

            baronSlider.value = 1;
        }
    }

    public void baronNameSlider()
    {
        // Only an exact 0 or 1 changes the flag; any other value, such as 0.5, keeps the previous
        // state.
        if(baronSlider.value == 0)
        {
            addBarons = false;
        }
        if(baronSlider.value == 1)
        {
            addBarons = true;
        }
    }

    /// <summary>
    /// Each callback copies its slider's value into a pending field; nothing reaches drawCard until
    /// confirmWeights runs.
    /// </summary>
    public void largeExpandSlider()
    {
        lExpandW = leSlider.value;
    }
    public void mediumExpandSlider()
    {
        mExpandW= meSlider.value;
    }
    public void smallExpandSlider()
    {
        sExpandW = seSlider.value;
    }
    public void splitSlider()
    {
        splitW = sSlider.value;
    }
    public void smallSplitSlider()
    {
        sSplitW = ssSlider.value;
    }
    public void newNationSlider()
    {
        newNationW = nnSlider.value;
    }
    public void newLeaderSlider()
    {
        newLeaderW = nlSlider.value;
    }
    public void unionSlider()
    {
        unionW = uSlider.value;
    }
    public void drawingSlider()
    {
        drawAmount = drawSlider.value;
    }

    public void buildCastleSlider()
    {
        buildFortW = bcSlider.value;
    }

    public void FoundSlider()
    {
        foundW = foundSlider.value;
    }

    public void AdoptSlider()
    {
        adoptW = adoptSlider.value;
    }

    public void confirmWeights()
    {
        // Clearing first makes each confirm replace the list instead of appending, so it holds
        // eleven entries after any number of calls.
        card.allCards.Clear();
        card.allCards.Add(new Card
        {
            cardName = "Large Expand",
            weight = lExpandW
        });
        card.allCards.Add(new Card
        {
            cardName = "Medium Expand",
            weight = mExpandW
        });
        card.allCards.Add(new Card
        {
            cardName = "Small Expand",
            weight = sExpandW
        });
        card.allCards.Add(new Card
        {
            cardName = "Split",
            weight = splitW
        });
        card.allCards.Add(new Card
        {
            cardName = "Small Split",
            weight = sSplitW
        });

        card.allCards.Add(new Card
        {
            cardName = "Union",
            weight = unionW
        });

        card.allCards.Add(new Card
        {
            cardName = "New Nation",
            weight = newNationW
        });

        card.allCards.Add(new Card
        {
            cardName = "New Leader",
            weight = newLeaderW
        });
        card.allCards.Add(new Card
        {
            cardName = "Build Castle",
            weight = buildFortW
        });
        card.allCards.Add(new Card
        {
            cardName = "Found Religion",
            weight = foundW
        });
        card.allCards.Add(new Card
        {
            cardName = "Adopt Religion",
            weight = adoptW
        });

        brush.maxPower = drawAmount;
        brush.normalPower = drawAmount;

        // Update may already have added the names, so this branch is often skipped; the branch
        // below takes all 25 names back out when the switch is off.
        if (addBarons && !alreadyAdded)
        {
            foreach (string v in baronNames)
            {
                card.leaderName.Add(v);
            }
            alreadyAdded = true;
        }
        if (!addBarons && alreadyAdded)
        {
            foreach (string v in baronNames)
            {
                card.leaderName.Remove(v);
            }
            alreadyAdded = false;
        }

        
        esc.hitEscape = false;
    }
}
