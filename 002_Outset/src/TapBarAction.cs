/*
 * A serializable ActionUtil whose bound method takes an int and a Button.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class TapBarAction : ActionUtil<int, Button>
{
}
