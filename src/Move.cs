/*
 * Moves one object over the Boxes grid one cell at a time. StartMove updates CurrentPosition and
 * sets the world target; for objects with a Box, it also updates the grid at once. CalcMove, run
 * from Update, slides the transform to the target and ends the move on arrival. It also starts a
 * fall whenever gravity is on, the object is at rest and the cell below is free. Events report the
 * start of a fall, resting at the target, and each Update while moving down.
 */
using System;
using UnityEngine;

public class Move : MonoBehaviour
{
    public GameGUI Gui;

    public bool Gravity;

    /// <summary>
    /// Already holds the destination cell during a move, since StartMove updates it when the move
    /// begins.
    /// </summary>
    public Matrix CurrentPosition;

    /// <summary>
    /// Anything but None means a move toward _nextPosition is under way; EndMove sets it back to
    /// None.
    /// </summary>
    public MoveDirection Moving;

    public EventHandler OnStartFall;

    public EventHandler OnFall;

    public EventHandler OnGravity;

    private Matrix _nextPosition;

    private Vector2 _tempPosition;

    private Box _box;

    private Action _endMoveEvent;

    private bool _gravityStarted;

    private void Awake()
    {
        // Null when the object has no Box; StartMove then leaves the Boxes grid untouched.
        this._box = base.GetComponent<Box>();
        this.Gui = Camera.main.GetComponent<GameGUI>();
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (Global.Ver == RestartVer.Original)
        {
            Global.FreezeMove(this.CalcMove);
        }
        else
        {
            this.CalcMove();
        }
        // Raised on every Update while falling, even on the frames where Original mode skips
        // CalcMove.
        if (this.Moving == MoveDirection.Down && this.OnGravity != null)
        {
            this.OnGravity(this, EventArgs.Empty);
        }
    }

    public void CalcMove()
    {
        // Arrival is tested on the position from before this step, so a move that lands on this
        // call ends on the next call.
        this._tempPosition = base.transform.position;
        Vector2 target = this._nextPosition.ToVector2();
        if (this.Moving != MoveDirection.None)
        {
            base.transform.position = Vector2.MoveTowards(this._tempPosition, target, Time.deltaTime * Global.StepPlayerSpeed);
        }
        // While at rest on the target, OnFall is raised on every call, not just once per landing.
        if (this._tempPosition == target)
        {
            if (this.Moving != MoveDirection.None)
            {
                this.EndMove(this.Moving);
            }
            else
            {
                if (this.OnFall != null)
                {
                    this.OnFall(this, EventArgs.Empty);
                }
            }
        }
        // Checked after arrival handling, so a fall can chain from cell to cell. The grid bottom
        // acts as a floor because row -1 fails IsCanNextMove.
        if (this.Gravity && this.IsCanNextMove(MoveDirection.Down) && this.Moving == MoveDirection.None)
        {
            if (this.OnStartFall != null)
            {
                this.OnStartFall(this, EventArgs.Empty);
            }

            this.StartMove(MoveDirection.Down);
        }
    }

    public bool IsCanNextMove(MoveDirection direction)
    {
        return this.IsCanNextMove(this.CurrentPosition, direction);
    }

    public bool IsCanNextMove(Matrix objectPos, MoveDirection direction)
    {
        Matrix position = this.GetPosition(objectPos, direction);
        // Dimension 0 of Boxes.Matrix is the column and dimension 1 the row; Left from column 0
        // gives -1 and returns false.
        if (position.x < 0 || position.x > Boxes.Matrix.GetLength(0) - 1)
        {
            return false;
        }
        if (position.y < 0 || position.y > Boxes.Matrix.GetLength(1) - 1)
        {
            return false;
        }
        if (Boxes.Matrix[position.x, position.y] != null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Does not test the target itself; callers check IsCanNextMove or CheckMoving first. A new
    /// end_move replaces any earlier one.
    /// </summary>
    public void StartMove(MoveDirection direction, Action end_move = null)
    {
        this._endMoveEvent = end_move;
        // The target comes from the old cell, before the switch below shifts CurrentPosition.
        this._nextPosition = this.GetPosition(direction);
        this.Moving = direction;
        // The old cell is cleared and the new one filled at once, so the grid shows a moving crate
        // only at its destination.
        if (_box != null)
        {
            Boxes.ClearPosition(this.CurrentPosition);
        }
        switch (direction)
        {
            case MoveDirection.Up:
                {
                    this.CurrentPosition.y += 1;
                    break;
                }
            case MoveDirection.Down:
                {
                    this.CurrentPosition.y--;
                    break;
                }
            case MoveDirection.Left:
                {
                    this.CurrentPosition.x--;
                    break;
                }
            case MoveDirection.Right:
                {
                    this.CurrentPosition.x++;
                    break;
                }
            case MoveDirection.UpLeft:
                {
                    this.CurrentPosition.x--;
                    this.CurrentPosition.y += 1;
                    break;
                }
            case MoveDirection.UpRight:
                {
                    this.CurrentPosition.x++;
                    this.CurrentPosition.y += 1;
                    break;
                }
        }
        if (_box != null)
        {
            Boxes.SetPosition(this.CurrentPosition, _box);
        }
    }

    public void StartGravity()
    {
        this.Gravity = true;
    }

    private void EndMove(MoveDirection direction)
    {
        // Reset before the callback runs, so the callback can start the next move, as Player's
        // jump callbacks do.
        this.Moving = MoveDirection.None;
        if (this._endMoveEvent != null)
        {
            this._endMoveEvent();
        }
    }

    public Matrix GetPosition(MoveDirection direction)
    {
        return this.GetPosition(this.CurrentPosition, direction);
    }

    /// <summary>
    /// For example, (3, 2) with UpLeft gives (2, 3).
    /// </summary>
    public Matrix GetPosition(Matrix objectPos, MoveDirection direction)
    {
        switch (direction)
        {
            case MoveDirection.Up:
                return new Matrix(objectPos.x, objectPos.y + 1);
            case MoveDirection.Down:
                return new Matrix(objectPos.x, objectPos.y - 1);
            case MoveDirection.Left:
                return new Matrix(objectPos.x - 1, objectPos.y);
            case MoveDirection.Right:
                return new Matrix(objectPos.x + 1, objectPos.y);
            case MoveDirection.UpRight:
                return new Matrix(objectPos.x + 1, objectPos.y + 1);
            case MoveDirection.UpLeft:
                return new Matrix(objectPos.x - 1, objectPos.y + 1);
            default:
                return Matrix.zero;
        }
    }
}
