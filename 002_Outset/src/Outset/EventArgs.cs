/*
 * Base for event payloads; each carries the GameObject that sent it.
 */
using System;
using UnityEngine;

namespace Outset
{
    public abstract class EventArgs
    {
        public GameObject sender;
    }

}
