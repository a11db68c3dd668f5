using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading-screen prefab.
/// </summary>
public class Loading : MonoBehaviour
{
    public void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }
}
