/*
 * Uses the base drone timer unchanged, and its inherited Attack does nothing.
 */
using Sydelio.Common;
using UnityEngine;

public class Drone4Attack : DroneAttack
{
}
