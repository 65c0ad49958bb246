/*
 * Runs the overhead hook that carries one crate per pass across the top of the board and drops it
 * into a chosen column. Start collects the two HookPoint positions and schedules _startMatch
 * through a BWTimer, which Update ticks every frame. _startMatch places the hook at a random end,
 * spawns a crate under it, picks a column with room and reserves it, then sets Move. MoveHook
 * slides the hook to the far point, calls FreeBox once the crate reaches its column, and at the
 * far end calls EndMatch, which schedules the next pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Hook : MonoBehaviour
{
    public Animator _animator;

    public float StartTime = 3f;

    /// <summary>
    /// Filled in Start from the HookPoint-tagged objects; TeleportToStartPoint uses the first and
    /// last entries as the two ends of the track.
    /// </summary>
    public Vector2[] HookPoints = new Vector2[2];

    /// <summary>
    /// Guards FreeBox so the crate is dropped once per pass; _startMatch resets it.
    /// </summary>
    public bool IsFreeBox;

    public bool Move;

    public MoveDirection Direction;

    public Vector2 CratePoint;

    public Vector2 StartPoint;

    public Vector2 EndPoint;

    /// <summary>
    /// Column and row 6 of the carried crate; the column times Global.Step is the world x at which
    /// the crate is released.
    /// </summary>
    public Matrix FreeBoxPos;

    public GameObject InstantiateBox;

    public GameObject BoxPrefab;

    public Box BoxScript;

    public Move MoveScript;

    public Player Player;

    public List<int> AllColumns;

    private BWTimer _bwTimerInvoke;

    private void Start()
    {
        this.Player = GameObject.Find("Player").GetComponent<Player>();
        GameObject[] hookPoints = GameObject.FindGameObjectsWithTag("HookPoint");
        for (int i = 0; i <= hookPoints.Length - 1; i++)
        {
            this.HookPoints[i] = hookPoints[i].transform.position;
        }
        this.CratePoint = base.transform.Find("CratePoint").localPosition;
        this.BoxPrefab = Resources.Load<GameObject>("box");
        this._animator = base.GetComponent<Animator>();
        this.StartMatch(this.StartTime);
    }

    public void TeleportToStartPoint()
    {
        this.Move = false;
        // Random.Range with int bounds excludes the upper one, so startIndex is 0 or 1 and
        // EndPoint is the other of the two points.
        int startIndex = UnityEngine.Random.Range(0, 2);
        this.StartPoint = this.HookPoints[startIndex];
        this.EndPoint = this.HookPoints[this.HookPoints.Length - 1 - startIndex];
        this.Direction = ((this.StartPoint.x > this.EndPoint.x) ? MoveDirection.Left : MoveDirection.Right);
        base.transform.position = this.StartPoint;
    }

    public void StartMatch(float seconds)
    {
        if (Global.Ver == RestartVer.Fast)
        {
            // Fast divides every delay by 6.75, so the 3 s wait after a pass becomes about 0.44 s,
            // and plays hook animations 4.5 times faster.
            this._bwTimerInvoke = new BWTimer(_startMatch, seconds / 6.75f);
            this._animator.speed = Global.ANIMATIONSPEED_FAST;
        }
        else
        {
            this._bwTimerInvoke = new BWTimer(_startMatch, seconds);
            this._animator.speed = Global.ANIMATIONSPEED_ORIGINAL;
        }
    }

    public void _startMatch()
    {
        this.TeleportToStartPoint();
        // The crate is spawned at the origin and then parented to the hook, so it rides along at
        // CratePoint until FreeBox detaches it.
        this.InstantiateBox = (GameObject)UnityEngine.Object.Instantiate(this.BoxPrefab, default(Vector2), default(Quaternion));
        this.InstantiateBox.transform.parent = base.transform;
        this.InstantiateBox.transform.localPosition = this.CratePoint;
        int randomFree = UnityEngine.Random.Range(0, 12);
        this.AllColumns = new List<int>();
        // A column counts as open when it is empty (topRow stays 0) or holds at most four crates
        // (topRow is the stack height minus one and stays below 4).
        for (int i = 0; i < Boxes.Matrix.GetLength(0); i++)
        {
            int topRow = -1;
            for (int j = 0; j < Boxes.Matrix.GetLength(1); j++)
            {
                if (Boxes.Matrix[i, j] == null && j == 0 || Boxes.Matrix[i, j] != null)
                {
                    topRow++;
                }
            }
            if (topRow < 4 && topRow != -1)
            {
                this.AllColumns.Add(i);
            }
        }
        // Picks one of the open columns at random; if none is open, any of columns 0 to 11 may be
        // picked.
        randomFree = ((this.AllColumns.Count != 0) ? this.AllColumns[UnityEngine.Random.Range(0, this.AllColumns.Count)] : UnityEngine.Random.Range(0, 12));
        // If another crate already aims at that column, picks again among open columns not in
        // FreeBoxes: open {2, 5} with FreeBoxes {5} gives 2. With no such column, any of 0 to 11
        // may be picked.
        if (Boxes.FreeBoxes.Exists(n => n == randomFree))
        {
            List<int> unaimedColumns = this.AllColumns.Except(Boxes.FreeBoxes).ToList();
            randomFree = ((unaimedColumns.Count != 0) ? unaimedColumns[UnityEngine.Random.Range(0, unaimedColumns.Count)] : UnityEngine.Random.Range(0, 12));
        }
        this.FreeBoxPos = new Matrix(randomFree, 6);
        // Recorded so later passes steer away from this column.
        Boxes.FreeBoxes.Add(randomFree);
        // Box is added before Move because AddComponent runs Move.Awake at once, and Awake looks
        // up the Box; without it, the crate's moves would not update the Boxes grid.
        this.BoxScript = this.InstantiateBox.AddComponent<Box>();
        this.BoxScript.SpawnPos = randomFree;
        this.MoveScript = this.InstantiateBox.AddComponent<Move>();
        this.BoxScript.Move = this.MoveScript;
        this.BoxScript.Player = this.Player;
        this.MoveScript.CurrentPosition = this.FreeBoxPos;
        // Registers the crate at once, so IsCanNextMove already treats its cell as taken while the
        // crate hangs on the hook.
        Boxes.SetPosition(this.FreeBoxPos, this.BoxScript);
        this.Move = true;
        this.IsFreeBox = false;
    }

    private void EndMatch()
    {
        this.Move = false;
        if (Global.Ver == RestartVer.Original)
        {
            // Original waits 1 s before the next pass; Fast passes 3 s, which StartMatch cuts to
            // about 0.44 s.
            this.StartMatch(1f);
        }
        else
        {
            this.StartMatch(3f);
        }
    }

    private void FreeBox()
    {
        this.IsFreeBox = true;
        this._animator.Play("FreeBox");
        // Snaps the crate to its column's world x (column 5 gives 0.8) and keeps its height. It is
        // then reparented to the game root so it stops following the hook before gravity starts.
        this.InstantiateBox.transform.position = new Vector2(this.FreeBoxPos.x * Global.Step, this.InstantiateBox.transform.position.y);
        this.InstantiateBox.transform.parent = this.Player.Game.transform;
        this.MoveScript.StartGravity();
    }

    private void MoveHook()
    {
        if (!this.Move)
        {
            return;
        }
        if (Global.Ver == RestartVer.Original)
        {
            // Original moves 2.5 units per second of deltaTime, but only on every tenth frame
            // through FreezeMove; Fast moves every frame at 1.5 times that speed.
            base.transform.position = Vector2.MoveTowards(base.transform.position, this.EndPoint, Time.deltaTime * Global.StepHookSpeed);
        }
        else
        {
            base.transform.position = Vector2.MoveTowards(base.transform.position, this.EndPoint, Time.deltaTime * Global.StepHookSpeed * 1.5f);
        }
        switch (Direction)
        {
            case MoveDirection.Right:
                {
                    if (base.transform.position.x >= this.EndPoint.x)
                    {
                        this.EndMatch();
                    }
                    // Releases the crate when it crosses its column's x in the direction of
                    // travel.
                    if (this.InstantiateBox != null && this.InstantiateBox.transform.position.x >= this.FreeBoxPos.x * Global.Step && !this.IsFreeBox)
                    {
                        this.FreeBox();
                    }
                    break;
                }
            case MoveDirection.Left:
                {
                    if (base.transform.position.x <= this.EndPoint.x)
                    {
                        this.EndMatch();
                    }
                    if (this.InstantiateBox != null && this.InstantiateBox.transform.position.x <= this.FreeBoxPos.x * Global.Step && !this.IsFreeBox)
                    {
                        this.FreeBox();
                    }
                    break;
                }
        }
    }

    private void Update()
    {
        if (Global.Ver == RestartVer.Original)
        {
            Global.FreezeMove(this.MoveHook);
        }
        else
        {
            this.MoveHook();
        }
        _bwTimerInvoke.Update();
    }
}
