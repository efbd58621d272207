/*
 * Tweens the camera's background to a color for the selected car whenever the selection changes,
 * and back to its starting color when the game starts, using events from
 * SelectCarManager.Instance.
 */
using UnityEngine;
using DG.Tweening;

public class ChangeCameraColor : MonoBehaviour
{
    public Color[] colors;
    public Camera cam;
    Color origBackColor;
    public float duration = 0.3f;
    public Ease ease = Ease.Linear;


    public float durationCamera = 0.3f;
    public Ease easeCamera = Ease.Linear;

    private void Start()
    {
        cam = GetComponent<Camera>();
        // Captured before any tween runs, so OnStartGameClick can restore it.
        origBackColor = cam.backgroundColor;
        SelectCarManager.Instance.onSelectCar += OnSelectCar;
        SelectCarManager.Instance.onStartGameClick += OnStartGameClick;
        // Applies the color for the current selection without waiting for an event.
        OnSelectCar();
    }

    private void OnDestroy()
    {
        SelectCarManager.Instance.onSelectCar -= OnSelectCar;
        SelectCarManager.Instance.onStartGameClick -= OnStartGameClick;

    }

    void OnSelectCar()
    {
        int index = SelectCarManager.Instance.CurSelectIndex;

        // An index past the end of the array logs an error instead of tweening.
        if (colors.Length > index)
        {
            cam.DOColor(colors[index], duration).SetEase(ease);
        }
        else
        {
            Debug.LogError("地面颜色没有填充完毕");
        }
    }

    void OnStartGameClick()
    {
        cam.DOColor(origBackColor, durationCamera).SetEase(easeCamera);
    }
}
