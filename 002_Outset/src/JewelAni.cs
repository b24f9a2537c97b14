/*
 * Deactivates its own GameObject when Close is called.
 */
using UnityEngine;

public class JewelAni : MonoBehaviour {
    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
