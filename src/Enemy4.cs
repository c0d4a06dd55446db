/*
 * Enemy type whose Start and Update have empty bodies; all of its behaviour comes from Enemy.
 */
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;

public class Enemy4 : Enemy
{
    #region INSPECTOR
    #endregion

    #region CONSTANT
    #endregion

    #region VARIABLE
    #endregion

    #region PROPERTIES
    #endregion

    #region PUBLIC_METHOD
    private void Start()
    {
    }
    #endregion

    #region PRIVATE_METHOD
    private void Update()
    {
    }
    #endregion

    #region CALLBACK
    #endregion
}
