/*
 * The old aircraft shop. Ships and drones are now bought and upgraded on the EquipmentPage, so this
 * page only forwards there: the tab chosen by OpenAircraftShop or OpenDroneShop, then the
 * EquipmentPage itself. RepairAfterLoad refreshes the views that show aircraft and currency after
 * player data was changed from outside (a purchase or a server restore).
 */
using UnityEngine;

public class ShopPage : PageBase
{
	public void OpenAircraftShop()
	{
		UIManager.Instance.EquipmentPage.ButtonChangeTab(EquipmentType.Ship);
	}

	public void OpenDroneShop()
	{
		UIManager.Instance.EquipmentPage.ButtonChangeTab(EquipmentType.Drone);
	}

	public override void ShowPage()
	{
		UIManager.Instance.EquipmentPage.ShowPage();
	}

	public void RepairAfterLoad()
	{
		if (PlayerInfo.AfterLoadData != null)
		{
			PlayerInfo.AfterLoadData();
		}

		var equipmentPage = UIManager.Instance.EquipmentPage;
		if (equipmentPage && equipmentPage.gameObject.activeInHierarchy)
		{
			equipmentPage.LoadDataCardFromInventory();
		}
	}
}
