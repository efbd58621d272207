/*
 * Swaps the car's shadow sprite to match the selected car, when created and on every selection
 * event.
 */
using UnityEngine;
using DG.Tweening;
public class PlayerShadow : MonoBehaviour {


    public Sprite[] shadows;

    private SpriteRenderer spr;

    private void Start()
    {
        spr = GetComponent<SpriteRenderer>();
        SelectCarManager.Instance.onSelectCar += OnSelectCar;
        OnSelectCar();
    }
    private void OnDestroy()
    {
        SelectCarManager.Instance.onSelectCar -= OnSelectCar;
    }

    private void OnSelectCar()
    {
        var index = SelectCarManager.Instance.CurSelectIndex;
        // shadows needs one entry for each selectable index.
        spr.sprite = shadows[index];
    }
}
