using Sydelio.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfilePage : PageBase
{
    public int ChangedCardID;//Change Card In Slot ID

    public ProfileChangePopup ChangePopup;//Change popup Item 

    public ProfileAircraftPanel AircraftPanel;//current favorite aircraft infor panel
    public ProfilePlayerInforPanel PlayerPanel;//Player Infor Panel Name And Rank
    public List<ProfileCard> LsCard;//List Card In Slot
    public List<PlayerCard> LsAllCard;//List all Card you have
    [ContextMenu("Init")]
    private void Init()
    {
        ChangePopup = transform.Find("ChangeProfilePopup").GetComponent<ProfileChangePopup>();
        AircraftPanel = transform.Find("AircraftPanel").GetComponent<ProfileAircraftPanel>();
        PlayerPanel = transform.Find("PlayerInforPanel").GetComponent<ProfilePlayerInforPanel>();

        SetLsCard();

    }
    /// <summary>
    /// Collects every child of CardPanel/CardSet in sibling order, and each child must carry a
    /// ProfileCard.
    /// </summary>
    private void SetLsCard()
    {
        LsCard.Clear();
        Transform cards = transform.Find("CardPanel/CardSet").transform;
        for (int i = 0; i < cards.childCount; i++)
        {
            LsCard.Add(cards.GetChild(i).GetComponent<ProfileCard>());
        }
    }

    /// <summary>
    /// The full card list is built only on Awake, so GetAllCard must be called again when the
    /// inventory changes.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        GetAllCard();
    }
    /// <summary>
    /// Slot cards are refreshed each time the page is shown.
    /// </summary>
    private void OnEnable()
    {
        GetLsCard();
    }
    /// <summary>
    /// Get Infor Card In Slot
    /// </summary>
    private void GetLsCard()
    {
        for (int i = 0; i < LsCard.Count; i++)
        {
            LsCard[i].GetInfor();
        }
    }
    /// <summary>
    /// Get All Cards
    /// </summary>
    public void GetAllCard()
    {
        LsAllCard = new List<PlayerCard>();
        // The equipped card comes first when its Index is 0 or more, followed by the inventory
        // cards.
        if (MonoService<GameData>.Instance.PlayerInfo.Card.Index >= 0)
        {
            LsAllCard.Add(MonoService<GameData>.Instance.PlayerInfo.Card);
        }
        LsAllCard.AddRange(MonoService<GameData>.Instance.Inventory.Cards);
    }
}
