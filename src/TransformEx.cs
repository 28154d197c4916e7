using UnityEngine;
using DG.Tweening;

public static class TransformEx
{
    /// <summary>
    /// Moves the local position to endPosition over time seconds, starting after delay seconds.
    /// </summary>
    public static Tween DOLocalMovePunch(this Transform transform, Vector3 endPosition, float time, float delay)
    {
        return transform.DOLocalMove(endPosition, time).SetDelay(delay);
    }
}
