/*
 * Animates a pooled floating score label. It pops up from zero scale, shrinks slightly, rises 1.5
 * units, fades out, and then despawns itself back to ScoreJumpPool.
 */
using UnityEngine;
using DG.Tweening;
using Sydelio.Common;

public class ScoreController : MonoBehaviour
{
    [SerializeField]
    private TextMesh _text;
    [SerializeField]
    private MeshRenderer _mesh;
    private Transform _trans;

    /// <summary>
    /// Unity also calls Reset when the component is added in the editor, which fills both
    /// references from the same object.
    /// </summary>
    [ContextMenu("Set start variable")]
    public void Reset()
    {
        _text = GetComponent<TextMesh>();
        _mesh = GetComponent<MeshRenderer>();
    }

    private void Awake()
    {
        _trans = transform;
    }

    public void ViewScore(Vector2 startpos, int score)
    {
        _text.text = score.ToString();
        // The last step fades alpha to 0, so a reused label must be made opaque again.
        _mesh.material.color = Color.white;
        _trans.position = startpos;
        _trans.localScale = Vector3.zero;
        // SetSpeedBased makes the second argument a speed rather than a duration. Each step starts
        // only in the previous step's OnComplete.
        _trans.DOScale(0.17f, 2f).SetSpeedBased().OnComplete(() =>
        {
            _trans.DOScale(0.1f, 0.5f).SetSpeedBased().OnComplete(() =>
                    {
                        _trans.DOMoveY(1.5f, 5f).SetRelative().SetSpeedBased().SetEase(Ease.OutBack).OnComplete(() =>
                        {
                            _mesh.material.DOFade(0, 0.6f)

                            .OnComplete(() =>
                            {
                                Singleton<ScoreJumpPool>.Instance.Pool.Despawn(_trans);
                            });
                        });
                    });
        });
    }
}
