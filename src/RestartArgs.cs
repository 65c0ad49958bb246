/*
 * Carries a restart request's step and game version to GameGUI's restart handler; both are fixed
 * at construction.
 */
using System;
using UnityEngine;

public class RestartArgs : EventArgs
{
    private RestartParams param;

    private RestartVer _ver;

    public RestartArgs(RestartParams param, RestartVer _ver)
    {
        this.param = param;
        this._ver = _ver;
    }

    public RestartParams Param
    {
        get
        {
            return this.param;
        }
    }

    public RestartVer Ver
    {
        get
        {
            return this._ver;
        }
    }
}
