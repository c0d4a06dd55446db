/*
 * Shows the win and game-over popups of a boss battle run. A column of level buttons under _left
 * marks cleared stages, a focus marker shows the current stage, and the win popup lists gem, coin
 * and gift-box counts. Both Show methods first call SetIconLOD, which rebuilds _bLevels from the
 * buttons and clamps the stage counts, so _bLevels indices are valid only after that call. On a
 * win the marker slides with sine easing to the next stage, or is hidden after the last one. On a
 * loss it is pinned to the failed stage.
 */
using Sydelio.Common;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using System;

public class BossBattlePopUpController : MonoBehaviour
{
    [Header("--------Custome from here--------")]
    [Space(20)]
    [SerializeField] private GameObject _giftPrefab;
    [SerializeField] private GameObject _iconLOD;
    [SerializeField] private GameObject _iconHorizontal;
    [SerializeField] private Transform _left;
    [SerializeField] private Text _tBossBattleMode;
    [SerializeField] private ButtonAnimation _bGoSelectBoss;
    [SerializeField] private RectTransform _iFocusTrans;
    /// <summary>
    /// Replaced on every Show by all buttons under _left, inactive ones included, so the inspector
    /// contents are only a starting value.
    /// </summary>
    [SerializeField] private List<Button> _bLevels = new List<Button>();
    [SerializeField] private List<GameObject> _iconHorLevels = new List<GameObject>();

    [Header("Win Popup Custome Extra")]
    [Space(20)]
    [SerializeField] private Text _tCoin;
    [SerializeField] private Text _tGem;
    [SerializeField] private Transform _giftGroup;
    [SerializeField] private ButtonAnimation _bContinueFightBoss;

    #region Private Fields
    private Sprite _badGiftSprite;
    private Sprite _normalGiftSprite;
    private Sprite _goodGiftSprite;
    /// <summary>
    /// Name of the marker looked up under the first child when _iFocusTrans is not assigned.
    /// </summary>
    private const string IFocusKey = "IFocus";

    #endregion

    #region Unity Common Event

    private void Awake()
    {
        _badGiftSprite = DataConfig.Instance.BadBoxSprite;
        _normalGiftSprite = DataConfig.Instance.NormalBoxSprite;
        _goodGiftSprite = DataConfig.Instance.GoodBoxSprite;
    }

    private void Start()
    {
        // The continue button is optional; without it, only the select button gets a handler.
        if (_bContinueFightBoss != null)
        {
            _bContinueFightBoss.onClick.AddListener(OnFightNextBoss);
        }
        
        _bGoSelectBoss.onClick.AddListener(OnGoSelectBoss);
    }

    #endregion

    #region Effect UI
    private const float PI = 3.1415927f;

    /// <summary>
    /// Moves trans from currentTarget to nextTarget with easing by the sine of an angle stepped
    /// from 0 to 90 degrees. Any null target ends it at once, which is what the last-stage win case
    /// passes.
    /// </summary>
    private IEnumerator SlideFocus(Transform trans, Transform currentTarget, Transform nextTarget, float time)
    {
        if (trans == null || currentTarget == null || nextTarget == null)
        {
            yield break;
        }
        // Waits for the popup to be active before moving, and stops mid-slide if it becomes
        // inactive.
        yield return new WaitUntil(() => gameObject.activeInHierarchy);
        float timeRun = 0f;
        float angle = 0f;

        // The step is fixed from the first frame's deltaTime; at 60 fps with time 0.8 it is about
        // 1.875 degrees, roughly 49 frames. Later frame-rate changes alter the duration.
        float jump = Time.deltaTime / time * 90;

        while (angle <= 90)
        {
            if (!gameObject.activeInHierarchy)
            {
                yield break;
            }
            timeRun = Mathf.Sin(angle * PI / 180);
            angle += jump;
            trans.position = Vector3.Lerp(currentTarget.position, nextTarget.position, timeRun);
            Image image = trans.GetComponent<Image>();
            Color color = trans.GetComponent<Image>().color;
            // Alpha is |2t−1| below t = 0.5 and 2t−1 after, so the marker fades out while leaving
            // and back in while arriving; t = 0.25 gives 0.5, t = 0.5 gives 0.
            if (timeRun < 0.5f)
            {
                float alpha = Mathf.Abs(timeRun * 2 - 1);
                image.color = new Color(color.r, color.g, color.b, alpha);
            }
            else
            {
                image.color = new Color(color.r, color.g, color.b, (timeRun - 0.5f) * 2);

            }
            yield return null;
        }
        // The last step can stop short of 90 degrees, so the assigned marker is snapped exactly
        // onto the target.
        _iFocusTrans.position = nextTarget.position;
    }

