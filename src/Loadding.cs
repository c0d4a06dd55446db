using UnityEngine.SceneManagement;

/// <summary>
/// The loading overlay that LoadingController keeps across scenes: the LoadingPage that scene
/// loads go through, and LoadingPage.Instance.
/// </summary>
public class Loadding : LoadingPage
{
    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    /// <summary>
    /// Shows the overlay; the scene loads once it is up, then the overlay hides.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        Loading(() => SceneManager.LoadScene(sceneName));
    }
}
