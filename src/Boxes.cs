/*
 * Holds static state shared by all crates. It keeps a 12 by 7 grid of landed crates, indexed by
 * column then row, and a list of columns marked free for spawning. Crates write and read cells
 * through SetPosition, ClearPosition and GetBox, and ExplosiveRow destroys the whole bottom row.
 * The GameGUI used for its sound is fetched in Start, so ExplosiveRow needs Start to have run.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boxes : MonoBehaviour {
	public static Box[,] Matrix = new Box[12, 7];
    public static List<int> FreeBoxes = new List<int>();
    private static GameGUI _gui;

    public static void SetPosition(Matrix position, Box box)
    {
        Matrix[position.x, position.y] = box;
    }

    public static void ClearPosition(Matrix position)
    {
        Matrix[position.x, position.y] = null;
    }

    public static Box GetBox(Matrix position)
    {
        // Out-of-range cells return null instead of throwing, so a lookup past the edge reads as
        // empty; e.g. an x of 12 or -1 gives null.
        if (position.x > Matrix.GetLength(0) - 1 || position.x < 0) return null;
        if (position.y > Matrix.GetLength(1) - 1 || position.y < 0) return null;
        return Matrix[position.x, position.y];
    }

    public static void ExplosiveRow()
    {
        for (int i = 0; i < Matrix.GetLength(0); i++)
        {
            if (Matrix[i, 0] != null)
                Matrix[i, 0].Explosive(3);
        }
        _gui.audio.PlayOneShot(_gui.SoundExploiveCrates);
    }

	void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
	    _gui = Camera.main.GetComponent<GameGUI>();
    }
	
	// Update is called once per frame
	void Update () {
	}

    private void OnDrawGizmos()
    {
        for (int y = 0; y < 12; y++)
        {
            for (int x = 0; x < 7; x++)
            {
                Gizmos.color = Color.green;
                if (Matrix[y, x] != null)
                {
                    // Despite its name, y walks the first (column) index and is drawn along the x
                    // axis; x walks rows along y.
                    Gizmos.DrawWireCube(new Vector3(y * Global.Step, x * Global.Step), new Vector3(Global.Step, Global.Step));   
                }
            }
        }
	    foreach (var i in FreeBoxes)
	    {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(new Vector3(i * Global.Step, 0), 0.07f);
	    }

	    // Each level is checked because Start may not have run yet in the editor, leaving _gui
	    // null.
	    if (_gui != null && _gui.Hook1 != null && _gui.Hook1.AllColumns != null)
	    {
		    foreach (var i in _gui.Hook1.AllColumns)
		    {
			    Gizmos.color = Color.blue;
			    Gizmos.DrawWireCube(new Vector3(i * Global.Step, 0), new Vector3(Global.Step, Global.Step));   
		    }
	    }
    }
}
