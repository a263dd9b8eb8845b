/*
 * Keeps a smoothed frames-per-second reading that starts at 30 and then follows a moving average
 * of frame time.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Utils;
using UnityEngine;
using GameUI;

public class AvgFPS : MonoBehaviourSingleton<AvgFPS>
{
    private float deltaTime;
    public float fps { get; private set; }

    private void Awake()
    {
        fps = 30.0f;
    }

    private void Update()
    {
        // Each frame moves the averaged frame time 10% of the way toward the latest frame time.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        fps = 1.0f / deltaTime;
    }
}
