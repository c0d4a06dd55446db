/*
 * Enemy that looks up the player's transform once in Start and keeps it in Player.
 */
using UnityEngine;

public class Enemy39 : Enemy
{
    public Transform Player;
    public bool IsRotate;

    private void Start()
    {
        Player = PlayerController.Instance.transform;
    }

    #region PUBLIC_METHOD
    #endregion

    #region PRIVATE_METHOD
    #endregion
}
