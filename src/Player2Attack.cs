/*
 * Keeps the shared PlayerAttack behaviour unchanged for this ship.
 */
using UnityEngine;
using Sydelio.Common;

public class Player2Attack : PlayerAttack
{
}
