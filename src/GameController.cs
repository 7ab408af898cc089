using UnityEngine;
using System;

public class GameController : MonoBehaviour
{
	public GameObject explosionEffect;
	// Set in the scene when the on-screen controls are in use.
	public bool isUsingControls;
	
	[HideInInspector] public int score;
	// The name of the object last scored, for the player to see.
	[HideInInspector] public string lastObjectName = String.Empty;
	
	private static GameController	sharedInstance = null;
	
	void Awake()
	{
		if (sharedInstance == null)
		{
			sharedInstance = this;
		}
	}
	
	public static GameController SharedController()
	{
		return sharedInstance;
	}
	
	public void UpdateScore(int score, string objectName)
	{
		this.score += score;
		lastObjectName = objectName;
	}
}
