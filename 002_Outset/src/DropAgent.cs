/*
 * Agent type whose Init and Drop methods have empty bodies.
 */
using UnityEngine;


public class DropAgent : HObject, HLAgent
{
    public void Init(HObject owner)
    {

    }

    public void Drop()
    {

    }
}
