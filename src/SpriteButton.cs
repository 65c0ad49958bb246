/*
 * Turns clicks on a sprite into GameGUI callbacks, chosen by the game object's name. A press swaps
 * in OnActive, or shrinks the button by 0.1 on each axis if there is none, and release undoes it.
 * Repeat buttons fire Click on every Update while held; other buttons fire once on release.
 */
using System;
using UnityEngine;

public class SpriteButton : MonoBehaviour
{
    public bool IsRepeat;

    public Sprite OnNormal;

    public Sprite OnActive;

    [HideInInspector]
    public bool MouseDown;

    private GameGUI _gui;

    private SpriteRenderer _sprite;

    private void Start()
    {
        this.name = base.transform.gameObject.name;
        this._gui = Camera.main.GetComponent<GameGUI>();
        this._sprite = base.transform.GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        // Fires once per frame while held, so a held arrow keeps issuing moves.
        if (this.MouseDown && this.IsRepeat)
        {
            this.Click();
        }
    }

    private void OnMouseEnter()
    {
    }

    private void OnMouseExit()
    {
    }

    private void OnMouseDown()
    {
        this.MouseDown = true;
        if (this.OnActive != null)
        {
            this._sprite.sprite = this.OnActive;
        }
        else
        {
            // This shrink and the matching grow in OnMouseUp both use 0.1, so the scale returns to
            // where it started.
            base.transform.localScale -= new Vector3(0.1f, 0.1f, 0.1f);
        }
    }

    private void OnMouseUp()
    {
        this.MouseDown = false;
        // Non-repeat buttons act on release, not on press.
        if (!this.IsRepeat)
        {
            this.Click();
        }
        if (this.OnNormal != null)
        {
            this._sprite.sprite = this.OnNormal;
        }
        if (this.OnActive == null)
        {
            base.transform.localScale += new Vector3(0.1f, 0.1f, 0.1f);
        }
    }

    private void Click()
    {
        // Unlisted names do nothing. "restart" asks for the dialog with the current Global.Ver,
        // while the two ver_ buttons confirm at once with a chosen version.
        switch (base.name)
        {
            case "up":
                this._gui.OnClickUp(this, EventArgs.Empty);
                break;
            case "left":
                this._gui.OnClickLeft(this, EventArgs.Empty);
                break;
            case "right":
                this._gui.OnClickRight(this, EventArgs.Empty);
                break;
            case "up_right":
                this._gui.OnClickUpRight(this, EventArgs.Empty);
                break;
            case "up_left":
                this._gui.OnClickUpLeft(this, EventArgs.Empty);
                break;
            case "pause":
                this._gui.OnClickPause(this, EventArgs.Empty);
                break;
            case "restart":
                this._gui.OnClickRestart(this, new RestartArgs(RestartParams.Dialog, Global.Ver));
                break;
            case "restart_ok":
                this._gui.OnClickRestart(this, new RestartArgs(RestartParams.Ok, Global.Ver));
                break;
            case "restart_cancel":
                this._gui.OnClickRestart(this, new RestartArgs(RestartParams.Cancel, Global.Ver));
                break;
            case "ver_original":
                this._gui.OnClickRestart(this, new RestartArgs(RestartParams.Ok, RestartVer.Original));
                break;
            case "ver_fast":
                this._gui.OnClickRestart(this, new RestartArgs(RestartParams.Ok, RestartVer.Fast));
                break;
        }
    }
}
