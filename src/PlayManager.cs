/*
 * Routes the game's calls to the ad banner, level reload, leaderboards and achievements through
 * one scene script, which Awake stores in the static Instance so other scripts can reach it. Both
 * score reports and every achievement ignore the success flag their callback receives.
 */
using UnityEngine;

/// <summary>
/// The ad banner, restarts, and the game's leaderboards and achievements.
/// </summary>
public class PlayManager : MonoBehaviour {
	public static PlayManager Instance;
	public string QuickestFindersBoard = "quickest_finders";
	public string BestFindersBoard = "best_finders";
	public string FastCompleteAchievement = "fast_complete";
	public string CompleteChallengeAchievement = "complete_challenge";
	public string CleanCompleteAchievement = "clean_complete";
	public string MoreThanFiveAchievement = "more_than_five";

	void Awake () {
		Instance = this;
	}

	public void ShowBanner () {
		AdBanner.Show();
	}

	public void Restart () {
		// Reloads the level index that is currently loaded, so the scene starts over.
		Application.LoadLevel(Application.loadedLevel);
	}

	public void SendQuickestFinders (int ms) {
		Social.ReportScore(ms, QuickestFindersBoard, success => {});
	}

	public void SendBestFinders (int count) {
		Social.ReportScore(count, BestFindersBoard, success => {});
	}

	public void FastComplete () { Unlock(FastCompleteAchievement); }

	public void CompleteChallenge () { Unlock(CompleteChallengeAchievement); }

	public void CleanComplete () { Unlock(CleanCompleteAchievement); }

	public void MoreThanFive () { Unlock(MoreThanFiveAchievement); }

	void Unlock (string id) {
		// A progress of 100.0 reports the achievement as fully unlocked.
		Social.ReportProgress(id, 100.0, success => {});
	}
}
