/*
 * Keeps the home screen's ship and drone previews and upgrade indicators in line with player data.
 * LoadIcon picks skeleton skins, hides the drone when none is equipped, and sets the equipped
 * card's frame and icon. UpdateIcon sets an indicator's saturation to -1 when the next upgrade is
 * affordable. It re-runs on every gem or gold change and after data loads, through subscriptions
 * held only while the panel is enabled.
 */
using Sydelio.Common;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HomeMainPanel : MonoBehaviour {
    public _2dxFX_ColorChange ShipUpgradeIcon;
    public _2dxFX_ColorChange DroneUpgradeIcon;
    public SkeletonGraphic ShipIcon;
    public SkeletonGraphic DroneIcons;
    public SkeletonDataAsset[ ] ShipSkins;
    public SkeletonDataAsset[ ] DroneSkins;

    [Header("For card equip")]
    public Sprite BaseCardSprite;
    public Image IconImage;
    public Image BoundImage;

    private void OnEnable( ) {
        PlayerInfo.AfterLoadData += LoadIcon;
        GameEvent.OnGemChanged += UpdateIcon;
        GameEvent.OnGoldChanged += UpdateIcon;
        LoadIcon( );
    }

    private void OnDisable( ) {
        PlayerInfo.AfterLoadData -= LoadIcon;
        GameEvent.OnGemChanged -= UpdateIcon;
        GameEvent.OnGoldChanged -= UpdateIcon;
    }

    private void Start( ) {
        LoadIcon( );
    }

    public void LoadIcon( ) {
        PlayerInfo playerInfo = MonoService<GameData>.Instance.PlayerInfo;
        // An IndexDrone of -1 means no drone, so the drone preview is hidden and no skin is
        // assigned.
        DroneIcons.gameObject.SetActive(playerInfo.IndexDrone != -1);
        if(DroneIcons.gameObject.activeInHierarchy)
        {
            // Indexes past the skin array fall back to the last skin. For example, with 4 skins
            // and index 6, the code uses skin 3.
            DroneIcons.skeletonDataAsset = DroneSkins[playerInfo.IndexDrone >= DroneSkins.Length ? DroneSkins.Length - 1 : playerInfo.IndexDrone];
            DroneIcons.Initialize(true);
        }
        UpdateIcon( 0 );
        CardInfo cardInfo = playerInfo.GetCardInfo;
        if(cardInfo != null && DataConfig.Instance) {
            // Frames are indexed by star count minus one, so a 1-star card uses frame 0. With no
            // card, frame 0 and the base sprite are shown. Nothing changes if DataConfig.Instance
            // is missing.
            BoundImage.sprite = DataConfig.Instance.BoundRewardIconCards[cardInfo.NumberStarShow - 1];
            IconImage.sprite = cardInfo.IconShow;
        } else if( DataConfig.Instance ) {
            BoundImage.sprite = DataConfig.Instance.BoundRewardIconCards[0];
            IconImage.sprite = BaseCardSprite;
        }
    }

    public void UpdateIcon( int number ) {
        PlayerInfo playerInfo = MonoService<GameData>.Instance.PlayerInfo;
        List<ShipUpgradeData> shipsUpgradeData = MonoService<GameData>.Instance.ShipsUpgradeData.Ships;
        int shipLevel = MonoService<GameData>.Instance.CurrentAircraftData.Ships[playerInfo.IndexShip].Level;
        ShipIcon.skeletonDataAsset = ShipSkins[playerInfo.IndexShip >= ShipSkins.Length ? ShipSkins.Length - 1 : playerInfo.IndexShip];
        ShipIcon.Initialize(true);
        // A negative ship level returns early. That leaves the ship indicator as it was and skips
        // the drone update below.
        if( shipLevel < 0 ) {
            return;
        }
        // 0 when the ship is at or past its last upgrade level. Otherwise -1 when either gold or
        // gems cover the next level's cost, and 0 when neither does.
        ShipUpgradeIcon._Saturation = ( shipLevel >= shipsUpgradeData[playerInfo.IndexShip].Levels.Count ) ?
                                    0 : (playerInfo.CheckGold( shipsUpgradeData[playerInfo.IndexShip].Levels[shipLevel].Coin ) || playerInfo.CheckGem( shipsUpgradeData[playerInfo.IndexShip].Levels[shipLevel].Gem )) ? -1 : 0;

    
        if( playerInfo.IndexDrone >= 0 ) {
            if(DroneIcons.gameObject.activeInHierarchy)
            {
                List<DroneUpgradeData> dronesUpgradeData = MonoService<GameData>.Instance.DronesUpgradeData.Drones;
                int droneLevel = MonoService<GameData>.Instance.CurrentAircraftData.Drones[playerInfo.IndexDrone].Level;
                // The same rule applies to the active drone: maxed or unaffordable gives 0, and
                // affordable by gold or gems gives -1.
                DroneUpgradeIcon._Saturation = (droneLevel >= dronesUpgradeData[playerInfo.IndexDrone].Levels.Count) ?
                                            0 : (playerInfo.CheckGold(dronesUpgradeData[playerInfo.IndexDrone].Levels[droneLevel].Coin) || playerInfo.CheckGem(dronesUpgradeData[playerInfo.IndexDrone].Levels[droneLevel].Gem)) ? -1 : 0;
            }
        } else {
            DroneUpgradeIcon._Saturation = 0;
        }
    }
}
