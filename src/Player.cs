/*
 * Controls the player on the crate grid through GameGUI callbacks wired in Start. Respawn scatters
 * random crate stacks, creates the player's Move on first use, and places the player on top of the
 * tallest stack. Left and Right go through Moving, which walks or pushes one crate. Up, UpLeft and
 * UpRight jump, and their end-of-move callbacks can chain a horizontal step. The handlers ignore
 * input while IsDead is set or Time.timeScale is 0.
 */
using System;
using UnityEngine;

public class Player : MonoBehaviour
{
    public GameGUI Gui;

    public Animator _animator;

    public GameObject Game;

    public Move Move;

    public bool IsDead;

    public int Score;

    /// <summary>
    /// A horizontal direction pressed during an upward jump; Up's end callback replays it, and
    /// Moving's callback clears it.
    /// </summary>
    public MoveDirection MoveAfter;

    public SpriteButton LeftSpriteButton;

    public SpriteButton RightSpriteButton;

    public MoveDirection CurrentLook = MoveDirection.Right;

    /// <summary>
    /// Starts true, so no landing sound plays before the first fall; Update clears it while
    /// falling.
    /// </summary>
    private bool _isFall = true;

    private void Awake()
    {
        this._animator = base.GetComponent<Animator>();
    }

    private void Start()
    {
        this.Gui = Camera.main.GetComponent<GameGUI>();
        this.Gui.OnClickLeft = this.Left;
        this.Gui.OnClickRight = this.Right;
        this.Gui.OnClickUp = this.Up;
        this.Gui.OnClickUpLeft = this.UpLeft;
        this.Gui.OnClickUpRight = this.UpRight;
    }

    public Matrix Respawn()
    {
        this.IsDead = false;
        this._animator.Play("Idle");
        this.Game = GameObject.Find("Game");
        GameObject prefab = Resources.Load<GameObject>("box");
        Matrix result = new Matrix(0, 0);
        // Each of the 12 columns gets a stack with even odds. The inner bound is re-rolled on each
        // pass, so heights 1, 2 and 3 come out with chances 1/3, 4/9 and 2/9.
        for (int i = 0; i < 12; i++)
        {
            if (System.Convert.ToBoolean(UnityEngine.Random.Range(0, 2)))
            {
                for (int j = 0; j < UnityEngine.Random.Range(1, 4); j++)
                {
                    // result becomes the cell just above the highest crate so far, and ties keep
                    // the earlier column. Heights of 2 in column 2 and 3 in columns 5 and 7 give
                    // (5, 3); with no crates it stays (0, 0).
                    if (j >= result.y)
                    {
                        result = new Matrix(i, j + 1);
                    }
                    this.SpawnCube(new Matrix(i, j), prefab);
                }
            }
        }
        // The Move and its handlers are created once; later respawns reuse them.
        if (this.Move == null)
        {
            this.Move = base.gameObject.AddComponent<Move>();
            this.Move.OnFall = new EventHandler(this.OnFall);
            this.Move.OnStartFall = new EventHandler(this.OnStartFall);
            this.Move.StartGravity();
        }
        this.Move.Moving = MoveDirection.None;
        this.Move.CurrentPosition = result;
        base.transform.position = this.Move.CurrentPosition.ToVector2();
        return result;
    }

    private void OnStartFall(object sender, EventArgs eventArgs)
    {
        if (this.IsDead || Time.timeScale == 0f)
        {
            return;
        }
        this._animator.Play("Jump_" + this.CurrentLook);
    }

    private void OnFall(object sender, EventArgs eventArgs)
    {
        if (this.IsDead || Time.timeScale == 0f)
        {
            return;
        }
        if (this.Move.Moving == MoveDirection.None)
        {
            this._animator.Play("Idle");
        }
    }

    private void SpawnCube(Matrix pos, GameObject prefab)
    {
        GameObject cube = (GameObject)UnityEngine.Object.Instantiate(prefab, pos.ToVector2(), default(Quaternion));
        cube.transform.parent = this.Game.transform;
        // Box goes on before Move because AddComponent runs Move.Awake at once, and Awake looks up
        // the Box that ties its moves to the grid.
        Box box = cube.AddComponent<Box>();
        box.Move = cube.AddComponent<Move>();
        box.SpawnPos = pos.x;
        box.IsFall = true;
        box.Move.CurrentPosition = pos;
        box.Player = this;
        Boxes.SetPosition(pos, box);
        box.Move.StartGravity();
    }