    /// <summary>
    /// Activates the popup first, since a coroutine cannot start on an inactive object.
    /// </summary>
    private void Slide(Transform trans, Transform currentTarget, Transform nextTarget, float time)
    {
        gameObject.SetActive(true);
        StartCoroutine(SlideFocus(trans, currentTarget, nextTarget, time));
    }
    #endregion

    /// <summary>
    /// indexStagesClear is the 0-based stage just cleared, and totalStages is the number of stages
    /// in the mode.
    /// </summary>
    public void ShowWinPopUp(BossBattleLoader.BossBattleMode mode, List<int> gifts, int gem, int coin, int totalStages, int indexStagesClear)
    {
        SetIconLOD(indexStagesClear, totalStages, true);

        if (_iFocusTrans == null)
        {
            _iFocusTrans = transform.GetChild(0).Find(IFocusKey).GetComponent<RectTransform>();
        }

        Transform currentTarget = null;
        Transform nextTarget = null;
        
        // With 5 stages, clearing index 3 slides the marker to button 4. Clearing index 4 instead
        // resets the level UI and hides the continue button and the marker.
        if (indexStagesClear < totalStages - 1)
        {
            currentTarget = _bLevels[indexStagesClear].transform;
            nextTarget = _bLevels[indexStagesClear + 1].transform;
        }
        else
        {
            BossBattleLoader.ResetAllLevelUI();
            _bContinueFightBoss.gameObject.SetActive(false);
            _iFocusTrans.gameObject.SetActive(false);
        }
        
        gameObject.SetActive(true);
        Slide(_iFocusTrans, currentTarget, nextTarget, .8f);
        
        _tBossBattleMode.text = mode.ToString().ToUpper();

        if (indexStagesClear >= totalStages)
        {
            indexStagesClear = totalStages - 1;
        }
        
        _tGem.text = gem.ToString();
        _tCoin.text = coin.ToString();

        // Clears the old gift icons. Destroy takes effect at frame end, so the child count is
        // stable during this loop.
        for (int i = 0; i < _giftGroup.childCount; i++)
        {
            Destroy(_giftGroup.GetChild(i).gameObject);
        }
        
        // count elem
        int badBoxCount = gifts.Where(x => x == (int) GiftBossBattleType.Bad).ToList().Count;
        int normalBoxCount = gifts.Where(x => x == (int) GiftBossBattleType.Normal).ToList().Count;
        int goodBoxCount = gifts.Where(x => x == (int) GiftBossBattleType.Good).ToList().Count;

        // Icons are spawned for all three tiers even when a count is zero, in bad, normal, good
        // order.
        SpawnGiftByList((int) GiftBossBattleType.Bad, badBoxCount);
        SpawnGiftByList((int) GiftBossBattleType.Normal, normalBoxCount);
        SpawnGiftByList((int) GiftBossBattleType.Good, goodBoxCount);
    }

   
    /// <summary>
    /// Marks stages up to the failed one, hides the failed stage's icon, and pins the marker onto
    /// that stage's button.
    /// </summary>
    public void ShowOverPopUp(BossBattleLoader.BossBattleMode mode , int totalStages, int indexStagesClear)
    {
        SetIconLOD(indexStagesClear, totalStages, false);
        gameObject.SetActive(true);
        
        
        _tBossBattleMode.text = mode.ToString().ToUpper();

        if (_iFocusTrans == null)
        {
            _iFocusTrans = transform.GetChild(0).Find(IFocusKey).GetComponent<RectTransform>();
        }

        // Keeps the failed index within the mode's stages; with 5 stages, an index of 7 becomes 4.
        if (indexStagesClear >= totalStages)
        {
            indexStagesClear = totalStages - 1;
        }
        
        RectTransform finishLevelTrans = _bLevels[indexStagesClear].GetComponent<RectTransform>(); // trạng thái vừa fail
        
        
        if (_iFocusTrans == null)
        {
            _iFocusTrans = transform.GetChild(0).Find(IFocusKey).GetComponent<RectTransform>();
        }
      
        // Parenting the marker to the button and zeroing its local position centres it there, and
        // it stays under that button afterwards.
        _iFocusTrans.SetParent(finishLevelTrans.transform);
        _iFocusTrans.localPosition = Vector3.zero;

    }
    
