/*
 * Holds one leaderboard entry: user id, name, score text and rank, read through getters; only the
 * score can change after construction.
 */
using UnityEngine;

public struct LeaderBoardScore {
		private string userId;
		private string score;
		private string userName;
		private int rank;
	
		public LeaderBoardScore(string _userId, string _score, string _name, int _rank){
			userName = _name;
			score = _score;
			userId = _userId;
			rank = _rank;
		}
		
		public static readonly LeaderBoardScore empty = new LeaderBoardScore(string.Empty, string.Empty, string.Empty, 0);
		
		public void setScore(string _score){
			score = _score;
		}
		
		public string getUserId(){
			return userId;
		}
		
		public string getScore(){
			return score;
		}
		
		public string getName(){
			return userName;
		}
		
		/// <summary>
		/// True for the empty entry; a default-constructed struct has a null userId, so this
		/// returns false and ToString gives "was null".
		/// </summary>
		public bool IsNUll(){
			if(userId == string.Empty){
				return true;
			}
			return false;
		}
		
		public int getRank() {
			return rank;
		}

		public override string ToString(){
			if(userId == null){
				return "was null";
			}
			return userId + " " + userName + " " + score + " " + rank.ToString();
		}
		
		
	}
