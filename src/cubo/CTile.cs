/*
 * A level-editor cell: a press not over UI sends the cell's index in LevelCreator's Tiles list to
 * SelectTile. select tints it cyan, Unselect restores the colour saved in Start, and SetEmpty
 * clears its attributes and children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace cubo
{
    public class CTile : MonoBehaviour
    {
        public bool isMulticolor;
        public bool AllowRotate;
        public bool Allowgettarget;
        public bool IsTutorial;
        public bool Active = false;
        public bool isMouseHover = false;
        public Vector2 coordinates;
        public Sprite SpriteOff;
        public Sprite SpriteOn;

        /// <summary>
        /// Read in Start from this object's own SpriteRenderer material. Unselect writes it back to
        /// whichever renderer it tints, so Start has to run before any Unselect.
        /// </summary>
        private Color OriginalColor;

        void Start()
        {
            OriginalColor = gameObject.GetComponent<SpriteRenderer>().material.color;
        }

        /// <summary>
        /// A press on the cell, not over the UI, selects it in the editor.
        /// </summary>
        void OnMouseDown()
        {
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                LevelCreator.instance.SelectTile(LevelCreator.instance.Tiles.IndexOf(this));
            }
        }

        public bool Empty = true;

        public string[] Atributtes = new string[5];

        public void SetEmpty()
        {
            gameObject.GetComponent<SpriteRenderer>().enabled = true;
            // CeilToInt rounds up, so a cell at x 2.3 and z -1.6 is stored as "3,-1".
            Atributtes[0] = Mathf.CeilToInt(transform.position.x) + "," + Mathf.CeilToInt(transform.position.z);
            Atributtes[1] = "";
            Atributtes[4] = "";
            Atributtes[2] = "O";
            Atributtes[3] = "0";
            List<GameObject> children = new List<GameObject>();

            // Children are gathered into a list first and destroyed afterwards. Unity removes
            // destroyed objects at the end of the frame.
            foreach (Transform child in transform)
            {
                children.Add(child.gameObject);
            }
            children.ForEach(child => Destroy(child));

            gameObject.GetComponent<SpriteRenderer>().sprite = SpriteOff;
            Empty = true;
        }

        public void select()
        {
            // Tints only an Active cell that is not already LevelCreator's selection. If this
            // object has no SpriteRenderer, the "deepbase" object under child 1 is tinted instead.
            if (Active && LevelCreator.instance.selected != this)
            {
                if (transform.GetComponent<SpriteRenderer>()) { transform.GetComponent<SpriteRenderer>().material.color = Color.cyan; }
                else { transform.GetChild(1).Find("deepbase").GetComponent<SpriteRenderer>().material.color = Color.cyan; }
            }

        }


        public void Unselect()
        {
            if (transform.GetComponent<SpriteRenderer>()) { transform.GetComponent<SpriteRenderer>().material.color = OriginalColor; }
            else { transform.GetChild(1).Find("deepbase").GetComponent<SpriteRenderer>().material.color = OriginalColor; }
        }


    }
}
