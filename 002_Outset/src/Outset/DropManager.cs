/*
 * Declares an empty DropManager class in the Outset namespace.
 */
using UnityEngine;

namespace Outset
{
    public class DropManager
    {
    }
}
