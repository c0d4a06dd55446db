/*
 * Top-bar currency buttons: each of the fuel, gem and coin buttons opens the coin shop page when
 * it is not already showing and then switches it to the matching tab. Awake publishes the instance
 * through a static field, so the last one to wake is the one stored.
 */
using Sydelio;
using UnityEngine;

public class TopBarController : MonoBehaviour
{
    public static TopBarController Instance;
    [SerializeField]
    ButtonAnimation _btaFeul;
    [SerializeField]
    ButtonAnimation _btaGem;
    [SerializeField]
    ButtonAnimation _btaCoin;

    /// <summary>
    /// Looks up the DataShow component on the fuel button on every access.
    /// </summary>
    public DataShow Fuel { get { return _btaFeul.GetComponent<DataShow>(); } }

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        _btaFeul.onClick.AddListener(ButtonfuelClicked);
        _btaGem.onClick.AddListener(ButtonGemClicked);
        _btaCoin.onClick.AddListener(ButtonCoinClicked);

    }
    private void ButtonfuelClicked()
    {
        // ShowPage is skipped when the shop is already active, so clicking while it is open only
        // changes tabs.
        if (!UIManager.Instance.CoinShopPage.gameObject.activeInHierarchy)
        {
            UIManager.Instance.CoinShopPage.ShowPage();
        }

        UIManager.Instance.CoinShopPage.FuleTabClicked();
    }
    private void ButtonGemClicked()
    {
        if (!UIManager.Instance.CoinShopPage.gameObject.activeInHierarchy)
        {
            UIManager.Instance.CoinShopPage.ShowPage();
        }

        UIManager.Instance.CoinShopPage.GemTabClicked();
    }
    private void ButtonCoinClicked()
    {
        if (!UIManager.Instance.CoinShopPage.gameObject.activeInHierarchy)
        {
            UIManager.Instance.CoinShopPage.ShowPage();
        }

        UIManager.Instance.CoinShopPage.CoinTabClicked();
    }
}
