/*
 * A serializable record of a submitted word, its author, and the players who tried it. A player
 * whose stars value is -1 tried and failed; any other value counts as guessed. The per-player
 * lookups match players against CurrentUser.GetId.
 */
using System;

[Serializable]
public class Word 
{
   public string word;
   public string authorName;
   public string authorId;
   public int guessedBy;
   public string wordId;
   public string language;
   public Player[] players;

	

	public String GetId()
	{
		return wordId;
	}

	public string GetWord()
	{
		return word;
	}

	internal string GetLanguage()
	{
		return language;
	}

	internal string GetAuthorName()
	{
		return authorName;
	}


	public int GetGuessedTimes()
	{
		if(players == null)
		{
			return 0;
		}
		// Slot 0 counts guessed and slot 1 not guessed; for example, stars {2, -1, 0} give 2
		// guessed and 1 not guessed.
		int[] isGuessed = new int[2];
		for (int i = 0; i < players.Length; i++)
		{
			if (players[i].GetStars() > -1)
			{
				isGuessed[0]++;
			}
			else {
				isGuessed[1]++;
			}
		}
		return isGuessed[0];
	}

	public int GetNotGuessedTimes()
	{
		if (players == null)
		{
			return 0;
		}
		int[] isGuessed = new int[2];
		for (int i = 0; i < players.Length; i++)
		{
			if (players[i].GetStars() == -1)
			{
				isGuessed[1]++;
			}
			else
			{
				isGuessed[0]++;
			}
		}
		return isGuessed[1];
	}

	public bool Tried()
	{
		if (players == null)
		{
			return false;
		}
		foreach (var player in players)
		{
			if (player.GetUserId() == CurrentUser.GetId())
			{
				return true;
			}
		}
		return false;
	}

	

	/// <summary>
	/// A return of 0 means either that no player list exists or that the current user has not
	/// tried, so 0 alone cannot tell these apart.
	/// </summary>
	internal int GetPlayerStars()
	{
		if (players == null)
		{
			return 0;
		}
		foreach (var player in players)
		{
			if (player.GetUserId() == CurrentUser.GetId())
			{
				return player.GetStars();
			}
		}
		return 0;
	}

	internal string GetAuthorId()
	{
		return authorId;
	}

	[Serializable]
	public class Player
	{
		public String userId;
		public int stars;

		public String GetUserId()
		{
			return userId;
		}

		public int GetStars()
		{
			return stars;
		}
	}
	
}
