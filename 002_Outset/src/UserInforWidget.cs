/*
 * Declares an empty component with no fields or methods of its own.
 */
using UnityEngine;
using Outset;

public class UserInforWidget : MonoBehaviour {
}
