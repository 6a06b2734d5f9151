/*
 * Holds scene references to players and results panels; Start is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResultsUI_Test : MonoBehaviour
{
	public List<PlayerController> players;
	public MultiPlayerResultsUIController[] multiPlayerResults;

	void Start()
	{
	}
}
