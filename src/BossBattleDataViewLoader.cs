/*
 * Builds the scrollable list of boss entries for one difficulty mode and records which boss key
 * sits at which position. LoadModeFromData fills this transform with one element per
 * BossBattleInfo. Each element comes from SpawnObjectFromInfo, which places and scales the boss
 * animation and passes the rewards to SpawnGift. After spawning, it maps each boss key to its
 * 1-based list index and hands that map to the ScrollLevelBossBattleController on this object and
 * to the matching BossBattleLoader static field. Once children exist, later calls only reactivate
 * them, so new data is not applied while those children remain.
 */
using System.Collections.Generic;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.UI;

public class BossBattleDataViewLoader : MonoBehaviour
{
    [Header("Prefabs Reference")]
    [Space(20)]
    [SerializeField] private GameObject _bossElement;
    /// <summary>
    /// Prefab cloned once per gift tier present. It needs an Image and a Text among its children
    /// for the icon and the "xN" count.
    /// </summary>
    [SerializeField] private GameObject _giftGameObject;
    /// <summary>
    /// The currency prefabs keep the Text for the amount on their second child (index 1).
    /// </summary>
    [SerializeField] private GameObject _coinCurrency;
    [SerializeField] private GameObject _gemCurrency;
    
    [Space(20)]
    [SerializeField] private float _bossRenderScale;

    private Sprite _iBadGift;
    private Sprite _iNormalGift;
    private Sprite _iGoodGift;
    /// <summary>
    /// Assigned at the start of every LoadModeFromData and read by SpawnObjectFromInfo for display
    /// names, so it must be set before any spawning.
    /// </summary>
    private BossInfoData _bossEditData;

    private const string BOSSRENDER = "BossRender";
    
    private void Awake()
    {
        _iBadGift = DataConfig.Instance.BadBoxSprite;
        _iNormalGift = DataConfig.Instance.NormalBoxSprite;
        _iGoodGift = DataConfig.Instance.GoodBoxSprite;
    }

    private void Enable()
    {
       
        
    }
    
    public void LoadModeFromData(BossBattleLoader.BossBattleMode mode , BossInfoData bossEditData ,List<BossBattleInfo> bossInfoMode)
    {
        _bossEditData = bossEditData;
        
        // Children left from an earlier call mean the list is already built. They are only
        // reactivated, and the key map and controller setup below are skipped.
        if (transform.childCount > 0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
            return;
        }
        
        
        // Walks the list backwards and appends each element as the last child, so children end up
        // in reverse order; bosses A, B, C become children C, B, A.
        for (int i = bossInfoMode.Count - 1; i >= 0; i--)
        {
            var bossInfo = bossInfoMode[i];
            // Boss keys start at 1 while the resource lookup takes a 0-based id, so key 1 reads
            // entry 0.
            var data = Service<BossResouceLoader>.Instance.GetById(bossInfo.BossKey - 1);

            // A missing resource ends the whole load here. The bosses spawned so far stay, and the
            // key map and controller calls are skipped.
            if (data == null )
            {
                return;
            }

            GameObject bossObj = SpawnObjectFromInfo(bossInfo, data.name, bossInfo.Gifts.ToArray(), bossInfo.Gem, bossInfo.Coin);
            SetObjectIntoContent(transform, bossObj.transform);
        }

        // Maps each boss key to its 1-based position in bossInfoMode; for example, keys [4, 2, 7]
        // give {4:1, 2:2, 7:3}.
        Dictionary<int, int> dictionary = new Dictionary<int, int>();

        for (int i = 0; i < bossInfoMode.Count; i++)
        {
            var bossInfo = bossInfoMode[i];

            // A repeated key logs an error and returns before Dictionary.Add would throw. The map
            // then never reaches the controller or BossBattleLoader.
            if (dictionary.ContainsKey(bossInfo.BossKey))
            {
                Debug.LogErrorFormat("Mode {0} An item with same key has already been added : {1}",BossBattleLoader.CurrentMode ,bossInfo.BossKey);
                return;
            }
            
            dictionary.Add(bossInfo.BossKey, i + 1);
        }

        // The controller must be on this same object, or GetComponent returns null and the call
        // throws.
        transform.GetComponent<ScrollLevelBossBattleController>()
            .SetBossesKey(dictionary);

        // Only the field for the given mode receives the new map; the other two are left as they
        // were.
        if (mode == BossBattleLoader.BossBattleMode.Easy)
        {
            BossBattleLoader.BossesEasyKey = dictionary;
        }

        if (mode == BossBattleLoader.BossBattleMode.Medium)
        {
            BossBattleLoader.BossesMediumKey = dictionary;
        }

        if (mode == BossBattleLoader.BossBattleMode.Hard)
        {
            BossBattleLoader.BossesHardKey = dictionary;
        }

        // Runs after the map is stored, with the number of distinct keys as the element count.
        transform.GetComponent<ScrollLevelBossBattleController>()
            .BeforeSpawnElement(mode , dictionary.Count);
        
    
    }

