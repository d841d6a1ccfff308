/*
 * Runs one brick, a shape made of child Block cells chosen by brickType, which picks both an
 * occupancy map used for placement tests and a polygon collider built in Awake. After
 * instantiation, Init sets hit points and a random color. Each collision flashes the cells, plays
 * a sound and counts one hit. When hits reach zero, the brick spawns a pooled BrokenBlock at each
 * Block child, and it destroys itself when the colliding body leaves.
 */
using UnityEngine;

public class Brick : MonoBehaviour {

    /// <summary>
    /// MAX is a count used as the exclusive bound of the random pick, not a color.
    /// </summary>
    public enum COLOR {
    RED,ORANGE,YELLOW,GREEN,BLUE,MAX
    }

    /// <summary>
    /// Each value from Type1 to Type18 selects one map in GetMap and one polygon in SetCollider.
    /// BricksManager also uses the numeric value as an index into its BrickType prefab array, so
    /// that array must list prefabs in this order; MAX has neither a map nor a collider.
    /// </summary>
    public enum Type {
        Type1,
        Type2,
        Type3,
        Type4,
        Type5,
        Type6,
        Type7,
        Type8,
        Type9,
        Type10,
        Type11,
        Type12,
        Type13,
        Type14,
        Type15,
        Type16,
        Type17,
        Type18,
        MAX
    }

    public bool isMove;
    /// <summary>
    /// Remaining hits, set by Init and lowered by one per collision; the brick breaks once this is
    /// zero or less.
    /// </summary>
    public int life;
    /// <summary>
    /// Found in Awake under a child named Text; it is refreshed by Init and CheckLife.
    /// </summary>
    public NumberText text;
    private float colorValue;
    /// <summary>
    /// isEfect stays true while efectAlpha fades from 0.7 to 0 in Update.
    /// </summary>
    private bool isEfect;
    private float efectAlpha;
    /// <summary>
    /// Awake reads this to build the collider before Init runs, so it must already hold the right
    /// shape when the object is instantiated.
    /// </summary>
    public Type brickType;
    public COLOR brickColor;
    /// <summary>
    /// Each map has two rows of four columns: the first index is the row (added to y) and the
    /// second is the column (added to x), with 1 marking a filled cell. For example, Type3Map fills
    /// two cells on top and one under the left one. Every brick shares these arrays, so writing to
    /// one changes that shape for all bricks.
    /// </summary>
    static int[,] Type1Map = new int[,] {{1,1,1,1},{0,0,0,0 }};
    static int[,] Type2Map = new int[,] {{1,1,0,0 },{1,1,0,0 }};
    static int[,] Type3Map = new int[,] {{1,1,0,0 },{1,0,0,0 }};
    static int[,] Type4Map = new int[,] {{1,0,0,0 },{1,1,0,0 }};

    static int[,] Type5Map = new int[,] {{1,1,0,0 },{0,1,0,0 }};
    static int[,] Type6Map = new int[,] {{0,1,0,0 },{1,1,0,0 }};
    static int[,] Type7Map = new int[,] {{1,1,1,0 },{1,0,0,0 }};
    static int[,] Type8Map = new int[,] {{1,1,1,0 },{0,0,1,0 }};
    static int[,] Type9Map = new int[,] {{0,0,1,0 },{1,1,1,0 }};
    static int[,] Type10Map = new int[,] {{1,0,0,0 },{1,1,1,0 }};
    static int[,] Type11Map = new int[,] {{1,1,0,0 },{0,0,0,0 }};
    static int[,] Type12Map = new int[,] {{1,1,1,0 },{0,0,0,0 }};

    static int[,] Type13Map = new int[,] {{1,1,1,0 },{0,1,0,0 }};
    static int[,] Type14Map = new int[,] {{0,1,0,0 },{1,1,1,0 }};
    static int[,] Type15Map = new int[,] {{1,1,0,0 },{0,1,1,0 }};
    static int[,] Type16Map = new int[,] {{0,1,1,0 },{1,1,0,0 }};

