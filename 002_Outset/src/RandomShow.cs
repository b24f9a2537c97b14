/*
 * Shows or hides its own GameObject at start, with roughly even odds.
 */
using UnityEngine;

public class RandomShow : MonoBehaviour
{
    void Start()
    {
        this.gameObject.SetActive(UnityEngine.Random.Range(0f,1f)>0.5f);
    }
}
