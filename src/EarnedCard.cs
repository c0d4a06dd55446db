/*
 * Drives one reward card in the treasure opening. The card starts covered by a back side, and
 * tapping the flip button hides that back side and adds one to TreasurePage.countCard. All cards
 * share that counter, so the fifth flip across them reveals the claim button.
 */
using UnityEngine;
using UnityEngine.UI;
using Sydelio;
using DG.Tweening;
public class EarnedCard : MonoBehaviour
{

    #region Fields
    [SerializeField]
    private Image _icon;
    [SerializeField]
    private Image _frame;
    [SerializeField]
    private GameObject _backSide;
    [SerializeField]
    private Text _txtName;
    [SerializeField]
    private Text _txtEffect;
    [SerializeField]
    private Button _btnFlip;
    [SerializeField]
    private Image _level;
    [Header("For currency")]
    [SerializeField]
    private TreasureReward _currency;

    #region Properties
    public Image icon { get => _icon; set => _icon = value; }
    public Image frame { get => _frame; set => _frame = value; }
    public Text txtName { get => _txtName; set => _txtName = value; }
    public Text txtEffect { get => _txtEffect; set => _txtEffect = value; }
    public GameObject backSide { get => _backSide; set => _backSide = value; }
    public Image level { get => _level; set => _level = value; }
    public TreasureReward currency { get => _currency; set => _currency = value; }
    #endregion
    #endregion
    #region Methods
    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor; it fills the
    /// references by child name, and a missing child makes Find return null so the call throws.
    /// </summary>
    private void Reset()
    {
        _txtName = transform.Find("txtName").GetComponent<Text>();
        _txtEffect = transform.Find("txtEffect").GetComponent<Text>();
        _icon = transform.Find("icon").GetComponent<Image>();
        _frame = transform.Find("frame").GetComponent<Image>();
        _backSide = transform.Find("BackSide").gameObject;
        _btnFlip = _backSide.transform.Find("btnFlip").GetComponent<Button>();
        _level = transform.Find("Level").GetComponent<Image>();
    }
    private void Start()
    {
        _btnFlip.onClick.AddListener(Flip);
    }
    private void Flip()
    {
        _backSide.SetActive(false);
        UIManager.Instance.TreasurePage.countCard = UIManager.Instance.TreasurePage.countCard + 1;
        // Exact equality means only the flip that brings the count to 5 shows the button; later
        // flips do nothing more.
        if (UIManager.Instance.TreasurePage.countCard == 5)
        {
            UIManager.Instance.TreasurePage.BtnClaim.gameObject.SetActive(true);
        }
    }
    #endregion
}
