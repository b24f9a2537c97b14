/*
 * Award entry holding a prop id, a count and a rev record id.
 */
using UnityEngine;
using Outset;
using UnityEngine.UI;

public class AwardData
{
    public int id;
    public int count;
    public int rev;
}
