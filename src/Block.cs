/*
 * Shows one lego block sprite of a brick plus an overlay effect. The first Awake loads the
 * "lego_1" sprite sheet into a static table shared by all blocks, with rows by sprite variant and
 * columns by color. SetColor picks a cell of that table, and SetEffecColor sets the alpha of the
 * overlay on the first child. Start records the nearest Brick among the block's ancestors.
 */
using UnityEngine;
using System.Collections.Generic;

public class Block : MonoBehaviour
{
    private Brick parentBrick;
    private SpriteRenderer efeectSprite;
    /// <summary>
    /// Row 0 holds the sprites ending in 2 and row 1 those ending in 1; columns run Red, Orange,
    /// Yellow, Green, Blue as 0 to 4.
    /// </summary>
    private static Sprite[,] SpriteArray = new Sprite[2, 5];
    static bool inited = false;
    static Dictionary<string, int> lc;

    void Awake()
    {
        InitSprite();
        // The overlay starts fully transparent.
        efeectSprite = transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>();
        efeectSprite.color = new Color(1, 1, 1, 0);

    }

    private void InitSprite()
    {
        if (inited)
            return;
        inited = true;

        Sprite[] allSprite = Resources.LoadAll<Sprite>("lego_1");

        foreach (Sprite sprite in allSprite)
        {
            switch (sprite.name)
            {
                case "lego_1_BlockRed1":
                    SpriteArray[1, 0] = sprite;
                    break;
                case "lego_1_BlockRed2":
                    SpriteArray[0, 0] = sprite;
                    break;
                case "lego_1_BlockOrange1":
                    SpriteArray[1, 1] = sprite;
                    break;
                case "lego_1_BlockOrange2":
                    SpriteArray[0, 1] = sprite;
                    break;
                case "lego_1_BlockYellow1":
                    SpriteArray[1, 2] = sprite;
                    break;
                case "lego_1_BlockYellow2":
                    SpriteArray[0, 2] = sprite;
                    break;
                case "lego_1_BlockGreen1":
                    SpriteArray[1, 3] = sprite;
                    break;
                case "lego_1_BlockGreen2":
                    SpriteArray[0, 3] = sprite;
                    break;
                case "lego_1_BlockBlue1":
                    SpriteArray[1, 4] = sprite;
                    break;
                case "lego_1_BlockBlue2":
                    SpriteArray[0, 4] = sprite;
                    break;
                default:
                    break;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        GetParentBrick();
    }

    private void GetParentBrick()
    {
        // Walks up from the direct parent; parentBrick stays null when no ancestor has a Brick.
        for (Transform _tr = transform.parent; _tr != null; _tr = _tr.parent)
        {
            parentBrick = _tr.GetComponent<Brick>();
            if (parentBrick != null)
            {
                return;
            }
        }
    }

    internal void SetColor(Brick.COLOR color)
    {
        // Only the block named "Blcok0" uses row 0, and every other name uses row 1. The column is
        // the numeric Brick.COLOR value, and values outside 0–4 throw IndexOutOfRangeException.
        if (name.Equals("Blcok0"))
            GetComponent<SpriteRenderer>().sprite = SpriteArray[0, (int)color];
        else
            GetComponent<SpriteRenderer>().sprite = SpriteArray[1, (int)color];
    }

    internal void SetEffecColor(float efectAlpha)
    {
        // The tint stays white and only alpha changes, from 0 (hidden) to 1 (fully shown).
        efeectSprite.color = new Color(1, 1, 1, efectAlpha);
    }
}
