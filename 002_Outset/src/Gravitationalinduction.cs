/*
 * Component with a Speed field; its Start and Update are empty.
 */
using UnityEngine;

public class Gravitationalinduction : MonoBehaviour
{
    public float Speed = 1f;
    private Vector3 v;

    void Start()
    {

    }

    void Update()
    {

    }
}
