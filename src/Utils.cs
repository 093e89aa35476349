/*
 * Static helpers: PlayerPrefs-backed values for the daily words-for-everybody allowance and its
 * expiry day, the saved level and amplifier, Firebase error lookup inside an AggregateException,
 * dotted version comparison, MD5 hex hashing and diacritic removal. The setters call
 * PlayerPrefs.Save, so the value is written to disk at once.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

public class Utils{

    public static void SetWordsEverybody(int nr)
    {
        // Uses the same key string as GetAvailableWordsEverybody, so the two must change together.
        UnityEngine.PlayerPrefs.SetInt("AVAILABLE_WORDS_EVERYBORY", nr);
        UnityEngine.PlayerPrefs.Save();
    }

    public static int GetEverybodyExpiredDay()
    {
        // Returns 0 when no expiry day has ever been stored.
        return UnityEngine.PlayerPrefs.GetInt("EXPIRE_EVERYBODY_WORD", 0);
    }

    public static void SetWordsEverybodyExpire(int dayOfYear)
    {
        UnityEngine.PlayerPrefs.SetInt("EXPIRE_EVERYBODY_WORD", dayOfYear);
        UnityEngine.PlayerPrefs.Save();
    }

    public static int GetAvailableWordsEverybody()
    {
        // An unset value means a full daily allowance of MAX_WORDS_ADD_PER_DAY.
        return UnityEngine.PlayerPrefs.GetInt("AVAILABLE_WORDS_EVERYBORY", Assets.Scripts.Constants.MAX_WORDS_ADD_PER_DAY);
    }
    public static int getLevel()
    {
        return UnityEngine.PlayerPrefs.GetInt("CURRENT_LEVEL", 1);
    }
    public static int getLevelChakra()
    {
        int currentLevel = Utils.getLevel();
        // The default level 1 gives 10, and level 4 gives 40.
        return currentLevel * 10;
    }

    public static int getAmplifier()
    {
        return UnityEngine.PlayerPrefs.GetInt("AMPLIFIER", 1);
    }

	internal static bool CheckError(AggregateException exception, int firebaseExceptionCode)
    {
		Firebase.FirebaseException firebaseException = null;
        // Only the first FirebaseException among the flattened inner exceptions is checked. A
        // later one with the wanted code still gives false, as does having no FirebaseException at
        // all.
        foreach (Exception e in exception.Flatten().InnerExceptions)
        {
            firebaseException = e as Firebase.FirebaseException;
            if (firebaseException != null)
                break;
        }
        if(firebaseException != null)
        {
			if(firebaseException.ErrorCode == firebaseExceptionCode)
            {
                return true;
            }
			return false;
        }
		return false;
    }

    internal static string GetFirebaseErrorMessage(AggregateException exception)
    {
        Firebase.FirebaseException firebaseException = null;
        foreach (Exception e in exception.Flatten().InnerExceptions)
        {
            firebaseException = e as Firebase.FirebaseException;
            if (firebaseException != null)
                break;
        }
        if (firebaseException != null)
        {
            // Falls back to the aggregate's own message when it holds no FirebaseException.
            return firebaseException.Message;
        }
        return exception.Message;
    }

    /// <summary>
    /// Compares dotted versions part by part as numbers, so "1.9" comes before "1.10"; a missing or
    /// non-numeric part counts as 0, so "1.0" equals "1.0.0".
    /// </summary>
    public static int CompareVersions(string a, string b)
    {
        string[] x = a.Split('.'), y = b.Split('.');
        for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
        {
            int p, q;
            int.TryParse(i < x.Length ? x[i] : "0", out p);
            int.TryParse(i < y.Length ? y[i] : "0", out q);
            // Example: "1.2.3" against "1.2" reaches i = 2, compares 3 with a padded 0 and returns
            // a positive result.
            if (p != q)
                return p.CompareTo(q);
        }
        return 0;
    }

    public static string CalculateMD5Hash(string input)
    {
        // step 1, calculate MD5 hash from input
        MD5 md5 = System.Security.Cryptography.MD5.Create();
        // ASCII encoding turns any non-ASCII character into '?', so inputs that differ only in
        // such characters hash the same.
        byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);

        // step 2, convert byte array to hex string
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // X2 gives two uppercase hex digits per byte, so the 16-byte digest becomes 32
            // characters.
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }


    public static string RemoveDiacritics(string text)
    {
        // FormD splits a letter such as "ă" into "a" plus a combining mark; dropping the
        // NonSpacingMark characters and recomposing with FormC leaves "a".
        var normalizedString = text.Normalize(NormalizationForm.FormD);
        var stringBuilder = new StringBuilder();

        foreach (var c in normalizedString)
        {
            var unicodeCategory = CharUnicodeInfo.GetUnicodeCategory(c);
            if (unicodeCategory != UnicodeCategory.NonSpacingMark)
            {
                stringBuilder.Append(c);
            }
        }

        return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
    }
}