    private void Right(object sender, EventArgs eventArgs)
    {
        if (this.IsDead || Time.timeScale == 0f)
        {
            return;
        }
        this.Moving(MoveDirection.Right);
    }

    private void Left(object sender, EventArgs eventArgs)
    {
        if (this.IsDead || Time.timeScale == 0f)
        {
            return;
        }
        this.Moving(MoveDirection.Left);
    }

    private void Moving(MoveDirection direction)
    {
        if (this.IsDead || Time.timeScale == 0f)
        {
            return;
        }
        switch (direction)
        {
            case MoveDirection.UpLeft:
                this.CurrentLook = MoveDirection.Left;
                break;
            case MoveDirection.UpRight:
                this.CurrentLook = MoveDirection.Right;
                break;
            default:
                this.CurrentLook = direction;
                break;
        }
        // boxBody is the crate in the cell the body would enter; boxHead, found from the cell
        // above the player, is the one the head would enter.
        Box boxBody = Boxes.GetBox(this.Move.GetPosition(direction));
        // A press during an upward jump is only queued, since the check below returns while a move
        // is under way.
        if (this.Move.Moving == MoveDirection.Up)
        {
            this.CurrentLook = direction;
            this.MoveAfter = direction;
        }
        if (this.Move.Moving != MoveDirection.None)
        {
            return;
        }
        Box boxHead = Boxes.GetBox(this.Move.GetPosition(this.Move.GetPosition(MoveDirection.Up), direction));
        if (this.CheckMoving(direction, boxBody, boxHead))
        {
            this.Move.StartMove(direction, delegate
            {
                this.MoveAfter = MoveDirection.None;
            });

            if (boxBody != null || boxHead != null)
            {
                // Original plays a push sound on every step; Fast plays the slow clip only when
                // the source is idle, so rapid steps don't overlap.
                if (Global.Ver == RestartVer.Original)
                {
                    this.Gui.audio.PlayOneShot(this.Gui.SoundPushCrate);
                }
                else
                {
                    if (!this.Gui.audio.isPlaying)
                    {
                        this.Gui.audio.clip = this.Gui.SoundPushCrate_Slow;
                        this.Gui.audio.Play();
                    }
                }
                // Restarted only when another state is playing, so held repeat buttons don't reset
                // it every frame.
                if (!this.AnimationNameEquals("Push_" + direction))
                {
                    this._animator.Play("Push_" + direction);
                }
                // When both a body crate and a head crate are present, neither one is pushed.
                if (boxBody != null && boxHead == null)
                {
                    boxBody.Move.StartMove(direction);
                    boxBody.IsFall = false;
                }
                if (boxHead != null && boxBody == null)
                {
                    boxHead.Move.StartMove(direction);
                    boxHead.IsFall = false;
                }
            }
            else if (!this.AnimationNameEquals("Walk_" + direction))
            {
                this._animator.Play("Walk_" + direction);
            }
        }
    }

    private bool AnimationNameEquals(string animationName)
    {
        return this._animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base." + animationName);
    }

    /// <summary>
    /// Both the body row and the head row must pass. A row passes if its cell in that direction is
    /// free, or holds a crate that can move that way with a free cell above it. For a diagonal, the
    /// body crate must also have IsFall false. Right from (3, 0) with a lone crate at (4, 0) passes
    /// when (5, 0) and (4, 1) are empty.
    /// </summary>
    private bool CheckMoving(MoveDirection direction, Box boxBody, Box boxHead)
    {
        Matrix position = this.Move.GetPosition(MoveDirection.Up);
        return (this.Move.IsCanNextMove(direction) || (boxBody != null && boxBody.Move.IsCanNextMove(direction) && boxBody.Move.IsCanNextMove(MoveDirection.Up) && (((direction == MoveDirection.UpLeft || direction == MoveDirection.UpRight) && !boxBody.IsFall) || (direction != MoveDirection.UpLeft && direction != MoveDirection.UpRight)))) && (this.Move.IsCanNextMove(position, direction) || (boxHead != null && boxHead.Move.IsCanNextMove(direction) && boxHead.Move.IsCanNextMove(MoveDirection.Up)));
    }

