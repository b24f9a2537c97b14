/*
 * Serializable data for Inspector-set animation events. Each event has an ID, presence, camera and
 * player flags, a main Animator with a delay, and extra Animators, each with its own delay.
 */
using Outset;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class EventAnimator
{
    public int ID;
    public bool IsExist;
    public bool IsCamera = true;
    public bool ISplayer;
    public Animator _animator;
    public float delayTime;

    public BatchAnimators[] BatchAnimator;
}
[System.Serializable]
public class BatchAnimators
{

    public bool IsExist;
    public float delayTime;
    public Animator _animator;
}
