/*
 * Keeps shared session state as a single service: play mode, game type, selected level, ship,
 * drone and item, plus in-game score and coin. Score changes made through SetInGameScore or
 * AddInGameScore notify OnInGameScoreChanged; writing InGameScore directly raises no notification.
 */
namespace Sydelio
{
    public class GamePlayState : Common.Service<GamePlayState>
    {
        public ModePlay ModePlay;
        public TypeGame TypeGame = TypeGame.CombatPower;
        public int CurrentLevelSelect;
        public bool IsStarting;
        public bool IsTry;
        public int CurDroneIndex;
        public int CurPlayerIndex;
        public int ShipIndex;
        public int DroneIndex;
        public int ItemUse;

        public int InGameScore;
        public System.Action OnInGameScoreChanged;
        public int InGameCoin;
        private GamePlayState()
        {
        }

        public override void OnAwake()
        {
        }

        public void TryShip()
        {
            // Only set to true here; nothing in this class sets it back to false.
            IsTry = true;
        }

        public void Play()
        {
        }

        public void SetInGameScore(int score)
        {
            InGameScore = score;
            if (OnInGameScoreChanged != null)
            {
                OnInGameScoreChanged.Invoke();
            }
        }

        public void AddInGameScore(int score)
        {
            InGameScore += score;
            if (OnInGameScoreChanged != null)
            {
                OnInGameScoreChanged.Invoke();
            }
        }
    }
}
