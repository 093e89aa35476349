/*
 * Fills the three labels of one leaderboard row and marks the current user's name in red.
 */
using UnityEngine;

public class RowLeaderboard : MonoBehaviour
{
    public UILabel labelPosition;
    public UILabel labelName;
    public UILabel labelPoints;

    public void SetDetails(string position, string name, string points, string userId)
    {
        labelPosition.text = position;
        labelName.text = name;
        labelPoints.text = points;
        // Only the row that matches the current user is recoloured.
        if (userId == CurrentUser.GetId())
        {
            labelName.color = Color.red;
        }
    }
}
