/*
 * Component whose Init takes bunker and barrel values and does nothing with them.
 */
using UnityEngine;
using FrameWork;

public class BunkersInitor : MonoBehaviour
{
	public void Init(int playerBunkerHp, int enemyBunkerHp, int barrelHp, int barrelDmg)
	{
	}
}
