using UnityEngine;

/// <summary>
/// The ball's tail, shown and taken back through EffectManager.
/// </summary>
public class PositionBall : MonoBehaviour
{
    public void StartTail()
    {
        Singleton<EffectManager>.Instance.ShowTail(transform, E_PARTICLETAIL.E_SPARK);
    }

    public void Return_Tail()
    {
        Singleton<EffectManager>.Instance.DestroyTail();
    }
}
