/*
 * Holds leaderboard identifiers, a bundle name and social-post text and link settings as inspector
 * fields, and is reached through the singleton Instance. OnError is the only method here with a
 * body.
 */
using UnityEngine;
using System.Collections.Generic;

public class GPGController : MonoBehaviourSingleton<GPGController> 
{
	public bool IsTop = false;
	public string LeaderboardID;

	public string PostMessage = string.Empty;

	public string PostLink;
	public string PostLinkImage;
	public string PostLinkName;
	public string PostCaption;

	public string Bundle = string.Empty;

	public List<string> Leaderboards;

	void Start()
	{
	}

	/// <summary>
	/// Logs the message and clears IsTop.
	/// </summary>
	public void OnError(string _message)
	{
		Debug.Log("Error: " + _message);
		IsTop = false;
	}

	public void OnEnable()
	{
	}

	
	public void EnterGPG()
	{
	}

	public void ShareFB()
	{
	}

	public void OnPreLogin()
	{
	}

	public void OnReauth()
	{
	}

	public void MoreApps()
	{
	}

	public void OpenLink()
	{
	}
}
