/*
 * A serializable record of a player's nickname, points, id and email. The points can be read as an
 * int or as their decimal string.
 */
using UnityEngine;

[System.Serializable]
public class User
{
    public string nickname;
    public int points;
    public string userId;
    public string email;

    public string GetName()
    {
        return nickname;
    }

    public string GetPointsString()
    {
        return points.ToString();
    }

    public int GetPoints() {
        return points;
    }

    public string GetId()
    {
        return userId;
    }
}