    /// <summary>
    /// Shows the first totalStages buttons and hides the rest, capping totalStages at the button
    /// count and clearedStage at totalStages. The second child of each button is shown for indices
    /// up to clearedStage. On a loss the one at clearedStage is hidden, so clearedStage 2 shows
    /// only indices 0 and 1.
    /// </summary>
    private void SetIconLOD(int clearedStage, int totalStages, bool isWinABoss)
    {
        Button[] levels = _left.GetComponentsInChildren<Button>(true);
        
        _bLevels = levels.ToList();
      
        if(totalStages > levels.Length)
        {
            totalStages = levels.Length;
        }

        if (totalStages < clearedStage)
        {
            clearedStage = totalStages;
        }
        
        for (int i = 0; i < levels.Length; i++)
        {
            GameObject obj = levels[i].gameObject;
            if (i >= totalStages)
            {
                obj.SetActive(false);
            }
            else
            {
                obj.SetActive(true);
            }

            GameObject icon = levels[i].transform.GetChild(1).gameObject;
            if (i <= clearedStage)
            {
                icon.SetActive(true);
            }
            else
            {
                icon.SetActive(false);
            }

            if (!isWinABoss)
            {
               
                if (i == clearedStage)
                {
                    icon.SetActive(false);
                }
            }
        }
        
        // Collects objects named IconVertical anywhere under _left and keeps one fewer visible
        // than the stage count; 5 stages show connectors 0 to 3.
        List<Transform> verticleLine = (from elem in _left.GetComponentsInChildren<Transform>(true)
            where elem.name.Equals(verticleKey) select elem).ToList();
        
        for (int i = 0; i < verticleLine.Count; i++)
        {
            if (i >= totalStages - 1)
            {
                verticleLine[i].gameObject.SetActive(false);
            }
            else
            {
                verticleLine[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// An unknown code leaves the sprite null. The count is shown as a bare number, not in the "xN"
    /// form used in the list view.
    /// </summary>
    private void SpawnGiftByList(int code, int count)
    {
        Sprite gift = null;
        switch (code)
        {
            case (int) GiftBossBattleType.Bad:
                gift = _badGiftSprite;
                break;
            case (int) GiftBossBattleType.Normal:
                gift = _normalGiftSprite;
                break;
            case (int) GiftBossBattleType.Good:
                gift = _goodGiftSprite;
                break;
        }

        GameObject giftObj = Instantiate(_giftPrefab, _giftGroup);

        giftObj.transform.GetChild(0).GetComponent<Image>().sprite = gift;
        giftObj.GetComponentInChildren<Text>().text = count.ToString();
    }

    #region All Button Event
    /// <summary>
    /// Hides the popup before asking BossBattleController for the next boss.
    /// </summary>
    private void OnFightNextBoss()
    {
        gameObject.SetActive(false);
        Singleton<BossBattleController>.Instance.NextBoss();
    }

    private void OnGoSelectBoss()
    {
        UIManager.Instance.PopupPage.ButtonGoSelectBossBattleClick();
    }
    #endregion
    private const string verticleKey = "IconVertical";
}
