using UnityEngine;

/// <summary>
/// The in-game gun selection; InGameController loads the weapons once the gun is picked.
/// </summary>
public class GunSelectionScript : MonoBehaviour
{
    public event System.Action GunSelectionClicked;

    public void GunSelected()
    {
        if (GunSelectionClicked != null)
        {
            GunSelectionClicked();
        }
    }
}
