/*
 * Fills a grid parent with one button per standard level whose favourite flag matches the
 * argument, after destroying the current children; OnEnable calls it with true. Each button's id
 * is the level's 1-based position in the full list, while its label is a running count of matching
 * levels, so ids can skip numbers where labels do not. Buttons are forced active in the build-mode
 * scene or when listing non-favourites; favourites in other scenes are gated by progress. Finally,
 * the parent's height is resized from the number of rows.
 */
using System;
using System.Collections.Generic;
using cubo;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelScreenLoader : MonoBehaviour
{

    public GameObject UIprefab;
    public Transform _parent;
    public ScrollRect _scrollRect;
    private List<Button> buttons = new List<Button>();

    private void OnEnable()
    {
        populate(true);
    }

    public void populate(bool favorites)
    {
        // Delete existing children

        List<GameObject> children = new List<GameObject>();
        // Children are gathered into a list first and destroyed afterwards, so the transform is
        // not changed while it is being enumerated.
        foreach (Transform child in _parent)
        {
            children.Add(child.gameObject);
        }
        children.ForEach(child => Destroy(child));

        int count = 1;

        foreach (Level level in GameManager.instance.StandardLevels)
        {
            if (level.isFavorite == favorites)
            {
                // IndexOf returns the first match, so the third level in the list gets id 3.
                int _index = GameManager.instance.StandardLevels.IndexOf(level) + 1;

                GameObject button = Instantiate(UIprefab);

                button.SetActive(true);

                //if you need togive special ROtation to the UI

                button.transform.rotation = _parent.rotation;

                button.GetComponent<LevelButton>().id = _index;
                button.name = _index.ToString();
                button.GetComponent<LevelButton>().text.text = count.ToString();
                button.transform.SetParent(_parent);
                button.transform.localScale = Vector3.one;

                button.transform.localPosition = _parent.position;


                bool forceActive;

                if (favorites && SceneManager.GetActiveScene().name != "buildmode")
                {
                    forceActive = false;
                }
                else
                {
                    forceActive = true;
                }

                // The sorting base starts at 21 for the first button and rises by one per button.
                button.GetComponent<LevelButton>().SetInteractingmode(count + 20, forceActive);

                count++;

            }
        }

        GridLayoutGroup grid = _parent.GetComponent<GridLayoutGroup>();

        // count ends one past the number of buttons and is divided as an integer: 9 buttons give
        // count 10, so 2 rows of cell height, plus top padding, minus 200.
        _parent.GetComponent<RectTransform>().sizeDelta = new Vector2(_parent.GetComponent<RectTransform>().sizeDelta.x, (count / 4) * grid.cellSize.y + grid.padding.top - 200);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
