/*
 * Declares a task type that adds nothing beyond a parameterless constructor.
 */
using Outset;
using PathologicalGames;
using UnityEngine;

public class TaskSingleFight : Task
{
	public TaskSingleFight()
	{
	}
}
