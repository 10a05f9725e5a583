/*
 * Holds the game's tuning formulas: how many words a level needs, the score for one word, and
 * progress as a percentage of a default record score. It also formats times as minutes and
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public static class GameHelper {	
	static double a;
	static double b;
	static double w;

	static int levelCount;
	static int minWordCount;
	static int maxWordCount;
	static double wordTime;
	static double wordScoreMultiply;
	static int minWordLength;

	static GameHelper(){
		w = 0.8;

		levelCount = 100;
		minWordCount = 3;
		maxWordCount = 50;
		wordTime = 3000;
		wordScoreMultiply = 100;
		minWordLength = 4;

		var diff = maxWordCount - minWordCount;
		// a and b are chosen so that the quadratic term a*level² and the linear term b*level each
		// reach 47 (max minus min word count) at level 100.
		a = (double)diff/(levelCount*levelCount);
		b = (double)diff/levelCount;
	}

	public static string GetTimeFormatted(long time){
		int minutes = Mathf.FloorToInt(time/60f);
		// time is in seconds, so 125 gives "2:05".
		int seconds = Mathf.FloorToInt(time - minutes * 60);
		return string.Format("{0:0}:{1:00}", minutes, seconds);
	}

	public static string GetTimeFormattedMillisec(long time){
		return GetTimeFormatted (Mathf.RoundToInt (time / 1000.0f));
	}

	public static int GetWordCount(int level){
		// w blends the two curves, 80% quadratic; level 50 gives 3 + round(11.75*0.8 + 23.5*0.2) =
		// 3 + round(14.1) = 17.
		int wordCount = minWordCount + (int)Math.Round(a*level*level*w + b*level*(1-w));
		if (wordCount < 1) {
			wordCount = 1;
		}
		return wordCount;
	}

	public static int GetScore(float interval, int wordLength){
		// Faster answers and longer words score more; a 4-letter word found in 3 seconds gives
		// 3000/3000*100*4/4 = 100.
		return (int)(wordTime / (1000.0f * interval) * wordScoreMultiply * wordLength / minWordLength);
	}

	public static int GetWordDefaultRecordScore(int wordCount){
		return (int)(wordCount*wordScoreMultiply);
	}

	public static int GetLevelProgress(int score, int wordDefaultRecordScore){
		// The percentage is truncated; scoring exactly the default record gives 100, and better
		// scores go above 100.
		return (int)((double)score/wordDefaultRecordScore*100.0);
	}

	public static int GetLevelProgressForLevel(int score, int level){
		var wordCount = GetWordCount (level);
		var wordDefaultRecordScore = GetWordDefaultRecordScore (wordCount);
		return (int)((double)score/wordDefaultRecordScore*100.0);
	}
}
