/*
 * Holds the single active player and listens for game start, stop, revive and start-attack events.
 * It swaps which child ship is active and routes death, revive, power-ups and bombs. The active
 * ship's attack reads IsSuper and PlayerBulletLevel each frame. _isUnDead blocks damage and also
 * latches death until a revive or disable clears it. Death despawns bullets and deactivates the
 * player, then after 1.5 seconds either a life card revives it or onPlayerHitBullet fires.
 */
using System.Collections;
using DG.Tweening;
using Sydelio;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;
    [SerializeField] private bool _isUnDead;
    [Header("Effects Prefab")]
    [SerializeField] private GameObject _dieEffect;
    [SerializeField] private GameObject _levelUpEffect;
    [SerializeField] private GameObject _powerEffect;
    [SerializeField] private GameObject _changeShipEffect;
    [SerializeField] private GameObject _bombEffect;
    [SerializeField] private GameObject _halloweenItemEffect;
    [SerializeField] private Transform _playerContainer;
    
    [Header("DRONE")]
    public Transform DronePosition;
    public DroneController DroneController;

    /// <summary>
    /// Shared materials that are tinted during the revive blink and reset to white on disable.
    /// </summary>
    [SerializeField] private Material[] _playerMat;

    [HideInInspector]
    public bool IsSuper;
    [HideInInspector]
    public PlayerAttack CurPlayer;
    [HideInInspector] 
    public ButtonSkill[] ButtonSkillUse;

    private bool _previousThrowBomb = false;

    private int _playerBulletLevel = 1;
    /// <summary>
    /// Every assignment pushes the new value to the bullet level view.
    /// </summary>
    public int PlayerBulletLevel
    {
        get { return _playerBulletLevel; }
        set
        {
            _playerBulletLevel = value;
            UIManager.Instance.GamePage.BulletLevelView.SetLevel(_playerBulletLevel);
        }
    }

    public UnityEvent onPlayerHitBullet = new UnityEvent();
    /// <summary>
    /// Seconds of super mode left, counted down in Update.
    /// </summary>
    private float _timeSuper;

    void OnStartGame(GameEvent.OnStartGame onStartGame)
    {
        gameObject.SetActive(true);
        // A shipId of -2 keeps the currently selected ship index.
        ChangePlayer(onStartGame.shipId == -2 ? Service<GamePlayState>.Instance.CurPlayerIndex : onStartGame.shipId);
        MoveAppear();
        UseItem(onStartGame.itemId);
    }

    void OnRevive(GameEvent.OnRevive eventParam)
    {
        MoveAppear();
        StartAttack();
    }

    void OnStartAttack(GameEvent.OnStartAttack eventParam)
    {
        SetPlayerStartGame();
        // Killing tweens stops the entry move so player movement takes over.
        transform.DOKill();
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener<GameEvent.OnStartAttack>(OnStartAttack);
        EventDispatcher.RemoveListener<GameEvent.OnStartGame>(OnStartGame);
        EventDispatcher.RemoveListener<GameEvent.OnStopGame>(OnStopGame);
        EventDispatcher.RemoveListener<GameEvent.OnRevive>(OnRevive);
    }

    void OnStopGame(GameEvent.OnStopGame eventParam)
    {
        gameObject.SetActive(false);
    }

    void Awake()
    {
        Instance = this;

        HideAllPlayers();

        // Listeners are removed only in OnDestroy, so a deactivated player still receives the
        // start event that reactivates it.
        EventDispatcher.AddListener<GameEvent.OnStartAttack>(OnStartAttack);
        EventDispatcher.AddListener<GameEvent.OnStartGame>(OnStartGame);
        EventDispatcher.AddListener<GameEvent.OnStopGame>(OnStopGame);
        EventDispatcher.AddListener<GameEvent.OnRevive>(OnRevive);
    }

    private void Update()
    {
        if (IsSuper)
        {
            _timeSuper -= Time.deltaTime;
            if (_timeSuper <= 0)
            {
                IsSuper = false;
            }
        }
    }

    private void OnDisable()
    {
        for (int i = 0; i < _playerMat.Length; i++)
        {
            _playerMat[i].color = Color.white;
        }

        _isUnDead = false;
        // With the timer at zero, any lingering super mode ends on the first Update after
        // re-enabling.
        _timeSuper = 0;
    }

    public void SetPlayerStartGame()
    {
        var pMove = GetComponent<PlayerMovement>();

        pMove.enabled = true;
        // Movement speed is taken from the sensitivity setting each time play begins.
        pMove.MaxMoveSpeed = GameConfig.Sensitive;
        if (CurPlayer != null)
            CurPlayer.StartAttack();
    }

    public void StartAttack()
    {
        CurPlayer.StartAttack();
        DroneController.StartAttack();
    }

    public void SetPlayerWin()
    {
        Singleton<BulletPool>.Instance.Pool.DespawnAll();
        Singleton<EnemyBulletPool>.Instance.Pool.DespawnAll();

        GetComponent<PlayerMovement>().enabled = false;
        CurPlayer.StopAttack();
        DroneController.StopAttack();

        // The tween is speed based, moving up at 15 units per second until y reaches 10.
        transform.DOMoveY(10, 15).SetSpeedBased().SetEase(Ease.Linear);
    }

    public void SetSuper()
    {
        IsSuper = true;
        // Super mode lasts five seconds, and calling this again during it restarts the countdown.
        _timeSuper = 5f;
    }

    void HideAllPlayers()
    {
        foreach (Transform t in _playerContainer)
        {
            t.gameObject.SetActive(false);
        }
    }

    public void ChangePlayer(int playerIndex)
    {
        if (CurPlayer != null)
        {
            CurPlayer.StopAttack();
            CurPlayer.gameObject.SetActive(false);
        }

        // The index selects a child of the container; an index past its child count throws.
        CurPlayer = _playerContainer.GetChild(playerIndex).GetComponent<PlayerAttack>();

        // StartAttack is called before activation. The old ship's deactivation above runs its
        // OnDisable, which clears its attacking flag.
        if(Service<GamePlayState>.Instance.IsStarting)
            CurPlayer.StartAttack();

        CurPlayer.gameObject.SetActive(true);
    }

    /// <summary>
    /// _isUnDead also latches death, so several hits in one frame cause only one death. It is set
    /// after the object is disabled, because OnDisable clears it.
    /// </summary>
    public void PlayerHitBullet()
    {
        if (_isUnDead)
        {
            return;
        }

        Singleton<BulletPool>.Instance.Pool.DespawnAll();

        Singleton<DroneBulletPool>.Instance.Pool.DespawnAll();

        QuestController.Instance.Progress(TypeQuest.PlayerDie);

        QuestController.Instance.SaveData();

        Singleton<EffectPool>.Instance.Pool.Spawn(_dieEffect).transform.position = transform.position;
        // The decision waits 1.5 seconds, while the death effect plays. Only a Life information
        // card that still allows revival brings the player back.
        DOVirtual.DelayedCall(1.5f, delegate {
            if (MonoService<GameData>.Instance.GetInformationCard() != null &&
                MonoService<GameData>.Instance.GetInformationCard().Name == CardType.Life &&LifeCard.IsCanRevive())
            {
                LifeCard.UseLife();
                RevivePlayer();
            }
            else
            {
                onPlayerHitBullet.Invoke();
                return;
            }
        });
        DroneController.gameObject.SetActive(false);
        gameObject.SetActive(false);
        _isUnDead = true;
    }

    public void MoveAppear()
    {
        transform.position = new Vector3(0, -10);
        DroneController.transform.position = transform.position;
        // Enters from y -10 to y -4 at 5 units per second, about 1.2 seconds, with the drone
        // snapped to the start point.
        transform.DOMove(new Vector3(0, -4), 5).SetSpeedBased();
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        // Contact with an enemy, rock or boss kills the player unless immune.
        if (coll.tag.Equals(GameTag.EnemyTag) || coll.tag.Equals(GameTag.Rock) || coll.tag.Equals(GameTag.BossTag))
        {
            if (!_isUnDead)
            {
                HitPlayer();
            }
        }
    }

    public void HitPlayer()
    {
        PlayerHitBullet();
    }

    public void RevivePlayer()
    {
        Time.timeScale = 1;

        // Halves the bullet level, rounding up. Level 5 becomes 6 then 3, level 4 becomes 2, and
        // level 1 becomes 2 then 1.
        if (PlayerBulletLevel % 2 != 0) PlayerBulletLevel++;

        PlayerBulletLevel /= 2;

        MoveAppear();
        gameObject.SetActive(true);

        // The blink keeps the player immune until it finishes.
        StartCoroutine(FadeUndead());

        DroneController.gameObject.SetActive(true);

        EventDispatcher.Dispatch<GameEvent.OnRevive>();
    }

    IEnumerator FadeUndead()
    {
        _isUnDead = true;

        float timePerStep = 0.01f;
        float timeFade = 1.5f;
        int numberFade = 10;
        float minFade = 0.3f;

        // Steps the counter so it crosses the 0.7 ping-pong range numberFade times each way. The
        // step is 0.7 * 2 * 10 * 0.01 / 1.5 ≈ 0.0933, and 150 steps advance the counter by 14,
        // which is 10 full blinks.
        float speedFade = ((1 - minFade) * 2 * numberFade * timePerStep) / timeFade;

        // The counter starts at the top of the range, so the first frames are nearly opaque; alpha
        // swings between 0.3 and 1.
        float timer = 0;
        float counter = 1 - minFade;
        var wfsStep = Yielders.Get(timePerStep);
        while (timer < timeFade)
        {
            counter += speedFade;
            var newColor = Color.white;
            newColor.a = Mathf.PingPong(counter, 1 - minFade) + minFade;
            for (int i = 0; i < _playerMat.Length; i++)
            {
                _playerMat[i].color = newColor;
            }

            // The timer adds a fixed 0.01 per loop, so the fade length is counted in steps rather
            // than measured time.
            timer += 0.01f;

            yield return wfsStep;
        }

        for (int i = 0; i < _playerMat.Length; i++)
        {
            _playerMat[i].color = Color.white;
        }

		_isUnDead = false;
    }

    public void UseItem(int itemUse)
    {
        var mode = Service<GamePlayState>.Instance.ModePlay;
        var usePowerUp = false;
        if (mode != ModePlay.Boss)
        {
            usePowerUp =  MonoService<GameData>.Instance.PlayerInfo.UseItem(itemUse);
        }
        else if (mode == ModePlay.Boss)
        {
            int countTime;
            // In boss mode the play counter is incremented on each call. The first play uses the
            // plain item call, and later plays pass true.
            switch (countTime = ++BossBattlePlayInfo.PlayTime)
            {
                case 1:
                    usePowerUp = MonoService<GameData>.Instance.PlayerInfo.UseItem(itemUse);
                    break;
                default:
                {
                    if (countTime > 1)
                    {
                        usePowerUp = MonoService<GameData>.Instance.PlayerInfo.UseItem(itemUse, true);
                    }

                    break;
                }
            }
        }
        if (usePowerUp)
        {
            // Item 0 sets bullet level 3, item 1 sets 5, item 2 sets 10 and any other index sets
            // 1. A failed item use also leaves level 1.
            switch (itemUse)
            {
                case 0:
                    PlayerBulletLevel = 3;
                    break;
                case 1:
                    PlayerBulletLevel = 5;
                    break;
                case 2:
                    PlayerBulletLevel = 10;
                    break;
                default:
                    PlayerBulletLevel = 1;
                    break;
            }

            QuestController.Instance.Progress(TypeQuest.UseItem);
            QuestController.Instance.SaveData();
        }
        else
        {
            PlayerBulletLevel = 1;
        }
    }

    /// <summary>
    /// Flips immunity and colors the given button green when immune and red when not.
    /// </summary>
    public void Undead(Image thisBtn)
    {
        if (_isUnDead)
        {
            _isUnDead = false;
            thisBtn.color = Color.red;
        }
        else
        {
            _isUnDead = true;
            thisBtn.color = Color.green;
        }
    }

    public void ShowBombEffect()
    {
        Singleton<EffectPool>.Instance.Pool.Spawn(_bombEffect, Vector3.zero, Quaternion.identity);
    }

    public void ShowLevelUpEffect()
    {
        Singleton<EffectPool>.Instance.Pool.Spawn(_levelUpEffect, transform.position, Quaternion.identity, transform);
    }

    public void ShowPowerEffect()
    {
        Singleton<EffectPool>.Instance.Pool.Spawn(_powerEffect, transform.position, Quaternion.identity, transform);
    }

    public void ShowChangeShipEffect()
    {
        Singleton<EffectPool>.Instance.Pool.Spawn(_changeShipEffect, transform.position, Quaternion.identity, transform);
    }

    public void ShowCollectHalloweenEffect()
    {
        Singleton<EffectPool>.Instance.Pool.Spawn(_halloweenItemEffect, transform.position, Quaternion.identity, transform);
    }

    public void ThrowBomb()
    {
        // Bombs use item index 3 and proceed only when that use succeeds.
        if (MonoService<GameData>.Instance.PlayerInfo.UseItem(3))
        {
            ShowBombEffect();

            Service<CameraService>.Instance.ShakeCamera(1f, 1f);

            var enemyContainers = Singleton<EnemyPool>.Instance.Pool.GetContainer();

            // Hits every spawned object in every enemy pool container. Gift boxes take 100 through
            // their hit handler and everything else takes 100 with the flag set, then enemy
            // bullets are cleared.
            foreach (var containerPair in enemyContainers)
            {
                var poolBehaviours = containerPair.Value.GetSpawnedEnumerable();
                foreach (var poolBehaviour in poolBehaviours)
                {
                    if (!poolBehaviour.CompareTag(GameTag.GiftBoxTag))
                        poolBehaviour.GetComponent<EnemyBase>().TakeDamage(100, true);
                    else
                        poolBehaviour.GetComponent<GiftBox>().OnHitBullet(100);
                }
            }

            Singleton<EnemyBulletPool>.Instance.Pool.DespawnAll();
        }
    }
}
