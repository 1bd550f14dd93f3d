/*
 * Runs callbacks once a player exists. Wait creates a singleton object on first use, queues
 * callbacks while no player is cached, and runs them at once after that. Each physics step, until
 * a player is cached, it checks Player.Instance and flushes the queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WaitForPlayer : MonoBehaviour
{
    private static WaitForPlayer _instance;

    public static void Wait(Action<Player> trigger)
    {
        if (_instance == null)
        {
            var go = new GameObject("WaitForPlayer");
            _instance = go.AddComponent<WaitForPlayer>();
        }

        if (_instance.player == null)
        {
            _instance.triggers.Add(trigger);
        }
        else
        {
            trigger(_instance.player);
        }
    }

    List<Action<Player>> triggers = new List<Action<Player>>();
    private Player player;

    void FixedUpdate()
    {
        if (_instance != null && Player.Instance != null && _instance.player == null)
        {
            // Later Wait calls use this cached reference, not Player.Instance.
            player = Player.Instance;
            foreach (var trigger in _instance.triggers)
            {
                trigger(player);
            }
            _instance.triggers.Clear();
        }
    }
}