    /// <summary>
    /// Shifts the anchored position vertically by height UI units and keeps x; a height of 0 leaves
    /// it in place.
    /// </summary>
    private void EditHeightBoss(RectTransform rectTrans, int height)
    {
        var anchoredPosition = rectTrans.anchoredPosition;
        rectTrans.anchoredPosition = new Vector2(anchoredPosition.x, anchoredPosition.y + height);
    }

    /// <summary>
    /// Clones the boss element, then positions and scales its animation, fills the name label and
    /// adds reward icons. It returns null only when bossInfo is null, and nameNewBoss later decides
    /// the reduced scale case.
    /// </summary>
    private GameObject SpawnObjectFromInfo(BossBattleInfo bossInfo ,string nameNewBoss , int[] giftID, int gem, int coin)
    {
        if (bossInfo == null)
        {
            return null;
        }

        Transform bossElementTrans = Instantiate(_bossElement).transform;
        bossElementTrans.name = nameNewBoss;
        Transform bossRenderTrans = bossElementTrans.Find(BOSSRENDER);
        Transform skeletonAnimation = bossRenderTrans.Find("SkeletonAnimation");
        
        int key = bossInfo.BossKey;
        int height = 0;
        // Sets a vertical offset per key for the animation holder. Keys without a case, such as 1,
        // 2 and 8, keep 0; key 11 lifts it by 65 and key 3 lowers it by 70.
        switch (key)
        {
            case 3:
            {
                height = -70;
                break;
            }
            case 4:
            {
                height = -70;
                break;
            }
            case 5:
            {
                height = -70;
                break;
            }
            case 6:
            {
                height = -70;
                break;
            }
            case 7:
            {
                height = 40;
                break;
            }
            case 9:
            {
                height = 30;
                break;
            }
            case 10:
            {
                height = -70;
                break;
            }
            case 11:
            {
                height = 65;
                break;
            }
        }
        EditHeightBoss(skeletonAnimation.GetComponent<RectTransform>(), height);
        
        Text bossName = bossRenderTrans.Find("TName").GetComponent<Text>();
        bossName.text = _bossEditData.GetNameBoss(bossInfo.BossKey);
        // The loaded animation is cloned under SkeletonAnimation and then switched on, so an
        // inactive source object still shows.
        GameObject spineData = Service<BossAnimationLoader>.Instance.LoadAnimationBossByKey(bossInfo.BossKey);
        GameObject renderBossObject = Instantiate(spineData, skeletonAnimation);
        renderBossObject.SetActive(true);

        //check one or two 
        Transform spineRender = skeletonAnimation.GetChild(0);
        
        // The child count of the first child under SkeletonAnimation picks the layout. None scales
        // the whole render; two places a pair 160 units either side of centre; more than two gets
        // a fixed scale of 90 and a 200 unit lift. Exactly one child is left untouched.
        int childCount = spineRender.childCount;

        if (childCount == 0)
        {
            spineRender.localScale = Vector3.one * _bossRenderScale;
            
            // Matching uses the element name taken from the resource data, so names containing
            // these substrings get 92% of the base scale; a base of 100 becomes 92.
            if (bossElementTrans.name.Contains("Boss04") || bossElementTrans.name.Contains("Boss05")|| bossElementTrans.name.Contains("Boss08")|| bossElementTrans.name.Contains("Boss09"))
            {
                spineRender.localScale = Vector3.one * _bossRenderScale * 0.92f;
            }
        }
        else if (childCount == 2)
        {
            Transform leftBossTrans = spineRender.GetChild(0);
            leftBossTrans.localScale = Vector3.one * _bossRenderScale;
            leftBossTrans.localPosition = new Vector3(-160, leftBossTrans.localPosition.y, leftBossTrans.localPosition.z);
            
            Transform rightBoss = spineRender.GetChild(1);
            rightBoss.localScale = Vector3.one * _bossRenderScale;
            rightBoss.localPosition = new Vector3(160, rightBoss.localPosition.y, rightBoss.localPosition.z);
        }
        else if (childCount > 2)
        {
            spineRender.localScale = Vector3.one * 90;
            spineRender.localPosition = new Vector3(spineRender.localPosition.x,spineRender.localPosition.y + 200f,spineRender.localPosition.z);
        }
        
        // Puts the clone at the holder's origin, so the holder's offset set above decides where it
        // appears.
        renderBossObject.transform.localPosition = Vector3.zero;
        
        SpawnGift(bossElementTrans, giftID, gem, coin);

        return bossElementTrans.gameObject;
    }

