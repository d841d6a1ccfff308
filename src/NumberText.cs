/*
 * Shows a number of up to three digits through three child sprite renderers, one per digit, each
 * taking its sprite from spriteNum.
 */
using UnityEngine;

public class NumberText : MonoBehaviour
{

    public Sprite[] spriteNum;

    private SpriteRenderer num1;
    private SpriteRenderer num2;
    private SpriteRenderer num3;

    void Awake()
    {
        num1 = this.gameObject.transform.FindChild("Num1").GetComponent<SpriteRenderer>();
        num2 = this.gameObject.transform.FindChild("Num2").GetComponent<SpriteRenderer>();
        num3 = this.gameObject.transform.FindChild("Num3").GetComponent<SpriteRenderer>();
    }

    void Update()
    {

    }

    internal void Set(int life)
    {
        // Caps at 999 and shows leading zeros: 57 shows 0, 5, 7 and 1234 shows 9, 9, 9. spriteNum
        // must hold the digits 0–9 in order.
        life = Mathf.Min(life, 999);
        int _d1 = (life / 100) % 10;
        int _d2 = (life / 10) % 10;
        int _d3 = life % 10;
        num1.sprite = spriteNum[_d1];
        num2.sprite = spriteNum[_d2];
        num3.sprite = spriteNum[_d3];
    }
}
