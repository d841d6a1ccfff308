/*
 * Animates one pooled set of broken pieces. StartBrake gives each child a sprite for the brick's
 * color, releases its Rigidbody2D and pushes it. FixedUpdate fades the pieces over destroyTime and
 * then hands the object back to BrokenBlockPool, where Reset restores the pieces for reuse.
 */
using UnityEngine;

public class BrokenBlock : MonoBehaviour
{
    /// <summary>
    /// Keeps the static sprite loading to a single run, whether it is first reached from
    /// BricksManager.Start or from an Awake.
    /// </summary>
    static bool inited = false;
    public AudioClip breakClip;
    private Rigidbody2D[] rigidbody2Ds;
    private Transform[] transforms;
    private Vector2 force = new Vector2(4000, 8000);
    private float destroyTime = 3;

    static Sprite[] spriteRed1, spriteOrange1, spriteYellow1, spriteGreen1, spriteBlue1, spriteRed2, spriteOrange2, spriteYellow2, spriteGreen2, spriteBlue2;

    /// <summary>
    /// These rest positions form a four-by-four grid with a step of 0.24. Reset indexes it by child
    /// order, so the prefab may have at most sixteen children.
    /// </summary>
    private static Vector2[] PicesPosition = new Vector2[] {
            new Vector2(-0.36f , 0.36f),
            new Vector2(-0.12f , 0.36f),
            new Vector2(0.12f  ,0.36f),
            new Vector2(0.36f  ,0.36f),
            new Vector2(-0.36f ,0.12f),
            new Vector2(-0.12f ,0.12f),
            new Vector2(0.12f  ,0.12f),
            new Vector2(0.36f  ,0.12f),
            new Vector2(-0.36f ,-0.12f),
            new Vector2(-0.12f ,-0.12f),
            new Vector2(0.12f ,-0.12f),
            new Vector2(0.36f ,-0.12f),
            new Vector2(-0.36f ,-0.36f),
            new Vector2(-0.12f ,-0.36f),
            new Vector2(0.12f  ,-0.36f),
            new Vector2(0.36f ,-0.36f),
        };

    private void Awake() {
        rigidbody2Ds = GetComponentsInChildren<Rigidbody2D>();
        Init();
    }

    internal static void Init() {
        if (inited) {
            return;
        }

        inited = true;

        spriteRed1 = Resources.LoadAll<Sprite>("Block_R1");
        spriteOrange1 = Resources.LoadAll<Sprite>("Block_O1");
        spriteYellow1 = Resources.LoadAll<Sprite>("Block_Y1");
        spriteGreen1 = Resources.LoadAll<Sprite>("Block_G1");
        spriteBlue1 = Resources.LoadAll<Sprite>("Block_B1");

        spriteRed2 = Resources.LoadAll<Sprite>("Block_R2");
        spriteOrange2 = Resources.LoadAll<Sprite>("Block_O2");
        spriteYellow2 = Resources.LoadAll<Sprite>("Block_Y2");
        spriteGreen2 = Resources.LoadAll<Sprite>("Block_G2");
        spriteBlue2 = Resources.LoadAll<Sprite>("Block_B2");
    }

    bool enable = false;
    float startTime;

    /// <summary>
    /// Only the first sprite sets are used; pieces and sprites pair by index and stop at the
    /// shorter list.
    /// </summary>
    public void StartBrake(Brick.COLOR color, Vector2 vector2) {
        enable = true;
        Sprite[] sprites = null;
        switch (color) {
            case Brick.COLOR.RED:
                sprites = spriteRed1;
                break;
            case Brick.COLOR.ORANGE:
                sprites = spriteOrange1;
                break;
            case Brick.COLOR.YELLOW:
                sprites = spriteYellow1;
                break;
            case Brick.COLOR.GREEN:
                sprites = spriteGreen1;
                break;
            case Brick.COLOR.BLUE:
                sprites = spriteBlue1;
                break;
        }

        for (int i = 0; i < transform.childCount && i < sprites.Length; i++) {
            Transform trans = transform.GetChild(i);
            trans.GetComponent<SpriteRenderer>().sprite = sprites[i];
            Rigidbody2D rigid = trans.GetComponent<Rigidbody2D>();
            rigid.isKinematic = false;
            // The x push grows with the piece's offset from the centre, while y is 8000 + 2000; a
            // piece at x -0.36 gets (-1440, 10000). The hit velocity times 15 and a random ±2000
            // per axis are then added.
            Vector2 vec = new Vector2(rigid.transform.localPosition.x * force.x, force.y + (force.y / 4));
            rigid.AddForce(vec + (vector2 * 15) + GetRandomVector());
            startTime = Time.time;
        }
    }

    private Vector2 GetRandomVector() {
        return new Vector2(Random.Range(-2000f, 2000f), Random.Range(-2000f, 2000f));
    }

    private void SetSprite(Brick.COLOR color) {

    }
    
    /// <summary>
    /// Alpha falls linearly from 1 to 0 over destroyTime, so at 1.5 s it is 0.5.
    /// </summary>
    private void FixedUpdate() {
        if (enable) {
            float elapsed = Time.time - startTime;
            float alpha = 1 - (elapsed / destroyTime);


            if (alpha <= 0f) {
                // Moving the object back under the pool makes it available to GetBrokenBlock
                // again.
                transform.SetParent(SingleTon<BrokenBlockPool>.instance.transform);
                transform.position = SingleTon<BrokenBlockPool>.instance.transform.position;
                Reset();
                enable = false;
            } else {
                foreach (Transform obj in transform) {
                    SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
                    Color col = sprite.color;
                    col.a = alpha;
                    sprite.color = col;
                }
            }
        }
    }

    /// <summary>
    /// Restores what StartBrake expects: opaque sprites, kinematic bodies at rest and each child at
    /// PicesPosition[i].
    /// </summary>
    private void Reset() {
        for (int i = 0; i < transform.childCount; i++) {
            Transform trans = transform.GetChild(i);
            SpriteRenderer sprite = trans.GetComponent<SpriteRenderer>();
            Color col = sprite.color;
            col.a = 1;
            sprite.color = col;
            Rigidbody2D rigid = trans.GetComponent<Rigidbody2D>();
            rigid.isKinematic = true;
            rigid.velocity = Vector2.zero;
            trans.localPosition = PicesPosition[i];
        }

    }
}
