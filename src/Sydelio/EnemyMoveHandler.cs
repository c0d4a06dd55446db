/*
 * Starts the looping idle motion of a wave's enemies with DOTween, choosing the pattern from
 * wave.IdleType. Simple patterns put free-standing looping tweens on each transform. Around, MoveX
 * and MoveXY build sequences that are stored on the enemy's MySequence and in the sequences list.
 * Stop kills that list and runs whenever OnStopGame is dispatched. Scene bounds come from the main
 * orthographic camera in OnAwake.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Sydelio.Common;
using UnityEngine;

namespace Sydelio
{
    public class EnemyMoveHandler : MonoServiceDestroyOnLoad<EnemyMoveHandler>
    {
        /// <summary>
        /// x is orthographicSize divided by aspect and y is orthographicSize, both reduced by 0.1;
        /// with size 5 and aspect 0.5 this gives (9.9, 4.9).
        /// </summary>
        private Vector2 sceneSize;
        /// <summary>
        /// Keeps the unreduced bounds, (10, 5) in the same example; the Random pattern clamps to
        /// these.
        /// </summary>
        private Vector2 smallSceneSize;
        /// <summary>
        /// Only sequences from Around, MoveX and MoveXY are tracked here; single looping tweens
        /// from the other patterns are not, so Stop leaves them running.
        /// </summary>
        private readonly List<Sequence> sequences = new List<Sequence>();

        public override void OnAwake()
        {
            sceneSize =
                new Vector2(Camera.main.orthographicSize / Camera.main.aspect, Camera.main.orthographicSize);
            smallSceneSize= sceneSize;
            sceneSize.x = sceneSize.x - 0.1f;
            sceneSize.y = sceneSize.y - 0.1f;
            EventDispatcher.AddListener<GameEvent.OnStopGame>(Stop);
        }

        private void OnDestroy()
        {
            EventDispatcher.RemoveListener<GameEvent.OnStopGame>(Stop);
        }

        public void Stop()
        {
            foreach (var sequence in sequences)
            {
                sequence.Kill();
            }
            // Emptied after killing so the next wave starts with no stale sequences.
            sequences.Clear();
        }
        /// <summary>
        /// Every tween loops forever, and end points come from each transform's position at call
        /// time, so enemies should already be in place when this runs.
        /// </summary>
        public void SetMoveEnd(List<Transform> InGameEnemies, WaveData wave)
        {
            var length = InGameEnemies.Count;
            var timeMove = wave.TimeMove;

            var easeEnd = Ease.Linear;
            switch (wave.IdleType)
            {
                case IdleType.StayAndJump:
                    for (var i = 0; i < length; i++)
                    {
                        // SetRelative makes -0.5 an offset, so each enemy bobs 0.5 below its own
                        // position and back.
                        InGameEnemies[i].transform.DOMoveY(-0.5f, timeMove).SetEase(easeEnd).SetLoops(-1, LoopType.Yoyo)
                            .SetRelative();
                    }

                    break;
                case IdleType.TwoPartX:
                    for (var i = 0; i < length; i++)
                    {
                        // Enemies right of world x 0 swing 0.5 further right and the rest 0.5
                        // further left, so the formation splits apart and rejoins.
                        if (InGameEnemies[i].transform.position.x > 0)
                            InGameEnemies[i].transform.DOMoveX(0.5f, timeMove).SetEase(easeEnd).SetLoops(-1, LoopType.Yoyo)
                                .SetRelative();
                        else
                            InGameEnemies[i].transform.DOMoveX(-0.5f, timeMove).SetEase(easeEnd).SetLoops(-1, LoopType.Yoyo)
                                .SetRelative();
                    }

                    break;
                case IdleType.TwoPartY:
                    for (var i = 0; i < length; i++)
                    {
                        // The split line is this handler's own y, not world 0.
                        if (InGameEnemies[i].transform.position.y > transform.position.y)
                            InGameEnemies[i].transform.DOMoveY(0.5f, timeMove).SetEase(easeEnd).SetLoops(-1, LoopType.Yoyo)
                                .SetRelative();
                        else
                            InGameEnemies[i].transform.DOMoveY(-0.5f, timeMove).SetEase(easeEnd).SetLoops(-1, LoopType.Yoyo)
                                .SetRelative();
                    }

                    break;
                case IdleType.WaveJump:
                    for (var i = 0; i < length; i++)
                        if (InGameEnemies[i] != null)
                        {
                            // Each index adds 0.2 s of delay, so enemy 5 starts after 1 s and the
                            // row ripples.
                            InGameEnemies[i].transform.DOMoveY(-0.5f, timeMove).SetRelative().SetLoops(-1, LoopType.Yoyo)
                                .SetEase(easeEnd).SetDelay(i * 0.2f);
                        }

                    break;

                case IdleType.Random:
                    for (var i = 0; i < length; i++)
                    {
                        // Each axis gets a float offset in -1..1 and is then clamped to
                        // smallSceneSize. With an x bound of 10, x 9.5 plus 0.8 clamps to 10. The
                        // duration is picked between timeMove and 2×timeMove per enemy.
                        var targetPos = InGameEnemies[i].transform.position;
                        targetPos.x += UnityEngine.Random.Range(-1, 1f);
                        targetPos.y += UnityEngine.Random.Range(-1, 1f);
                        targetPos.x = Mathf.Clamp(targetPos.x, -smallSceneSize.x, smallSceneSize.x);
                        targetPos.y = Mathf.Clamp(targetPos.y, -smallSceneSize.y, smallSceneSize.y);
                        InGameEnemies[i].transform
                            .DOMove(targetPos, UnityEngine.Random.Range(timeMove, timeMove * 2)).SetLoops(-1, LoopType.Yoyo)
                            .SetEase(easeEnd);
                    }

                    break;
                case IdleType.Switch:
                    // Enemy i heads to the start position of enemy length-1-i: with four enemies 0
                    // and 3 swap, and 1 and 2 swap. With an odd count, the middle enemy targets
                    // its own spot.
                    var arrayPos = new Vector3[length];
                    for (var i = 0; i < length; i++) arrayPos[i] = InGameEnemies[i].transform.position;

                    for (var i = 0; i < length; i++)
                        InGameEnemies[i].transform.DOMove(arrayPos[length - 1 - i],
                                UnityEngine.Random.Range(timeMove, timeMove * 2)).SetLoops(-1, LoopType.Yoyo)
                            .SetEase(easeEnd);

                    break;
                case IdleType.RandomSwitch:
                    var arrayEnemyPos = new Vector3[length];
                    for (var i = 0; i < length; i++) arrayEnemyPos[i] = InGameEnemies[i].transform.position;

                    // Targets come from a shuffled copy of the positions, so any enemy may be sent
                    // to any start position, including its own.
                    GameHelper.Shuffle(arrayEnemyPos);

                    for (var i = 0; i < length; i++)
                        InGameEnemies[i].transform.DOMove(arrayEnemyPos[length - 1 - i],
                                UnityEngine.Random.Range(timeMove, timeMove * 2)).SetLoops(-1, LoopType.Yoyo)
                            .SetEase(easeEnd);

                    break;

                case IdleType.Around:
                    for (var i = 0; i < InGameEnemies.Count; i++)
                        if (InGameEnemies[i] != null)
                        {
                            var sequence = DOTween.Sequence();

                            // Four legs of timeMove each are built from the starting position. The
                            // first mirrors x across the handler's x (1.5 becomes -1.5 with the
                            // handler at 0) after a delay of |x| seconds. The second moves y to
                            // 4.52 minus the start y, and the last two return to the start x and
                            // y.
                            sequence.Append(InGameEnemies[i].transform
                                .DOMoveX(-InGameEnemies[i].transform.position.x + 2.0f * transform.position.x, timeMove)
                                .SetDelay(Mathf.Abs(InGameEnemies[i].transform.position.x)));
                            sequence.Append(InGameEnemies[i].transform
                                .DOMoveY(-InGameEnemies[i].transform.position.y + 4.52f, timeMove));
                            sequence.Append(InGameEnemies[i].transform
                                .DOMoveX(InGameEnemies[i].transform.position.x, timeMove));
                            sequence.Append(InGameEnemies[i].transform
                                .DOMoveY(InGameEnemies[i].transform.position.y, timeMove));
                            // Yoyo plays the whole path forward, then in reverse, forever.
                            sequence.SetLoops(-1, LoopType.Yoyo);

                            // Each enemy transform must carry an EnemyBase here, or GetComponent
                            // returns null before the sequence is stored.
                            InGameEnemies[i].GetComponent<EnemyBase>().MySequence = sequence;
                            sequences.Add(sequence);
                        }

                    break;
                case IdleType.MoveX:

                    // With start x 2 and timeMove 1, the legs reach 2.5 in 1 s, 1.5 in 2 s and
                    // 1.95 in 1 s, then the sequence restarts from its first leg.
                    var distantMoveX = 0.5f;

                    for (var i = 0; i < InGameEnemies.Count; i++)
                    {
                        if (InGameEnemies[i] != null)
                        {
                            var sequenceX = DOTween.Sequence();

                            sequenceX.Append(InGameEnemies[i].transform.DOMoveX(
                                    InGameEnemies[i].transform.position.x + distantMoveX, timeMove))
                                .SetEase(easeEnd);
                            sequenceX.Append(InGameEnemies[i].transform.DOMoveX(
                                    InGameEnemies[i].transform.position.x - distantMoveX, timeMove * 2))
                                .SetEase(easeEnd);
                            sequenceX.Append(InGameEnemies[i].transform.DOMoveX(
                                    InGameEnemies[i].transform.position.x - 0.05f, timeMove))
                                .SetEase(easeEnd);

                            sequenceX.SetLoops(-1);

                            InGameEnemies[i].GetComponent<EnemyBase>().MySequence = sequenceX;
                            sequences.Add(sequenceX);
                        }
                    }

                    break;
                case IdleType.MoveXY:
                    // Moves up-right by (1,1), back, down-left by (1,1), back, each leg taking
                    // timeMove, so one loop takes 4×timeMove and ends where it started.
                    var vecUp = new Vector3(1, 1, 0);
                    var vecDown = new Vector3(-1, -1, 0);
                    for (var i = 0; i < InGameEnemies.Count; i++)
                    {
                        if (InGameEnemies[i] != null)
                        {
                            var sequenceXY = DOTween.Sequence();

                            sequenceXY.Append(InGameEnemies[i].transform.DOMove(
                                    InGameEnemies[i].transform.position + vecUp,
                                    timeMove))
                                .SetEase(easeEnd);
                            sequenceXY.Append(InGameEnemies[i].transform.DOMove(
                                    InGameEnemies[i].transform.position,
                                    timeMove))
                                .SetEase(easeEnd);
                            sequenceXY.Append(InGameEnemies[i].transform.DOMove(
                                    InGameEnemies[i].transform.position + vecDown,
                                    timeMove))
                                .SetEase(easeEnd);
                            sequenceXY.Append(InGameEnemies[i].transform.DOMove(
                                    InGameEnemies[i].transform.position,
                                    timeMove))
                                .SetEase(easeEnd);

                            sequenceXY.SetLoops(-1);

                            InGameEnemies[i].GetComponent<EnemyBase>().MySequence = sequenceXY;
                            sequences.Add(sequenceXY);
                        }
                    }

                    break;
            }
        }
    }
}
