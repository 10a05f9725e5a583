/*
 * Plain record of one word: meaning, time, score, result and anagram. The short constructor leaves
 * time and score at 0, result as SKIP and anagram null.
 */
using UnityEngine;

public class WordItem {

	public enum WordResult {
		GOOD,
		SKIP,
		ANAGRAM
	}

	public string word;
	public string meaning;
	public long time = 0;
	public WordResult result = WordResult.SKIP;
	public int score = 0;	
	public string anagram;
	
	public WordItem(string word, string meaning) {
		this.word = word;
		this.meaning = meaning;
	}
	
	public WordItem(string word, string meaning, long time, int score, WordResult result, string anagram) {
		this.word = word;
		this.meaning = meaning;
		this.time = time;
		this.score = score;
		this.result = result;
		this.anagram = anagram;
	}
}
