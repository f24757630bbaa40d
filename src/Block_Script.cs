/*
 * Holds a brick's type, sprite and remaining hits. Start gives each type its sprite and sets lives
 * for bronze, silver and gold. HitMe demotes gold to silver to bronze to a plain brick of random
 * colour, one life per hit, and leaves every other type unchanged.
 */
using UnityEngine;

public class Block_Script : MonoBehaviour
{
    public enum TypeBrick
    {
        empty,
        blue,
        green,
        yellow,
        red,
        white,
        purple,
        silver,
        bronze,
        gold,
        block,
        other
    }

    /// <summary>
    /// Remaining hits; Start overwrites this value for bronze, silver and gold only.
    /// </summary>
    public int liveCount;
    public Sprite blue;
    public Sprite green;
    public Sprite white;
    public Sprite red;
    public Sprite purple;
    public Sprite yellow;
    public Sprite silver;
    public Sprite bronze;
    public Sprite gold;
    public Sprite block;
    /// <summary>
    /// Static, so one value is shared by every brick; this class never changes it.
    /// </summary>
    public static int CountBricks;

    public TypeBrick CurrentType;
    // Use this for initialization
    void Start()
    {
        // empty and other keep the sprite already on the child renderer, and every type except
        // bronze, silver and gold keeps the liveCount set in the inspector.
        switch (CurrentType)
        {
            case TypeBrick.block:
                GetComponentInChildren<SpriteRenderer>().sprite = block;
                break;
            case TypeBrick.bronze:
                GetComponentInChildren<SpriteRenderer>().sprite = bronze;
                liveCount = 1;
                break;
            case TypeBrick.silver:
                GetComponentInChildren<SpriteRenderer>().sprite = silver;
                liveCount = 2;
                break;
            case TypeBrick.gold:
                GetComponentInChildren<SpriteRenderer>().sprite = gold;
                liveCount = 3; 
                break;
            case TypeBrick.blue:
                GetComponentInChildren<SpriteRenderer>().sprite = blue;
                break;
            case TypeBrick.green:
                GetComponentInChildren<SpriteRenderer>().sprite = green;
                break;
            case TypeBrick.white:
                GetComponentInChildren<SpriteRenderer>().sprite = white;
                break;
            case TypeBrick.purple:
                GetComponentInChildren<SpriteRenderer>().sprite = purple;
                break;
            case TypeBrick.red:
                GetComponentInChildren<SpriteRenderer>().sprite = red;
                break;
            case TypeBrick.yellow:
                GetComponentInChildren<SpriteRenderer>().sprite = yellow;
                break;
        }
        
    }

    public void HitMe()
    {
        // Each case drops one grade and one life: a gold brick starting with 3 goes to silver (2),
        // then bronze (1), then other (0) with a random colour.
        switch (CurrentType)
        {
            case TypeBrick.bronze:
                GetComponentInChildren<SpriteRenderer>().sprite = RandomColor();
                CurrentType = TypeBrick.other;
                liveCount--;
                break;
            case TypeBrick.silver:
                GetComponentInChildren<SpriteRenderer>().sprite = bronze;
                CurrentType = TypeBrick.bronze;
                liveCount--;
                break;
            case TypeBrick.gold:
                GetComponentInChildren<SpriteRenderer>().sprite = silver;
                CurrentType = TypeBrick.silver; 
                liveCount--;
                break;
        }
    }

    public Sprite RandomColor()
    {
        // The integer overload excludes the maximum, so count runs from 0 to 5, and each value
        // picks one of six colours.
        int count = Random.RandomRange(0, 6);
        if (count == 0)
            return blue;
        if (count == 1)
            return green;
        if (count == 2)
            return red;
        if (count == 3)
            return yellow;
        if (count == 4)
            return white;
        if (count == 5)
            return purple;
        return white;
    }
}
