/*
 * Drives one crate: on start it picks a random sprite and subscribes to its Move component's fall
 * and gravity events. OnGravity checks whether the crate is dropping onto the player's tile. If
 * the player is moving up, the crate explodes; otherwise the player dies and a BWTimer, ticked
 * from Update, later calls EndMatch. OnFall records each new landing and releases the crate's
 * spawn column from the shared Boxes.FreeBoxes list. When every bottom cell holds a landed crate,
 * it clears that row through Boxes.ExplosiveRow.
 */
using System;
using UnityEngine;

public class Box : MonoBehaviour {
	
	// Типо ящика
	public int Type;
	// Спрайт ящика
	public SpriteRenderer Sprite;
	// Скрипт перемещения
	public Move Move;
	
	public Player Player;
	public int SpawnPos;
	public bool IsFall;
	/// <summary>
	/// Last landing cell, starting outside the grid so the first real landing never matches it.
	/// </summary>
	private Matrix _tempPosition = new Matrix(-1, -1);
    private BWTimer BWInvoke;
	
	void Start () {
		Sprite = transform.GetComponent<SpriteRenderer>();
        SetBoxType();
		Move.OnFall += OnFall;
        Move.OnGravity += OnGravity;
	}

    void OnGravity(object sender, EventArgs e)
    {
        if (transform.position.x == Player.transform.position.x)
        {
            if (transform.position.y <= Player.transform.position.y + 0.32f)
            {
                // Together with the checks above, the crate must be in the player's column,
                // between Global.Step and 0.32 units above the player.
                if (transform.position.y >=  Player.transform.position.y + Global.Step)
                {
                    if (!Player.IsDead)
                    {
                        if (Player.Move.Moving == MoveDirection.Up)
                        {
                            Explosive(14);
                            var gui = Camera.main.GetComponent<GameGUI>();
                            gui.audio.PlayOneShot(gui.SoundExploiveCrates);
                        }
                        else
                        {
                            Player.Gui.PlayerDead();
							// The delay before EndMatch is divided by the fast animation speed;
							// e.g. a factor of 2 gives 0.5 seconds instead of 1.
							if (Global.Ver == RestartVer.Fast)
                            	BWInvoke = new BWTimer(EndMatch, 1f / Global.ANIMATIONSPEED_FAST);
						 	else
						 		BWInvoke = new BWTimer(EndMatch, 1f);
                        }
                    }
                }
            }
        }
    }

    void OnFall(object sender, EventArgs eventArgs)
    {
        // A landing is handled once: a crate resting where it last landed is ignored.
        if (_tempPosition.Equals(Move.CurrentPosition))
            return;
        _tempPosition = Move.CurrentPosition;

        if (!IsFall && SpawnPos != -1)
        {
            UnFree(SpawnPos);
        }

        IsFall = true;
        var count = 0;
        // Counts landed crates in the bottom row (second index 0); the row is cleared only when
        // all 12 cells qualify.
        for (int i = 0; i < Boxes.Matrix.GetLength(0); i++)
        {
            if (Boxes.Matrix[i, 0] != null)
                if (Boxes.Matrix[i, 0].IsFall)
                    count++;
        }
        if (count == Boxes.Matrix.GetLength(0))
        {
            Boxes.ExplosiveRow();
        }
	    // A landing at row 5 or above ends the match one second later; Invoke runs on scaled time,
	    // so the timeScale changes how long that second lasts.
	    if (Move.CurrentPosition.y >= 5)
	    {
		    Invoke("EndMatch", 1f);
	    }
    }

    void EndMatch()
    {
        // A timeScale of 0 freezes scaled time, so pending BWTimer and Invoke delays stop
        // advancing.
        Time.timeScale = 0;
        Player.IsDead = true;
        Player.Gui.Score.SetActive(true);
    }

    void UnFree(int column)
    {
        if (Boxes.FreeBoxes.Exists(n => n == column))
        {
            Boxes.FreeBoxes.Remove(column);
        }

        // -1 means the crate no longer holds a spawn column, so later OnFall and Explosive calls
        // skip UnFree.
        SpawnPos = -1;
    }

    void SetBoxType()
    {
        Type = UnityEngine.Random.Range(1, 8);
        // Range with int bounds excludes the top, so Type is 1 to 7 and picks one of the first
        // seven sprites loaded from the Resources root.
        Sprite.sprite = Resources.LoadAll<Sprite>("")[Type - 1];
    }

    public void Explosive(int score)
    {
        if (SpawnPos != -1)
        {
            UnFree(SpawnPos);
        }

        var explosion = Instantiate(Resources.Load<GameObject>("box_destroy"), transform.position, transform.rotation) as GameObject;
        var animator = explosion.GetComponent<Animator>();
	    if (Global.Ver == RestartVer.Fast)
	    {
		    // Fast mode multiplies the prefab's animator speed, while original mode overwrites it.
		    animator.speed *= Global.ANIMATIONSPEED_FAST;
	    }
	    else
	    {
		    animator.speed = Global.ANIMATIONSPEED_ORIGINAL;
	    }
	    
        Handheld.Vibrate();
	    animator.Play("destroy");
        Destroy(gameObject);
        Player.Gui.AddScore(score);
    }
    void OnDisable()
    {

    }
    void Update()
    {
        if (BWInvoke != null)
            BWInvoke.Update();
    }
}