    /// <summary>
    /// Shows only one kind of reward: a non-empty gift list wins, otherwise a positive gem amount,
    /// otherwise a positive coin amount.
    /// </summary>
    private void SpawnGift(Transform bossTrans, int[] giftID = null , int gem = 0 , int coin = 0 )
    {
        Transform giftGroupTrans = bossTrans.Find("Reward").Find("GiftGroup");

        if (giftID != null && giftID.Length > 0)
        {
            int badCount = 0;
            int normalCount = 0;
            int goodCount = 0;

            // Ids that match none of the three tiers are not counted.
            for (int i = 0; i < giftID.Length; i++)
            {
                if (giftID[i] == (int) GiftBossBattleType.Bad)
                {
                    badCount++;
                    continue;
                }
                
                if (giftID[i] == (int) GiftBossBattleType.Normal)
                {
                    normalCount++;
                    continue;
                }

                if (giftID[i] == (int) GiftBossBattleType.Good)
                {
                    goodCount++;
                }
            }

            // Adds one icon per tier present, in bad, normal, good order. Two bad gifts and one
            // good gift give a bad icon "x2" and a good icon "x1".
            if (badCount > 0)
            {
                GameObject giftObj = Instantiate(_giftGameObject, giftGroupTrans);
                Image icon = giftObj.GetComponentInChildren<Image>();
                Text countText = giftObj.GetComponentInChildren<Text>();
                icon.sprite = _iBadGift;
                countText.text = $"x{badCount}";
            }
            
            if (normalCount > 0)
            {
                GameObject giftObj = Instantiate(_giftGameObject, giftGroupTrans);
                Image icon = giftObj.GetComponentInChildren<Image>();
                Text countText = giftObj.GetComponentInChildren<Text>();
                icon.sprite = _iNormalGift;
                countText.text = $"x{normalCount}";
            }
            
            if (goodCount > 0)
            {
                GameObject giftObj = Instantiate(_giftGameObject, giftGroupTrans);
                Image icon = giftObj.GetComponentInChildren<Image>();
                Text countText = giftObj.GetComponentInChildren<Text>();
                icon.sprite = _iGoodGift;
                countText.text = $"x{goodCount}";
            }
            return;
        }

        // When both gem and coin are positive, only the gem amount is shown.
        if (gem > 0)
        {
            GameObject gemObj = Instantiate(_gemCurrency, giftGroupTrans);
            Transform gemTrans = gemObj.transform;
            Text count = gemTrans.GetChild(1).GetComponent<Text>();
            count.text = gem.ToString();
            return;
        }

        if (coin > 0)
        {
            GameObject coinObj = Instantiate(_coinCurrency, giftGroupTrans);
            Transform coinTrans = coinObj.transform;
            Text count = coinTrans.GetChild(1).GetComponent<Text>();
            count.text = coin.ToString();
        }
    }
    
    /// <summary>
    /// SetParent keeps the world transform by default, which alters local scale under the new
    /// parent, so the scale is reset to one afterwards.
    /// </summary>
    private void SetObjectIntoContent(Transform content , Transform bossInfoTrans)
    {
        bossInfoTrans.SetParent(content);
        bossInfoTrans.localScale = Vector3.one;
    }
}