    static int[,] Type17Map = new int[,] {{1,0,0,0 },{1,0,0,0 }};
    static int[,] Type18Map = new int[,] {{1,0,0,0 },{0,0,0,0 }};


    /// <summary>
    /// Collider outlines in the same order as the maps, each tracing the filled cells.
    /// pointCollider18 is a single square from -58 to 58, and each further cell adds 96 along its
    /// axis, so pointCollider1 runs out to x = 346 for four cells in a row.
    /// </summary>
    static Vector2[] pointCollider1 = new Vector2[]{
    new Vector2(-58f,58),new Vector2(346,58),new Vector2(346,-58),new Vector2(-58,-58)
    }; 
    static Vector2[] pointCollider2 = new Vector2[]{
    new Vector2(-58f,58),new Vector2(154,58),new Vector2(154,-154),new Vector2(-58,-154)
    };
    static Vector2[] pointCollider3 = new Vector2[]{
    new Vector2(-57.9f,58f),new Vector2(154,58),new Vector2(154,-58),new Vector2(58,-58)
    ,new Vector2(58,-154),new Vector2(-58,-154)
    };
    static Vector2[] pointCollider4 = new Vector2[]{
    new Vector2(-58f,58f),new Vector2(58,58),new Vector2(58f,-38),new Vector2(154,-38)
    ,new Vector2(154,-154),new Vector2(-58,-154)
    };
    static Vector2[] pointCollider5 = new Vector2[]{
    new Vector2(-58f,58f),new Vector2(154,58),new Vector2(154,-154),new Vector2(38,-154),
    new Vector2(38,-58),new Vector2(-58,-58)
    };
    static Vector2[] pointCollider6 = new Vector2[]{
    new Vector2(38f,58f),new Vector2(154,58),new Vector2(154,-154),new Vector2(-58,-154)
    ,new Vector2(-58,-38), new Vector2(37.9f,-37.9f)
    };
    static Vector2[] pointCollider7 = new Vector2[]{
    new Vector2(-58f,58),new Vector2(250,58),new Vector2(250,-58),new Vector2(58,-58),
    new Vector2(58,-154),new Vector2(-58,-154)
    };
    static Vector2[] pointCollider8 = new Vector2[]{
    new Vector2(-58f,58),new Vector2(250,58),new Vector2(250,-154)
    ,new Vector2(134,-154),new Vector2(134,-58),new Vector2(-58,-58)
    };
    static Vector2[] pointCollider9 = new Vector2[]{
    new Vector2(134f,58),new Vector2(250,58),new Vector2(250f,-154)
    ,new Vector2(-58,-154),new Vector2(-58,-38),new Vector2(134,-38)
    };
    static Vector2[] pointCollider10 = new Vector2[]{
    new Vector2(-58f,58f),new Vector2(58,58),new Vector2(58f,-38),new Vector2(250,-38)
    ,new Vector2(250,-154),new Vector2(-58,-154)
    };
    static Vector2[] pointCollider11 = new Vector2[]{
    new Vector2(-58f,58),new Vector2(154,58),new Vector2(154,-58),new Vector2(-58,-58)
    };
    static Vector2[] pointCollider12 = new Vector2[]{
    new Vector2(-58,58),new Vector2(250,58),new Vector2(250,-58),new Vector2(-58,-58)
    };
    static Vector2[] pointCollider13 = new Vector2[]{
    new Vector2(-58f,58),new Vector2(250f,58),new Vector2(250f,-58),new Vector2(154,-58)
    ,new Vector2(154,-154),new Vector2(38,-154),new Vector2(38.1f,-58),new Vector2(-58,-58)
    };
    static Vector2[] pointCollider14 = new Vector2[]{
    new Vector2(38f,58f),new Vector2(154,58f),new Vector2(154,-38),new Vector2(250,-38)
    ,new Vector2(250,-154),new Vector2(-58,-154),new Vector2(-58,-38),new Vector2(38,-38)
    };
    static Vector2[] pointCollider15 = new Vector2[]{
    new Vector2(-58f,58),new Vector2(154f,58f),new Vector2(154,-38),new Vector2(250,-38),
    new Vector2(250,-154),new Vector2(38,-154), new Vector2(38.1f,-58),new Vector2(-58,-58)
    };
    static Vector2[] pointCollider16 = new Vector2[]{
    new Vector2(38f,58f),new Vector2(250,58),new Vector2(250f,-58),
    new Vector2(154,-58),new Vector2(154,-154),new Vector2(-58,-154)
    ,new Vector2(-58,-38),new Vector2(38,-38)
    };
    static Vector2[] pointCollider17 = new Vector2[]{
    new Vector2(-58f,58),new Vector2(58,58),new Vector2(58,-154),new Vector2(-58f,-154)
    
    };
    static Vector2[] pointCollider18 = new Vector2[]{
    new Vector2(-58f,58),new Vector2(58,58),new Vector2(58,-58),new Vector2(-58f,-58)
    
    };
  
    
    
    
    /// <summary>
    /// This keeps a later hit on an already broken brick from spawning the pieces twice.
    /// </summary>
    private bool isDestroy;

