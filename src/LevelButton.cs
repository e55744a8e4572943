/*
 * Drives one level-select button: clicking plays or opens the level with this id.
 * SetInteractingmode colours the base sprites, enables or disables the Button and assigns stacked
 * sorting orders. Unless forced, a button is active only for levels up to one past the last
 * completed level. Active buttons are selected one frame later through a coroutine.
 */
using cubo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LevelButton : MonoBehaviour
{
    public SpriteRenderer[] _base;
    public int id;

    public Color ActiveColor;
    public Color InactiveColor;

    public TextMesh text;

    public bool isLevelCreator;

    public void playLevel()
    {
        GameManager.instance.InitGame(id);
    }

    public void openlevel()
    {
        LevelCreator.instance.LoadCreatedLevel(id);
    }

    // Use this for initialization
    void Start()
    {
        // Sorting order 1000 keeps the label above the base sprites, whose orders start from the
        // value given to SetInteractingmode.
        text.GetComponent<Renderer>().sortingOrder = 1000;
    }

    public void SetInteractingmode(int order, bool forceEnabled)
    {
        if (forceEnabled)
        {
            
            foreach (SpriteRenderer r in _base)
            {
                r.color = ActiveColor;
            }

            GetComponent<Button>().interactable = true;
            StartCoroutine(SelectButton(GetComponent<Button>()));
        }
        else
        {
            // Example: with LastLevelDone 3, ids 1 to 4 are active and ids 5 and above are
            // inactive.
            if (id <= GameManager.instance.LastLevelDone + 1)
            {
                foreach (SpriteRenderer r in _base)
                {
                    r.color = ActiveColor;
                }

                GetComponent<Button>().interactable = true;
                StartCoroutine(SelectButton(GetComponent<Button>()));
            }
            else
            {
                foreach (SpriteRenderer r in _base)
                {
                    r.color = InactiveColor;
                }

                GetComponent<Button>().interactable = false;
            }
        }

        

        int i = 0;

        // Example: order 21 with three sprites gives sorting orders 21, 22 and 23.
        foreach (SpriteRenderer r in _base)
        {
            r.sortingOrder = order + i;
            i++;
        }
    }

    IEnumerator SelectButton(Button btn)
    {
        // Selection waits one frame after the button was made interactable in this call.
        yield return null;
        btn.Select();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
