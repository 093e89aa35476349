/*
 * Static helpers over PlayerPrefs and Firebase for the player's level progress, points and
 * identity. Each subject's levels are stored as an int array under the subject's name: -1 means
 * locked, 0 means unlocked but not yet scored, and a positive value is the star count. The
 * player's id comes from Firebase Auth when a user is signed in, and otherwise from the stored
 * device id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Auth;
using Assets.Scripts;

public class CurrentUser
{
	public static void SaveLevel(string subjectName, int nrLevel, int nrStars)
	{
		List<int> levels = getLevelsForSubject(subjectName);
		// Only a better result replaces the stored star count.
		if (levels[nrLevel] < nrStars)
			levels[nrLevel] = nrStars;
		// The next level is unlocked only if it is still locked (-1); the last level has no next
		// entry to change. For example, with nrLevel 3 and levels[4] == -1, levels[4] becomes 0.
		if (levels.Count > (nrLevel + 1) && levels[nrLevel + 1] == -1)
			levels[nrLevel + 1] = 0; // unloock next level
		PlayerPrefsX.SetIntArray(subjectName, levels.ToArray());
	}

	internal static void SetNickname(string text)
	{
		PrefUtils.SetUserNickname(text);
	}

	public static List<int> getLevelsForSubject(string subject, int size)
	{
		if (PlayerPrefs.HasKey(subject) == false)
		{
			// On first use the array is created at the given size filled with -1, and the first
			// level is unlocked by setting it to 0.
			int[] intArray = PlayerPrefsX.GetIntArray(subject, -1, size);
			intArray[0] = 0;
			PlayerPrefsX.SetIntArray(subject, intArray);
		}
		return new List<int>(PlayerPrefsX.GetIntArray(subject, -1, size));
	} 

	internal static void UpdateUserDetails()
	{
		IDictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("nickname", PrefUtils.GetUserNickname());
		dictionary.Add("email", PrefUtils.GetEmail());
		dictionary.Add("points", GetPoints());
		dictionary.Add("userId", GetId());

		// GOOOO!
		new FirebaseCloudCall<String>().CallFunction(Constants.FUNCTION_UPDATE_USER, null, null, null, dictionary);
	}

	public static List<int> getLevelsForSubject(string subject)
	{
		// This overload reads 20 entries, with -1 as the default.
		return new List<int>(PlayerPrefsX.GetIntArray(subject, -1, 20));
	}

	public static float getProgressForSubject(string subject)
	{
		if(PlayerPrefs.HasKey(subject) == false)
		{
			return 0;
		}
		// Only 10 entries are read here, so progress is a fraction of the first ten levels; for
		// example, 5 scored levels give 0.5.
		List<int> progress = new List<int>(PlayerPrefsX.GetIntArray(subject, -1, 10));
		int count = 0;
		for (int i = 0; i < progress.Count; i++)
		{
			if (progress[i] > 0)
			{
				count++;
			}
		}
		return (count * 1.0f) / progress.Count;
	}

	internal static FirebaseUser GetUser()
	{
		FirebaseAuth auth = FirebaseAuth.DefaultInstance;
		if (auth == null)
			return null;
		return auth.CurrentUser;
	}

	internal static void UpdateDisplayName(string v)
	{
		if (GetUser() != null)
		{
			UserProfile profile = new UserProfile
			{
				DisplayName = v,
			};

			// The profile update runs asynchronously and is not awaited, so it finishes after this
			// method returns.
			GetUser().UpdateUserProfileAsync(profile);
		}
	}

	public static int GetPoints()
	{
		return PlayerPrefs.GetInt("POINTS", 0);
	}

	public static void ModifyPoints(int nr)
	{
		int points = GetPoints();
		points += nr; // can be negative number
		// Points are clamped at zero; for example, 3 points plus -5 are stored as 0.
		if (points < 0)
			points = 0;
		PlayerPrefs.SetInt("POINTS", points);
		PlayerPrefs.Save();
	}

	internal static string GetId()
	{
		if(GetUser() != null)
		{
			return GetUser().UserId;
		}
		// With no signed-in user, the device id stands as the player's id.
		return PrefUtils.GetDeviceId();
	}

	internal static string GetNickname()
	{
		return PrefUtils.GetUserNickname();
	}

	internal static void SetEmail(string text)
	{
		PrefUtils.SetEmail(text);
	}

	internal static void SetPassword(string text)
	{
		PrefUtils.SetPassword(text);
	}
}
