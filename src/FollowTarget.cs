using UnityEngine;
using DG.Tweening;

/// <summary>
/// On the main camera. Once the camera is a child of the chosen car, it glides to its place behind
/// the car and then calls back.
/// </summary>
public class FollowTarget : MonoBehaviour
{
    [Tooltip("相机在车后的位置")]
    public Vector3 offset = new Vector3(0, 3, -6);
    [Tooltip("相机在车后的角度")]
    public Vector3 euler = new Vector3(15, 0, 0);
    [Tooltip("平滑时间")]
    public float smoothTime = 1f;
    public Ease ease = Ease.Linear;

    public void OnSmoothBegin(TweenCallback action)
    {
        transform.DOLocalRotate(euler, smoothTime).SetEase(ease);
        transform.DOLocalMove(offset, smoothTime).SetEase(ease).OnComplete(action);
    }
}
