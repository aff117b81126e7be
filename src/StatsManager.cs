/*
 * Persists lifetime stats through PreviewLabs.PlayerPrefs: play time in milliseconds, multiplayer
 * wins and coins collected. Each getter re-reads the stored value and falls back to the cached
 * field. Each setter writes its value straight back to storage.
 */
using UnityEngine;
using System.Collections;

public class StatsManager : MonoSingleton<StatsManager> {

	bool isPaused;
	float lastTime;

	int _totalPlayTime;
	public int totalPlayTime{
		get{
			_totalPlayTime = PreviewLabs.PlayerPrefs.GetInt("TotalPlayTime", _totalPlayTime);
			return _totalPlayTime;
		}
		set{
			_totalPlayTime = value;
			PreviewLabs.PlayerPrefs.SetInt("TotalPlayTime", _totalPlayTime);
		}
	}

	int _totalMultiplayerWins;
	public int totalMultiplayerWins{
		get{
			_totalMultiplayerWins = PreviewLabs.PlayerPrefs.GetInt("TotalMultiplayerWins", _totalMultiplayerWins);
			return _totalMultiplayerWins;
		}
		set{
			_totalMultiplayerWins = value;
			PreviewLabs.PlayerPrefs.SetInt("TotalMultiplayerWins", _totalMultiplayerWins);
		}
	}

	int _totalCoinsCollected;
	public int totalCoinsCollected{
		get{
			_totalCoinsCollected = PreviewLabs.PlayerPrefs.GetInt("TotalCoinsCollected", _totalCoinsCollected);
			return _totalCoinsCollected;
		}
		set{
			_totalCoinsCollected = value;
			PreviewLabs.PlayerPrefs.SetInt("TotalCoinsCollected", _totalCoinsCollected);
		}
	}

	/// <summary>
	/// Adds the time played since the last record to the saved total.
	/// </summary>
	public void RecordPlayTime(){
		// Adds the time since lastTime in whole milliseconds; for example, Time.time 12.5 with
		// lastTime 10 adds 2500.
		totalPlayTime += Mathf.FloorToInt((Time.time - lastTime) * 1000f);
		lastTime = Time.time;
	}

	IEnumerator PlayTimeTick(){
		while (true) {
			// isPaused, set by OnApplicationPaused, stops accumulation while it is true; otherwise
			// each frame adds its deltaTime in milliseconds.
			if(!isPaused){
				Debug.Log("TICKING " + Time.deltaTime);
				totalPlayTime += Mathf.FloorToInt(Time.deltaTime * 1000);	
			}
			yield return new WaitForEndOfFrame();
		}
	}

	void Start () {
	}

	void OnApplicationPaused(bool pauseStatus){
		isPaused = pauseStatus;
	}
}
