/*
 * Builds a 28-day reward calendar and lets the player claim today's reward. Start runs Init as a
 * coroutine, which clones the template cell 27 times under its parent. It fills each cell from the
 * daily reward data and the user's claim state, and moves the claim button into the current day's
 * cell. ButtonClaimClicked uses the same CurIndex to mark that cell, grant the reward and save the
 * claim, then returns to the previous page. _currentDayFrame, set in Init, gives the claim effect
 * its start position.
 */
using System.Collections;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Page xử lý nhận quà hàng ngày
/// </summary>
public class DailyRewardPage : PageBase
{
    public Sprite NormalFrame;
    public Sprite NormalSelectFrame;
    public Sprite SpecialFrame;
    public Sprite SpecialSelectFrame;
    public Color SpecialColor = Color.white;

    /// <summary>
    /// Template cell for the calendar, and also child 0 of the container that Init fills. The
    /// container must hold only this template before Init runs, so that child i is day i + 1.
    /// </summary>
    [SerializeField] private GameObject _prefab;

    [SerializeField] private ButtonAnimation _buttonClaim;

    [SerializeField] private ButtonAnimation _btnTap;

    /// <summary>
    /// Frame of the cell at CurIndex. It stays null if CurIndex falls outside 0..27, and the claim
    /// then starts the currency effect at Vector3.zero.
    /// </summary>
    private Transform _currentDayFrame;

    public override void Awake()
    {
        // The claim listener is added here, before base.Awake. The tap-to-close listener waits
        // until Start.
        _buttonClaim.onClick.AddListener(ButtonClaimClicked);
        base.Awake();
    }

    private void Start()
    {
        _btnTap.onClick.AddListener(HideToBackToPrePage);
        // Init is a coroutine because it must wait for the end of the frame before it freezes the
        // grid layout.
        StartCoroutine(Init());
    }

    /// <summary>
    /// Khởi tạo các nội dung
    /// </summary>
    /// <returns></returns>
    public IEnumerator Init()
    {
        DailyRewardData data = MonoService<GameData>.Instance.DailyRewardData;
        UserDailyRewardInfor infors = MonoService<GameData>.Instance.DailyRewardInfor;
        Transform container = _prefab.transform.parent;
        /// Instance các daily item
        for (int i = 0; i < 27; i++)
        {
            Instantiate(_prefab, container);
        }

        for (int i = 0; i < 28; i++)
        {
            /// Lấy container
            Transform dayContainer = container.GetChild(i);

            /// Gán các thông tin vào prefab
            dayContainer.Find("Day").GetComponent<Text>().text = (i + 1).ToString();

            Image icon = dayContainer.Find("Icon").GetComponent<Image>();
            dayContainer.Find("Value").GetComponent<Text>().text = data.Items[i].Type == TypeReward.Ship ? string.Empty : $"x{data.Items[i].Quantity}";
            // Ship rewards show no count, and their icon moves 10 units down into the empty space.
            // For example, an icon at (0, 20) moves to (0, 10).
            if (data.Items[i].Type == TypeReward.Ship)
            {
                dayContainer.Find("Value").GetComponent<Text>().text = string.Empty;
                icon.transform.localPosition = new Vector2(icon.transform.localPosition.x, icon.transform.localPosition.y - 10);
            }
            else
            {
                dayContainer.Find("Value").GetComponent<Text>().text = string.Format("x{0}", data.Items[i].Quantity);
            }

            icon.sprite = data.Items[i].Icon;
            GameHelper.SetSizeFollowWidth(icon, 65);

            Image frame = dayContainer.Find("Frame").GetComponent<Image>();
            if (i == infors.CurIndex)
            {
                _currentDayFrame = frame.transform;
            }

            // Today's cell gets the selected sprite and a 175x200 frame, while other days get
            // 125x150. The claim button is reparented to today's cell at its local origin so it
            // sits over that day.
            frame.sprite = i == infors.CurIndex ?
            NormalSelectFrame : NormalFrame;

            if (i == infors.CurIndex)
            {
                frame.GetComponent<RectTransform>().sizeDelta = new Vector2(175, 200);
                _buttonClaim.transform.SetParent(dayContainer);
                _buttonClaim.transform.localPosition = Vector3.zero;
            }
            else
            {
                frame.GetComponent<RectTransform>().sizeDelta = new Vector2(125, 150);
            }

            // A Claimed value of 0 means not yet claimed. Any other value shows the Claimed marker
            // and turns the day number black.
            if (infors.Days[i].Claimed == 0)
            {
                dayContainer.Find("Claimed").gameObject.SetActive(false);
            }
            else
            {
                dayContainer.Find("Claimed").gameObject.SetActive(true);
                dayContainer.Find("Day").GetComponent<Text>().color = Color.black;
            }
        }

        /// Nếu chưa xài ngày hôm nay thì mới active
        _buttonClaim.interactable = infors.CheckCurDay();

        // Waiting for the end of the frame lets the GridLayoutGroup place all 28 cells once.
        // Disabling it afterwards stops the group from driving cell positions.
        yield return new WaitForEndOfFrame();
        _prefab.transform.parent.GetComponent<GridLayoutGroup>().enabled = false;
    }

    public void ButtonClaimClicked()
    {
        if (UIManager.IsLockClick)
            return;

        UserDailyRewardInfor infors =
            MonoService<GameData>.Instance.DailyRewardInfor;

        /// Khóa nút claim, báo hasclaimed rồi
        _buttonClaim.interactable = false;

        Transform container = _prefab.transform.parent;
        // CurIndex picks both the cell and the reward, which assumes the container's child order
        // is unchanged since Init.
        Transform dayContainer = container.GetChild(infors.CurIndex);

        dayContainer.Find("Claimed").gameObject.SetActive(true);
        dayContainer.Find("Day").GetComponent<Text>().color = Color.black;
        /// Claim reward
        /// Tắt noti
        UIManager.Instance.HomePage.NotifiDaily.SetActive(false);

        /// Thưởng
        DailyRewardInfor infor = MonoService<GameData>.Instance.DailyRewardData.Items[infors.CurIndex];

        // Ship, Bomb, Item10, Item3 and Item5 show an announcement with icon and quantity. Every
        // other type flies currency icons out from today's frame.
        if(infor.Type == TypeReward.Ship || infor.Type == TypeReward.Bomb || infor.Type == TypeReward.Item10 || infor.Type == TypeReward.Item3 || infor.Type == TypeReward.Item5)
        {
            UIManager.Instance.Announce.StartAnnounce(string.Empty,"Get reward", infor.Icon, infor.Quantity, true);
        }
        else
        {
            EffectCurrency.Instance.IconFlow(_currentDayFrame ? _currentDayFrame.position : Vector3.zero,
                infor.Quantity, infor.Type);
        }

        MonoService<GameData>.Instance.PlayerInfo.GetReward(infor.Type, infor.Quantity, 1);

        QuestController.Instance.Progress(TypeQuest.GetDailyReward);

        /// Cập nhật data
        infors.SetClaimed();
        // SetClaimed runs before SaveData, so the saved state includes this claim.
        infors.SaveData();

        HideToBackToPrePage();
    }
}
