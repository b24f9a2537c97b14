/*
 * Event payloads for level units and waves, plus a listener base whose hooks all do nothing, so a
 * subclass overrides only the events it needs. Each hook takes the base EventArgs, so an override
 * casts it, say to SpawnEventArgs, to reach its payload.
 */
using System;
using UnityEngine;
using Outset;

    public class SpawnEventArgs : Outset.EventArgs
    {
        public GameObject spawn;
    }

    public class UnitDeadEventArgs : Outset.EventArgs
    {
        public GameObject dead;
    };

    public class WaveAllDeadEventArgs : Outset.EventArgs
    {
        public int eventID;
    }

    public abstract class LevelEventListener
    {
        public virtual void OnUnitSpawn(Outset.EventArgs args) { }
        public virtual void OnUnitDead(Outset.EventArgs args) { }
        public virtual void OnStartSpawnWave(Outset.EventArgs args) { }
        public virtual void OnEndSpawnWave(Outset.EventArgs args) { }
        public virtual void OnWaveAllDead(Outset.EventArgs args) { }
    }