    /// <summary>
    /// Awake runs at instantiation, before BricksManager calls Init, so text exists for Init and
    /// the collider exists for later overlap tests.
    /// </summary>
    private void Awake() 
    {
        text = transform.gameObject.transform.FindChild("Text").GetComponent<NumberText>();
        colorValue = 0.0f;

        SetCollider();
    }

    private void SetCollider() {
        // ChechkOverLap tests whatever Collider2D GetComponent returns first, so any other
        // collider on the prefab would be the one tested.
        PolygonCollider2D col = gameObject.AddComponent<PolygonCollider2D>();
        
        // For MAX, no case matches and the added collider keeps its default points.
        switch (brickType) {
            case Type.Type1:
                col.points = pointCollider1;
                break;
            case Type.Type2:
                col.points = pointCollider2;
                break;
            case Type.Type3:
                col.points = pointCollider3;
                break;
            case Type.Type4:
                col.points = pointCollider4;
                break;
            case Type.Type5:
                col.points = pointCollider5;
                break;
            case Type.Type6:
                col.points = pointCollider6;
                break;
            case Type.Type7:
                col.points = pointCollider7;
                break;
            case Type.Type8:
                col.points = pointCollider8;
                break;
            case Type.Type9:
                col.points = pointCollider9;
                break;
            case Type.Type10:
                col.points = pointCollider10;
                break;
            case Type.Type11:
                col.points = pointCollider11;
                break;
            case Type.Type12:
                col.points = pointCollider12;
                break;
            case Type.Type13:
                col.points = pointCollider13;
                break;
            case Type.Type14:
                col.points = pointCollider14;
                break;
            case Type.Type15:
                col.points = pointCollider15;
                break;
            case Type.Type16:
                col.points = pointCollider16;
                break;
            case Type.Type17:
                col.points = pointCollider17;
                break;
            case Type.Type18:
                col.points = pointCollider18;
                break;
        }
    }

    internal int[,] GetMap() {
        return GetMap(brickType);
    }

    /// <summary>
    /// Returns the shared array for a type, or null for MAX.
    /// </summary>
    internal static int[,] GetMap(Type type) {

        switch (type) {
            case Type.Type1:
                return Type1Map;
            case Type.Type2:
                return Type2Map;
            case Type.Type3:
                return Type3Map;
            case Type.Type4:
                return Type4Map;
            case Type.Type5:
                return Type5Map;
            case Type.Type6:
                return Type6Map;
            case Type.Type7:
                return Type7Map;
            case Type.Type8:
                return Type8Map;
            case Type.Type9:
                return Type9Map;
            case Type.Type10:
                return Type10Map;
            case Type.Type11:
                return Type11Map;
            case Type.Type12:
                return Type12Map;
            case Type.Type13:
                return Type13Map;
            case Type.Type14:
                return Type14Map;
            case Type.Type15:
                return Type15Map;
            case Type.Type16:
                return Type16Map;
            case Type.Type17:
                return Type17Map;
            case Type.Type18:
                return Type18Map;
        }
        return null;
    }

