/*
 * Creates a loading page from the Resources prefab when the service awakes, keeps it across scene
 * loads, and routes scene changes through it. LoadGamingScene opens the game scene UI and preloads
 * enemies in Normal mode only, then loads the in-game scene. Each Reload creates a new page and
 * replaces the reference.
 */
using Sydelio;

public class LoadingController : Sydelio.Common.Service<LoadingController>
{
    private const string ResourcePath = "Prefabs/Loading";
    private Loadding _loadingPage;

    private LoadingController()
    {
    }

    public void Reload()
    {
        _loadingPage = UnityEngine.Object.Instantiate<Loadding>(ResourceLogger.Load<Loadding>(ResourcePath));
        _loadingPage.name = typeof(LoadingController).Name;
        UnityEngine.Object.DontDestroyOnLoad(_loadingPage);
    }

    public override void OnAwake()
    {
        Reload();
    }

    public void LoadUIScene()
    {
        _loadingPage.LoadScene("UIScene");
    }

    public void LoadGamingScene()
    {
        UIManager.OpenGameScene();
        if (Sydelio.Common.Service<GamePlayState>.Instance.ModePlay == ModePlay.Normal)
            Sydelio.Common.Service<EnemiesPreloader>.Instance.GetAllEnemies();
        _loadingPage.LoadScene("InGameScene");
    }
}
