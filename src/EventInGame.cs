/*
 * Static enemy-death event. EnemyDie raises OnEnemiesDie when a handler is attached, and
 * ClearAllEvent detaches every handler.
 */
using System;
using UnityEngine;

public class EventInGame
{
    public static Action OnEnemiesDie;
    
    public static void EnemyDie()
    {
        if (OnEnemiesDie != null) {
            OnEnemiesDie();
        }
    }

    public static void ClearAllEvent() {
        OnEnemiesDie = null;
    }
}
