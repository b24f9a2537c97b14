/*
 * Signature for callbacks that receive a dead unit's GameObject.
 */
using UnityEngine;

public delegate void OnDiedDelegate(GameObject go);