    /// <summary>
    /// The level number becomes the hit count, so level 0 leaves life at 0 and the first hit (life
    /// -1) already breaks the brick.
    /// </summary>
    public void Init(int _life) {
        life = _life;
        SetRandomColor();
        text.Set(life);
    }

    private void SetRandomColor() {
        // Integer Random.Range excludes its upper bound, so i runs from 0 to 4 and always names a
        // real color.
        int i = Random.Range(0, (int)COLOR.MAX);
        SetColor((COLOR)i);
    }

    /// <summary>
    /// The color is kept for BrokenBlock.StartBrake and is passed to every direct child that has a
    /// Block component.
    /// </summary>
    private void SetColor(COLOR color) {
        brickColor = color;
        foreach (Transform obj in transform) {
            Block block = obj.GetComponent<Block>();
            if (block != null) {
                block.SetColor(color);
            }
        }

    }

    /// <summary>
    /// The number is refreshed only while hits remain; at zero or below, the old number stays until
    /// the brick is destroyed.
    /// </summary>
    public void CheckLife() {
        life--;
        if (life > 0) {
            text.Set(life);
            
        }
    }

    /// <summary>
    /// A false argument changes nothing, so the call on contact exit leaves a running fade alone.
    /// </summary>
    private void SetEffec(bool b) {
        if (b) {
            isEfect = true;
            efectAlpha = 0.7f;
        }
    }

    /// <summary>
    /// The flash fades at 2 per second, so from 0.7 it reaches 0 after 0.35 s. It is clamped and
    /// sent once more on that last frame, leaving each Block at zero.
    /// </summary>
    private void Update() {
        if (isEfect) {
            efectAlpha -= Time.deltaTime * 2;

            if (efectAlpha <= 0) {
                efectAlpha = 0;
                isEfect = false;
            }

            foreach (Transform obj in transform) {
                Block block = obj.GetComponent<Block>();
                if (block != null) {
                    block.SetEffecColor(efectAlpha);
                }
            }
        }

    }

    /// <summary>
    /// BricksManager.CheckGameOver uses this; a disabled collider never counts as covering the
    /// point.
    /// </summary>
    internal bool ChechkOverLap(Vector2 v2) {
        Collider2D col = GetComponent<Collider2D>();
        if (col.enabled) {
            return col.OverlapPoint(v2);
        } else {
            return false;
        }
    }

    /// <summary>
    /// Every contact counts a hit, even after life is at zero, so life keeps falling; isDestroy
    /// lets the break run only once.
    /// </summary>
    public void OnCollisionEnter2D(Collision2D collision) {
        SetEffec(true);
        CheckLife();

        SoundManager.PlaySound(SoundManager.SOUND_TYPE.ball);

        if (life <= 0) {
            if (isDestroy) {
                return;
            }
            isDestroy = true;

            // One piece and one score point are produced per Block child, so a four-cell brick
            // yields four of each; the pieces take the other body's velocity.
            foreach (Transform obj in transform) {
                if (obj.GetComponent<Block>()) {
                    SingleTon<GameStateManager>.instance.AddScore();
                    var v = GetBorkenBlock();
                    v.transform.position = obj.position;
                    v.GetComponent<BrokenBlock>().StartBrake(brickColor, collision.rigidbody.velocity);
                }
            }
        }
    }

    /// <summary>
    /// The pool hands back its last child, or a copy when only one is left. Reparenting takes the
    /// piece out of the pool and keeps it alive after this brick is destroyed.
    /// </summary>
    private GameObject GetBorkenBlock() {
        GameObject go = SingleTon<BrokenBlockPool>.instance.GetBrokenBlock();
        go.transform.SetParent(transform.parent);
        return go;
    }

    /// <summary>
    /// The brick is removed only after the body separates, once the pieces were spawned on entry.
    /// </summary>
    public void OnCollisionExit2D(Collision2D collision) {
        SetEffec(false);
        if (life <= 0) {
            SoundManager.PlaySound(SoundManager.SOUND_TYPE.block);
            Destroy(gameObject);
        }
    }
}
