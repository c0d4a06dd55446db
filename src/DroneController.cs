/*
 * Owns the drone variants found among its children and keeps at most one of them active. Game
 * events start, stop and switch the drone. ChangeDrone hides the current drone, reads the new
 * one's fire rate and damage for its upgrade level, and starts it. The index into the child list
 * also indexes the upgrade data and the owned-drone data, so the child order must match that data.
 * Listeners are added in Awake and removed in OnDestroy.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;
using Sydelio;

public class DroneController : MonoBehaviour
{
    private int currentDroneIndex = 0;

    private List<DroneAttack> droneAttacks;

    public int GetCurrentDroneIndex()
    {
        return this.currentDroneIndex;
    }

    public DroneAttack GetCurrentDroneAttack()
    {
        // Any index outside the list, a negative one included, means no drone, so callers get null
        // instead of an exception.
        if (currentDroneIndex < 0 || currentDroneIndex > this.droneAttacks.Count - 1)
            return null;
        return this.droneAttacks[currentDroneIndex];
    }

    void Awake()
    {
        EventDispatcher.AddListener<GameEvent.OnStartAttack>(OnStartAttack);
        EventDispatcher.AddListener<GameEvent.OnStartGame>(OnStartGame);
        EventDispatcher.AddListener<GameEvent.OnStopGame>(OnStopGame);
        EventDispatcher.AddListener<GameEvent.OnChangeDrone>(OnChangeDroneEvent);
        // Inactive children are included, and each is hidden at once so none fires before a drone
        // is chosen.
        this.droneAttacks = new List<DroneAttack>(transform.GetComponentsInChildren<DroneAttack>(true));
        foreach (var droneAttack in this.droneAttacks)
        {
            droneAttack.Hide();
        }
    }

    private void OnChangeDroneEvent(GameEvent.OnChangeDrone obj)
    {
        ChangeDrone(obj.droneId);
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener<GameEvent.OnStartAttack>(OnStartAttack);
        EventDispatcher.RemoveListener<GameEvent.OnStartGame>(OnStartGame);
        EventDispatcher.RemoveListener<GameEvent.OnStopGame>(OnStopGame);
        EventDispatcher.RemoveListener<GameEvent.OnChangeDrone>(OnChangeDroneEvent);
    }
    
    
    private void OnStartAttack(GameEvent.OnStartAttack eventParam)
    {
    }

    void OnStopGame(GameEvent.OnStopGame eventParam)
    {
        gameObject.SetActive(false);
    }

    void OnStartGame(GameEvent.OnStartGame obj)
    {
        gameObject.SetActive(true);
        // A droneId of -2 keeps the drone stored in the play state.
        ChangeDrone(obj.droneId == -2 ? GamePlayState.Instance.CurDroneIndex : obj.droneId);
    }
    
    public void StartAttack()
    {
        var currentDrone = GetCurrentDroneAttack();
        if (currentDrone != null) currentDrone.StartAttack();
    }

    public void StopAttack()
    {
        var currentDrone = GetCurrentDroneAttack();
        if (currentDrone != null) GetCurrentDroneAttack().StopAttack();
    }

    public void ChangeDrone(int droneIndex)
    {
        var currentDrone = GetCurrentDroneAttack();
        if (currentDrone != null) currentDrone.Hide();
        // The index is stored even when no drone matches it, so an out-of-range value leaves no
        // drone active.
        this.currentDroneIndex = droneIndex;
        currentDrone = GetCurrentDroneAttack();
        if (currentDrone != null)
        {
            var droneUpgradeData = GameData.Instance.DronesUpgradeData.Drones[currentDroneIndex];
            var level = GameData.Instance.CurrentAircraftData.Drones[currentDroneIndex < 0 ? 0 : currentDroneIndex].Level;
            // The level is capped at the number of upgrade levels. Level 0 or below uses the first
            // entry's fire rate with the base bullet damage. For example, with 5 levels, level 7
            // reads entry 4 and level 3 reads entry 2.
            level = level > droneUpgradeData.Levels.Count ? droneUpgradeData.Levels.Count : level;
            var fireRate = level <= 0 ? droneUpgradeData.Levels[0].FireRate : droneUpgradeData.Levels[level - 1].FireRate;
            var damage = level <= 0 ? droneUpgradeData.BulletDame : droneUpgradeData.Levels[level - 1].Dam;
            currentDrone.SetAttackData(fireRate, damage);
            currentDrone.StartAttack();
        }
    }
}