    private void Up(object sender, EventArgs eventArgs)
    {
        if (this.IsDead || Time.timeScale == 0f)
        {
            return;
        }
        bool hasHeadroom = true;
        // When the cell two rows up is taken, the jump may still go ahead if the crate registered
        // there is far enough above the head.
        if (!this.Move.IsCanNextMove(this.Move.GetPosition(MoveDirection.Up), MoveDirection.Up))
        {
            Matrix position = this.Move.GetPosition(this.Move.GetPosition(MoveDirection.Up), MoveDirection.Up);
            // A cell outside the grid also fails the check; it holds no crate, so box is null
            // and the jump is decided as under a free cell.
            Box box = Boxes.GetBox(position);
            if (box != null)
            {
                float crateBottom = box.transform.position.y;
                // Head-top is two grid steps above the player. With the player at 0, a crate at
                // 0.48 leaves a gap of 0.16 and allows the jump; a crate at 0.35 leaves 0.03 and
                // blocks it.
                float headTop = base.transform.position.y + 0.32f;
                if (crateBottom - headTop < 0.063999996f)
                {
                    hasHeadroom = false;
                }
            }
        }
        if (this.Move.IsCanNextMove(MoveDirection.Up) && hasHeadroom && this.Move.Moving == MoveDirection.None)
        {
            this._animator.Play("Jump_" + this.CurrentLook);
            this.Gui.audio.PlayOneShot(this.Gui.SoundUp);
            // After the rise, a queued Left or Right is replayed. EndMove has already reset
            // Moving, so that step is not refused.
            this.Move.StartMove(MoveDirection.Up, delegate
            {
                if (this.MoveAfter == MoveDirection.Right)
                {
                    this.Right(this, EventArgs.Empty);
                }
                if (this.MoveAfter == MoveDirection.Left)
                {
                    this.Left(this, EventArgs.Empty);
                }
            });
        }
    }

    private void UpRight(object sender, EventArgs e)
    {
        if (this.IsDead || Time.timeScale == 0f)
        {
            return;
        }
        Box boxBody = Boxes.GetBox(this.Move.GetPosition(MoveDirection.UpRight));
        Box boxHead = Boxes.GetBox(this.Move.GetPosition(this.Move.GetPosition(MoveDirection.Up), MoveDirection.UpRight));
        // Both the diagonal and the plain Right checks must pass, using the crates found on the
        // diagonal.
        if (this.Move.Moving == MoveDirection.None && this.CheckMoving(MoveDirection.UpRight, boxBody, boxHead) && this.CheckMoving(MoveDirection.Right, boxBody, boxHead))
        {
            this.CurrentLook = MoveDirection.Right;
            this._animator.Play("Jump_" + this.CurrentLook);
            this.Gui.audio.PlayOneShot(this.Gui.SoundUp);
            this.Move.StartMove(MoveDirection.UpRight, delegate
            {
                // After landing, the player takes one more step right if the cell below and to the
                // right of the landing cell is taken or off the grid.
                if (!this.Move.IsCanNextMove(this.Move.GetPosition(MoveDirection.Down), MoveDirection.Right))
                {
                    this.Right(this, EventArgs.Empty);
                }
            });
        }
    }

    private void UpLeft(object sender, EventArgs e)
    {
        if (this.IsDead || Time.timeScale == 0f)
        {
            return;
        }
        Box boxBody = Boxes.GetBox(this.Move.GetPosition(MoveDirection.UpLeft));
        Box boxHead = Boxes.GetBox(this.Move.GetPosition(this.Move.GetPosition(MoveDirection.Up), MoveDirection.UpLeft));
        if (this.Move.Moving == MoveDirection.None && this.CheckMoving(MoveDirection.UpLeft, boxBody, boxHead) && this.CheckMoving(MoveDirection.Left, boxBody, boxHead))
        {
            this.CurrentLook = MoveDirection.Left;
            this._animator.Play("Jump_" + this.CurrentLook);
            this.Gui.audio.PlayOneShot(this.Gui.SoundUp);
            this.Move.StartMove(MoveDirection.UpLeft, delegate
            {
                if (!this.Move.IsCanNextMove(this.Move.GetPosition(MoveDirection.Down), MoveDirection.Left))
                {
                    this.Left(this, EventArgs.Empty);
                }
            });
        }
    }

    private void Update()
    {
        // Plays the landing sound once when the player comes to rest after a fall.
        if (!this.Move.IsCanNextMove(MoveDirection.Down) && !this._isFall && this.Move.Moving == MoveDirection.None)
        {
            this._isFall = true;
            this.Gui.audio.PlayOneShot(this.Gui.SoundDown);
        }
        if (this.Move.Moving == MoveDirection.Down && this._isFall)
        {
            this._isFall = false;
        }
    }
}
