// Stand-in for the 2DxFX sprite-effect components (global namespace): _2dxFX_ColorChange,
// _2dxFX_GrayScale and _2dxFX_Shiny_Reflect. Nothing is drawn; they hold the effect settings the
// game writes (and Behaviour.enabled).
using UnityEngine;

public class _2dxFX_ColorChange : MonoBehaviour
{
	public float _Tolerance;
	public float _Saturation;
}

public class _2dxFX_GrayScale : MonoBehaviour
{
	public float _EffectAmount;
}

public class _2dxFX_Shiny_Reflect : MonoBehaviour
{
}
