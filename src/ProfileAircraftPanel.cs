/*
 * Shows the player's favorite ship in the profile: its animated skin, name, level, combat power
 * and win rate. The panel refreshes each time it is enabled and reads everything from GameData
 * indexed by FavoriteShipID. The change button opens the profile's change popup on the ship list.
 */
using Sydelio;
using Sydelio.Common;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ProfileAircraftPanel : MonoBehaviour
{
    [SerializeField] private ButtonAnimation _btnChange;
    [SerializeField] private Text _txtName;
    [SerializeField] private Text _txtLvl;
    [SerializeField] private Text _txtPower;
    [SerializeField] private Text _txtWinrate;

    [SerializeField] private SkeletonGraphic _ship;

    // *******************************************
    [ContextMenu("Init")]
    private void Init()
    {
        _ship = transform.Find("ShipIcon").GetComponent<SkeletonGraphic>();
        _btnChange = _ship.transform.Find("btnChange").GetComponent<ButtonAnimation>();

        _txtLvl = transform.Find("TxtSet/txtLvl").GetComponent<Text>();
        _txtName = transform.Find("TxtSet/txtName").GetComponent<Text>();
        _txtPower = transform.Find("TxtSet/txtPower").GetComponent<Text>();
        _txtWinrate = transform.Find("TxtSet/txtWinrate").GetComponent<Text>();
    }

    private void OnEnable()
    {
        // Runs on every enable, so a favorite changed elsewhere is shown when the panel comes
        // back.
        UpdateShipInfor();
    }

    private void Start()
    {
        _btnChange.onClick.AddListener(OnChangeClick);
    }

    public void UpdateShipInfor()
    {
        var favoriteShip = MonoService<GameData>.Instance.PlayerInfo.PlayerProfile.FavoriteShipID;
        var data = MonoService<GameData>.Instance.CurrentAircraftData.Ships[favoriteShip];
        var upgradeData = MonoService<GameData>.Instance.ShipsUpgradeData.Ships[favoriteShip];
        int lvl = data.Level;

        _ship.skeletonDataAsset = UIManager.Instance.HomePage.MainPanel.ShipSkins[favoriteShip];
        // Initialize(true) is needed after swapping skeletonDataAsset so the new skin is rebuilt.
        _ship.Initialize(true);

        _txtName.text = string.Format("Name: {0}", upgradeData.Name);
        _txtLvl.text = string.Format("Level: {0}", lvl);

        // Level 0 uses the base CombatPower; higher levels read Levels[lvl - 1], so level 3 shows
        // Levels[2].
        var power = lvl == 0 ? upgradeData.CombatPower : upgradeData.Levels[lvl - 1].CombatPower;
        _txtPower.text = string.Format("Power: {0}", power);

        // A ship with no fights shows "100 %"; otherwise Win / Fight as a percentage, e.g. 3 wins
        // in 4 fights gives about 75%.
        var rate = data.Fight == 0 ? "100 %" : ((float)data.Win / data.Fight).ToString("P");
        _txtWinrate.text = string.Format("Winrate: {0}", rate);
    }

    private void OnChangeClick()
    {
        UIManager.Instance.ProfilePage.ChangePopup.OpenChangeItem(ProfileChangeType.Ship);
    }
    // *******************************************
}
