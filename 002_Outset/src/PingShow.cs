/*
 * Sets a 20-point GUI style and calls DrawPing on each OnGUI pass; DrawPing's body is empty.
 */
using UnityEngine;

public class PingShow : MonoBehaviour
{
	private GUIStyle style = new GUIStyle();

	private void Start()
	{
		style.fontSize = 20;
	}

	private void Update()
	{

	}

	private void OnGUI()
	{
		DrawPing();
	}

	private void DrawPing()
	{
	}



}
