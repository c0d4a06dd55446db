/*
 * Card effects that follow the player: every frame this object is moved onto the player, so the
 * shield, missile launcher and pow card under it stay with the ship. The shield plays a timed
 * tween, the bomb and missile each spend an item before acting, and the pow card is shown, fired
 * and fed its numbers from here.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;

public class CardEffectController : Singleton<CardEffectController>
{
    [SerializeField]
    private GameObject _shield;

    [SerializeField]
    private PowCard _powCard;

    [SerializeField]
    private MissileCardLauncher _missile;

    private Transform _trans;

    public override void OnAwake()
    {
        _trans = transform;
    }


    
    void Update()
    {
        if (PlayerController.Instance)
        {
            _trans.position = PlayerController.Instance.transform.position;
        }
    }

    
    #region Shield
    /// <summary>
    /// The shield card's value is its duration. The first third fades and scales the shield in, the
    /// middle third holds, and the last third fades and scales it out, while a 180 degree turn runs
    /// the whole time and hides it at the end. With 6 seconds it grows over 0 to 2 and shrinks over
    /// 4 to 6.
    /// </summary>
    public void ActiveShield()
    {
        float duration = MonoService<GameData>.Instance.GetNumeralCard(CardType.Shield);

        var shieldSpriteRenderer = _shield.GetComponent<SpriteRenderer>();
        
        _shield.transform.localScale = Vector2.zero;
        _shield.transform.rotation = Quaternion.identity;
        _shield.gameObject.SetActive(true);
        
        var color = Color.white;
        color.a = 0;
        shieldSpriteRenderer.color = color;
        
        shieldSpriteRenderer.DOColor(Color.white, duration/3);
        _shield.transform.DOScale(Vector3.one,duration/3);

        shieldSpriteRenderer.DOColor(color, duration/3).SetDelay((duration/3)*2);
        _shield.transform.DOScale(Vector3.zero, duration/3).SetDelay((duration/3)*2);;
        
        _shield.transform.DORotate(new Vector3(0,0, 180), duration).OnComplete(() =>
        {
            _shield.SetActive(false);
        });
        
    }

    #endregion

    
    #region THROW BOMB

    public void ThrowBomb()
    {
        // Nothing happens unless UseItem(3) succeeds.
        if (MonoService<GameData>.Instance.PlayerInfo.UseItem(3))
        {
            PlayerController.Instance.ShowBombEffect();
            
            //shake
            Camera.main.DOShakePosition(1, 1, 10, 90, true);
            
            //killAll
            var containerDict = Singleton<EnemyPool>.Instance.Pool.GetContainer();
            foreach (var container in containerDict)
            {
                // The spawned set is copied to a list first, since the damage dealt inside the
                // loop may despawn enemies from it.
                var listEnemyActive = container.Value.GetSpawnedEnumerable().ToList();
                foreach (var obj in listEnemyActive)
                {
                    // Gift boxes tagged G are hit as if by a bullet rather than damaged as
                    // enemies.
                    if (obj.CompareTag(GameTag.GiftBoxTag))
                    {
                        obj.GetComponent<GiftBox>().OnHitBullet(100);
                        continue;
                    };
                    obj.GetComponent<EnemyBase>().TakeDamage(100, true);
                }
            }

            Singleton<EnemyBulletPool>.Instance.Pool.DespawnAll();
        }
    }

    #endregion

    #region MISSILE

    public void LaunchMissile()
    {
        if (MonoService<GameData>.Instance.PlayerInfo.UseItem(3))
        {
            // The launcher is activated before its coroutine starts, and the coroutine runs on
            // this controller rather than on the launcher.
            _missile.gameObject.SetActive(true);
            StartCoroutine(_missile.Lauchmissiles());
        }
    }

    public void SetDataMissile(List<float> cardNumeral)
    {
        _missile.SetData(cardNumeral);
    }

    #endregion

    #region POW
    public void ShowCanUsePOW()
    {
        _powCard.gameObject.SetActive(true);
    }

    public void UsePow()
    {
        _powCard.ActivePow();
    }

    public void SetDataPow(List<float> cardNumeral)
    {
        _powCard.SetData(cardNumeral);
    }
    #endregion
    
    public bool IsPowStill()
    {
        return _powCard.gameObject.activeInHierarchy;
    }
    
}
